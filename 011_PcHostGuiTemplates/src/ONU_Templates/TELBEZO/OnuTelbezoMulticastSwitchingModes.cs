/*
 * Int-coded multicast switching mode: IGMP snooping or controllable.
 */
namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    public enum OnuTelbezoMulticastSwitchingModes
    : int
    {
        IgmpSnooping     = 0,
        TelbezoControllable  = 1
    }
}
