/*
 * Picks one of two ONU forwarding modes, stored as a byte code.
 */
namespace PcHostGui.Templates.ONU_Templates
{
    public enum OnuBridgingForwardingMode : byte
    {
        Forward8021d       = 0,
        MacAccessControl   = 1
    }
}
