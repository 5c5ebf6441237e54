/*
 * Keeps an ordered list of advanced filter rules for one OLT port or one link, and copies it to or
 * from the device. The parent type picks the target. A port number of 0 or more selects the
 * port-scoped rule message, keyed by the device MAC and port. A value of -1 selects the
 * link-scoped message, keyed by the link MAC. Rule and Clause convert each entry to and from the
 * TkOltRuleEntry and TkOltRuleClause message types. Every successful read or write stores an XML
 * copy of the template in _onLastRevert.
 */
using System;
using System.Collections.Generic;
using PcHostGui.Localization;
using VelvaLin.Classification;
using Utilities;
using OltMessages;
using OltCommunicationLib;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Templates.Common_Templates
{
  [OltPortSettings(OltProductIds.All, PortNums.All)]
  [LinkSettings(OltProductIds.All, OnuProductIds.All)]
  public partial class OltAdvFiltersTemplate : DeviceTemplate
  {
    #region Useful Enums
    [Flags()]
    public enum GlobalFlags : byte
    {
      None = 0
    }
    [Flags()]
    public enum RuleFlags : byte
    {
      None = 0,
      Volatile = 1
    }
    #endregion Useful Enums


    /// <summary>
    /// Yields -1 for any parent that is not an OltPortTemplate; every device method below treats a
    /// negative value as the cue to use the link-scoped message.
    /// </summary>
    public int PortNum
    {
      get { return (Parent is Templates.OLT_Templates.OltPortTemplate) ? (Parent as Templates.OLT_Templates.OltPortTemplate).PortNum : -1; }
    }
    public MacAddress LinkMac
    {
      get { return (Parent is LinkTemplate) ? (Parent as LinkTemplate).Mac : null; }
    }
    /// <summary>
    /// For a link parent this is Ports[0] of the link's Olt; for a parent that is neither kind it
    /// is null.
    /// </summary>
    public PortTemplate Port
    {
      get
      {
        if (Parent is Templates.OLT_Templates.OltPortTemplate)
          return Parent as Templates.OLT_Templates.OltPortTemplate;
        else if (Parent is LinkTemplate)
          return (Parent as LinkTemplate).Olt.Ports[0];
        else
          return null;
      }
    }

    #region Configuration Data
    /// <summary>
    /// Order is preserved both ways: Revert rebuilds the list in the order the device reports, and
    /// Apply sends it in list order.
    /// </summary>
    [AutoSave]
    public List<Rule> Rules = new List<Rule>();
    #endregion Configuration Data

    /// <summary>
    /// Replaced by a fresh Clone after each successful device read or write, and left untouched
    /// when a send fails.
    /// </summary>
    private OltAdvFiltersTemplate _onLastRevert = null;


    #region Construction
    public OltAdvFiltersTemplate(Templates.OLT_Templates.OltPortTemplate pParent)
      : base("Advanced Filters", pParent)
    { }
    public OltAdvFiltersTemplate(LinkTemplate pParent)
      : base("OLT Advanced Filters", pParent)
    { }
    #endregion Construction



    #region External Methods

    /// <summary>
    /// Apply the template's rules and flags to the device
    /// </summary>
    public void Apply(GlobalFlags pFlags)
    {
      // The send result is discarded, so SignalChange runs whether or not the device accepted the
      // rules.
      ApplyWithoutNotice(pFlags);
      SignalChange();
    }
    /// <summary>
    /// Fill the template based on the current state of the device
    /// </summary>
    public void Revert(GlobalFlags pFlags)
    {
      // If the read fails, Rules keeps its previous contents, yet listeners are still signalled.
      RevertWithoutNotice(pFlags);
      SignalChange();
    }

    #endregion External Methods



    public override FirstClassDeviceTemplate FirstClassDevice
    {
      get { return ((DeviceTemplate)Parent).FirstClassDevice; }
    }

    /// <summary>
    /// Sends a Get for the port or link rules depending on PortNum. Only on MessageResult.OK does
    /// it replace Rules with one Rule per returned entry. A failed read returns false before Rules
    /// is cleared, so nothing is lost.
    /// </summary>
    private bool RevertWithoutNotice(GlobalFlags pFlags)
    {
      TkOltGlobalRuleParams param;

      if (PortNum < 0)
      {
        TkOltLinkGlobalRules linkGet = new TkOltLinkGlobalRules();
        linkGet.oltLink = new VelvaLin.TkTaggedOltLinkLabel(LinkMac);
        if (Comm.SendGet(linkGet) != MessageResult.OK)
          return false;
        param = linkGet.param;
      }
      else
      {
        TkOltPortGlobalRules portGet = new TkOltPortGlobalRules();
        portGet.oltPort = new VelvaLin.TkTaggedOltPortLabel(FirstClassDevice.Mac, (ushort)PortNum);
        if (Comm.SendGet(portGet) != MessageResult.OK)
          return false;
        param = portGet.param;
      }

      Rules.Clear();
      foreach (TkOltRuleEntry ruleEntry in param.rules)
        Rules.Add(Rule.FromTtrRule(ruleEntry));
      // The snapshot is taken after the list is rebuilt, so it matches what the device just
      // reported.
      _onLastRevert = Clone();

      return true;
    }



    private bool ApplyWithoutNotice(GlobalFlags pFlags)
    {
      TkOltGlobalRuleParams param = new TkOltGlobalRuleParams();
      // Flags cross to the message as their numeric bit value through int, so both enums need the
      // same bit layout.
      param.flags = (TkOltGlobalRulesFlags)(int)pFlags;
      // Each Rule becomes a TkOltRuleEntry in list order.
      param.rules.AddRange(Rules.ConvertAll<TkOltRuleEntry>(delegate(Rule r) { return r.ToTtrRule(); }));
      MessageResult result;
      if (PortNum < 0)
      {
        TkOltLinkGlobalRules linkSet = new TkOltLinkGlobalRules();
        linkSet.oltLink = new VelvaLin.TkTaggedOltLinkLabel(LinkMac);
        linkSet.param = param;
        result = Comm.SendSet(linkSet);
      }
      else
      {
        TkOltPortGlobalRules portSet = new TkOltPortGlobalRules();
        portSet.oltPort = new VelvaLin.TkTaggedOltPortLabel(FirstClassDevice.Mac, (ushort)PortNum);
        portSet.param = param;
        result = Comm.SendSet(portSet);
      }
      // On failure _onLastRevert is not refreshed, so it still reflects the last successful
      // exchange.
      if (result != MessageResult.OK)
        return false;
      _onLastRevert = Clone();
      return true;
    }

    // Used in Revert
    private OltAdvFiltersTemplate Clone()
    {
      // The link constructor is used only when the parent is a LinkTemplate; any other parent goes
      // to the port constructor. The copy therefore gets the same name and parent kind as this
      // template.
      LinkTemplate lTempl = (Parent is LinkTemplate) ? (Parent as LinkTemplate) : null;
      OltPortTemplate oltPortTempl = (Parent is OltPortTemplate) ? (Parent as OltPortTemplate) : null;
      OltAdvFiltersTemplate newFilt = (lTempl == null) ? new OltAdvFiltersTemplate(oltPortTempl) : new OltAdvFiltersTemplate(lTempl);
      // State is copied by serialising this template with GetXml(false) and loading that into the
      // new one, so only what the XML carries reaches the copy.
      newFilt.SetXml(GetXml(false));
      return newFilt;
    }


    /// <summary>
    /// Change global flags only
    /// </summary>
    public bool ApplyOnlyFlags(GlobalFlags pFlags)
    {
      // Only the flags field is filled on a fresh TkOltGlobalRuleParams, with no Rule entries
      // added. Unlike ApplyWithoutNotice, this does not update _onLastRevert.
      if (PortNum < 0)
      {
        // link OLT filters
        TkOltLinkGlobalRules linkSet = new TkOltLinkGlobalRules();
        linkSet.oltLink = new VelvaLin.TkTaggedOltLinkLabel(LinkMac);
        linkSet.param = new TkOltGlobalRuleParams();
        linkSet.param.flags = (TkOltGlobalRulesFlags)(int)pFlags;
        return Comm.SendSet(linkSet) == MessageResult.OK;
      }
      else
      {
        // port OLT filters
        TkOltPortGlobalRules portSet = new TkOltPortGlobalRules();
        portSet.oltPort = new VelvaLin.TkTaggedOltPortLabel(FirstClassDevice.Mac, (ushort)PortNum);
        portSet.param = new TkOltGlobalRuleParams();
        portSet.param.flags = (TkOltGlobalRulesFlags)(int)pFlags;
        return Comm.SendSet(portSet) == MessageResult.OK;
      }
    }


    #region Application Methods (Zero Edit Mode only)

    /// <summary>
    /// Batch apply sends GlobalFlags.None and, unlike the public Apply, does not signal a change.
    /// </summary>
    protected override bool ApplySingleInner()
    {
      return ApplyWithoutNotice(GlobalFlags.None);
    }

    protected override bool RevertSingleInner()
    {
      return RevertWithoutNotice(GlobalFlags.None);
    }

    #endregion Application Methods (Zero Edit Mode only)




    #region Rule Class

    public class Rule : ICloneable
    {
      #region Config Data
      [AutoSave]
      public RuleFlags Flags = RuleFlags.None;
      [AutoSave]
      public byte Precedence = 0;
      [AutoSave]
      public OltRuleResult Action = OltRuleResult.HxOltAdvRuleSetDiscardFlag;
      [AutoSave]
      public uint ActionParameter = 0;
      [AutoSave]
      public List<Clause> Clauses = new List<Clause>();
      #endregion Config Data

      #region Construction
      public Rule()
      { }
      #endregion Construction

      #region Static Methods
      /// <summary>
      /// Field-by-field cast from the message entry: pri is narrowed to a byte, and each clause is
      /// converted with Clause.FromTtrClause in message order.
      /// </summary>
      public static Rule FromTtrRule(TkOltRuleEntry pRule)
      {
        Rule ruleTemplate = new Rule();
        ruleTemplate.Flags = (RuleFlags)pRule.flags;
        ruleTemplate.Precedence = (byte)pRule.pri;
        ruleTemplate.Action = (OltRuleResult)pRule.action;
        ruleTemplate.ActionParameter = pRule.actionParam;
        ruleTemplate.Clauses.Clear();
        foreach (TkOltRuleClause clause in pRule.clauses)
          ruleTemplate.Clauses.Add(Clause.FromTtrClause(clause));

        return ruleTemplate;
      }
      #endregion Static Methods


      /// <summary>
      /// Inverse of FromTtrRule: Action goes through byte before the command cast, and Clauses are
      /// appended in list order.
      /// </summary>
      public TkOltRuleEntry ToTtrRule()
      {
        TkOltRuleEntry ruleParam = new TkOltRuleEntry();
        ruleParam.flags = (TkOltPerRuleFlags)(int)Flags;
        ruleParam.pri = (TkTosCos)Precedence;
        ruleParam.action = (TkOltRuleCmd)(byte)Action;
        ruleParam.actionParam = ActionParameter;
        ruleParam.clauses.AddRange(Clauses.ConvertAll<TkOltRuleClause>(delegate(Clause c) { return c.ToTtrClause(); }));

        return ruleParam;
      }

      #region IEquatable<Rule> Members
      /// <summary>
      /// Rules are equal only when all scalar fields match and their clauses are equal pairwise at
      /// the same index, so the same clauses in a different order make the rules unequal.
      /// </summary>
      public override bool Equals(Object pObj)
      {
        Rule r = pObj as Rule;
        if (r == null)
          return false;

        // Check rule attributes
        if (Flags != r.Flags
              || Precedence != r.Precedence
              || Action != r.Action
              || ActionParameter != r.ActionParameter
              || Clauses.Count != r.Clauses.Count)
          return false;

        for (int i = 0; i < Clauses.Count; i++)
        {
          if (!Clauses[i].Equals(r.Clauses[i]))
            return false;
        }

        return true;
      }
      #endregion

      public override int GetHashCode()
      {
        // Enums format by name, so a default Rule with no clauses hashes the string
        // "None.0.HxOltAdvRuleSetDiscardFlag.0". Each clause then appends "." plus its own hash,
        // so equal rules build equal strings.
        string hash = string.Format("{0}.{1}.{2}.{3}", Flags, Precedence, Action, ActionParameter);
        foreach (Clause c in Clauses)
          hash += ("." + c.GetHashCode());
        return hash.GetHashCode();
      }

      #region ICloneable Members
      /// <summary>
      /// Each clause is cloned too, so editing the copy's clauses leaves this rule untouched.
      /// </summary>
      public object Clone()
      {
        Rule r = new Rule();
        r.Flags = Flags;
        r.Precedence = Precedence;
        r.Action = Action;
        r.ActionParameter = ActionParameter;
        foreach (Clause c in Clauses)
          r.Clauses.Add((Clause)c.Clone());
        return r;
      }
      #endregion
    }

    #endregion Rule Class



    #region Clause Class

    public class Clause : ICloneable
    {
      #region Config Data
      [AutoSave]
      public OltFieldSelect FieldSelect = OltFieldSelect.Da;
      [AutoSave]
      public ulong MatchValue = 0;
      [AutoSave]
      public FilterOperators Operator = FilterOperators.NeverMatch;
      #endregion Config Data

      #region Construction
      public Clause()
      { }
      #endregion Construction

      public static Clause FromTtrClause(TkOltRuleClause pClause)
      {
        return new Clause()
        {
          FieldSelect = (OltFieldSelect)pClause.fieldSelect,
          MatchValue = pClause.lookupValue,
          Operator = (FilterOperators)pClause.op
        };
      }


      /// <summary>
      /// Operator passes through byte before becoming a TkRuleOp, while FieldSelect is cast
      /// directly.
      /// </summary>
      public TkOltRuleClause ToTtrClause()
      {
        return new TkOltRuleClause()
        {
          fieldSelect = (TkOltFieldSelect)FieldSelect,
          lookupValue = MatchValue,
          op = (TkRuleOp)(byte)Operator
        };
      }

      #region IEquatable<Clause> Members
      /// <summary>
      /// Equal when field, match value and operator all match; anything that is not a Clause,
      /// including null, is unequal.
      /// </summary>
      public override bool Equals(Object pObj)
      {
        Clause c = pObj as Clause;
        if (c == null)
          return false;

        return FieldSelect == c.FieldSelect
            && MatchValue == c.MatchValue
            && Operator == c.Operator;
      }
      #endregion

      public override int GetHashCode()
      {
        // A default clause formats as "Da.0.NeverMatch"; equal clauses produce the same string and
        // so the same hash.
        string hash = string.Format("{0}.{1}.{2}", FieldSelect, MatchValue, Operator);
        return hash.GetHashCode();
      }

      #region ICloneable Members
      public object Clone()
      {
        return new Clause()
        {
          FieldSelect = FieldSelect,
          MatchValue = MatchValue,
          Operator = Operator
        };
      }
      #endregion
    }

    #endregion Clause Class
  }
}
