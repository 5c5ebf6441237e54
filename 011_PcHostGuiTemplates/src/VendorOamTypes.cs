using System;

namespace PcHostGui.Templates
{
    /// <summary>The vendor OAM sets a device speaks.</summary>
    [Flags]
    public enum VendorOamTypes
    {
        None = 0,
        Ixnedex = 1,
        Telbezo = 2
    }
}
