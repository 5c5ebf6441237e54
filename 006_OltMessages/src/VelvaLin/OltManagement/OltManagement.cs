/*
 * Declares the wire messages a host exchanges with an OLT. They cover readiness, identity,
 * enabling, NVS state, autonomous-message control, registration gate timing and firmware load
 * queries. The classes hold no logic. Each one carries a TkMessageClassifier that ties it to a
 * command code and message type, and each field carries MessageField and display attributes that
 * decide how it is packed and shown. TkOltInfo is embedded by both the autonomous ready message
 * and the OLT information request, so changing its fields changes both messages. Classes with two
 * classifiers reuse one field layout for a get command and its matching set command.
 */
using AutoPacker;
using System;
using System.Linq;
using MeldeRo;
using Utilities;

namespace VelvaLin.OltManagement
{
    /// <summary>
    /// Autonomous messages are identified by the command code ORed with the autonomous id space and
    /// cast to ushort. Requests such as TkOltInformation pass the bare command code instead.
    /// </summary>
    [TkMessageClassifier((ushort)(VelvaLin.MessageIdSpace.AUTONOMOUS | VelvaLin.CommandCode.AUTO_OLT_READY), VelvaLin.MessageType.Autonomous)]
    [Comment("Sent by the OLT when it is ready")]
    public class TkAutoOltReady : TkAutonomousMessage
    {
        /// <summary>
        /// Carries PackWithPostFix together with DescribesPostfix, while TkOltInformation embeds
        /// the same TkOltInfo as AsOneContinuedField. Each message's pack attribute applies only to
        /// that message, even though the data structure is shared.
        /// </summary>
        [MessageField(PackAttributes.PackWithPostFix | PackAttributes.DescribesPostfix)]
        public TkOltInfo info;
    }

