using System;

namespace PcHostGui.Templates
{
	/// <summary>
	/// Bit n is port n. Port 0 is the PON port, ports 1 and 2 the hard UNI ports
	/// (LinkInfoStructure.NumHardUniPorts), higher ports are external switch ports.
	/// </summary>
	[Flags]
	public enum PortNums : uint
	{
		All = 0xFFFFFFFF,
		AllUser = All & ~1u,
		AllNonSwitch = 0x7,
		UserNonSwitch = 0x6
	}
}
