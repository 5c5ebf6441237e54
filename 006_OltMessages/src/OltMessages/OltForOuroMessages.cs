/*
 * Defines byte-sized codes used for OLT filtering and forwarding: field selectors, hardware versus
 * processor forwarding, pass-through handling, discard or forward actions, and IGMP option bits.
 */
using System;
using Utilities;
using OltCommunicationLib;
using AutoPacker;
using OltMessages;

namespace OltMessages
{
    public enum OltFieldSelect : byte
    {
        Da          = 0x00,
        Sa          = 0x01,
        LlidIndex   = 0x02,
        EthType     = 0x03,
        Vlan        = 0x04,
        TosPri      = 0x05,
        IpDa        = 0x06,
        CosPri      = 0x07,
        CosPriOnly  = 0x08,
		UdpDestPort = 0x09,		
		IpProtocol  = 0x0a,
    }

    public enum HxFwdMode : byte
    {
        HxFwdThroughProc = 0,
        HxHardwareFwd = 1
    }

    public enum HxPassThrough : byte
    {
        HxPassThroughDrop = 0,
        HxPassThroughIgnore = 1
    }

    public enum HxFilterActions : byte
    {
        Discard = 0,
        Forward = 1
    }

    /// <summary>
    /// These bits combine by OR. For example, validating both the IGMP and IP checksums is 0x0003,
    /// adding the unmanaged-IGMP drop gives 0x0007, and HxIgmpOptNone (0) means no options.
    /// </summary>
    [Flags]
    public enum HxIgmpOptionBits : ushort
    {
        HxIgmpOptNone = 0,
        HxIgmpOptValidateIgmpCsum = 0x0001,
        HxIgmpOptValidateIpCsum = 0x0002,
        HxIgmpOptDropUnmanagedIgmp = 0x0004
    }
}