    /// <summary>
    /// Every field here is AsOneContinuedField. Both TkAutoOltReady and TkOltInformation embed this
    /// structure, so adding or removing a field changes the packed layout of both messages at once.
    /// </summary>
    [Comment("Structure which actually holds the OLT information")]
    public class TkOltInfo : TkAutoConstruct
    {
        [Comment("The MAC address assigned to the OLT EPON port")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkMacAddr oltEponMac;

        /// <summary>
        /// Still declared with MessageField, so it stays part of the packed structure, and removing
        /// it would change what TkOltInfo packs.
        /// </summary>
        [Comment("Not used in >=R2.0")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public UInt16 reserved;

        [Comment("The IEEE OUI of the manufacturer of the OLT (as retrieved from OLT personality)")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkOui vendorOui;

        [Comment("The product code of the OLT (as retrieved from OLT personality)")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public UInt16 productCode;

        [Comment("The product version of the OLT (as retrieved from OLT personality)")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public UInt16 productVersion;

        [Comment("The firmware version that the OLT is running")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public UInt16 firmwareVersion;

        /// <summary>
        /// TkFixedLength(64) fixes this region at 64 bytes. The field is readonly, so its list
        /// reference cannot be replaced after construction and callers work with the contents of
        /// the existing list.
        /// </summary>
        [Comment("Vendor defined personality region")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [TkFixedLength(64)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkFixedList<byte> vendorInfo;

        [Comment("OLT chip JEDEC ID")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public ushort jedecId;

        [Comment("Ixnedex chip product ID")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort chipId;

        /// <summary>
        /// chipVersion is a uint while chipId is a ushort, so the revision takes twice the width of
        /// the product ID.
        /// </summary>
        [Comment("Ixnedex chip product revision")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public uint chipVersion;
    }

    /// <summary>
    /// A Request whose only field, info, holds the returned OLT data. Unlike the ONU requests, it
    /// names no target MAC.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_INFORMATION, VelvaLin.MessageType.Request)]
    [Comment("Gathers information about an OLT")]
    public class TkOltInformation : TkMessage
    {
        [Comment("OLT information structure")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkOltInfo info;
    }

    /// <summary>
    /// Has no fields, so the command code in its classifier is all this type defines. TkOltDisable
    /// and TkOltRestoreDefaults follow the same empty pattern.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_ENABLE, VelvaLin.MessageType.Generic)]
    [Comment("Enable an OLT")]
    public class TkOltEnable : TkMessage
    {
    }

    [TkMessageClassifier(VelvaLin.CommandCode.OLT_GET_ENABLED, VelvaLin.MessageType.Request)]
    [Comment("Gets whether or not an OLT is enabled")]
    public class TkOltGetEnabled : TkMessage
    {
        [Comment("OLT enabled status")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public Boolean enabled;
    }

    [TkMessageClassifier(VelvaLin.CommandCode.OLT_DISABLE, VelvaLin.MessageType.Generic)]
    [Comment("Disable an OLT")]
    public class TkOltDisable : TkMessage
    {
    }

    /// <summary>
    /// One type serves both getting and setting NVS state. afterNextBoot is an AsPayloadField while
    /// current is an AsOneContinuedField, so the two flags are packed under different rules.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_GET_NVS_STATE, VelvaLin.MessageType.Request)]
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_SET_NVS_STATE, VelvaLin.MessageType.Set)]
    [Comment("Sets whether or not NVS is enabled for the OLT")]
    public class TkOltNvsState : TkMessage
    {
        /// <summary>
        /// Two flags separate the value that takes effect at the next boot from the value in force
        /// now, so the two can differ until a reboot.
        /// </summary>
        [Comment("OLT NVS enabled status after next boot")]
        [MessageField(PackAttributes.AsPayloadField)]
        public Boolean afterNextBoot;

        [Comment("Current OLT NVS enabled status")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public Boolean current;
    }

    [TkMessageClassifier(VelvaLin.CommandCode.OLT_RESTORE_DEFAULTS, VelvaLin.MessageType.Generic)]
    [Comment("Restore OLT default configuration by erasing NVS")]
    public class TkOltRestoreDefaults : TkMessage
    {
    }

    /// <summary>
    /// Get and put share this layout. Both flags are payload fields, one for each kind of
    /// autonomous report: alarms and link discoveries.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_AUTO_MSG_CONTROL_GET, VelvaLin.MessageType.Request)]
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_AUTO_MSG_CONTROL_PUT, VelvaLin.MessageType.Set)]
    [Comment("Control what autonomous messages OLT sends")]
    public class TkOltAutoMsgControl : TkMessage
    {
        [Comment("OLT automatically notifies host of alarms")]
        [MessageField(PackAttributes.AsPayloadField)]
        public Boolean autoReportAlarms;

        [Comment("OLT automatically notifies host of link discoveries")]
        [MessageField(PackAttributes.AsPayloadField)]
        public Boolean autoReportDiscoveries;
    }

    /// <summary>
    /// Element type of the gates list in TkOltMpcpRegGateTiming. Each entry pairs the flags for one
    /// gate with the delay that comes before that gate.
    /// </summary>
    [Comment("MPCP gate mode info")]
    public class TkMpcpGateInfo : TkAutoConstruct
    {
        [Comment("Flags to attach to gate")]
        [MessageField(PackAttributes.AsPayloadField)]
        public TkMpcpRegGateFlag flags;

        [Comment("Delay before sending this gate in the sequence")]
        [MessageField(PackAttributes.AsPayloadField)]
        public UInt32 usDelayBefore;
    }

    /// <summary>
    /// Get and set share this layout. lastDelayUs is a single value applied after the final gate,
    /// while the per-gate waits are held in each TkMpcpGateInfo.usDelayBefore inside gates.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_GET_MPCP_REG_GATE_TIMING, VelvaLin.MessageType.Request)]
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_SET_MPCP_REG_GATE_TIMING, VelvaLin.MessageType.Set)]
    [Comment("Manage OLT MPCP registration gate timing")]
    public class TkOltMpcpRegGateTiming : TkMessage
    {
        [Comment("Gate mode to use")]
        [MessageField(PackAttributes.AsPayloadField)]
        public TkMpcpRegGateMode gateMode;

        [Comment("Time to give the ONU to respond with Reg ACK after last gate")]
        [MessageField(PackAttributes.AsPayloadField)]
        public uint lastDelayUs;

        /// <summary>
        /// A TkCountListU16, the one list in this file that uses the U16 counted type. The field is
        /// readonly, so entries are added to the existing list.
        /// </summary>
        [Comment("Gate sequence description")]
        [MessageField(PackAttributes.AsPayloadField)]
        public readonly TkCountListU16<TkMpcpGateInfo> gates;
    }

    /// <summary>
    /// Reports five loads (boot, personality, first app, second app and diagnostic), each as a
    /// ushort version plus a uint CRC, and all are shown in hex. TkOnuLoadInformation repeats this
    /// layout for an ONU.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_GET_LOAD_INFORMATION, VelvaLin.MessageType.Request)]
    [Comment("Gathers information about the firmware loads on the OLT")]
    public class TkOltLoadInfo : TkMessage
    {
        [Comment("Version number of the boot load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort bootVer;

        [Comment("CRC of the boot load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public uint bootCrc;

        [Comment("Version number of the personality load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort persVer;

        [Comment("CRC of the personality load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public uint persCrc;

        [Comment("Version number of the first app load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort app0Ver;

        [Comment("CRC of the first app load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public uint app0Crc;

        [Comment("Version number of the second app load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort app1Ver;

        [Comment("CRC of the second app load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public uint app1Crc;

        [Comment("Version number of the diagnostic load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort diagVer;

        [Comment("CRC of the diagnostic load")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public uint diagCrc;
    }

    /// <summary>
    /// queueSize counts 1280-byte blocks. For example, queueSize 4 means 4 × 1280 = 5120 bytes per
    /// queue, and queueCount 3 at that size gives 3 × 5120 = 15360 bytes.
    /// </summary>
    [Comment("OLT queue config (per queue size)")]
    public class TkOltQueueSizeCount : TkAutoConstruct
    {
        [Comment("Number of queues at the given size")]
        [MessageField(PackAttributes.AsPayloadField)]
        public ushort queueCount;

        [Comment("Size of the queue in 1280 byte blocks")]
        [MessageField(PackAttributes.AsPayloadField)]
        public ushort queueSize;
    }
}
