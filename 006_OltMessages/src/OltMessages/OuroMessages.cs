/*
 * Defines byte, int and ushort codes for bridge modes, traffic direction, group forwarding
 * qualifiers, IGMP frame types, OAM auto-negotiation capabilities, and IGMP join and leave
 * behavior. Only HxJoinWays is marked Flags. Several enums give one number more than one name, so
 * values should be compared numerically.
 */
using System;
using OltCommunicationLib;
using Utilities;
using OltMessages;

namespace OltMessages
{
    /// <summary>
    /// Modes are consecutive from 0 to 15, so any byte above 15 has no name.
    /// </summary>
    public enum BridgeModes : byte
    {
        SimpleBridged = 0,
        DedicatedSingleVLAN = 1,
        DedicatedDoubleVLAN = 2,
        SharedVLAN = 3,
        TransparentVLAN = 4,
        TranslatedVLAN = 5,
        LinkCrossConnect = 6,
        PrioritizedVLAN = 7,
        PriorityCopySingleVLAN = 8,
        PriorityCopyDoubleVLAN = 9,
        PriorityCopySharedVLAN = 10,
        PrioritySharedVlan = 11,
        PrioritySimpleBridged = 12,
        TransparentPrioritySharedVlan = 13,
        TransparentVlanWithBroadcast = 14,
        DoubleTaggedSharedVlan = 15
    }

    public enum Directions : byte
    {
        Upstream = 0,
        Downstream = 1
    }

    /// <summary>
    /// Values are single bits but the enum is not marked Flags. An OR such as
    /// ForwardByL2DestinationAddress with ForwardByVid gives 0x03, which ToString prints as a plain
    /// number.
    /// </summary>
    public enum GroupForwardingQualifer : int
    {
        ForwardByL2DestinationAddress = 0x01,
        ForwardByVid = 0x02,
        ForwardByIpDestinationAddress = 0x04,
        ForwardByIpSourcesAddress = 0x08,
        ForwardByLogicalLink = 0x10
    }

    /// <summary>
    /// Values 0 to 2 are received frames, 3 to 5 are generated frames, and 6 covers everything
    /// else.
    /// </summary>
    public enum IgmpFrameType : int
    {
        ReceivedReport = 0,
        ReceivedQuery = 1,
        ReceivedLeave = 2,
        GeneratedReport = 3,
        GeneratedQuery = 4,
        GeneratedLeave = 5,
        AllOtherTypes = 6
    }

    /// <summary>
    /// These are distinct codes, not bits, so they must not be combined with OR.
    /// </summary>
    public enum OamAutoNegoModes : ushort
    {
        OamAutoCapGlobal = 0x0000,      // 0
        OamAutoCapOther = 0x0001,       // 1
        OamAutoCapUnknown = 0x0002,     // 2
        OamAutoCap10T = 0x0e,           // 14
        OamAutoCap10TFD = 0x8e,         // 142
        OamAutoCap100T4 = 0x17,         // 23
        OamAutoCap100TX = 0x19,         // 25
        OamAutoCap100TXFD = 0x00fc,     // 252
        OamAutoCapFdxPause = 0x0138,    // 312
        OamAutoCapFdxAPause = 0x0139,   // 313
        OamAutoCapFdxSPause = 0x013a,   // 314
        OamAutoCapFdxBPause = 0x013b,   // 315
        OamAutoCap100T2 = 0x0020,       // 32
        OamAutoCap100T2FD = 0x0142,     // 322
        OamAutoCap1000X = 0x24,         // 36
        OamAutoCap1000XFD = 0x16a,      // 362
        OamAutoCap1000T = 0x28,         // 40
        OamAutoCap1000TFD = 0x192,      // 402
        OamAutoCapRemFault1 = 0x25,     // 37
        OamAutoCapRemFault2 = 0x174,    // 372
        OamAutoCapIsoEthernet = 0x1f5d  // 8029
    }

    /// <summary>
    /// Normal (0x03) equals RespondToQueries OR RemoveOnNoQueryResponse. Pinned shares 0x01 with
    /// RespondToQueries, so a value of 0x01 cannot tell the two apart and ToString may print either
    /// name. Static is 0, no bits set.
    /// </summary>
    [Flags]
    public enum HxJoinWays : byte
    {
		HxJoinWayRespondToQueries = 0x01,
		HxJoinWayRemoveOnNoQueryResponse = 0x02,
		HxJoinWayNormal = 0x03,
		
		HxJoinWayPinned = 0x01,
		HxJoinWayStatic = 0x00
    }

    /// <summary>
    /// These are sequential choices from 0 to 2, not bits.
    /// </summary>
    public enum HxLeaveWays : byte
    {
        HxLeaveWayRemoveGroup = 0,
        HxLeaveWayRemoveGroupAndSendLeave = 1,
        HxLeaveWayBeginLmqSequence = 2
    }
}
