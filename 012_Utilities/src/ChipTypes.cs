/*
 * Flag set that gives each chip variant its own bit, plus composite masks that group variants. A
 * chip value can be tested against a group with a bitwise AND.
 */
using System;

namespace Utilities
{
	/// <summary>
	/// Summary description for ChipTypes.
	/// </summary>
	[Flags]
	public enum ChipTypes
	{
		None        = 0x00000000,
		ASIC_3701X  = 0x00000001,
		ASIC_3701Y  = 0x00000002,
		ASIC_3711X  = 0x00000004,
		ASIC_3711Y  = 0x00000008,
		ASIC_3721   = 0x00000010,
		ASIC_3711   = 0x00000020,
		ASIC_3701   = 0x00000040,
		ASIC_3711Z  = 0x00000080,
		ASIC_3713   = 0x00000100,
		ASIC_3714   = 0x00000200,
		ASIC_3723   = 0x00000400,
		FPGA_3723   = 0x00000800,
		ASIC_4D13   = 0x00001000,
		ASIC_4D14   = 0x00002000,
		ASIC_4D15   = 0x00004000,
		ASIC_4315   = 0x00008000,
		ASIC_21C2   = 0x00010000,
		ASIC_3715   = 0x00020000,
		ASIC_6D15 = 0x00040000,

		ASIC_Any3711 = ASIC_3711X|ASIC_3711Y|ASIC_3711|ASIC_3711Z,
		ASIC_Any3701 = ASIC_3701X|ASIC_3701Y|ASIC_3701,
		ASIC_Any3701Or11 = ASIC_Any3701|ASIC_Any3711,

		Any_3713 = ASIC_3713,
		Any_3714 = ASIC_3714,
		Any_4315 = ASIC_4315,
		Any_4D13 = ASIC_4D13,
		Any_4D14 = ASIC_4D14,
		Any_4D15 = ASIC_4D15,
		Any_3715 = ASIC_3715,
		Any_6D15 = ASIC_6D15,
	
		/// <summary>
		/// XOR with All clears exactly the three 3701 bits (0x1, 0x2 and 0x40), because All
		/// contains each of them.
		/// </summary>
		Not_3701 = All ^ ASIC_Any3701,
	
		Any_Switch = ASIC_4D13 | ASIC_4D14 | ASIC_4D15 | ASIC_6D15,
		/// <summary>
		/// Keeps every chip bit except the four switch bits: 0x1000, 0x2000, 0x4000 and 0x40000.
		/// </summary>
		Not_Switch = All & ~Any_Switch,
				
		All = ASIC_3701X|ASIC_3701Y|ASIC_3711X|ASIC_3711Y|ASIC_3721|ASIC_3711|ASIC_3701|ASIC_3711Z|ASIC_3713|ASIC_3714|ASIC_3723 | FPGA_3723|ASIC_4D13|ASIC_4D14|ASIC_4D15|ASIC_4315|ASIC_21C2|ASIC_3715|ASIC_6D15
	}
}
