/*
 * Defines byte and uint codes for global rules, IGMP statistics requests, MPCP gate modes and
 * multicast label types.
 */
using System;
using OltCommunicationLib;
using Utilities;
using OltMessages;

namespace OltMessages
{
    /// <summary>
    /// Only None (0) is named, so any other value must come from a numeric cast.
    /// </summary>
    [Flags]
    public enum OltGlobalRulesFlags : byte
    {
        None = 0x00
    }

    [Flags]
    public enum IgmpStatsFlags : uint
    {
        None = 0x00000000,
        Reset = 0x00000001
    }

    /// <summary>
    /// Modes 0 and 1 reuse the numbers of HxMpcpGateModeFlags below, so the same byte reads
    /// differently depending on which enum it is cast to.
    /// </summary>
    public enum HxMpcpGateMode : byte
    {
        HxMpcpGateModeIxnedex = 0,
        HxMpcpGateModeCustom = 1
    }
    
    // overlap on purpose        
    public enum HxMpcpGateModeFlags : byte
    {
        HxMpcpMgmNone = 0,
        HxMpcpMgmForceReport = 0x01
    }

    public enum HxMulticastLabelTypes : byte
    {
        None = 0,
        VlanIpv4 = 1
    }
}
