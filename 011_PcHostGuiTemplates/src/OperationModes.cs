using System;

namespace PcHostGui.Templates
{
	/// <summary>
	/// Management modes a device runs in (FirstClassDeviceTemplate.GetOperationMode); a settings
	/// template lists the modes it is valid in.
	/// </summary>
	[Flags]
	public enum OperationModes
	{
		Unknown = 0x1,
		Ixnedex = 0x2,
		Telbezo = 0x4,
		TEKLIBRE = Ixnedex,
		TELBEZO = Telbezo,
		Standalone = Ixnedex,
		All = 0x7
	}
}
