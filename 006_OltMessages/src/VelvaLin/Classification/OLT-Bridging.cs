/*
 * Declares the OLT-side bridging, VLAN, rule and cross-connect messages as classes whose public
 * fields carry MessageField with a PackAttributes value. TkMessageClassifier attributes bind each
 * message class to one or more numeric codes, each paired with a message type such as Request,
 * Notify, Allocate, Deallocate or Command. The VLAN tag pair, rule clause, rule entry and rule
 * parameters derive from TkAutoConstruct, have no classifier, and are used here only as nested
 * parts of other messages, so changing one changes every message that embeds it. Most messages
 * lead with their target, a TkLogLink or tagged label, marked NoPadding. Request/Notify pairs here
 * use consecutive codes, as do Allocate/Deallocate pairs.
 */
using System;
using System.Linq;
using MeldeRo;
using Utilities;

namespace VelvaLin.Classification
{
  #region BridgingConfig

  /// <summary>
  /// A frame that was captured by the OLT and sent to the host
  /// </summary>
  [TkMessageClassifier(0x8015, AutoPacker.MessageTypes.DebugNotification)]
  [Comment("A frame that was captured by the OLT and sent to the host")]
  public class TkAutoCapturedFrame : TkAutonomousMessage
  {
    /// <summary>
    /// Carries code 0x8015 as a DebugNotification and, unlike the other messages here, derives from
    /// TkAutonomousMessage instead of TkMessage; the source label is packed first without padding.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("The source of the frame")]
    public TkTaggedLabelBase source;
    /// <summary>
    /// Marked LastInPdu and declared as the final field, so any new field has to go above it.
    /// </summary>
    [MessageField(PackAttributes.LastInPdu)]
    [Comment("The frame that was captured")]
    public TkContinuousList<byte> frame;
  }

  /// <summary>
  /// Control the bridging mode of an OLT link
  /// </summary>
  [TkMessageClassifier(0x23, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0x24, AutoPacker.MessageTypes.Notify)]
  [Comment("Control the bridging mode of an OLT link")]
  public class TkOltBridgingMode : TkMessage
  {
    /// <summary>
    /// Request 0x23 and Notify 0x24 share this single layout, so a change here alters both message
    /// types.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Target OLT link")]
    public TkLogLink link;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Bridging mode for the link")]
    public TkOltBridgingType bridgingType;
    /// <summary>
    /// A ushort, so the limit ranges from 0 to 65535 entries.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("MAC table entry limit")]
    public ushort macTableEntryLimit;
  }

  /// <summary>
  /// Manage OLT global bridging configuration parameters
  /// </summary>
  [TkMessageClassifier(0x4f, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0x50, AutoPacker.MessageTypes.Notify)]
  [Comment("Manage OLT global bridging configuration parameters")]
  public class TkOltGlobalBridgingConfig : TkMessage
  {
    /// <summary>
    /// A UInt32 in milliseconds: 300000 means five minutes, and the largest value, 4294967295, is
    /// about 49.7 days. There is no link or port field, so these settings are OLT-wide, and the
    /// first field is AutoPadding rather than NoPadding.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("How long before addresses age in ms")]
    public UInt32 ageTimeMs;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Downstream frames reset the ageing timer")]
    public bool downFramesResetAgeTime;
    /// <summary>
    /// A single byte, so the count ranges from 0 to 255.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Number of shared/shared VLANs")]
    public byte numSharedVlans;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Allow simple bridging")]
    public bool allowSimpleBridge;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Mac learning overwrite")]
    public bool macOverwrite;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Discard unlearned MAC")]
    public bool discardUnlearned;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Allow VLAN tagged frames on simple bridge")]
    public bool allowTaggedOnSimpleBridge;
    /// <summary>
    /// The six reserved flags close the message, so removing any of them shortens the packed layout
    /// without moving the fields above.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Reserved set to zero")]
    public bool reserved0;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Reserved set to zero")]
    public bool reserved1;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Reserved set to zero")]
    public bool reserved2;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Reserved set to zero")]
    public bool reserved3;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Reserved set to zero")]
    public bool reserved4;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Reserved set to zero")]
    public bool reserved5;
  }

