namespace PcHostGui.Templates
{
	/// <summary>
	/// Kind of a multicast group label (MulticastLabel); values as VelvaLin.Igmp.TkMulticastGroupLabelId.
	/// </summary>
	public enum MulticastLabelTypes : byte
	{
		None = 0,
		VlanIpv4 = 1,
		VlanIpV4 = VlanIpv4,
		Ipv4IgmpMld = VlanIpv4
	}
}
