namespace OltCommunicationLib
{
	/// <summary>Byte positions in the 4-byte EAP leader of EapFrame (code, identifier, length).</summary>
	public enum EapOffsets
	{
		EAP_CODE = 0
	}
}