  /// <summary>
  /// OLT priority copy mapping
  /// </summary>
  [TkMessageClassifier(0x59, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0x5a, AutoPacker.MessageTypes.Notify)]
  [Comment("OLT priority copy mapping")]
  public class TkOltPriCopyMap : TkMessage
  {
    /// <summary>
    /// Ten bytes of fixed length, packed as a DataGram and displayed as hex. Because the field is
    /// readonly, the list reference can only be set during construction, so contents have to be
    /// written into the existing instance.
    /// </summary>
    [MessageField(PackAttributes.DataGram)]
    [DisplayInfo(DisplayModeInfo.AsHex)]
    [TkFixedLength(10)]
    [Comment("Reserved set to zero")]
    public readonly TkFixedList<byte> setToZero;
    /// <summary>
    /// modeA and modeB share the TkPriCopySelect type, and mapA and mapB below share the same list
    /// type and limit.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Set to TOS")]
    public TkPriCopySelect modeA;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Set to COS")]
    public TkPriCopySelect modeB;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Precedence for copy")]
    public TkPriCopyPrec prec;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Default COS")]
    public TkTosCos defaultCos;
    /// <summary>
    /// Holds up to 8 TkTosCos entries in a TkCountListU8; mapB carries the same limit and type.
    /// </summary>
    [TkMaxLength(8)]
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Map for A")]
    public readonly TkCountListU8<TkTosCos> mapA;
    [TkMaxLength(8)]
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Map for B")]
    public readonly TkCountListU8<TkTosCos> mapB;
  }

  /// <summary>
  /// Manage static bridging entry to a link
  /// </summary>
  [TkMessageClassifier(0x25, AutoPacker.MessageTypes.Allocate)]
  [TkMessageClassifier(0x26, AutoPacker.MessageTypes.Deallocate)]
  [Comment("Manage static bridging entry to a link")]
  public class TkOltStaticBridgingEntry : TkMessage
  {
    /// <summary>
    /// Allocate 0x25 and Deallocate 0x26 use the same link and MAC layout, so a single class covers
    /// both operations.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to add bridging entry to")]
    public TkLogLink link;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Static bridigng to add/delete")]
    public TkMacAddr targetMac;
  }

  /// <summary>
  /// Get OLT static bridging entries for link
  /// </summary>
  [TkMessageClassifier(0x27, AutoPacker.MessageTypes.Request)]
  [Comment("Get OLT static bridging entries for link")]
  public class TkOltGetStaticEntries : TkMessage
  {
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to get entries for")]
    public TkLogLink link;
    /// <summary>
    /// Request-only: the link leads as the NoPadding key, and the MACs sit in a readonly
    /// U16-counted list that is filled in place.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Static bridging entries for link")]
    public readonly TkCountListU16<TkMacAddr> staticMacs;
  }

  /// <summary>
  /// Get OLT dynamic bridging entries for link
  /// </summary>
  [TkMessageClassifier(0x28, AutoPacker.MessageTypes.Request)]
  [Comment("Get OLT dynamic bridging entries for link")]
  public class TkOltGetDynamicEntries : TkMessage
  {
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to get entries for")]
    public TkLogLink link;
    /// <summary>
    /// Same shape as the static-entry query above; only the code differs, 0x28 instead of 0x27.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Dynamic bridging entries for link")]
    public readonly TkCountListU16<TkMacAddr> dynamicMacs;
  }

  /// <summary>
  /// Clear all dynamic bridging entries from OLT
  /// </summary>
  [TkMessageClassifier(0x29, AutoPacker.MessageTypes.Command)]
  [Comment("Clear all dynamic bridging entries from OLT")]
  public class TkOltClearDynamicEntries : TkMessage
  {
  }

  /// <summary>
  /// Clear all static entries for link
  /// </summary>
  [TkMessageClassifier(0x13e, AutoPacker.MessageTypes.Command)]
  [Comment("Clear all static entries for link")]
  public class TkOltClearStaticEntriesForLink : TkMessage
  {
    /// <summary>
    /// Scoped to one link, unlike TkOltClearDynamicEntries, which has no fields. The dynamic
    /// counterpart below has the same single field under the next code, 0x13f.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to clear entries for")]
    public TkLogLink link;
  }

  /// <summary>
  /// Clear all dynamic entries for link
  /// </summary>
  [TkMessageClassifier(0x13f, AutoPacker.MessageTypes.Command)]
  [Comment("Clear all dynamic entries for link")]
  public class TkOltClearDynamicEntriesForLink : TkMessage
  {
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to clear entries for")]
    public TkLogLink link;
  }

  #endregion

  #region Vlan

