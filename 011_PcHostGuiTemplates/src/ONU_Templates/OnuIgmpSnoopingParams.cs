/*
 * Two IGMP snooping flag sets: the fields that key group forwarding, and the automatic forwarding
 * to turn off. Flags combine with OR, e.g. L2Da|Vid = 3.
 */
using System;


namespace PcHostGui.Templates.ONU_Templates
{
    
    [Flags]
	public enum OnuIgmpSnoopingParamsGroupForwarding : ushort
	{
		None				= 0,
		L2Da				= 0x0001,
		Vid					= 0x0002,
		IpDa				= 0x0004,
		IpSa				= 0x0008,
		LogicalLink			= 0x0010
	}

	[Flags]
	public enum OnuIgmpSnoopingParamsOptions : byte
	{
		None								= 0,
		DisableAutoForwardingDownstream		= 0x01,
		DisableAutoForwardingUpstream		= 0x02
	}
}
