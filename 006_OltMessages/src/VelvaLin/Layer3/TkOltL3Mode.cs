using System;

namespace VelvaLin.Layer3
{
    #region TkOltL3Mode enum

    /// <summary>L3 mode bits</summary>
    [Flags]
    [Comment("L3 mode bits")]
    public enum TkOltL3Mode : ushort
    {
        /// <summary>DHCP Snooping Enable</summary>
        [Comment("DHCP Snooping Enable")]
        DhcpSnooping = 0x0001,
        /// <summary>DHCP IP / MAC Address Learning Enable</summary>
        [Comment("DHCP IP / MAC Address Learning Enable")]
        DhcpLearning = 0x0002,
        /// <summary>DHCP Relay Agent (insert Option 82 if prov’d)</summary>
        [Comment("DHCP Relay Agent (insert Option 82 if prov’d)")]
        RelayAgent = 0x0004,
        /// <summary>DHCP Relay Agent Set 'giaddr'</summary>
        [Comment("DHCP Relay Agent Set 'giaddr'")]
        RelayAgentSetGiaddr = 0x0008,
        /// <summary>Insert Opt 82 for Unicast DHCP Requests also</summary>
        [Comment("Insert Opt 82 for Unicast DHCP Requests also")]
        InsertOpt82ForUnicast = 0x0010,
        /// <summary>Trust Other DHCP Relay Agent</summary>
        [Comment("Trust Other DHCP Relay Agent")]
        TrustOtherRelayAgent = 0x0020,
        /// <summary>ARP Snooping Enable (Needs DHCP IP Learning)</summary>
        [Comment("ARP Snooping Enable (Needs DHCP IP Learning)")]
        ArpSnooping = 0x0040,
        /// <summary>ARP Mode (0 = Directed ARP, 1 =ARP Proxy)</summary>
        [Comment("ARP Mode (0 = Directed ARP, 1 =ARP Proxy)")]
        ArpProxy = 0x0080,
        /// <summary>RARP Snooping Enable</summary>
        [Comment("RARP Snooping Enable")]
        RarpSnooping = 0x0100,
        /// <summary>RARP Mode (0=Directed RARP, 1=RARP Proxy)</summary>
        [Comment("RARP Mode (0=Directed RARP, 1=RARP Proxy)")]
        RarpProxy = 0x0200,
        /// <summary>Disable Upstream ARP Request validation</summary>
        [Comment("Disable Upstream ARP Request validation")]
        DisableUpArpReqValidation = 0x0400,
        /// <summary>Disable Downstream ARP Reply validation</summary>
        [Comment("Disable Downstream ARP Reply validation")]
        DisableDnArpReplyValidation = 0x0800,
        /// <summary>Disable Upstream ARP Reply validation</summary>
        [Comment("Disable Upstream ARP Reply validation")]
        DisableUpArpReplyValidation = 0x1000,
        /// <summary>Exclude UDP multicast IP fragments</summary>
        [Comment("Exclude UDP multicast IP fragments")]
        ExcludeUdpFragments = 0x2000,
        /// <summary>Validate IP Checksum on received frames</summary>
        [Comment("Validate IP Checksum on received frames")]
        ValidateIpChecksum = 0x4000,
        /// <summary>Validate UDP Checksum on received frames</summary>
        [Comment("Validate UDP Checksum on received frames")]
        ValidateUdpChecksum = 0x8000
    }
    #endregion
}
