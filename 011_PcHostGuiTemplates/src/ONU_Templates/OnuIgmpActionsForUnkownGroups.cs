/*
 * Byte-coded action for IGMP traffic to unknown groups: discard or ignore.
 */
namespace PcHostGui.Templates.ONU_Templates
{
    public enum OnuIgmpActionsForUnkownGroups : byte
    {
        Discard = 0,
        Ignore  = 1
    }
}
