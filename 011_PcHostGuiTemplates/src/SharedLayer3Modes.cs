/*
 * Flag set for DHCP, ARP and RARP snooping, relay and proxy features, one bit each from 0 to 13;
 * Off (0) clears them all. Settings combine with OR, e.g. DhcpSnoopingEnable|DhcpRelayAgent = 1|4
 * = 5.
 */
using System;

namespace PcHostGui.Templates
{
    [Flags]
    public enum SharedLayer3Modes : int
    {
        Off                                     = 0,
        DhcpSnoopingEnable                      = 1<<0,
        DhcpIpMacAddressLearningEnabled         = 1<<1,
        DhcpRelayAgent                          = 1<<2,
        DhcpRelayAgentSetGiaddr                 = 1<<3,
        InsertOption82ForUnicastDhcpRequestsAlso= 1<<4,
        TrustOtherDhcpRelayAgents               = 1<<5,
        ArpSnoopingEnableOnly                   = 1<<6,
        ArpProxy                                = 1<<7,
        RarpSnoopingEnable                      = 1<<8,
        RarpProxy                               = 1<<9,
        /// <summary>
        /// Setting any of these three Disable bits turns a validation check off rather than turning
        /// a feature on.
        /// </summary>
        DisableUpstreamArpRequestValidation     = 1<<10,
        DisableDownstreamArpReplyValidation     = 1<<11,
        DisableUpstreamArpReplyValidation       = 1<<12,
        ExcludeUdpMulticastIpFragments          = 1<<13
    }
}
