using System.Runtime.InteropServices;
using OltMessages;

namespace VelvaLin
{
    namespace Alarms
    {
        /// <summary>
        /// Alarm ID codes
        /// </summary>
        [Comment("Alarm ID codes")]
        public enum TkAlarm : byte
        {
            /// <summary>
            /// Standard Link Fault
            /// </summary>
            [Comment("Standard Link Fault")]
            StandardLinkFault = 0x10,

            /// <summary>
            /// Loss of Signal
            /// </summary>
            [Comment("Loss of Signal")]
            LossOfSignal = 0x11,

            /// <summary>
            /// Transmit Fail
            /// </summary>
            [Comment("Transmit Fail")]
            TransmitFail = 0x12,

            /// <summary>
            /// Transmit Degrade
            /// </summary>
            [Comment("Transmit Degrade")]
            TransmitDegrade = 0x13,

            /// <summary>
            /// Queue Overflow
            /// </summary>
            [Comment("Queue Overflow")]
            QueueOverflow = 0x14,

            /// <summary>
            /// MAC Learnin gOverflow
            /// </summary>
            [Comment("MAC Learnin gOverflow")]
            MacLearningOverflow = 0x15,

            /// <summary>
            /// Duplicate MAC Registration
            /// </summary>
            [Comment("Duplicate MAC Registration")]
            DuplicateMacRegistration = 0x16,

            /// <summary>
            /// Report Timeout
            /// </summary>
            [Comment("Report Timeout")]
            ReportTimeout = 0x17,

            /// <summary>
            /// Gat eTimeout
            /// </summary>
            [Comment("Gat eTimeout")]
            GateTimeout = 0x18,

            /// <summary>
            /// OAM Keepalive Timeout
            /// </summary>
            [Comment("OAM Keepalive Timeout")]
            OamKeepaliveTimeout = 0x19,

            /// <summary>
            /// Key Exchange Failure
            /// </summary>
            [Comment("Key Exchange Failure")]
            KeyExchangeFailure = 0x1A,

            /// <summary>
            /// Auto-negotiation Failure
            /// </summary>
            [Comment("Auto-negotiation Failure")]
            AutoNegotiationFailure = 0x1B,

            /// <summary>
            /// External Link Fault
            /// </summary>
            [Comment("External Link Fault")]
            ExternalLinkFaultAlarm = 0x1C,

            /// <summary>
            /// Loopback
            /// </summary>
            [Comment("Loopback")]
            Loopback = 0x20,

            /// <summary>
            /// Por tDisabled
            /// </summary>
            [Comment("Por tDisabled")]
            PortDisabled = 0x21,

            /// <summary>
            /// Standard Dying Gasp
            /// </summary>
            [Comment("Standard Dying Gasp")]
            StandardDyingGasp = 0x40,

            /// <summary>
            /// Power Fail
            /// </summary>
            [Comment("Power Fail")]
            PowerFail = 0x41,

            /// <summary>
            /// External Dying Gasp
            /// </summary>
            [Comment("External Dying Gasp")]
            ExternalDyingGasp = 0x42,

            /// <summary>
            /// Standard Critical Event
            /// </summary>
            [Comment("Standard Critical Event")]
            StandardCriticalEvent = 0x60,

            /// <summary>
            /// External Critical Event
            /// </summary>
            [Comment("External Critical Event")]
            ExternalCriticalEvent = 0x62,

            /// <summary>
            /// Standard Other Alarm
            /// </summary>
            [Comment("Standard Other Alarm")]
            StandardOtherAlarm = 0x80,

            /// <summary>
            /// Temperature
            /// </summary>
            [Comment("Temperature")]
            Temperature = 0x81,

            /// <summary>
            /// External Alarm GPIO
            /// </summary>
            [Comment("External Alarm GPIO")]
            ExternalAlarmGpio = 0x82,

            /// <summary>
            /// Authentication Information Unavailable
            /// </summary>
            [Comment("Authentication Information Unavailable")]
            AuthInfoUnavailable = 0x83,

            /// <summary>
            /// User Alarm 0
            /// </summary>
            [Comment("User Alarm 0")]
            UserAlarm0 = 0x84,

            /// <summary>
            /// User Alarm 1
            /// </summary>
            [Comment("User Alarm 1")]
            UserAlarm1 = 0x85,

            /// <summary>
            /// Statistics Alarm
            /// </summary>
            [Comment("Statistics Alarm")]
            StatisticsAlarm = 0x86,

            /// <summary>
            /// Number of Links
            /// </summary>
            [Comment("Number of Links")]
            NumLinks = 0x87,

            /// <summary>
            /// Hardware Error
            /// </summary>
            [Comment("Hardware Error")]
            HardwareError = 0x88,

            /// <summary>
            /// Mixed Networ kError
            /// </summary>
            [Comment("Mixed Networ kError")]
            MixedNetworkError = 0x89,

