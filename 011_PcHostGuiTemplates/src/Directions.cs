namespace PcHostGui.Templates
{
	/// <summary>
	/// Traffic direction; values as OltMessages.Directions and VelvaLin.TkDirection.
	/// </summary>
	public enum Directions : byte
	{
		Upstream = 0,
		Downstream = 1,
		Up = Upstream,
		Down = Downstream,
		UPSTREAM = Upstream,
		DOWNSTREAM = Downstream,
		TX = Upstream,
		RX = Downstream
	}
}
