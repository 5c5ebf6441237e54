/*
 * Declares the wire messages for managing links and ONUs through the OLT. These cover discovery
 * notices, blocking, unblocking, rediscovery, link lists, ONU information, resets, queue and
 * broadcast-queue configuration, OAM rates, field selectors and load information. Most messages
 * name their target link or ONU with a TkMacAddr packed PackWithPostFix. The exceptions are
 * TkOltClearLink and TkLinkOamRate, which use TkLogLink, and TkOnuFieldSelectors, which uses
 * TkOnuPortLabel. ONU information is nested: TkLinkInformationBase holds one extension chosen by
 * its extensions value and a list of TLVs chosen by vendor OUI, each selected through ClassifiedBy
 * and a classifier attribute on the subtypes. TkAutoLinkDiscovery and TkOnuInformation both embed
 * TkLinkInformationBase, so its layout governs both messages.
 */
using AutoPacker;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeRo;
using VelvaLin.Telbezo;
using Utilities;

namespace VelvaLin.OnuManagement
{
    /// <summary>
    /// The autonomous id is the discovery command code ORed with the autonomous id space, the same
    /// form TkAutoOltReady uses.
    /// </summary>
    [TkMessageClassifier((ushort)(VelvaLin.MessageIdSpace.AUTONOMOUS | VelvaLin.CommandCode.AUTO_LINK_DISCOVERY), VelvaLin.MessageType.Autonomous)]
    [Comment("Sent by the OLT when a link is discovered")]
    public class TkAutoLinkDiscovery : TkAutonomousMessage
    {
        /// <summary>
        /// Empty parameterless constructor that adds nothing beyond base construction.
        /// </summary>
        public TkAutoLinkDiscovery()
        {
        }

