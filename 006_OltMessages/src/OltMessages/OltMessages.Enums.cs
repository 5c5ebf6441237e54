/*
 * Declares byte-, ushort- and int-backed enumerations whose explicit numbers serve as codes for
 * GPIO purposes, classification rule operators, actions and results, VLAN handling options,
 * layer-3 snooping modes, traffic classes and command return codes. Only data is declared here,
 * with no methods or state. Each member's number, not its name, is what survives a cast to or from
 * the backing integer, so renumbering a member or changing a backing type changes every such
 * conversion. The enums marked [Flags] are meant to be combined with bitwise OR; the rest hold one
 * code at a time.
 */
using System;

namespace OltMessages {
    /// <summary>
    /// Purposes fall into three ranges, each opened by a Start member that shares its value with
    /// the first entry and closed by an End member one past the last: inputs 0x00–0x35, LEDs
    /// 0x40–0x4F and outputs 0x60–0x88. Values 0x36–0x3F, 0x50–0x5F and 0x89 upward have no member.
    /// </summary>
    public enum OltGpioPurposeType : byte {
        /// <summary>
        /// StartInputList and Unused both equal 0x00, so converting 0 to a string may give either
        /// name; compare numbers, not names.
        /// </summary>
        GpioPurposeStartInputList        = 0x00,
        GpioPurposeUnused                = 0x00,
        /// <summary>
        /// UserInputN equals N + 1 because 0x00 is already Unused, so UserInput0 is 0x01 and
        /// UserInput31 is 0x20.
        /// </summary>
        GpioPurposeUserInput0            = 0x01,
        GpioPurposeUserInput1            = 0x02,
        GpioPurposeUserInput2            = 0x03,
        GpioPurposeUserInput3            = 0x04,
        GpioPurposeUserInput4            = 0x05,
        GpioPurposeUserInput5            = 0x06,
        GpioPurposeUserInput6            = 0x07,
        GpioPurposeUserInput7            = 0x08,
        GpioPurposeUserInput8            = 0x09,
        GpioPurposeUserInput9            = 0x0A,
        GpioPurposeUserInput10            = 0x0B,
        GpioPurposeUserInput11            = 0x0C,
        GpioPurposeUserInput12            = 0x0D,
        GpioPurposeUserInput13            = 0x0E,
        GpioPurposeUserInput14            = 0x0F,
        GpioPurposeUserInput15            = 0x10,
        GpioPurposeUserInput16            = 0x11,
        GpioPurposeUserInput17            = 0x12,
        GpioPurposeUserInput18            = 0x13,
        GpioPurposeUserInput19            = 0x14,
        GpioPurposeUserInput20            = 0x15,
        GpioPurposeUserInput21            = 0x16,
        GpioPurposeUserInput22            = 0x17,
        GpioPurposeUserInput23            = 0x18,
        GpioPurposeUserInput24            = 0x19,
        GpioPurposeUserInput25            = 0x1A,
        GpioPurposeUserInput26            = 0x1B,
        GpioPurposeUserInput27            = 0x1C,
        GpioPurposeUserInput28            = 0x1D,
        GpioPurposeUserInput29            = 0x1E,
        GpioPurposeUserInput30            = 0x1F,
        GpioPurposeUserInput31            = 0x20,
        GpioPurposeStatsOff            = 0x21,
        GpioPurposeBaud57600            = 0x22,
        GpioPurposeCliOnly            = 0x23,
        GpioPurposeResetOlt            = 0x24,
        GpioPurposeAlarmTemperature            = 0x25,
        GpioPurposeAlarmPower            = 0x26,
        GpioPurposePulseHandler            = 0x27,
        GpioPurposeOpticalTxDegradePon1            = 0x28,
        GpioPurposeOpticalTxDegradePon2            = 0x29,
        GpioPurposeOpticalTxFailurePon1            = 0x2A,
        GpioPurposeOpticalTxFailurePon2            = 0x2B,
        GpioPurposeSlotId0            = 0x2C,
        GpioPurposeSlotId1            = 0x2D,
        GpioPurposeSlotId2            = 0x2E,
        GpioPurposeSlotId3            = 0x2F,
        GpioPurposeSlotId4            = 0x30,
        GpioPurposeUserAlarm0            = 0x31,
        GpioPurposeUserAlarm1            = 0x32,
        GpioPurposeTdo            = 0x33,
        GpioPurposeReserved            = 0x34,
        /// <summary>
        /// EndInputList is 0x35, one past Reserved (0x34), the last input entry.
        /// </summary>
        GpioPurposeEndInputList        = 0x35,
        /// <summary>
        /// StartLedList is another name for LedSignalOnPon1 (0x40), and EndLedList (0x4F) is one
        /// past LedFiberD (0x4E).
        /// </summary>
        GpioPurposeStartLedList        = 0x40,
        GpioPurposeLedSignalOnPon1        = 0x40,
        GpioPurposeLedSignalOnPon2        = 0x41,
        GpioPurposeLedSpeedPon1            = 0x42,
        GpioPurposeLedSpeedPon2            = 0x43,
        GpioPurposeLedTxActivityPon1        = 0x44,
        GpioPurposeLedTxActivityPon2        = 0x45,
        GpioPurposeLedRxActivityPon1        = 0x46,
        GpioPurposeLedRxActivityPon2        = 0x47,
        GpioPurposeLedSystemStatus        = 0x48,
        GpioPurposeLedRemoteAlarm        = 0x49,
        GpioPurposeLedRemoteLoopback        = 0x4A,
        GpioPurposeLedFiberA            = 0x4B,
        GpioPurposeLedFiberB            = 0x4C,
        GpioPurposeLedFiberC            = 0x4D,
        GpioPurposeLedFiberD            = 0x4E,
        GpioPurposeEndLedList        = 0x4F,
        /// <summary>
        /// StartOutputList is another name for UserOutput0 at 0x60. UserOutputN equals 0x60 + N, so
        /// UserOutput31 is 0x7F and the fixed-function outputs continue from 0x80.
        /// </summary>
        GpioPurposeStartOutputList        = 0x60,
        GpioPurposeUserOutput0            = 0x60,
        GpioPurposeUserOutput1            = 0x61,
        GpioPurposeUserOutput2            = 0x62,
        GpioPurposeUserOutput3            = 0x63,
        GpioPurposeUserOutput4            = 0x64,
        GpioPurposeUserOutput5            = 0x65,
        GpioPurposeUserOutput6            = 0x66,
        GpioPurposeUserOutput7            = 0x67,
        GpioPurposeUserOutput8            = 0x68,
        GpioPurposeUserOutput9            = 0x69,
        GpioPurposeUserOutput10            = 0x6A,
        GpioPurposeUserOutput11            = 0x6B,
        GpioPurposeUserOutput12            = 0x6C,
        GpioPurposeUserOutput13            = 0x6D,
        GpioPurposeUserOutput14            = 0x6E,
        GpioPurposeUserOutput15            = 0x6F,
        GpioPurposeUserOutput16            = 0x70,
        GpioPurposeUserOutput17            = 0x71,
        GpioPurposeUserOutput18            = 0x72,
        GpioPurposeUserOutput19            = 0x73,
        GpioPurposeUserOutput20            = 0x74,
        GpioPurposeUserOutput21            = 0x75,
        GpioPurposeUserOutput22            = 0x76,
        GpioPurposeUserOutput23            = 0x77,
        GpioPurposeUserOutput24            = 0x78,
        GpioPurposeUserOutput25            = 0x79,
        GpioPurposeUserOutput26            = 0x7A,
        GpioPurposeUserOutput27            = 0x7B,
        GpioPurposeUserOutput28            = 0x7C,
        GpioPurposeUserOutput29            = 0x7D,
        GpioPurposeUserOutput30            = 0x7E,
        GpioPurposeUserOutput31            = 0x7F,
        GpioPurposeOpticalTxEnablePon1        = 0x80,
        GpioPurposeOpticalTxEnablePon2        = 0x81,
        GpioPurposePon0SpeedSelect        = 0x82,
        GpioPurposePon1SpeedSelect        = 0x83,
        GpioPurposeTms            = 0x84,
        GpioPurposeTck            = 0x85,
        GpioPurposeTdi            = 0x86,
        GpioPurposeLaserOnFiberA        = 0x87,
        /// <summary>
        /// EndOutputList (0x88) is one past LaserOnFiberA (0x87), well inside the byte range.
        /// </summary>
        GpioPurposeEndOutputList        = 0x88,
    }
    /// <summary>
    /// Only bit 0 has a name, Volatile; None is the empty set and any other bit matches no member.
    /// </summary>
    [Flags()]
    public enum OltPerRuleFlags : byte {
        None            = 0,
        Volatile            = 0x01,
    }
    /// <summary>
    /// Eight consecutive codes 0x00–0x07 with no gaps, so any byte above 0x07 matches no member.
    /// </summary>
    public enum OltRuleResult : byte {
        HxOltAdvRuleIncrementStat        = 0x00,
        HxOltAdvRuleSetDiscardFlag            = 0x01,
        HxOltAdvRuleClearDiscardFlag            = 0x02,
        HxOltAdvRuleAddVlanTag        = 0x03,
        HxOltAdvRuleChangeVlanTag            = 0x04,
        HxOltAdvRuleDeleteVlanTag            = 0x05,
        HxOltAdvRuleCopyToHost            = 0x06,
        HxOltAdvRuleClearAddDeleteVlan            = 0x07,
    }
    public enum OnuActionsForUnknownGroups : byte {
        Discard            = 0,
        Ignore            = 1,
    }
    /// <summary>
    /// Codes 0x07–0x09 have no member; TelbezoEthCos and L3ProtocolType resume the sequence at 0x0A
    /// and 0x0B.
    /// </summary>
    public enum OnuFieldSelect : byte {
        Da            = 0,
        Sa            = 0x01,
        Llid            = 0x02,
        EtherType            = 0x03,
        Vlan            = 0x04,
        UserFs            = 0x05,
        IpProtocal            = 0x06,
        TelbezoEthCos            = 0x0A,
        L3ProtocolType            = 0x0B,
    }
    /// <summary>
    /// Four codes 0–3 with Reserved holding 0x01; AllowAll is the zero default.
    /// </summary>
    public enum OnuPortVlanEgressOpt : byte {
        AllowAll            = 0,
        Reserved            = 0x01,
        EgressIfUntaggedOrUnknown            = 0x02,
        ForwardTaggedMembers            = 0x03,
    }
    /// <summary>
    /// Four codes 0–3 with AllowAll at zero; ForwardTaggedMembers shares the value 0x03 with the
    /// egress option of the same name.
    /// </summary>
    public enum OnuPortVlanIngressOpt : byte {
        AllowAll            = 0,
        ForwardVidUntagUnknown            = 0x01,
        ForwardvidDiscardUnknown            = 0x02,
        ForwardTaggedMembers            = 0x03,
    }
    /// <summary>
    /// Four tag modifications 0–3, with PassUnmodified as the zero default.
    /// </summary>
    public enum OnuPortVlanTagMod : byte {
        PassUnmodified            = 0,
        AddVlanTag            = 0x01,
        RemoveVlanTag            = 0x02,
        StackVlanTag            = 0x03,
    }
    [Flags()]
    public enum OnuRulesFlags : byte {
        None            = 0,
        Volatile            = 0x01,
    }
    /// <summary>
    /// Each member is one bit, so several may be combined: StopTraffic | EraseRules gives 0x06 and
    /// all three give 0x07.
    /// </summary>
    [Flags()]
    public enum OnuRulesMessageFlags : byte {
        None            = 0,
        ResumeTraffic            = 0x01,
        StopTraffic            = 0x02,
        EraseRules            = 0x04,
    }
    /// <summary>
    /// In these four values, bit 0 is set on both Fwd members and bit 1 on both Sw members; for
    /// example, PtSwFwd 0x03 is 0x02 | 0x01.
    /// </summary>
    public enum PassThroughWay : byte {
        PtHwDrop            = 0,
        PtHwFwd            = 0x01,
        PtSwDrop            = 0x02,
        PtSwFwd            = 0x03,
    }
    /// <summary>
    /// A 16-bit flag set that uses only the low three bits; SnoopingEnable |
    /// SendPadtToClientOnTimeout is 0x05.
    /// </summary>
    [Flags()]
    public enum PppoeParamsMode : ushort {
        None            = 0,
        SnoopingEnable            = 0x01,
        SendPadtToServerOnTimeout            = 0x02,
        SendPadtToClientOnTimeout            = 0x04,
    }
    /// <summary>
    /// Codes 0x00–0x0F are contiguous, while Undefined is 0xFFFF, the largest ushort, well outside
    /// that run.
    /// </summary>
    public enum ReturnCodes : ushort {
        Ok            = 0,
        CommandNotSupported            = 0x01,
        IdUnknown            = 0x02,
        ParameterOutOfRange            = 0x03,
        CommandFailed            = 0x04,
        NotEnoughResources            = 0x05,
        NotApplicable            = 0x06,
        UnknownError            = 0x07,
        CommandTooShort            = 0x08,
        MoreToCome            = 0x09,
        NoOAMBandwidth            = 0x0A,
        NoOnuResponse            = 0x0B,
        WrongMode            = 0x0C,
        OnuReturnedError            = 0x0D,
        MultiPart            = 0x0E,
        MultiPartLast            = 0x0F,
        Undefined            = 0xFFFF,
    }
    /// <summary>
    /// All 32 five-bit codes 0x00–0x1F are named, five of them Reserved. From 0x02 to 0x0D each
    /// action has a counterpart 0x10 higher whose name ends in Forward, e.g. AddVlanTag 0x03 and
    /// AddTagForward 0x13, so bit 4 alone separates the two forms.
    /// </summary>
    public enum RuleAction : byte {
        ForwardUnaffected            = 0,
        Reserved1            = 0x01,
        SetDestination            = 0x02,
        AddVlanTag            = 0x03,
        DeleteVlanTag            = 0x04,
        SetVidAddVlanTag            = 0x05,
        SetCos            = 0x06,
        DeleteTagAddTag            = 0x07,
        DeleteTagAddTagSetVid            = 0x08,
        ClearAddTag            = 0x09,
        ClearDelTag            = 0x0A,
        ClearDelTagAndAddTag            = 0x0B,
        CopyFieldToCos            = 0x0C,
        CopyFieldToVid            = 0x0D,
        Discard            = 0x0E,
        Reserved2            = 0x0F,
        ForwardClearDiscard            = 0x10,
        Reserved3            = 0x11,
        SetDestinationForward            = 0x12,
        AddTagForward            = 0x13,
        DeleteTagForward            = 0x14,
        SetVidAddTagForward            = 0x15,
        SetCosForward            = 0x16,
        DeleteTagAddTagReplaceTagForward            = 0x17,
        DeleteTagAddTagSetVidForward            = 0x18,
        ClearAddTagForward            = 0x19,
        ClearDelTagForward            = 0x1A,
        ClearDelTagAndAddTagForward            = 0x1B,
        CopyFieldToCosForward            = 0x1C,
        CopyFieldToVidForward            = 0x1D,
        Reserved4            = 0x1E,
        Reserved5            = 0x1F,
    }
    /// <summary>
    /// Not marked [Flags], yet each member is a single bit: bit0 through bit5 cover 0x01–0x20, and
    /// Volatile is another name for 0x01, so bit0 and Volatile compare equal.
    /// </summary>
    public enum RuleFlags : int {
        bit0            = 0x01,
        bit1            = 0x02,
        bit2            = 0x04,
        bit3            = 0x08,
        bit4            = 0x10,
        bit5            = 0x20,
        Volatile            = 0x01,
    }
    /// <summary>
    /// Codes 0–7, with NeverMatch at zero, so a default-initialised value is NeverMatch.
    /// </summary>
    public enum RuleOperator : int {
        NeverMatch            = 0,
        FieldEqualToValue            = 0x01,
        FieldNotEqualToValue            = 0x02,
        FieldLessThanOrEqualToValue            = 0x03,
        FieldGreaterThanOrEqualToValue            = 0x04,
        ExistsTrueIfFieldExistsValueIgnored            = 0x05,
        NotExitsTrueIfFieldDoesNotExistValueIgnored            = 0x06,
        AlwaysMatch            = 0x07,
    }
    /// <summary>
    /// Some members are combinations: Dhcp (0x03) is DhcpSnoopingEnable |
    /// DhcpIpMacAddressLearningEnabled, and ArpSnoopingEnable (0x42) is ArpSnoopingEnableOnly
    /// (0x40) | DhcpIpMacAddressLearningEnabled (0x02). A HasFlag test against ArpSnoopingEnable
    /// therefore needs both bits set.
    /// </summary>
    [Flags()]
    public enum SharedLayer3Modes : ushort {
        Off            = 0,
        DhcpSnoopingEnable            = 0x01,
        DhcpIpMacAddressLearningEnabled            = 0x02,
        DhcpRelayAgent            = 0x04,
        DhcpRelayAgentSetGiaddr            = 0x08,
        InsertOption82ForUnicastDhcpRequestsAlso            = 0x10,
        TrustOtherDhcpRelayAgents            = 0x20,
        ArpSnoopingEnableOnly            = 0x40,
        ArpSnoopingEnable            = 0x42,
        ArpProxy            = 0x80,
        RarpSnoopingEnable            = 0x0100,
        RarpProxy            = 0x0200,
        Dhcp            = 0x03,
        DisableUpstreamArpRequestValidation            = 0x0400,
        DisableDownstreamArpReplyValidation            = 0x0800,
        DisableUpstreamArpReplyValidation            = 0x1000,
        ExcludeUdpMulticastIpFragments            = 0x2000,
        ValidateIpCheckSums            = 0x4000,
        ValidateUdpChecksums            = 0x8000,
        /// <summary>
        /// Bit10 through Bit15 are second names for the six single bits 0x0400–0x8000 declared
        /// above, so each of the 16 bits has at least one name.
        /// </summary>
        Bit10            = 0x0400,
        Bit11            = 0x0800,
        Bit12            = 0x1000,
        Bit13            = 0x2000,
        Bit14            = 0x4000,
        Bit15            = 0x8000,
    }
    /// <summary>
    /// Two single-bit options that can be OR-ed to 0x03 even though the enum lacks [Flags]; zero,
    /// the default, has no member.
    /// </summary>
    public enum SnoopingOptions : int {
        DisableDownstream            = 0x01,
        DisableUpstream            = 0x02,
    }
    /// <summary>
    /// Five exclusive behaviours numbered 0–4, with PassUnmodified as the zero default.
    /// </summary>
    public enum SwVlanBehaiviors : int {
        PassUnmodified            = 0,
        AddDefaultVlanTag            = 0x01,
        RemoveVlanTag            = 0x02,
        OverwriteWithDefaultVlanTag            = 0x03,
        DropAllTaggedFrames            = 0x04,
    }
    /// <summary>
    /// Every bit of the byte has a member, so 0xFF selects all eight; there is no zero member, and
    /// Bit5–Bit7 carry only positional names.
    /// </summary>
    [Flags()]
    public enum TrafficToControlType : byte {
        Broadcast            = 0x01,
        Multicast            = 0x02,
        ReservedMulticast            = 0x04,
        Unicast            = 0x08,
        UnknownUnicast            = 0x10,
        Bit5            = 0x20,
        Bit6            = 0x40,
        Bit7            = 0x80,
    }
    /// <summary>
    /// Reset is bit 0 and None is the empty set; no other bit is named.
    /// </summary>
    [Flags()]
    public enum UserStatsFlags : byte {
        None            = 0,
        Reset            = 1,
    }
}
