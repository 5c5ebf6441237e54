using System;

namespace VelvaLin.Telbezo
{
    #region TkTelbezoOnuMulticastSwitchingMode enum

    /// <summary>Possible TELBEZO ONU multicast switching modes</summary>
    [Comment("Possible TELBEZO ONU multicast switching modes")]
    public enum TkTelbezoOnuMulticastSwitchingMode : byte
    {
        /// <summary>IGMP snooping mode</summary>
        [Comment("IGMP snooping mode")]
        IgmpSnooping = 0,
        /// <summary>TELBEZO controllable -- snooping disabled</summary>
        [Comment("TELBEZO controllable -- snooping disabled")]
        TelbezoControllable = 1
    }
    #endregion

    #region TkTelbezoOnuPortVlanMode enum

    /// <summary>Possible modes for TELBEZO ONU port VLAN</summary>
    [Comment("Possible modes for TELBEZO ONU port VLAN")]
    public enum TkTelbezoOnuPortVlanMode : byte
    {
        /// <summary>Transparent (pass-through) VLAN mode</summary>
        [Comment("Transparent (pass-through) VLAN mode")]
        Transparent = 0,
        /// <summary>Add tag VLAN mode</summary>
        [Comment("Add tag VLAN mode")]
        Tag = 1,
        /// <summary>Translate tag VLAN mode</summary>
        [Comment("Translate tag VLAN mode")]
        Translate = 2
    }
    #endregion

    #region TkTelbezoOnuFecModeType enum

    /// <summary>Possible TELBEZO ONU FEC modes</summary>
    [Comment("Possible TELBEZO ONU FEC modes")]
    public enum TkTelbezoOnuFecModeType : byte
    {
        /// <summary>Unknown mode</summary>
        [Comment("Unknown mode")]
        Unknown = 1,
        /// <summary>FEC supported or enabled</summary>
        [Comment("FEC supported or enabled")]
        SupportedOrEnable = 2,
        /// <summary>FEC unsupported or disabled</summary>
        [Comment("FEC unsupported or disabled")]
        UnsupportedOrDisable = 3
    }
    #endregion

    #region TkTelbezoOnuServicesSupported enum

    /// <summary>Possible services to support for a TELBEZO ONU</summary>
    [Comment("Possible services to support for a TELBEZO ONU")]
    [Flags]
    public enum TkTelbezoOnuServicesSupported : byte
    {
        /// <summary>No services (0)</summary>
        [Comment("No services (0)")]
        None = 0,
        /// <summary>Has a gigabit ethernet port</summary>
        [Comment("Has a gigabit ethernet port")]
        GePort = 0x01,
        /// <summary>Has a fast ethernet port</summary>
        [Comment("Has a fast ethernet port")]
        FePort = 0x02,
        /// <summary>Has a voice-over-IP port</summary>
        [Comment("Has a voice-over-IP port")]
        Voip = 0x04,
        /// <summary>Has a TDM port</summary>
        [Comment("Has a TDM port")]
        Tdm = 0x08
    }
    #endregion

    #region TkTelbezoOnuAutoCaps enum

    /// <summary>ONU auto-negotiation abilities. For further details see 802.3 2005 Section 2 30.6.1.1.1.5/6</summary>
    [Comment("ONU auto-negotiation abilities. For further details see 802.3 2005 Section 2 30.6.1.1.1.5/6")]
    public enum TkTelbezoOnuAutoCaps : ushort
    {
        /// <summary>OamAutoCapGlobal</summary>
        [Comment("OamAutoCapGlobal")]
        OamAutoCapGlobal = 0,
        /// <summary>OamAutoCapOther</summary>
        [Comment("OamAutoCapOther")]
        OamAutoCapOther = 1,
        /// <summary>OamAutoCapUnknown</summary>
        [Comment("OamAutoCapUnknown")]
        OamAutoCapUnknown = 2,
        /// <summary>OamAutoCap10T</summary>
        [Comment("OamAutoCap10T")]
        OamAutoCap10T = 0x0E,
        /// <summary>OamAutoCap10TFD</summary>
        [Comment("OamAutoCap10TFD")]
        OamAutoCap10TFD = 0x8E,
        /// <summary>OamAutoCap100T4</summary>
        [Comment("OamAutoCap100T4")]
        OamAutoCap100T4 = 0x17,
        /// <summary>OamAutoCap100TX</summary>
        [Comment("OamAutoCap100TX")]
        OamAutoCap100TX = 0x19,
        /// <summary>OamAutoCap100TXFD</summary>
        [Comment("OamAutoCap100TXFD")]
        OamAutoCap100TXFD = 0xFC,
        /// <summary>OamAutoCapFdxPause</summary>
        [Comment("OamAutoCapFdxPause")]
        OamAutoCapFdxPause = 0x0138,
        /// <summary>OamAutoCapFdxAPause</summary>
        [Comment("OamAutoCapFdxAPause")]
        OamAutoCapFdxAPause = 0x0139,
        /// <summary>OamAutoCapFdxSPause</summary>
        [Comment("OamAutoCapFdxSPause")]
        OamAutoCapFdxSPause = 0x013A,
        /// <summary>OamAutoCapFdxBPause</summary>
        [Comment("OamAutoCapFdxBPause")]
        OamAutoCapFdxBPause = 0x013B,
        /// <summary>OamAutoCap100T2</summary>
        [Comment("OamAutoCap100T2")]
        OamAutoCap100T2 = 0x20,
        /// <summary>OamAutoCap100T2FD</summary>
        [Comment("OamAutoCap100T2FD")]
        OamAutoCap100T2FD = 0x0142,
        /// <summary>OamAutoCap1000X</summary>
        [Comment("OamAutoCap1000X")]
        OamAutoCap1000X = 0x24,
        /// <summary>OamAutoCap1000XFD</summary>
        [Comment("OamAutoCap1000XFD")]
        OamAutoCap1000XFD = 0x016A,
        /// <summary>OamAutoCap1000T</summary>
        [Comment("OamAutoCap1000T")]
        OamAutoCap1000T = 0x28,
        /// <summary>OamAutoCap1000TFD</summary>
        [Comment("OamAutoCap1000TFD")]
        OamAutoCap1000TFD = 0x0192,
        /// <summary>OamAutoCapRemFault1</summary>
        [Comment("OamAutoCapRemFault1")]
        OamAutoCapRemFault1 = 0x25,
        /// <summary>OamAutoCapRemFault2</summary>
        [Comment("OamAutoCapRemFault2")]
        OamAutoCapRemFault2 = 0x0174,
        /// <summary>OamAutoCapIsoEthernet</summary>
        [Comment("OamAutoCapIsoEthernet")]
        OamAutoCapIsoEthernet = 0x1F5D
    }
    #endregion

