namespace PcHostGui.Templates
{
	/// <summary>
	/// Traffic direction; values as OltMessages.Directions and VelvaLin.TkDirection. One name per
	/// value, so ToString (template names such as "Upstream SLA") is the same on every runtime.
	/// </summary>
	public enum Directions : byte
	{
		Upstream = 0,
		Downstream = 1
	}
}
