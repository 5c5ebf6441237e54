/*
 * Declares ONU-side bridging and rule messages in the same attribute-driven form: classifier
 * attributes bind codes and message types to each class, and MessageField marks each field for
 * packing. Port-scoped messages lead with a TkOnuPortLabel marked NoPadding, while the bridging
 * configuration is keyed by a MAC address. The rule types nest as clause inside entry inside
 * TkOnuRules, parallel to the OLT rule types but with differing field types.
 */
using System;
using System.Linq;
using MeldeRo;
using Utilities;

namespace VelvaLin.Classification
{
  #region ONU Bridging

  /// <summary>
  /// Onu bridging mode
  /// </summary>
  [TkMessageClassifier(0x30, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0x31, AutoPacker.MessageTypes.Notify)]
  [Comment("Onu bridging mode")]
  public class TkOnuPortBridgingMode : TkMessage
  {
    [MessageField(PackAttributes.NoPadding)]
    [Comment("ONU port to set bridging mode on")]
    public TkOnuPortLabel port;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Learned entry limit")]
    public UInt16 learnLimit;
    /// <summary>
    /// In units of 8.75 ms: a value of 400 is 3500 ms, and the UInt16 maximum of 65535 is about 573
    /// s.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Age limit, units of 8.75 ms")]
    public UInt16 ageLimit;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Forwarding mode")]
    public TkOnuForwardMode fwMode;
    /// <summary>
    /// The only field here with MessageContinueOnlyIfDataLeft; its argument, 2, equals the byte
    /// size of this UInt16, and it is declared last, after the four fields without the attribute.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [AutoPacker.MessageContinueOnlyIfDataLeft(2)]
    [Comment("Minimum guaranteed learning entries per port")]
    public UInt16 minLearnLimit;
  }

  /// <summary>
  /// ONU bridging configuration
  /// </summary>
  [TkMessageClassifier(0x13a, AutoPacker.MessageTypes.Notify)]
  [TkMessageClassifier(0x139, AutoPacker.MessageTypes.Request)]
  [Comment("ONU bridging configuration")]
  public class TkOnuBridgingConfig : TkMessage
  {
    /// <summary>
    /// Keyed by a MAC address rather than a port label; Request 0x139 and Notify 0x13a share this
    /// layout.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("ONU to manage")]
    public TkMacAddr onu;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Aggregate ONU learn limit")]
    public UInt16 aggLearnLim;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Flood unknown DA")]
    public bool floodUnknownDa;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Allow local switching")]
    public bool allowLocalSwitching;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Enable downstream burst tolerance")]
    public bool downstreamBurstTolerance;
  }

  /// <summary>
  /// Get ONU dynamic bridging entries
  /// </summary>
  [TkMessageClassifier(0x35, AutoPacker.MessageTypes.Request)]
  [Comment("Get ONU dynamic bridging entries")]
  public class TkOnuGetDynamicEntries : TkMessage
  {
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Port to get entries for")]
    public TkOnuPortLabel port;
    /// <summary>
    /// Same U16-counted MAC list type as the OLT dynamic query, but keyed here by an ONU port.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Dynamic bridging entries for link")]
    public readonly TkCountListU16<TkMacAddr> dynamicMacs;
  }


  /// <summary>
  /// Clear all dynamic bridging entries from ONU
  /// </summary>
  [TkMessageClassifier(0x36, AutoPacker.MessageTypes.Command)]
  [Comment("Clear all dynamic bridging entries from ONU")]
  public class TkOnuClearDynamicEntries : TkMessage
  {
    /// <summary>
    /// ONU port to clear entries from
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("ONU port to clear learned entries from")]
    public TkOnuPortLabel portToClear;
  }
  #endregion

  #region Rules

  /// <summary>
  /// ONU single rule clause
  /// </summary>
  [Comment("ONU single rule clause")]
  public class TkOnuRuleClause : TkAutoConstruct
  {
    /// <summary>
    /// A raw byte index picks the field, where the OLT clause uses the TkOltFieldSelect type.
    /// </summary>
    [Comment("ONU field selector for this clause")]
    [MessageField(PackAttributes.AutoPadding)]
    public byte fieldSelectIdx;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Lookup value to check against")]
    public UInt64 lookupValue;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Operator to use")]
    public TkRuleOp op;
  }
  /// <summary>
  /// OLT single rule
  /// </summary>
  [Comment("OLT single rule")]
  public class TkOnuRuleEntry : TkAutoConstruct
  {
    [Comment("Per-rule flags")]
    [MessageField(PackAttributes.AutoPadding)]
    public TkOnuPerRuleFlags flags;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Rule priority level")]
    public TkOnuRulePriority pri;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Command to execute if true")]
    public TkOnuRuleCmd action;
    /// <summary>
    /// A UInt16, half the width of the OLT rule's UInt32 action parameter.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Action parameter for this rule")]
    public UInt16 actionParam;
    [Comment("The clauses that make up the rule")]
    [TkMaxLength(8)]
    [MessageField(PackAttributes.AutoPadding)]
    public readonly TkCountListU8<TkOnuRuleClause> clauses;
  }
  /// <summary>
  /// Manage ONU rules
  /// </summary>
  [TkMessageClassifier(0xb6, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(0xb7, AutoPacker.MessageTypes.Allocate)]
  [TkMessageClassifier(0xb8, AutoPacker.MessageTypes.Deallocate)]
  [Comment("Manage ONU rules")]
  public class TkOnuRules : TkMessage
  {
    /// <summary>
    /// Request 0xb6, Allocate 0xb7 and Deallocate 0xb8 share this port, flags and rule-list layout.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("ONU port to which the rules apply")]
    public TkOnuPortLabel onuPort;
    /// <summary>
    /// The flags sit directly in the message here, whereas the OLT rule messages wrap flags and
    /// rules in TkOltGlobalRuleParams.
    /// </summary>
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Global flags to modify what happens when rules are applied")]
    public TkOnuGlobalRulesFlags flags;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("ONU rule entries")]
    public readonly TkCountListU8<TkOnuRuleEntry> rules;
  }
  #endregion
}
