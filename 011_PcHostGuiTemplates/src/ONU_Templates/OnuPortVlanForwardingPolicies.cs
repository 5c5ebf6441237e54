/*
 * Four byte-coded policies for forwarding port traffic by VLAN ID.
 */
namespace PcHostGui.Templates.ONU_Templates
{
    public enum OnuPortVlanForwardingPolicies : byte
    {
        IgnoreVid       = 0,
        ForwardOnVid    = 1,
        DiscardOnUnkown = 2,
        ForwardIfMember = 3
    }
}
