namespace Ixnedex.Host.Messages.Tip.Structures
{
	/// <summary>EPON line rate of one direction of a PON link.</summary>
	public enum EponSpeeds
	{
		Eponspeed1G,
		Eponspeed2G,
		Eponspeed10G
	}
}