    #region TkTelbezoOnuPort enum

    /// <summary>TELBEZO labelled ONU ports</summary>
    [Comment("TELBEZO labelled ONU ports")]
    public enum TkTelbezoOnuPort : ushort
    {
        /// <summary>EPON Port</summary>
        [Comment("EPON Port")]
        Epon = 0,
        /// <summary>User Port (UNI) 1</summary>
        [Comment("User Port (UNI) 1")]
        User1 = 1,
        /// <summary>User Port (UNI) 2</summary>
        [Comment("User Port (UNI) 2")]
        User2 = 2
    }
    #endregion

    #region TkTelbezoOnuClassifField enum

    /// <summary>TELBEZO classification field selectors</summary>
    [Comment("TELBEZO classification field selectors")]
    public enum TkTelbezoOnuClassifField : byte
    {
        ///<summary>MAC destination address</summary>
        [Comment("MAC destination address")]
        Da = 0,
        ///<summary>MAC source address</summary>
        [Comment("MAC source address")]
        Sa = 1,
        ///<summary>VLAN priority (CoS)</summary>
        [Comment("VLAN priority (CoS)")]
        VlanPri = 2,
        ///<summary>VLAN ID</summary>
        [Comment("VLAN ID")]
        VlanId = 3,
        ///<summary>EtherType</summary>
        [Comment("EtherType")]
        EthType = 4,
        ///<summary>IP destination address</summary>
        [Comment("IP destination address")]
        DestIp = 5,
        ///<summary>IP source address</summary>
        [Comment("IP source address")]
        SourceIp = 6,
        ///<summary>IP protocol type</summary>
        [Comment("IP protocol type")]
        IpType = 7,
        ///<summary>IP ToS</summary>
        [Comment("IP ToS")]
        IpTos = 8,
        ///<summary>IP precedence</summary>
        [Comment("IP precedence")]
        IpPrec = 9,
        ///<summary>UDP source port</summary>
        [Comment("UDP source port")]
        SourcePort = 10,
        ///<summary>UDP desintation port</summary>
        [Comment("UDP desintation port")]
        DestPort = 11
    }
    #endregion

    #region TkTelbezoOnuClassifOperator enum

    /// <summary>TELBEZO classification operators</summary>
    [Comment("TELBEZO classification operators")]
    public enum TkTelbezoOnuClassifOperator : byte
    {
        ///<summary>Never match</summary>
        [Comment("Never match")]
        NeverMatch = 0,
        ///<summary>LHS == RHS</summary>
        [Comment("LHS == RHS")]
        Equal = 1,
        ///<summary>LHS != RHS</summary>
        [Comment("LHS != RHS")]
        NotEqual = 2,
        ///<summary>LHS &lt;= RHS</summary>
        [Comment("LHS <= RHS")]
        Lteq = 3,
        ///<summary>LHS &gt;= RHS</summary>
        [Comment("LHS >= RHS")]
        Gteq = 4,
        ///<summary>Match if the field exists</summary>
        [Comment("Match if the field exists")]
        Exist = 5,
        ///<summary>Match if the field does not exist</summary>
        [Comment("Match if the field does not exist")]
        NotExist = 6,
        ///<summary>Always match</summary>
        [Comment("Always match")]
        AlwaysMatch = 7,
    }
    #endregion
}
