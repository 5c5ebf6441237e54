/*
 * Edits the TELBEZO classification rule list of one ONU user port. Rules holds the list being
 * edited. _onLastRevert is a clone of the template taken at the last successful read or apply, and
 * it serves as the baseline that apply compares against. ApplySingleInner finds which rules were
 * removed and which were added, using value equality on Rule. It then sends one delete message and
 * one add message and takes a new baseline. The static helpers build localized display text, and
 * the nested Rule and Clause types convert to and from the TkTelbezoOnuClassif wire types.
 */
using PcHostGui.Localization;
using PcHostGui.Templates.Common_Templates;
using System;
using System.Collections.Generic;
using System.Text;
using VelvaLin.Telbezo;
using Utilities;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    [OnuPortSettings(
        OltProductIds.All,
        OnuProductIds.All,
        PortNums.AllUser,
        OperationModes.Telbezo
        )]
    public class OnuTelbezoPortClassificationTemplate : PortSettingsTemplate
    {
        #region Public Fields

        [AutoSave]
        public List<Rule> Rules = new List<Rule>();

        #endregion

        /// <summary>
        /// A null baseline means the unit's current rules are not known, and the next apply will
        /// read them first.
        /// </summary>
        private OnuTelbezoPortClassificationTemplate _onLastRevert = null;

        public OnuTelbezoPortClassificationTemplate(OnuPortTemplate pParent)
            : base("TELBEZO Classification", pParent)
        {
        }

        #region Public Methods

        public void ClearClassification()
        {
            var msg = new TkTelbezoOnuClearClassification();
            msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            Comm.SendAct(msg);
            // The unit's rules are read again before the next apply.
            _onLastRevert = null;
        }

        protected override bool ApplySingleInner()
        {
            // With no baseline yet, the rules are read from the unit first. That read replaces
            // Rules, so the edited list is kept aside and put back afterwards.
            if (_onLastRevert == null)
            {
                // The copy is taken first because RevertSingleInner clears and refills Rules in
                // place.
                var edited = new List<Rule>(Rules);
                // If the read fails, it returns before touching Rules, so the edited list is still
                // intact when this returns false.
                if (!RevertSingleInner())
                    return false;
                Rules.Clear();
                Rules.AddRange(edited);
            }

            var toAdd = new List<Rule>();
            var toRemove = new List<Rule>();
            // Contains uses Rule.Equals, so a rule counts as present only if precedence, queue,
            // mark and every clause match in order. For example, a baseline {A, B} and edited
            // rules {B, C} give toAdd {C} and toRemove {A}. A rule listed twice in Rules but once
            // in the baseline is not added again.
            foreach (var r in Rules)
            {
                if (!_onLastRevert.Rules.Contains(r))
                    toAdd.Add(r);
            }
            foreach (var r in _onLastRevert.Rules)
            {
                if (!Rules.Contains(r))
                    toRemove.Add(r);
            }

            // Deletes are sent before adds. If either send fails, the method returns false before
            // the baseline is updated.
            if (toRemove.Count > 0)
            {
                var msg = new TkTelbezoOnuClassification();
                msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
                msg.rules.AddRange(toRemove.ConvertAll(r => r.ToTtrRule()));
                if (Comm.SendDelete(msg) != MessageResult.OK)
                    return false;
            }
            if (toAdd.Count > 0)
            {
                var msg = new TkTelbezoOnuClassification();
                msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
                msg.rules.AddRange(toAdd.ConvertAll(r => r.ToTtrRule()));
                if (Comm.SendAdd(msg) != MessageResult.OK)
                    return false;
            }

            // After a successful apply the baseline matches Rules, so applying again with no edits
            // sends no messages.
            _onLastRevert = Clone();
            return true;
        }

        protected override bool RevertSingleInner()
        {
            var msg = new TkTelbezoOnuClassification();
            msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;

            // Rules is cleared and refilled rather than replaced, so other holders of the same
            // list object see the new contents.
            Rules.Clear();
            foreach (var r in msg.rules)
                Rules.Add(Rule.FromTtrRule(r));

            // The baseline is taken only after a successful read, and it becomes what the next
            // apply compares against.
            _onLastRevert = Clone();
            return true;
        }

        private OnuTelbezoPortClassificationTemplate Clone()
        {
            // The clone shares this template's parent and gets its state through the template's
            // XML form rather than copying fields one by one.
            var clone = new OnuTelbezoPortClassificationTemplate((OnuPortTemplate)Parent);
            clone.SetXml(GetXml(false));
            return clone;
        }

        #endregion

        #region Public Static Methods

        public static string GetFieldSelectName(Fields field)
        {
            try
            {
                // The resource key is built from the enum name, so Fields.VlanId looks up
                // "strOnuTelbezoClasifFieldVlanId". Any exception from the lookup falls back to
                // the "strUnknown" text.
                return Loc.Str("strOnuTelbezoClasifField" + field.ToString());
            }
            catch (Exception)
            {
                return Loc.Str("strUnknown");
            }
        }

        public static string GetOperatorSymbol(Operators pOperator)
        {
            switch (pOperator)
            {
                // Values outside the named members return null.
                case Operators.NeverMatch:
                    return Loc.Str("strOpNever");
                case Operators.EqualTo:
                    return "==";
                case Operators.NotEqualTo:
                    return "!=";
                case Operators.LessThanOrEqualTo:
                    return "<=";
                case Operators.GreaterThanOrEqualTo:
                    return ">=";
                case Operators.MatchWhenFieldExists:
                    return Loc.Str("strOpEx");
                case Operators.MatchWhenFieldDoesNotExist:
                    return Loc.Str("strOpNex");
                case Operators.AlwaysMatch:
                    return Loc.Str("strOpAlways");
                default:
                    return null;
            }
        }

        public static string GetNiceDescription(Rule pRule)
        {
            var desc = new StringBuilder();
            // The d2 format pads to two digits, so precedence 5 and queue 3 show as "05" and "03".
            desc.Append("<" + Loc.Str("strPrecShort") + " " + pRule.Precedence.ToString("d2") + "> ");
            desc.Append("<" + Loc.Str("strOnuTelbezoClasifRuleDestQ") + " " + pRule.DestQueue.ToString("d2") + "> ");
            // A PriMark of 0xff, which is also the Rule default, is treated as no mark and left
            // out.
            if (pRule.PriMark != 0xff)
                desc.Append("<" + Loc.Str("strOnuTelbezoClasifRulePriMark") + " " + pRule.PriMark.ToString("d2") + "> ");
            desc.Append("[");
            // Each clause is wrapped in parentheses and joined with the localized "and", and the
            // whole list sits in square brackets. A rule with no clauses shows "[]".
            for (var i = 0; i < pRule.Clauses.Count; i++)
            {
                if (i > 0)
                    desc.Append(" " + Loc.Str("strAnd") + " ");
                desc.Append("(" + GetNiceDescription(pRule.Clauses[i]) + ")");
            }
            desc.Append("]");
            return desc.ToString();
        }

        public static string GetNiceDescription(Clause clause)
        {
            var field = GetFieldSelectName(clause.FieldSelect);
            switch (clause.Operator)
            {
                case Operators.NeverMatch:
                    return Loc.Str("strOpNeverShort");
                case Operators.EqualTo:
                    // The match value is printed in uppercase hex without padding, so 255 shows as
                    // "0xFF".
                    return field + " == 0x" + clause.MatchValue.ToString("X");
                case Operators.NotEqualTo:
                    return field + " != 0x" + clause.MatchValue.ToString("X");
                case Operators.LessThanOrEqualTo:
                    return field + " <= 0x" + clause.MatchValue.ToString("X");
                case Operators.GreaterThanOrEqualTo:
                    return field + " >= 0x" + clause.MatchValue.ToString("X");
                case Operators.MatchWhenFieldExists:
                    return field + " " + Loc.Str("strOpExShort");
                case Operators.MatchWhenFieldDoesNotExist:
                    return field + " " + Loc.Str("strOpNexShort");
                case Operators.AlwaysMatch:
                    return Loc.Str("strOpAlwaysShort");
                // Unknown operators give an empty string here, while GetOperatorSymbol returns
                // null for them.
                default:
                    return "";
            }
        }

        public static List<Operators> GetOperatorsSorted()
        {
            // The list follows the enum's declaration order.
            return new List<Operators>(new[] {
                Operators.NeverMatch,
                Operators.EqualTo,
                Operators.NotEqualTo,
                Operators.LessThanOrEqualTo,
                Operators.GreaterThanOrEqualTo,
                Operators.MatchWhenFieldExists,
                Operators.MatchWhenFieldDoesNotExist,
                Operators.AlwaysMatch
                });
        }

        #endregion

        #region Public Enums

        /// <summary>
        /// The values count up from 0 in declaration order and are cast directly to and from the
        /// wire field type in Clause, so reordering the members changes what is sent.
        /// </summary>
        public enum Fields : int
        {
            Da,
            Sa,
            VlanPri,
            VlanId,
            EthType,
            DestIp,
            SourceIp,
            IpType,
            IpTos,
            IpPrec,
            SourcePort,
            DestPort
        }

        /// <summary>
        /// These values are also cast directly to and from the wire operator type, so the member
        /// order is significant.
        /// </summary>
        public enum Operators : int
        {
            NeverMatch,
            EqualTo,
            NotEqualTo,
            LessThanOrEqualTo,
            GreaterThanOrEqualTo,
            MatchWhenFieldExists,
            MatchWhenFieldDoesNotExist,
            AlwaysMatch
        }

        #endregion

        #region Public Classes

        public class Rule : ICloneable
        {
            [AutoSave]
            public byte Precedence = 0xff;
            [AutoSave]
            public byte DestQueue = 0;
            [AutoSave]
            public byte PriMark = 0xff;
            [AutoSave]
            public List<Clause> Clauses = new List<Clause>();

            /// <summary>
            /// Builds a new rule from the wire rule and adds the clauses in the wire order.
            /// </summary>
            public static Rule FromTtrRule(TkTelbezoOnuClassifRule pRule)
            {
                var ret = new Rule();
                ret.Precedence = pRule.precedence;
                ret.DestQueue = pRule.destQueue;
                ret.PriMark = pRule.set8021dPri;
                ret.Clauses.Clear();
                foreach (var c in pRule.clauses)
                    ret.Clauses.Add(OnuTelbezoPortClassificationTemplate.Clause.FromTtrClause(c));
                return ret;
            }

            public TkTelbezoOnuClassifRule ToTtrRule()
            {
                var ret = new TkTelbezoOnuClassifRule();
                ret.precedence = Precedence;
                ret.destQueue = DestQueue;
                ret.set8021dPri = PriMark;
                ret.clauses.AddRange(Clauses.ConvertAll(c => c.ToTtrClause()));
                return ret;
            }

            /// <summary>
            /// Clause order matters: two rules with the same clauses in a different order are not
            /// equal. This also affects the add and remove lists in ApplySingleInner.
            /// </summary>
            public override bool Equals(object pObj)
            {
                Rule r = pObj as Rule;
                if (r == null) return false;
                if (Precedence != r.Precedence ||
                    DestQueue != r.DestQueue ||
                    PriMark != r.PriMark ||
                    Clauses.Count != r.Clauses.Count) return false;
                for (int i = 0; i < Clauses.Count; i++)
                {
                    if (!Clauses[i].Equals(r.Clauses[i]))
                        return false;
                }
                return true;
            }
            public override int GetHashCode()
            {
                // The hash is built from the same values that Equals compares, with clause hashes
                // that are also value-based, so equal rules give equal hashes.
                string str = string.Format("{0}.{1}.{2}", Precedence, DestQueue, PriMark);
                foreach (Clause c in Clauses)
                {
                    str += "." + c.GetHashCode();
                }
                return str.GetHashCode();
            }

            /// <summary>
            /// The clauses are cloned one by one, so the copy shares no Clause objects with the
            /// original.
            /// </summary>
            public object Clone()
            {
                var ret = new Rule();
                ret.Precedence = Precedence;
                ret.DestQueue = DestQueue;
                ret.PriMark = PriMark;
                ret.Clauses.Clear();
                foreach (Clause c in Clauses)
                {
                    ret.Clauses.Add((Clause)c.Clone());
                }
                return ret;
            }
        }

        public class Clause : ICloneable
        {
            [AutoSave]
            public Fields FieldSelect = Fields.Da;
            [AutoSave]
            public ulong MatchValue = 0;
            [AutoSave]
            public Operators Operator = Operators.NeverMatch;

            /// <summary>
            /// The wire value bytes become a number through MacAddress.ToLong and a cast to ulong,
            /// and ToTtrClause reverses this through a long cast and addressBytes.
            /// </summary>
            public static Clause FromTtrClause(TkTelbezoOnuClassifClause pClause)
            {
                return new Clause()
                {
                    FieldSelect = (Fields)pClause.field,
                    MatchValue = (ulong)new MacAddress(pClause.val.ToArray()).ToLong(),
                    Operator = (Operators)pClause.op
                };
            }

            public TkTelbezoOnuClassifClause ToTtrClause()
            {
                var c = new TkTelbezoOnuClassifClause();
                c.field = (TkTelbezoOnuClassifField)FieldSelect;
                c.val.SetRange(new MacAddress((long)MatchValue).addressBytes);
                c.op = (TkTelbezoOnuClassifOperator)Operator;
                return c;
            }

            public override bool Equals(object pObj)
            {
                Clause c = pObj as Clause;
                if (c == null) return false;
                // Equality compares all three fields by value.
                return FieldSelect == c.FieldSelect && MatchValue == c.MatchValue && Operator == c.Operator;
            }

            public override int GetHashCode()
            {
                // The hash string is made of the same three values that Equals compares.
                string str = FieldSelect + "." + MatchValue + "." + Operator;
                return str.GetHashCode();
            }

            public object Clone()
            {
                return new Clause()
                {
                    FieldSelect = FieldSelect,
                    MatchValue = MatchValue,
                    Operator = Operator
                };
            }
        }

        #endregion
    }
}
