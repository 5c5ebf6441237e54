/*
 * Flags for the services an ONU supports; GigEthernet|Voip = 1|4 = 5.
 */
using System;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    [Flags]
    public enum TelbezoOnuServicesSupported
    : int 
    {
        None = 0,
        GigEthernet = 1,
        FastEthernet = 2,
        Voip = 4,
        Tdm = 8
    }
}
