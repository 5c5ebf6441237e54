/*
 * Defines the numeric code tables for the OLT communication library: port label numbers, alarm
 * codes, EAP codes and request types, filter field selectors and operators, a message version and
 * statistics IDs. Each enum except MessageVersion fixes its underlying type (Int16, byte or
 * Int32), so a cast to that type gives the wire-width number. None of them is marked Flags, and
 * none carries behavior. Callers pass these values around and cast them to and from raw numbers.
 */
using System;

namespace OltCommunicationLib
{
    /// <summary>
    /// ONU and OLT names share numbers here. For example, value 1 is onuUserPort1, oltLNP, oltLNP1
    /// and ONU_UNI_ENET all at once, and value 0 is onuEpon, oltEpon and LinkLayer. ToString on
    /// such a value may print any of its names, so compare by number, not by name.
    /// </summary>
    public enum PortLabels : Int16
    {
        onuEpon = 0,
        onuUserPort1 = 1,
        onuUserPort2 = 2,
        onuUserPort3 = 3,
        onuUserPort4 = 4,
        onuUserPort5 = 5,
        onuUserPort6 = 6,
        onuUserPort7 = 7,
        onuUserPort8 = 8,
        onuUserPort9 = 9,
        onuUserPort10 = 10,
        /// <summary>
        /// OLT-side labels restart at 0 and overlap the ONU-side numbers above, so the side a value
        /// refers to is not recorded in the value itself.
        /// </summary>
        oltEpon = 0,
        oltLNP = 1,
        oltLNP1 = 1,
        oltLNP2 = 2,
        // names old OltMessages files use: a link addressed as its own (EPON-side) port; the first UNI Ethernet port
        LinkLayer = 0,
        ONU_UNI_ENET = 1
    }

    /// <summary>
    /// Codes are grouped by high nibble: 0x1x are link faults, 0x2x port states, 0x4x dying gasp
    /// and power, 0x6x critical events, and 0x8x to 0x9x other alarms. A byte inside a gap, such as
    /// 0x61, still casts but Enum.IsDefined returns false for it.
    /// </summary>
    public enum AlarmCodes : byte
    {
        StandardLinkFault = 0x10,
        LossofSignalLOS = 0x11,
        TransmitFail = 0x12,
        TransmitDegrade = 0x13,
        QueueOverflow = 0x14,
        MAClearningtableoverflow = 0x15,
        DuplicateMACRegistration = 0x16,
        ReportTimeout = 0x17,
        GateTimeout = 0x18,
        OAMKeepaliveTimeout = 0x19,
        KeyExchangeFailure = 0x1a,
        AutoNegotiationFailure = 0x1B,
        ExternalLinkFaultAlarm = 0x1C,

        Loopback = 0x20,
        PortDisabled = 0x21,

        StandardDyingGasp = 0x40,
        Power = 0x41,
        ExternalDyingGasp = 0x42,

        StandardCriticalEvent = 0x60,
        ExternalCriticalEvent = 0x62,

        StandardOtherAlarm = 0x80,
        Temperature = 0x81,
        ExternalAlarmGpio = 0x82,
        Authenticationinformationunavailable = 0x83,
        UserAlarm0 = 0x84,
        UserAlarm1 = 0x85,
        StatisticsAlarm = 0x86,
        NumLinks = 0x87,
        JumboFrameReceived = 0x88,
        MixedNetworkError = 0x89,
        Layer3IpMacTableOverflow = 0x8a,
        IgmpDosAttackAlarm = 0x8b,
        DhcpArpDosAttackAlarm = 0x8c,
        EapolDosAttackAlarm = 0x8d,
        IgmpCacForVid1 = 0x8e,
        IgmpCacForVid2 = 0x8f,
        IgmpCacForVid3 = 0x90,
        IgmpCacForVid4 = 0x91,
        IgmpCacForVid5 = 0x92,
        IgmpCacForVid6 = 0x93,
        IgmpCacForVid7 = 0x94,
        IgmpCacForVid8 = 0x95,
        IgmpCacForFcfs = 0x96,
        SlowProtocalDos = 0x97,
        RstpProtocalDos = 0x98,
        FpgaProgrammingError = 0x99,
        IgmpOutOfLinearRules = 0x9a,
        HxAlarmPppoeTblOflow = 0x9b,
        HxAlarmDosAttPppoe = 0x9c,
        HxAlarmDosAttUserFrame = 0x9d
    }

