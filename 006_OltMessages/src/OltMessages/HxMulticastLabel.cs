using AutoPacker;
using Utilities;

namespace OltMessages
{
	/// <summary>
	/// Multicast group label of the IGMP group entries (not in the tree; laid out as its Tk twin
	/// TkMulticastGroupLabelBase): label length, label type, then the type's fields.
	/// </summary>
	public class HxMulticastLabel : PackedClass
	{
		public byte length;
		public HxMulticastLabelTypes labelType;
	}

	/// <summary>VLAN plus IPv4 group address; length 8 covers the whole label, as in TkMulticastGroupLabelVlanIpV4.</summary>
	public class HxMulticastLabelVlanIpV4 : HxMulticastLabel
	{
		public ushort vlan;
		public IpAddress ipAddr = IpAddress.Default;

		public HxMulticastLabelVlanIpV4()
		{
			labelType = HxMulticastLabelTypes.VlanIpv4;
			length = 8;
		}

		public HxMulticastLabelVlanIpV4(ushort vlan, IpAddress ipAddr) : this()
		{
			this.vlan = vlan;
			this.ipAddr = ipAddr;
		}
	}
}
