using System;

namespace PcHostGui.Templates
{
	/// <summary>
	/// OLT chips. A single product is the member named "TK" + its id in four upper-case hex digits
	/// (TemplateCommon.IsProductIdSupported looks it up by name); the other members are masks.
	/// </summary>
	[Flags]
	public enum OltProductIds : uint
	{
		TK3721 = 0x1,
		TK21C2 = 0x2,
		TK3723 = 0x4,
		TK3721_v1 = TK3721,
		TK3721_v4 = TK21C2 | TK3723,
		All = 0xFFFFFFFF
	}

	/// <summary>
	/// ONU chips, named as OltProductIds. 0x4D13 and 0x4E13 are variants of the 3713, 0x4D14 of the 3714.
	/// Ports 1 and 2 are the hard UNI ports; chips with an external switch have more.
	/// </summary>
	[Flags]
	public enum OnuProductIds : uint
	{
		TK3701 = 0x1,
		TK3711 = 0x2,
		TK3712 = 0x4,
		TK3713 = 0x8,
		TK4D13 = 0x10,
		TK4E13 = 0x20,
		TK3714 = 0x40,
		TK4D14 = 0x80,
		TK3715 = 0x100,
		TK4315 = 0x200,
		TK6D15 = 0x400,
		TK3713_Debug = TK3713 | TK4D13 | TK4E13,
		TK3713Plus = TK3713_Debug | TK3714 | TK4D14 | TK3715 | TK4315 | TK6D15,
		NotTK3713Plus = TK3701 | TK3711 | TK3712,
		Gigabit = TK3711 | TK3712 | TK3713Plus,
		ExternalSwitch = TK3711 | TK3712 | TK3713Plus,
		All = 0xFFFFFFFF
	}
}