            /// <summary>
            /// Layer3 IP MAC Table Overflow
            /// </summary>
            [Comment("Layer3 IP MAC Table Overflow")]
            Layer3IpMacTableOverflow = 0x8A,

            /// <summary>
            /// IGMP DoS Attack Alarm
            /// </summary>
            [Comment("IGMP DoS Attack Alarm")]
            IgmpDosAttackAlarm = 0x8B,

            /// <summary>
            /// DHCP ARP DoS Attack Alarm
            /// </summary>
            [Comment("DHCP ARP DoS Attack Alarm")]
            DhcpArpDosAttackAlarm = 0x8C,

            /// <summary>
            /// EAPOL DoS Attack Alarm
            /// </summary>
            [Comment("EAPOL DoS Attack Alarm")]
            EapolDosAttackAlarm = 0x8D,

            /// <summary>
            /// IGMP CAC for VID 1
            /// </summary>
            [Comment("IGMP CAC for VID 1")]
            IgmpCacForVid1 = 0x8E,

            /// <summary>
            /// IGMP CAC for VID 2
            /// </summary>
            [Comment("IGMP CAC for VID 2")]
            IgmpCacForVid2 = 0x8F,

            /// <summary>
            /// IGMP CAC for VID 3
            /// </summary>
            [Comment("IGMP CAC for VID 3")]
            IgmpCacForVid3 = 0x90,

            /// <summary>
            /// IGMP CAC for VID 4
            /// </summary>
            [Comment("IGMP CAC for VID 4")]
            IgmpCacForVid4 = 0x91,

            /// <summary>
            /// IGMP CAC for VID 5
            /// </summary>
            [Comment("IGMP CAC for VID 5")]
            IgmpCacForVid5 = 0x92,

            /// <summary>
            /// IGMP CAC for VID 6
            /// </summary>
            [Comment("IGMP CAC for VID 6")]
            IgmpCacForVid6 = 0x93,

            /// <summary>
            /// IGMP CAC for VID 7
            /// </summary>
            [Comment("IGMP CAC for VID 7")]
            IgmpCacForVid7 = 0x94,

            /// <summary>
            /// IGMP CAC for VID 8
            /// </summary>
            [Comment("IGMP CAC for VID 8")]
            IgmpCacForVid8 = 0x95,

            /// <summary>
            /// IGMP CAC for FCFS
            /// </summary>
            [Comment("IGMP CAC for FCFS")]
            IgmpCacForFcfs = 0x96,

            /// <summary>
            /// Slow Protocal DoS
            /// </summary>
            [Comment("Slow Protocal DoS")]
            SlowProtocalDos = 0x97,

            /// <summary>
            /// RSTP Protocal DoS
            /// </summary>
            [Comment("RSTP Protocal DoS")]
            RstpProtocalDos = 0x98,

            /// <summary>
            /// FPGA Programming Error
            /// </summary>
            [Comment("FPGA Programming Error")]
            FpgaProgrammingError = 0x99,

            /// <summary>
            /// IGMP Out of Linear Rules
            /// </summary>
            [Comment("IGMP Out of Linear Rules")]
            IgmpOutOfLinearRules = 0x9A,

            /// <summary>
            /// PPPoE Table Overflow
            /// </summary>
            [Comment("PPPoE Table Overflow")]
            PppoeTableOverflow = 0x9B,

            /// <summary>
            /// PPPoE Protocol DoS
            /// </summary>
            [Comment("PPPoE Protocol DoS")]
            PppoeProtocolDos = 0x9C
        }

        /// <summary>
        /// Global statistic identifiers
        /// </summary>
        [Comment("Global statistic identifiers")]
        public enum TkStatId : byte
        {
            /// <summary>
            /// Octets Transferred
            /// </summary>
            [Comment("Octets Transferred")]
            OctetsTransferred = 1,

            /// <summary>
            /// Total Frames Transferred
            /// </summary>
            [Comment("Total Frames Transferred")]
            TotalFramesTransferred = 2,

            /// <summary>
            /// Unitcast Frames Transferred
            /// </summary>
            [Comment("Unitcast Frames Transferred")]
            UnitcastFramesTransferred = 3,

            /// <summary>
            /// Broadcast Frames Transferred
            /// </summary>
            [Comment("Broadcast Frames Transferred")]
            BroadcastFramesTransferred = 4,

            /// <summary>
            /// Multicast Frames Transferred
            /// </summary>
            [Comment("Multicast Frames Transferred")]
            MulticastFramesTransferred = 5,

            /// <summary>
            /// CRC32 Errors
            /// </summary>
            [Comment("CRC32 Errors")]
            Crc32Errors = 6,

            /// <summary>
            /// Undersize Frames
            /// </summary>
            [Comment("Undersize Frames")]
            UndersizeFrames = 7,

