namespace TelbezoOam
{
	/// <summary>
	/// Mode byte of a VLAN TLV (see OamTelbezoVlanTlv): 0 transparent, 1 tag, 2 translation.
	/// </summary>
	public enum OamTelbezoVlanMode : byte
	{
		OamTelbezoVlanTransparent = 0,
		OamTelbezoVlanTag = 1,
		OamTelbezoVlanTranslation = 2,
		// names used by the 006 Host VLAN TLVs
		Transparent = OamTelbezoVlanTransparent,
		attrTag = OamTelbezoVlanTag,
		attrTranslation = OamTelbezoVlanTranslation,
	}
}