    /// <summary>
    /// Unlike EapRequestTypes, the underlying type is Int32, so writing a code into a single byte
    /// needs an explicit narrowing cast.
    /// </summary>
    public enum EapCodes : Int32
    {
        Request = 0x01,
        Response = 0x02,
        Success = 0x03,
        Failure = 0x04
    }

    public enum EapRequestTypes : byte
    {
        Identity = 0x01,
        Notification = 0x02,
        NakResponseonly = 0x03,
        MD5_Challenge = 0x04,
        One_TimePasswordOTP = 0x05,
        GenericTokenCard = 0x06,
    }

    /// <summary>
    /// These use the same byte range as OltFieldSelect but with different meanings from 0x05 up.
    /// For example, 0x06 is IPProtocolType here but IpDa there, so casting between the two enums
    /// changes the meaning.
    /// </summary>
    public enum FilterFieldSelect : byte
    {
        DestinationMACAddress = 0x00,
        SourceMACAddress = 0x01,
        LLID = 0x02,
        EtherType = 0x03,
        VLANtag = 0x04,
        Priority = 0x05,
        IPProtocolType = 0x06,
        UserDefined = 0x07
    }

    /// <summary>
    /// NeverMatch is 0, so default(FilterOperators) and any zero-initialized field never match.
    /// </summary>
    public enum FilterOperators : byte
    {
        NeverMatch = 0x00,
        EqualTo = 0x01,
        NotEqualTo = 0x02,
        LessThanOrEqualTo = 0x03,
        GreaterThanOrEqualTo = 0x04,
        MatchWhenFieldExists = 0x05,
        MatchWhenFieldDoesNotExist = 0x06,
        AlwaysMatch = 0x07
    }

    /// <summary>
    /// With no explicit values, One is 0 and Two is 1, so an unset MessageVersion reads as One.
    /// </summary>
    public enum MessageVersion
    {
        One,
        Two
    }

    /// <summary>
    /// IDs run without gaps from 0x01 to 0x24, and 0 has no name. A default(StatisticsIds)
    /// therefore names no statistic.
    /// </summary>
    public enum StatisticsIds : byte
    {
        Octetstransferred = 0x01,
        Totalframestransferred = 0x02,
        Unicastframestransferred = 0x03,
        Broadcastframestransferred = 0x04,
        Multicastframestransferred = 0x05,
        CRC_32Errors = 0x06,
        UndersizeFrames = 0x07,
        OversizeFrames = 0x08,
        Collisions = 0x09,
        b64OctetFrames = 0x0a,
        b65_127OctetFrames = 0x0b,
        b128_255OctetFrames = 0x0c,
        b256_511OctetFrames = 0x0d,
        b512_1023OctetFrames = 0x0e,
        b1024_1518OctetFrames = 0x0f,
        b1519PlusOctetFrames = 0x10,
        Framesdroppedqueueoverflow = 0x11,
        Octetsdroppedqueueoverflow = 0x12,
        Octetsdelayed = 0x13,
        Octetsgranted = 0x14,
        Octetsgrantedbutunused = 0x15,
        MaximumDelayunitsof100usec = 0x16,
        CRC_8preambleErrors = 0x17,
        Linecodeerrors = 0x18,
        PauseFrames = 0x19,
        ErroredFrameSeconds = 0x1A,
        ErroredFramePeriod = 0x1B,
        ErroredFrameSecondsSummary = 0x1C,
        MPCPFrames = 0x1D,
        MPCPDiscoveryWindows = 0x1E,
        MPCPDiscoveryTimeout = 0x1F,
        MPCPRegisterRequests = 0x20,
        MPCPRegisterAcks = 0x21,
        MPCPRegisterReports = 0x22,
        MPCPGates = 0x23,
        MPCPRegisters = 0x24
    }
}