            /// <summary>
            /// Oversiz eFrames
            /// </summary>
            [Comment("Oversiz eFrames")]
            OversizeFrames = 8,

            /// <summary>
            /// Collisions
            /// </summary>
            [Comment("Collisions")]
            Collisions = 9,

            /// <summary>
            /// 64 Octet Frames Received
            /// </summary>
            [Comment("64 Octet Frames Received")]
            b64OctetFrames = 10,

            /// <summary>
            /// 65-127 Octet Frames Received
            /// </summary>
            [Comment("65-127 Octet Frames Received")]
            b65to127OctetFrames = 11,

            /// <summary>
            /// 128-255 Octet Frames Received
            /// </summary>
            [Comment("128-255 Octet Frames Received")]
            b128to255OctetFrames = 12,

            /// <summary>
            /// 256-511 Octet Frames Received
            /// </summary>
            [Comment("256-511 Octet Frames Received")]
            b256to511OctetFrames = 13,

            /// <summary>
            /// 512-1023 Octet Frames Received
            /// </summary>
            [Comment("512-1023 Octet Frames Received")]
            b512to1023OctetFrames = 14,

            /// <summary>
            /// 1024-1518 Octet Frames Received
            /// </summary>
            [Comment("1024-1518 Octet Frames Received")]
            b1024to1518OctetFrames = 15,

            /// <summary>
            /// 1519+ Octet Frames Received
            /// </summary>
            [Comment("1519+ Octet Frames Received")]
            b1519PlusOctetFrames = 16,

            /// <summary>
            /// Frames Dropped Due to Queue Overflow
            /// </summary>
            [Comment("Frames Dropped Due to Queue Overflow")]
            FramesDroppedQueueOverflow = 17,

            /// <summary>
            /// Octets Dropped Due to Queue Overflow
            /// </summary>
            [Comment("Octets Dropped Due to Queue Overflow")]
            OctetsDroppedQueueOverflow = 18,

            /// <summary>
            /// Octets Delayed
            /// </summary>
            [Comment("Octets Delayed")]
            OctetsDelayed = 19,

            /// <summary>
            /// Octets Granted
            /// </summary>
            [Comment("Octets Granted")]
            OctetsGranted = 20,

            /// <summary>
            /// Octets Granted But Unused
            /// </summary>
            [Comment("Octets Granted But Unused")]
            OctetsGrantedUnused = 21,

            /// <summary>
            /// Maximum Delay in Units of 100us
            /// </summary>
            [Comment("Maximum Delay in Units of 100us")]
            MaxDelay100us = 22,

            /// <summary>
            /// CRC8 Errors
            /// </summary>
            [Comment("CRC8 Errors")]
            Crc8Errors = 23,

            /// <summary>
            /// Line Code Errors
            /// </summary>
            [Comment("Line Code Errors")]
            LineCodeErrors = 24,

            /// <summary>
            /// Pause Frames Received
            /// </summary>
            [Comment("Pause Frames Received")]
            PauseFrames = 25,

            /// <summary>
            /// Errored Frame Seconds
            /// </summary>
            [Comment("Errored Frame Seconds")]
            ErroredFrameSeconds = 26,

            /// <summary>
            /// Errored Frame Period
            /// </summary>
            [Comment("Errored Frame Period")]
            ErroredFramePeriod = 27,

            /// <summary>
            /// Errored Frame Seconds Summary
            /// </summary>
            [Comment("Errored Frame Seconds Summary")]
            ErroredFrameSecondsSummary = 28,

            /// <summary>
            /// MPCP Frames
            /// </summary>
            [Comment("MPCP Frames")]
            MpcpFrames = 29,

            /// <summary>
            /// MPCP Discovery Windows
            /// </summary>
            [Comment("MPCP Discovery Windows")]
            MpcpDiscoveryWindows = 30,

            /// <summary>
            /// MPCP Discovery Timeout
            /// </summary>
            [Comment("MPCP Discovery Timeout")]
            MpcpDiscoveryTimeout = 31,

            /// <summary>
            /// MPCP Register Requests
            /// </summary>
            [Comment("MPCP Register Requests")]
            MpcpRegisterRequests = 32,

            /// <summary>
            /// MPCP Register Acks
            /// </summary>
            [Comment("MPCP Register Acks")]
            MpcpRegisterAcks = 33,

            /// <summary>
            /// MPCP Register Reports
            /// </summary>
            [Comment("MPCP Register Reports")]
            MpcpRegisterReports = 34,

            /// <summary>
            /// MPCP Gates
            /// </summary>
            [Comment("MPCP Gates")]
            MpcpGates = 35,

            /// <summary>
            /// MPCP Registers
            /// </summary>
            [Comment("MPCP Registers")]
            MpcpRegisters = 36
        }
    }
}
