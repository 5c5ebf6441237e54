using System;

namespace PcHostGui.Templates
{
	/// <summary>Loopback location; values as VelvaLin.Loopback.TkLoopbackLocation (OltFunctionsTemplate casts).</summary>
	public enum LoopbackPlaces : byte
	{
		Mac = 1,
		Phy = 2
	}

	/// <summary>Loopback direction; values as VelvaLin.Loopback.TkLoopbackDirection.</summary>
	public enum LoopbackDirections : byte
	{
		UpToDown = 1,
		DownToUp = 2
	}

	/// <summary>Integrated loopback payload; values as VelvaLin.Loopback.TkLoopbackPayloadType.</summary>
	public enum LoopbackPayloadTypes : byte
	{
		Increment = 0,
		Random = 1,
		AllOnes = 2,
		AllZeroes = 3
	}

	/// <summary>Integrated loopback options; values as VelvaLin.Loopback.TkLoopbackOption.</summary>
	[Flags]
	public enum LoopbackFlags : ushort
	{
		None = 0,
		PreserveMacs = 1
	}
}