  /// <summary>
  /// A network+translated VLAN tag
  /// </summary>
  [Comment("A network+translated VLAN tag")]
  public class TkOltVlanTagAndTrans : TkAutoConstruct
  {
    /// <summary>
    /// Pairs a network tag with its translation. TkOltAddVlanTag sends a whole pair, and
    /// TkOltVlansForLink lists pairs.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Network VLAN tag")]
    public TkVlanTag networkVlan;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Translated VLAN tag")]
    public TkVlanTag translatedVlan;
  }

  /// <summary>
  /// Add VLAN tag for link
  /// </summary>
  [TkMessageClassifier(0x2b, AutoPacker.MessageTypes.Command)]
  [Comment("Add VLAN tag for link")]
  public class TkOltAddVlanTag : TkMessage
  {
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to set VLAN tag for")]
    public TkLogLink link;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Tag to add")]
    public TkOltVlanTagAndTrans toAdd;
  }

  /// <summary>
  /// Delete VLAN tag for link
  /// </summary>
  [TkMessageClassifier(0x2c, AutoPacker.MessageTypes.Command)]
  [Comment("Delete VLAN tag for link")]
  public class TkOltDeleteVlanTag : TkMessage
  {
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to set VLAN tag for")]
    public TkLogLink link;
    /// <summary>
    /// Only the network tag is given, with no translated tag, unlike the pair used when adding.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Tag to delete")]
    public TkVlanTag networkVlan;
  }

  /// <summary>
  /// Get links associated with VLAN
  /// </summary>
  [TkMessageClassifier(0x51, AutoPacker.MessageTypes.Request)]
  [Comment("Get links associated with VLAN")]
  public class TkOltLinksForVlan : TkMessage
  {
    /// <summary>
    /// Reverse of TkOltVlansForLink: here the VLAN tag leads as the NoPadding key, and the list
    /// holds links.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Tag to get links for")]
    public TkVlanTag networkVlan;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Links associated with tag")]
    public readonly TkCountListU16<TkLogLink> links;
  }

  /// <summary>
  /// Get VLAN tags associated with link
  /// </summary>
  [TkMessageClassifier(0x2a, AutoPacker.MessageTypes.Request)]
  [Comment("Get VLAN tags associated with link")]
  public class TkOltVlansForLink : TkMessage
  {
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to get VLANs for")]
    public TkLogLink link;
    /// <summary>
    /// Lists network and translated tags together, using the same pair type that TkOltAddVlanTag
    /// sends.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Tags associated with link")]
    public readonly TkCountListU16<TkOltVlanTagAndTrans> tags;
  }

  /// <summary>
  /// Link Priority VLAN
  /// </summary>
  [TkMessageClassifier(0x7d, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0x7e, AutoPacker.MessageTypes.Notify)]
  [Comment("Link Priority VLAN")]
  public class TkOltPriorityVlan : TkMessage
  {
    /// <summary>
    /// Request 0x7d and Notify 0x7e share this layout. Its first three fields, link, netVid and
    /// upCos, are the same ones TkOltDeletePriorityVlan carries.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link")]
    public TkLogLink link;
    /// <summary>
    /// A raw UInt16 rather than the TkVlanTag type used by the VLAN tag messages.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Network VLAN ID")]
    public UInt16 netVid;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Upstream COS")]
    public TkTosCos upCos;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Priority select")]
    public TkPriSelect priSelect;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Min prin")]
    public TkTosCos minPri;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Max pri")]
    public TkTosCos maxPri;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Transmit non TOS frames")]
    public bool transmitNonTos;
  }

  /// <summary>
  /// Delete Priority VLAN
  /// </summary>
  [TkMessageClassifier(0x7f, AutoPacker.MessageTypes.Command)]
  [Comment("Delete Priority VLAN")]
  public class TkOltDeletePriorityVlan : TkMessage
  {
    /// <summary>
    /// Identifies the entry by the same link, netVid and upCos that lead TkOltPriorityVlan, without
    /// the priority range or the non-TOS flag.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to delete priority VLAN from")]
    public TkLogLink link;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Network VLAN ID")]
    public UInt16 netVid;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Upstream COS")]
    public TkTosCos upCos;
  }


  #endregion

  #region Rules

  #region Structures