        /// <summary>
        /// Uses plain PackWithPostFix, without the DescribesPostfix flag that TkAutoOltReady puts
        /// on its info field.
        /// </summary>
        [Comment("Link that the information is referring to")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr linkMac;

        /// <summary>
        /// The same TkLinkInformationBase that TkOnuInformation.info carries, packed
        /// AsOneContinuedField after the MAC.
        /// </summary>
        [Comment("ONU/link information")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkLinkInformationBase info;
    }
    /// <summary>
    /// Targets one link by MAC. TkOltUnblockLink has an identical layout and reverses this command,
    /// and TkOltBlockedLinks reads back the current set of blocked links.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_BLOCK_LINK, VelvaLin.MessageType.Generic)]
    [Comment("Deregister link and/or prevent link from registering")]
    public class TkOltBlockLink : TkMessage
    {
        [Comment("Link to block")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr linkReg;
    }

    [TkMessageClassifier(VelvaLin.CommandCode.OLT_UNBLOCK_LINK, VelvaLin.MessageType.Generic)]
    [Comment("Unblock link so that it may register")]
    public class TkOltUnblockLink : TkMessage
    {
        [Comment("Link to unblock")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr linkReg;
    }

    [TkMessageClassifier(VelvaLin.CommandCode.OLT_GET_BLOCKED_LINKS, VelvaLin.MessageType.Request)]
    [Comment("Gets a list of links currently blocked by the OLT")]
    public class TkOltBlockedLinks : TkMessage
    {
        /// <summary>
        /// Uses TkContinuousList rather than a counted list type, the same shape as TkOltLinks and
        /// TkOltKnownLinks. The field is readonly, so the list is filled in place.
        /// </summary>
        [Comment("Blocked links")]
        [MessageField(PackAttributes.AsPayloadField)]
        public readonly TkContinuousList<TkMacAddr> linkMacs;
    }

    /// <summary>
    /// Same single-MAC layout as TkOltBlockLink. Only the command code tells a one-time
    /// deregistration apart from a lasting block.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_FORCE_LINK_REDISCOVERY, VelvaLin.MessageType.Generic)]
    [Comment("Deregister link and allow it to reregister")]
    public class TkOltForceLinkRediscovery : TkMessage
    {
        [Comment("Link to deregister")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr link;
    }

    /// <summary>
    /// Base of the TLV hierarchy. vendorOui is ClassifiedBy TkOnuInfoTlvClassifierAttribute, so the
    /// OUI value picks which subclass handles a TLV, and the subclasses add their fields after
    /// vendorOui and length.
    /// </summary>
    [Comment("Base class for ONU information extra TLVs")]
    public class TkOnuInfoTlv : TkAutoConstruct, IUsesClassifier
    {
        [Comment("The vendor OUI that pertains to this TLV")]
        [MessageField(PackAttributes.AsPayloadField)]
        [ClassifiedBy(typeof(TkOnuInfoTlvClassifierAttribute))]
        public TkOui vendorOui;

        /// <summary>
        /// FieldIsTlvLength(0) marks this ushort as the TLV length, so at most 65535 can be
        /// expressed.
        /// </summary>
        [Comment("The length of the data in this TLV")]
        [MessageField(PackAttributes.AsPayloadField)]
        [FieldIsTlvLength(0)]
        public UInt16 length;
    }

    /// <summary>
    /// Its classifier attribute takes no argument, unlike TkOnuInfoTlvTelbezo, which supplies OUI
    /// bytes. It declares no fields of its own, so it holds only the base vendorOui and length.
    /// </summary>
    [TkOnuInfoTlvClassifier]
    [Comment("Parameters for unknown ONU information TLVs")]
    public class TkOnuInfoTlvUnknown : TkOnuInfoTlv
    {
    }

    /// <summary>
    /// Matches TLVs whose OUI equals the TELBEZO OUI bytes; GetClassifier must return the same bytes or
    /// packing and parsing disagree.
    /// </summary>
    [TkOnuInfoTlvClassifier(new byte[] { 0x11, 0x11, 0x11 })] // Oui.Telbezo; GetClassifier below gives the value used
    [Comment("Parameters for TELBEZO ONU information TLVs")]
    public class TkOnuInfoTlvTelbezo : TkOnuInfoTlv
    {
        // All fields added by this subtype are AsOneContinuedField and follow the base vendorOui
        // and length. The first is a single byte for the extension version.
        [Comment("Version of TELBEZO extensions in use for this link")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public byte telbezoExtensions;

        // Four parameter structures follow in turn: firmware version, chipset ID, serial number
        // and capabilities.
        [Comment("Firmware version parameters")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkTelbezoOnuFirmwareVersionParams firmwareVersion;

        [Comment("Chipset ID parameters")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkTelbezoOnuChipsetIdParams chipsetId;

        [Comment("Serial number parameters")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkTelbezoOnuSerialNumberParams serialNumber;

        [Comment("Capabilities parameters")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkTelbezoOnuCapabilitiesParams onuCaps;

        // Builds a new TkOui on each call, copies Oui.Telbezo.ouiBytes into its u8 list with
        // SetRange, and returns it as Object. Because the method is static, the type named at the
        // call site decides which version runs, not an instance's runtime type.
        public static new Object GetClassifier()
        {
            TkOui o = new TkOui();
            o.u8.SetRange(Oui.Telbezo.ouiBytes);
            // Returning a fresh object each time means a caller that alters the returned OUI does
            // not affect later calls.
            return o;
        }
    }

    /// <summary>
    /// Base of the extension hierarchy. extensions is ClassifiedBy
    /// TkOnuInfoExtensionClassifierAttribute, so its value selects the subtype, just as vendorOui
    /// does for TkOnuInfoTlv.
    /// </summary>
    [Comment("Base class for ONU information vendor-specific extensions")]
    public class TkOnuInfoExtension : TkAutoConstruct, IUsesClassifier
    {
        [Comment("The directive that chooses which extensions to apply")]
        [MessageField(PackAttributes.AsPayloadField)]
        [ClassifiedBy(typeof(TkOnuInfoExtensionClassifierAttribute))]
        public ushort extensions;
    }

    /// <summary>
    /// Argument-less classifier, the extension-side counterpart of TkOnuInfoTlvUnknown. It adds no
    /// fields beyond extensions.
    /// </summary>
    [TkOnuInfoExtensionClassifier]
    [Comment("Parameters for unknown ONU information vendor-specific extensions")]
    public class TkOnuInfoExtensionUnknown : TkOnuInfoExtension
    {
    }

    /// <summary>
    /// Registered under extensions value 1, so an info record whose extensions equals 1 is handled
    /// by this type. Its fields follow the base extensions field.
    /// </summary>
    [TkOnuInfoExtensionClassifier((ushort)1)]
    [Comment("Parameters for Ixnedex ONU information vendor-specific extensions")]
    public class TkOnuInfoExtensionIxnedex : TkOnuInfoExtension
    {
        [Comment("The firmware version that the ONU is running")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort firmwareVersion;

        /// <summary>
        /// TkFixedLength(64) makes this exactly 64 bytes, the same fixed region size as
        /// TkOltInfo.vendorInfo.
        /// </summary>
        [Comment("Vendor defined personality region")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [TkFixedLength(64)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkFixedList<byte> vendorInfo;

        [Comment("Base ONU MAC address")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkMacAddr baseMac;

        [Comment("Maximum number of links")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public byte maxLinks;

        [Comment("Number of ports including EPON port")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public byte numPorts;

        /// <summary>
        /// Upstream counts are per link and downstream counts are per port. Each count is a byte,
        /// so each can range from 0 to 255.
        /// </summary>
        [Comment("Total number of assignable upstream queues")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public byte numUpQueues;

        [Comment("Maximum number of queues per link upstream")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public byte queuesPerLinkUp;

        [Comment("Queue increment upstream")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public byte queueIncUp;

        [Comment("Total number of assignable downstream queues")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public byte numDnQueues;

        [Comment("Maximum number of queues per port downstream")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public byte queuesPerPortDn;

        [Comment("Queue increment downstream")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public byte queueIncDn;

        /// <summary>
        /// Both buffer sizes are ushorts in KBytes, so each can report at most 65535 KBytes.
        /// </summary>
        [Comment("KBytes of upstream buffer available")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public ushort upBufAvailable;

        [Comment("KBytes of downstream buffer available")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public ushort dnBufAvailable;

        [Comment("ONU chip JEDEC ID")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public ushort jedecId;

        [Comment("Ixnedex chip product ID")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort chipId;

        [Comment("Ixnedex chip product revision")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public uint chipVersion;

        /// <summary>
        /// The only field in these files tagged MessageContinueOnlyIfDataLeft(1), which ties
        /// laserCaps to data remaining after chipVersion. No field before it carries a condition.
        /// </summary>
        [Comment("Laser Capabilities")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        [MessageContinueOnlyIfDataLeft(1)]
        public byte laserCaps;

        /// <summary>
        /// A readonly TkContinuousList declared after laserCaps. Its reference cannot be replaced,
        /// so any bytes it holds go into the existing list.
        /// </summary>
        [Comment("Unknown TLV contents")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkContinuousList<byte> extraBytes;
    }

    /// <summary>
    /// Shared by TkAutoLinkDiscovery and TkOnuInformation. It holds fixed identity fields, then one
    /// classified extension, then a list of classified TLVs, so a single structure uses both
    /// selection schemes.
    /// </summary>
    [Comment("ONU/Link information base structure")]
    public class TkLinkInformationBase : TkAutoConstruct
    {
        [Comment("The IEEE OUI of the manufacture of the ONU (as retrieved from ONU personality)")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkOui vendorOui;

        [Comment("The product code of the ONU (as retrieved from ONU personality)")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort productCode;

        [Comment("The product version of the ONU (as retrieved from ONU personality)")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort productVersion;

        [Comment("The currently assigned LLID")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public ushort llid;

        [Comment("The current round trip time (range value)")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public ushort rtt;

        /// <summary>
        /// Declared as the base TkOnuInfoExtension, so the concrete subtype depends on the
        /// extensions value. For example, 1 resolves to TkOnuInfoExtensionIxnedex and other values
        /// fall to whatever classifier matches.
        /// </summary>
        [Comment("The supported vendor-specific extensions")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkOnuInfoExtension beltaraExtensions;

        /// <summary>
        /// Uses PackWithPostFix with DescribesPostfix, the same combination as TkAutoOltReady.info.
        /// Each element is a TkOnuInfoTlv subtype picked by its vendorOui.
        /// </summary>
        [Comment("Extra information TLVs")]
        [MessageField(PackAttributes.PackWithPostFix | PackAttributes.DescribesPostfix)]
        public readonly TkContinuousList<TkOnuInfoTlv> tlvs;
    }

    /// <summary>
    /// A Request in which linkMac names the ONU and info holds the reply, with the same info layout
    /// as TkAutoLinkDiscovery.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.ONU_INFORMATION, VelvaLin.MessageType.Request)]
    [Comment("Gathers information about an ONU/Logical Link")]
    public class TkOnuInformation : TkMessage
    {
        [Comment("ONU to gather information about")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr linkMac;

        [Comment("ONU/link information")]
        [MessageField(PackAttributes.AsOneContinuedField)]
        public TkLinkInformationBase info;
    }

    /// <summary>
    /// Same list shape as TkOltBlockedLinks and TkOltKnownLinks. Only the command code
    /// distinguishes discovered, blocked and known links.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_GET_LINKS, VelvaLin.MessageType.Request)]
    [Comment("Gets a list of links currently discovered by the OLT")]
    public class TkOltLinks : TkMessage
    {
        [Comment("Discovered links")]
        [MessageField(PackAttributes.AsPayloadField)]
        public readonly TkContinuousList<TkMacAddr> linkMacs;
    }

    [TkMessageClassifier(VelvaLin.CommandCode.ONU_RESET, VelvaLin.MessageType.Generic)]
    [Comment("Request ONU reset itself")]
    public class TkOnuReset : TkMessage
    {
        [Comment("ONU to reset")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr toReset;
    }

    /// <summary>
    /// One group per link or port. TkMaxLength(17) caps queueSizes at 17 byte entries. The explicit
    /// constructor is empty.
    /// </summary>
    [Comment("Queue sizes per link or port")]
    public class TkOnuQueueConfigGroup : TkAutoConstruct
    {
        public TkOnuQueueConfigGroup()
        {
        }

        [Comment("The size of each queue")]
        [MessageField(PackAttributes.AsPayloadField)]
        [TkMaxLength(17)]
        public readonly TkCountListU8<byte> queueSizes;
    }

    /// <summary>
    /// Get and configure share this layout, and the limits multiply. Upstream holds up to 8 link
    /// groups of 17 sizes, 8 × 17 = 136 values, and downstream up to 4 port groups, 4 × 17 = 68
    /// values.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.ONU_GET_QUEUE_CONFIG, VelvaLin.MessageType.Request)]
    [TkMessageClassifier(VelvaLin.CommandCode.ONU_CONFIGURE_QUEUE, VelvaLin.MessageType.Set)]
    [Comment("Manages ONU queue configuration")]
    public class TkOnuQueueConfig : TkMessage
    {
        [Comment("ONU to configure")]        
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr onuMac;

        [Comment("Upstream configuration -- logical links")]
        [MessageField(PackAttributes.AsPayloadField)]
        [TkMaxLength(8)]
        public readonly TkCountListU8<TkOnuQueueConfigGroup> upLinks;

        [Comment("Downstream configuration -- user ports")]
        [MessageField(PackAttributes.AsPayloadField)]
        [TkMaxLength(4)]
        public readonly TkCountListU8<TkOnuQueueConfigGroup> dnPorts;

        /// <summary>
        /// TkMaxLength(1) lets this list hold no entry or a single flooding queue size.
        /// </summary>
        [Comment("Flooding queue sizes")]
        [MessageField(PackAttributes.AsPayloadField)]
        [TkMaxLength(1)]
        public readonly TkCountListU8<byte> floodingQueueSizes;
    }

    [TkMessageClassifier(VelvaLin.CommandCode.DN_BROADCAST_QUEUE_GET, VelvaLin.MessageType.Request)]
    [TkMessageClassifier(VelvaLin.CommandCode.DN_BROADCAST_QUEUE_CONFIG, VelvaLin.MessageType.Set)]
    [Comment("Changes the ONU downstream broadcast/multicast queue")]
    public class TkOnuBroadcastQueue : TkMessage
    {
        [Comment("ONU to configure")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr onuMac;

        /// <summary>
        /// Unlike the counted lists in TkOnuQueueConfig, this list carries no TkMaxLength and holds
        /// one byte per port.
        /// </summary>
        [Comment("Downstream broadcast queue per port")]
        [MessageField(PackAttributes.AsPayloadField)]
        public readonly TkCountListU8<byte> queues;
    }

    [TkMessageClassifier(VelvaLin.CommandCode.OLT_GET_KNOWN_LINKS, VelvaLin.MessageType.Request)]
    [Comment("Gets a list of links known by the OLT")]
    public class TkOltKnownLinks : TkMessage
    {
        [Comment("All known links")]
        [MessageField(PackAttributes.AsPayloadField)]
        public readonly TkContinuousList<TkMacAddr> linkMacs;
    }

    /// <summary>
    /// Targets the link with a TkLogLink instead of the TkMacAddr used by TkOltBlockLink and the
    /// other link commands.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.OLT_CLEAR_LINK, VelvaLin.MessageType.Generic)]
    [Comment("Clear all OLT knowlege about a link")]
    public class TkOltClearLink : TkMessage
    {
        [Comment("Link for OLT to forget")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkLogLink toForget;
    }

    [TkMessageClassifier(VelvaLin.CommandCode.ONU_RESTORE_DEFAULTS, VelvaLin.MessageType.Generic)]
    [Comment("Restore ONU defaults from NVS")]
    public class TkOnuRestoreDefaults : TkMessage
    {
        [Comment("ONU to restore defaults (erase NVS) on")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr toRestore;
    }

    /// <summary>
    /// TkOnuDisableUserTraffic and TkOnuEnableUserTraffic have identical single-MAC layouts, so
    /// only the classifier's command code tells them apart.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.ONU_DISABLE_USER_TRAFFIC, VelvaLin.MessageType.Generic)]
    [Comment("Disallow user traffic for an ONU")]
    public class TkOnuDisableUserTraffic : TkMessage
    {
        [Comment("ONU to affect")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr onuMac;
    }

    [TkMessageClassifier(VelvaLin.CommandCode.ONU_ENABLE_USER_TRAFFIC, VelvaLin.MessageType.Generic)]
    [Comment("Allow user traffic for an ONU")]
    public class TkOnuEnableUserTraffic : TkMessage
    {
        [Comment("ONU to affect")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr onuMac;
    }

    /// <summary>
    /// Get and config share this layout. With maxRate 10, the link may send up to 10 OAM PDUs per
    /// 100 ms, which is 100 per second. With minRate 10, heartbeats come every 10 × 100 ms = 1 s.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.LINK_OAM_RATE_GET, VelvaLin.MessageType.Request)]
    [TkMessageClassifier(VelvaLin.CommandCode.LINK_OAM_RATE_CONFIG, VelvaLin.MessageType.Set)]
    [Comment("Manages OAM rate for a specific link")]
    public class TkLinkOamRate : TkMessage
    {
        /// <summary>
        /// Uses TkLogLink like TkOltClearLink, not the TkMacAddr used by the ONU commands.
        /// </summary>
        [Comment("Link to Get/Set OAM rate On")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkLogLink link;

        [Comment("Maximum number of OAM frames in units of PDUs/100ms")]
        [MessageField(PackAttributes.AsPayloadField)]
        public byte maxRate;

        [Comment("Number of 100ms periods between heartbeats")]
        [MessageField(PackAttributes.AsPayloadField)]
        public byte minRate;
    }

    /// <summary>
    /// One LUE field selector. lsb and bitWidth give the bit span within the DWORD chosen by
    /// dwordOffset, so lsb 8 with bitWidth 16 covers bits 8 through 23.
    /// </summary>
    [Comment("Single ONU field selector")]
    public class TkOnuFieldSelector : TkAutoConstruct
    {
        [Comment("Reference count")]
        [MessageField(PackAttributes.AsPayloadField)]
        public byte refCount;

        [Comment("Layer select")]
        [MessageField(PackAttributes.AsPayloadField)]
        public byte layerSelect;

        [Comment("DWORD offset into field")]
        [MessageField(PackAttributes.AsPayloadField)]
        public byte dwordOffset;

        [Comment("Least significant bit offset")]
        [MessageField(PackAttributes.AsPayloadField)]
        public byte lsb;

        [Comment("Bit width of field")]
        [MessageField(PackAttributes.AsPayloadField)]
        public byte bitWidth;
    }

    /// <summary>
    /// Targets a TkOnuPortLabel rather than a MAC. The selector list is a TkCountListU8 with no
    /// TkMaxLength.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.ONU_GET_FIELD_SELECTORS, VelvaLin.MessageType.Request)]
    [TkMessageClassifier(VelvaLin.CommandCode.ONU_CONFIGURE_FIELD_SELECTORS, VelvaLin.MessageType.Set)]
    [Comment("Changes the field selectors on the LUE of an ONU")]
    public class TkOnuFieldSelectors : TkMessage
    {
        [Comment("Target ONU port")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkOnuPortLabel port;

        [Comment("LUE Field selectors")]
        [MessageField(PackAttributes.AsPayloadField)]
        public readonly TkCountListU8<TkOnuFieldSelector> fields;
    }

    /// <summary>
    /// Same version-and-CRC layout as TkOltLoadInfo, preceded by onuMac packed PackWithPostFix to
    /// name the ONU being queried.
    /// </summary>
    [TkMessageClassifier(VelvaLin.CommandCode.ONU_GET_LOAD_INFORMATION, VelvaLin.MessageType.Request)]
    [Comment("Gathers information about the firmware loads on the ONU")]
    public class TkOnuLoadInformation : TkMessage
    {
        [Comment("ONU to gather information about")]
        [MessageField(PackAttributes.PackWithPostFix)]
        public TkMacAddr onuMac;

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
}
