/*
 * Enumerations for OLT statistics requests and lookup-engine RAM and table selection; most are
 * byte-backed so each value fits one byte of a message field.
 */
using System;

namespace VelvaLin.Developer
{
    #region TkOltStatsClass enum

    /// <summary>
    /// Values run 0 to 5 with no gaps, so a byte in that range maps straight to a named class.
    /// </summary>
    public enum TkOltStatsClass : byte
    {
        EponUp = 0,
        EponDn = 1,
        LnpUp = 2,
        LnpDn = 3,
        Igmp = 4,
        Beltara = 5,
    }
    #endregion

    #region TkOltStatsFlags enum

    /// <summary>
    /// Each member is a single bit with an int base, so they combine: Reset | NoZeros is 0x0005;
    /// HasFlag(None) is always true.
    /// </summary>
    [Flags]
    public enum TkOltStatsFlags
    {
        None = 0x0000,
        Reset = 0x0001,
        NotSupported = 0x0002,
        NoZeros = 0x0004,
    }
    #endregion

    #region TkOltStatsBeltaraMod enum

    public enum TkOltStatsBeltaraMod : byte
    {
        Interrupts = 0,
        Learning = 1,
    }
    #endregion

    #region TkOltStatsBeltaraLearningStats enum

    public enum TkOltStatsBeltaraLearningStats : byte
    {
        LearningCount = 0,
        AgingCount = 1,
        MovedLearnCount = 2,
        IntStatus = 3,
    }
    #endregion

    /// <summary>
    /// Linear and binary names share values 0 to 3, so ThirdStageCommonLinearTable equals
    /// BinaryReserved, and the enum's name for such a value is ambiguous.
    /// </summary>
    public enum LueRamNum : byte
    {
        // Linear tables
        ThirdStageCommonLinearTable = 0,
        ThirdStageIndexLinearTable = 1,
        SixthStageCommonLinearTable = 2,
        SixthStageIndexLinearTable = 3,

        BinaryReserved = 0,
        BinaryMainRAM1 = 1,
        BinaryMainRAM2 = 2,
        BinaryMainRAM3 = 3,
        BinaryMainRAM4 = 4,
        BinaryMainStandbyRAM5 = 5,
        BinaryShadowRAM1 = 6,
        BinaryShadowRAM2 = 7,
        BinaryShadowRAM3 = 8,
        BinaryShadowRAM4 = 9,
        BinaryShadowStandbyRAM5 = 10,
        BinaryMainAndShadowRAM1 = 11,
        BinaryMainAndShadowRAM2 = 12,
        BinaryMainAndShadowRAM3 = 13,
        BinaryMainAndShadowRAM4 = 14,
        BinaryMainAndShadowRAM5 = 15

    }
    public enum LueDataPortTableSel : byte
    {
        // select one of 10 tables to be retrieved from the header.
        TableSelBinary = 0x0,
        TableSelStatistics = 0x1,
        TableSelLinearChn1 = 0x2,
        TableSelLinearChn2 = 0x3,
        TableSelLinearChn3 = 0x4,
        TableSelLinearChn4 = 0x5,
        TableSelFifoRamChn1 = 0x6,
        TableSelFifoRamChn2 = 0x7,
        TableSelFifoRamChn3 = 0x8,
        TableSelFifoRamChn4 = 0x9,
        TableSelReserved = 0xA,
        /// <summary>
        /// 0x10 lies outside the 0x0 to 0xA table range, so it never matches a real table selector.
        /// </summary>
        TableSelInvalid = 0x10               // to cause next response packet be recognized as first packet
    }


}
