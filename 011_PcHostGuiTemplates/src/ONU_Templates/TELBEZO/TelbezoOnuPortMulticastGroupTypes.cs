/*
 * Int codes choosing which fields identify a port's multicast group.
 */
namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    public enum TelbezoOnuPortMulticastGroupTypes
    : int
    {
        UserIdAndDa             = 0,
        UserIdAndDaAndVlan      = 1,
        UserIdAndDaAndSa        = 2
    }
}
