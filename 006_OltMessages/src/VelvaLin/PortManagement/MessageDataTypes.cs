namespace VelvaLin.PortManagement
{
    #region TkMdiMode enum

    /// <summary>Mdi Mode</summary>
    [Comment("Mdi Mode")]
    public enum TkMdiMode : byte
    {
        /// <summary>None</summary>
        [Comment("None")]
        MdiNone = 0,

        /// <summary>Auto</summary>
        [Comment("Auto")]
        MdiAuto = 1,

        /// <summary>Manual</summary>
        [Comment("Manual")]
        MdiManual = 2,

        /// <summary>Crossover</summary>
        [Comment("Crossover")]
        MdiCrossover = 3
    }
    #endregion

    #region TkOnuAutoNegoCaps enum

    /// <summary>Auto-negotiation capabilities</summary>
    [System.Flags]
    [Comment("Auto-negotiation capabilities")]
    public enum TkOnuAutoNegoCaps : ushort
    {
        /// <summary>Half-duplex operation</summary>
        [Comment("Half-duplex operation")]
        HalfDuplex  = 0x0001,
        /// <summary>Full-duplex operation</summary>
        [Comment("Full-duplex operation")]
        FullDuplex  = 0x0002,
        /// <summary>10 Mbps</summary>
        [Comment("10 Mbps")]
        Mbps10      = 0x0004,
        /// <summary>100 Mbps 100</summary>
        [Comment("100 Mbps 100")]
        Mbps100     = 0x0008,
        /// <summary>1000 Mbps (1 Gbps)</summary>
        [Comment("1000 Mbps (1 Gbps)")]
        Mbps1000    = 0x0010,
        /// <summary>10000 Mbps (10 Gbps)</summary>
        [Comment("10000 Mbps (10 Gbps)")]
        Mbps10000   = 0x0020,
        /// <summary>Flow control</summary>
        [Comment("Flow control")]
        FlowCtrl    = 0x0040,
        /// <summary>Auto-select MDI/MDI-X</summary>
        [Comment("Auto-select MDI/MDI-X")]
        AutoMdi     = 0x0080
    }
    #endregion

    #region TkFecMode enum

    /// <summary>Fec Mode for OLT</summary>
    [Comment("Fec Mode for OLT")]
    public enum TkFecMode : byte
    {
        /// <summary>Off</summary>
        [Comment("Off")]
        FecOff = 0,

        /// <summary>On Globally</summary>
        [Comment("On Globally")]
        FecOn = 1,

        /// <summary>On per Link</summary>
        [Comment("On per Link")]
        FecPerLink = 2
    }
    #endregion

    #region TkOnuPriType enum

    /// <summary>Priority mode types</summary>
    [Comment("Priority mode types")]
    public enum TkOnuPriType : byte
    {
        /// <summary>VLAN CoS</summary>
        [Comment("VLAN CoS")]
        Cos = 0,
        /// <summary>VLAN ToS</summary>
        [Comment("VLAN ToS")]
        Tos = 1,
        /// <summary>DiffServ/Traffic Class</summary>
        [Comment("DiffServ/Traffic Class")]
        DiffServ = 2
    }
    #endregion

    #region TkPortSpeed enum

    /// <summary>Port speeds</summary>
    [Comment("Port speeds")]
    public enum TkPortSpeed : byte
    {
        /// <summary>10 Mbps</summary>
        [Comment("10 Mbps")]
        TenMbps = 0,
        /// <summary>100 Mbps</summary>
        [Comment("100 Mbps")]
        OneHundredMbps = 1,
        /// <summary>1000 Mbps</summary>
        [Comment("1000 Mbps")]
        OneGbps = 2,
        /// <summary>2000 Mbps</summary>
        [Comment("2000 Mbps")]
        TwoGbps = 3
    }
    #endregion
}
