/*
 * Keeps a port's list of TTR rules, each a flags value, precedence, action, action parameter and
 * clauses, and applies them as a difference against a snapshot of what the device last held.
 * Revert reads all rules from the port and stores a copy of the template, rebuilt from its XML, as
 * _onLastRevert. Apply compares the current Rules with that snapshot, sends a delete for rules
 * that were dropped and then an add for new ones, shares the global flags between those two
 * messages, and takes a new snapshot. Rule and Clause define value equality, which List.Contains
 * relies on in that comparison.
 */
using System;
using System.Collections.Generic;
using PcHostGui.Templates.Common_Templates;
using VelvaLin;
using VelvaLin.Classification;
using OltCommunicationLib;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.All)]
    public class OnuRulesTemplate : PortSettingsTemplate
    {
        #region Public types

        /// <summary>
        /// Corresponds to TkOnuGlobalRulesFlags.
        /// </summary>
        [Flags]
        public enum GlobalFlags : int { None = 0, ResumeTraffic = 1, StopTraffic = 2, EraseRules = 4 }
        /// <summary>
        /// Corresponds to TkOnuPerRuleFlags.
        /// </summary>
        [Flags]
        public enum RuleFlags : int { None = 0, Volatile = 1 }

        /// <summary>
        /// Class to hold a TTR
        /// </summary>
        public class Rule : ICloneable
        {
            [AutoSave]
            public RuleFlags Flags = RuleFlags.None;
            /// <summary>
            /// Cast to TkOnuRulePriority when sent; defaults to 0xF.
            /// </summary>
            [AutoSave]
            public byte Precedence = 0xF;
            [AutoSave]
            public RuleAction Action = RuleAction.SetDestinationForward;
            [AutoSave]
            public ushort ActionParameter = 0;
            [AutoSave]
            public List<Clause> Clauses = new List<Clause>();

            public Rule() { }
            /// <summary>
            /// Constructor for new rules created via the GUI.
            /// </summary>
            public Rule(int portNum)
            {
                // traffic from external ports goes to cpu port and traffic from CPU or wireless ports goes to external by default
                ActionParameter = (ushort)(portNum == 0 ? 1 : 0);
            }

            /// <summary>
            /// Starts from Rule(0), but every field is then overwritten from the entry, so the
            /// device's values win over the GUI default.
            /// </summary>
            public static Rule FromTtrRule(TkOnuRuleEntry pRule)
            {
                Rule r = new Rule(0);
                r.Flags = (RuleFlags)pRule.flags;
                r.Precedence = (byte)pRule.pri;
                r.Action = (RuleAction)pRule.action;
                r.ActionParameter = pRule.actionParam;
                r.Clauses.Clear();
                foreach (TkOnuRuleClause c in pRule.clauses)
                {
                    r.Clauses.Add(Clause.FromTtrClause(c));
                }

                return r;
            }
            /// <summary>
            /// Enum fields are cast by numeric value, and clauses are converted in list order.
            /// </summary>
            public TkOnuRuleEntry ToTtrRule()
            {
                TkOnuRuleEntry r = new TkOnuRuleEntry();
                r.flags = (TkOnuPerRuleFlags)Flags;
                r.pri = (TkOnuRulePriority)Precedence;
                r.action = (VelvaLin.Classification.TkOnuRuleCmd)Action;
                r.actionParam = ActionParameter;
                r.clauses.AddRange(Clauses.ConvertAll(delegate(Clause c) { return c.ToTtrClause(); }));
                return r;
            }

            /// <summary>
            /// Clauses are compared position by position, so two rules with the same clauses in a
            /// different order are unequal and the difference in ApplyWithoutNotice treats them as
            /// a removal plus an addition.
            /// </summary>
            public override bool Equals(object pObj)
            {
                Rule other = pObj as Rule;
                if (other == null)
                {
                    return false;
                }

                if (Flags != other.Flags || Precedence != other.Precedence || Action != other.Action ||
                    ActionParameter != other.ActionParameter || Clauses.Count != other.Clauses.Count)
                {
                    return false;
                }

                for (int n = 0; n < Clauses.Count; n++)
                {
                    if (!Clauses[n].Equals(other.Clauses[n]))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Built from the same fields as Equals, joined with dots and followed by each clause's
            /// hash in order, so rules that are equal produce the same string and hash.
            /// </summary>
            public override int GetHashCode()
            {
                string hashStr = string.Format("{0}.{1}.{2}.{3}", Flags, Precedence, Action, ActionParameter);
                foreach (Clause clause in Clauses)
                {
                    hashStr += "." + clause.GetHashCode();
                }
                return hashStr.GetHashCode();
            }

            /// <summary>
            /// Deep copy: clauses are cloned one by one, so editing the copy's clause list or
            /// clauses leaves the original untouched.
            /// </summary>
            public object Clone()
            {
                Rule rule = new Rule(0);
                rule.Flags = this.Flags;
                rule.Precedence = this.Precedence;
                rule.Action = this.Action;
                rule.ActionParameter = this.ActionParameter;
                foreach (Clause clause in Clauses)
                {
                    rule.Clauses.Add((Clause)clause.Clone());
                }
                return rule;
            }
        }
        /// <summary>
        /// Class to hold a TTR clause
        /// </summary>
        public class Clause : ICloneable
        {
            [AutoSave]
            public byte FieldSelect = 0;
            [AutoSave]
            public UInt64 MatchValue = 0;
            [AutoSave]
            public FilterOperators Operator = FilterOperators.NeverMatch;

            public Clause() { }

            public static Clause FromTtrClause(TkOnuRuleClause pClause)
            {
                // Field-for-field copy; the operator is cast by value between FilterOperators and
                // TkRuleOp.
                return new Clause { FieldSelect = pClause.fieldSelectIdx, MatchValue = pClause.lookupValue, Operator = (FilterOperators)pClause.op };
            }
            public TkOnuRuleClause ToTtrClause()
            {
                return new TkOnuRuleClause { fieldSelectIdx = FieldSelect, lookupValue = MatchValue, op = (TkRuleOp)Operator };
            }

            public override bool Equals(object pObj)
            {
                Clause other = pObj as Clause;
                if (other == null)
                {
                    return false;
                }

                // All three fields must match; there is no tolerance or wildcard here.
                return (FieldSelect == other.FieldSelect && MatchValue == other.MatchValue && Operator == other.Operator);
            }

            public override int GetHashCode()
            {
                // E.g. FieldSelect 3 and MatchValue 256 give a string starting "3.256.", followed
                // by the operator's name.
                string hashStr = FieldSelect + "." + MatchValue + "." + Operator;
                return hashStr.GetHashCode();
            }

            public object Clone()
            {
                return new Clause { FieldSelect = this.FieldSelect, MatchValue = this.MatchValue, Operator = this.Operator };
            }
        }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pParent">Parent template.</param>
        public OnuRulesTemplate(OnuPortTemplate pParent)
            : base("Rules", pParent)
        { }

        /// <summary>
        /// Applies template settings to device.
        /// </summary>
        /// <param name="pFlags">Flags that are sent along with TTR delete or add messages, if they're sent.</param>
        public void Apply(GlobalFlags pFlags)
        {
            // The success result is discarded; SignalChange is raised whether or not the apply
            // succeeded.
            ApplyWithoutNotice(pFlags);
            SignalChange();
        }
        /// <summary>
        /// Reads template settings from device.
        /// </summary>
        public void Revert(GlobalFlags pFlags)
        {
            // As with Apply, the result is discarded and SignalChange is raised either way; the
            // flags argument is not used by the read.
            RevertWithoutNotice(pFlags);
            SignalChange();
        }
        private bool ApplyWithoutNotice(GlobalFlags pFlags)
        {
            // With no snapshot yet, the device is read first to get one. That read replaces Rules,
            // so the local list is saved and put back afterward. A failed read returns before
            // Rules is touched, because RevertWithoutNotice clears only after a successful get.
            if (_onLastRevert == null)
            {
                // first upload
                List<Rule> localRules = new List<Rule>(this.Rules);
                if (!RevertSingleInner())
                {
                    return false;
                }
                this.Rules.Clear();
                this.Rules.AddRange(localRules);
            }

            // addRules are current rules missing from the snapshot, and removeRules are snapshot
            // rules no longer present. E.g. snapshot {A, B} and current {B, C} delete A and add C;
            // editing one field of a rule counts as deleting the old one and adding the new one.
            List<Rule> addRules = new List<Rule>(),
                removeRules = new List<Rule>();
            foreach (var r in this.Rules)
            {
                if (!_onLastRevert.Rules.Contains(r))
                {
                    addRules.Add(r);
                }
            }
            foreach (Rule r in _onLastRevert.Rules)
            {
                if (!this.Rules.Contains(r))
                {
                    removeRules.Add(r);
                }
            }

            // first send deletes
            if (removeRules.Count > 0)
            {
                // EraseRules and StopTraffic travel on the delete when one is sent. ResumeTraffic
                // goes here only when no add follows, so it is always on the last message.
                TkOnuRules msg = new TkOnuRules();
                msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)this.PortNum);
                if ((pFlags & GlobalFlags.EraseRules) != 0)
                    msg.flags |= TkOnuGlobalRulesFlags.EraseRules;
                if ((pFlags & GlobalFlags.StopTraffic) != 0)
                    msg.flags |= TkOnuGlobalRulesFlags.StopTraffic;
                if (addRules.Count == 0 && (pFlags & OnuRulesTemplate.GlobalFlags.ResumeTraffic) != 0)
                    msg.flags |= TkOnuGlobalRulesFlags.ResumeTraffic;
                msg.rules.AddRange(removeRules.ConvertAll(delegate(Rule r) { return r.ToTtrRule(); }));
                // A failed delete returns before any add and before the snapshot is replaced, so
                // the next apply compares against the same old snapshot.
                if (Comm.SendDelete(msg) != MessageResult.OK)
                {
                    return false;
                }
            }

            // then sends adds
            if (addRules.Count > 0)
            {
                TkOnuRules msg = new TkOnuRules();
                msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)this.PortNum);
                // Erase and Stop go on the add only when no delete carried them, so each is sent
                // once; Resume always goes here because the add is the final message.
                if (removeRules.Count == 0 && (pFlags & GlobalFlags.EraseRules) != 0)
                    msg.flags |= TkOnuGlobalRulesFlags.EraseRules;
                if (removeRules.Count == 0 && (pFlags & GlobalFlags.StopTraffic) != 0)
                    msg.flags |= TkOnuGlobalRulesFlags.StopTraffic;
                if ((pFlags & OnuRulesTemplate.GlobalFlags.ResumeTraffic) != 0)
                    msg.flags |= TkOnuGlobalRulesFlags.ResumeTraffic;
                msg.rules.AddRange(addRules.ConvertAll(delegate(Rule r) { return r.ToTtrRule(); }));
                if (Comm.SendAdd(msg) != MessageResult.OK)
                {
                    return false;
                }
            }

            // no rule changes but still apply ORS flags if specified
            if (removeRules.Count == 0 && addRules.Count == 0 && pFlags != GlobalFlags.None)
            {
                // With no rule difference, any requested flags still go out alone through
                // ApplyOnlyFlags.
                if (!this.ApplyOnlyFlags(pFlags))
                {
                    return false;
                }
            }

            // Reached only after every message succeeded; the snapshot is rebuilt from this
            // template's XML and becomes the baseline for the next apply.
            _onLastRevert = new OnuRulesTemplate((OnuPortTemplate)Port);
            _onLastRevert.SetXml(GetXml(false));
            return true;
        }
        private bool RevertWithoutNotice(GlobalFlags pFlags)
        {
            // Reads the port's full rule list; on failure it returns false with Rules and the
            // snapshot unchanged.
            TkOnuRules msg = new TkOnuRules();
            msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)this.PortNum);
            if (Comm.SendGet(msg) != MessageResult.OK)
            {
                return false;
            }

            this.Rules.Clear();
            foreach (TkOnuRuleEntry r in msg.rules)
            {
                this.Rules.Add(Rule.FromTtrRule(r));
            }
            // The snapshot now matches what was just read, so an immediate apply finds no
            // difference.
            _onLastRevert = new OnuRulesTemplate((OnuPortTemplate)Port);
            _onLastRevert.SetXml(GetXml(false));
            return true;
        }

        /// <summary>
        /// Sends a TTR message to the device with just the specified flags. Does not
        /// affect the status returned by GetUnappliedSettingsFlags() or that will be
        /// returned if GetUnappliedSettingsFlags() is called in the future.
        /// </summary>
        /// <param name="pFlags">Flags to send in TTR pkt.</param>
        public bool ApplyOnlyFlags(GlobalFlags pFlags)
        {
            TkOnuRules msg = new TkOnuRules();
            msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)this.PortNum);
            // Cast straight across, so GlobalFlags values must keep matching TkOnuGlobalRulesFlags
            // numerically; no rules are attached.
            msg.flags = (TkOnuGlobalRulesFlags)pFlags;
            return (Comm.SendSet(msg) == MessageResult.OK);
        }

        /// <summary>
        /// Call when it's known that all the rules on the port have been removed
        /// for some reason, such as if the port was reset. Causes the next
        /// apply to simply add all the rules defined in this template, which is 
        /// faster than having to check what's currently on the port.
        /// </summary>
        public void AssumeExistingRulesCleared()
        {
            // An empty template as snapshot makes the next apply add every rule in Rules and
            // delete nothing.
            _onLastRevert = new OnuRulesTemplate((OnuPortTemplate)Parent);
        }

        protected override bool ApplySingleInner()
        {
            // Passes no flags; any flags reach the device only through Apply(GlobalFlags) or
            // ApplyOnlyFlags.
            return ApplyWithoutNotice(GlobalFlags.None);
        }
        /// <summary>
        /// Passes no flags; the read itself does not use them.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            return RevertWithoutNotice(GlobalFlags.None);
        }
 
        [AutoSave]
        public List<Rule> Rules = new List<Rule>();
        /// <summary>
        /// Null until the first successful revert or apply, and a null value makes the next apply
        /// read the device first to get a baseline.
        /// </summary>
        private OnuRulesTemplate _onLastRevert = null;
    }
}