  /// <summary>
  /// OLT single rule clause
  /// </summary>
  [Comment("OLT single rule clause")]
  public class TkOltRuleClause : TkAutoConstruct
  {
    /// <summary>
    /// fieldSelect, lookupValue and op together form one comparison; the lookup value is a UInt64,
    /// so it holds up to 64 bits.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("OLT field selector")]
    public TkOltFieldSelect fieldSelect;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("OLT lookup value to match")]
    public UInt64 lookupValue;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Operator to use")]
    public TkRuleOp op;
  }

  /// <summary>
  /// OLT single rule
  /// </summary>
  [Comment("OLT single rule")]
  public class TkOltRuleEntry : TkAutoConstruct
  {
    /// <summary>
    /// Each rule holds flags, a priority, an action with a UInt32 parameter and its clauses; the
    /// ONU rule entry uses a UInt16 action parameter instead.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Per-rule flags")]
    public TkOltPerRuleFlags flags;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Priority of this rule")]
    public TkTosCos pri;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Command to execute if true")]
    public TkOltRuleCmd action;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Parameter for this action")]
    public UInt32 actionParam;
    /// <summary>
    /// TkMaxLength caps the clause list at 8 entries.
    /// </summary>
    [TkMaxLength(8)]
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Rule clauses")]
    public readonly TkCountListU8<TkOltRuleClause> clauses;
  }

  /// <summary>
  /// OLT rule parameters
  /// </summary>
  [Comment("OLT rule parameters")]
  public class TkOltGlobalRuleParams : TkAutoConstruct
  {
    /// <summary>
    /// Both TkOltPortGlobalRules and TkOltLinkGlobalRules embed this class as their body, so
    /// changing it changes both messages.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Global flags")]
    public TkOltGlobalRulesFlags flags;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("OLT rules")]
    public readonly TkCountListU8<TkOltRuleEntry> rules;
  }
  #endregion

  /// <summary>
  /// Manage OLT rules
  /// </summary>
  [TkMessageClassifier(0xfa, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0xfb, AutoPacker.MessageTypes.Allocate)]
  [TkMessageClassifier(0xfc, AutoPacker.MessageTypes.Deallocate)]
  [Comment("Manage OLT rules")]
  public class TkOltPortGlobalRules : TkMessage
  {
    /// <summary>
    /// Request 0xfa, Allocate 0xfb and Deallocate 0xfc share this layout; the port is given as a
    /// tagged OLT port label.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("OLT port to which the rules apply")]
    public TkTaggedOltPortLabel oltPort;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Rule parameters body")]
    public TkOltGlobalRuleParams param;
  }

  /// <summary>
  /// Manage OLT rules per link
  /// </summary>
  [TkMessageClassifier(0xfb, AutoPacker.MessageTypes.Allocate)]
  [TkMessageClassifier(0xfa, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0xfc, AutoPacker.MessageTypes.Deallocate)]
  [Comment("Manage OLT rules per link")]
  public class TkOltLinkGlobalRules : TkMessage
  {
    /// <summary>
    /// Declares the same three codes, 0xfa, 0xfb and 0xfc, and the same body type as
    /// TkOltPortGlobalRules; the two classes differ only in this leading tagged link label.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("OLT port to which the rules apply")]
    public TkTaggedOltLinkLabel oltLink;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Rule parameters body")]
    public TkOltGlobalRuleParams param;
  }

  #endregion

  #region Cross Connect

  /// <summary>
  /// Add delete cross connect
  /// </summary>
  [TkMessageClassifier(0x3f, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0x1d, AutoPacker.MessageTypes.Deallocate)]
  [TkMessageClassifier(0x1c, AutoPacker.MessageTypes.Allocate)]
  [Comment("Add delete cross connect")]
  public class TkOltCrossConnect : TkMessage
  {
    /// <summary>
    /// Request 0x3f, Allocate 0x1c and Deallocate 0x1d all share this two-link layout.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to connect to another link")]
    public TkLogLink targetLink;
    /// <summary>
    /// Both ends are TkLogLink values, so the message names two links and no port.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Other side of the connection")]
    public TkLogLink crossConnected;
  }

  /// <summary>
  /// Manage OLT VLAN stuffing
  /// </summary>
  [TkMessageClassifier(0x9d, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0x9e, AutoPacker.MessageTypes.Notify)]
  [Comment("Manage OLT VLAN stuffing")]
  public class TkOltVlanStuffing : TkMessage
  {
    /// <summary>
    /// No link or port field, so this applies OLT-wide; a bool followed by a reserved UInt16, each
    /// marked AutoPadding.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Stuff tags")]
    public bool stuffTags;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Set to 0")]
    public UInt16 reserved;
  }
  #endregion
}
