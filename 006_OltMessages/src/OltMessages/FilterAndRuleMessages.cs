namespace OltMessages
{
    using System;
    using System.Reflection;

    using AutoPacker;

    using OltCommunicationLib;

    using Utilities;

    /// <summary>
    /// New rules clause 
    /// </summary>
    public class BetterFilterRule : AutoPackable
    {
        /// <summary>
        /// Field to match on
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public FilterFieldSelect field;
        [MessageField((PackAttributes)8380)]
        public MacAddress lookUpValue;
        [MessageField((PackAttributes)8380)]
        public FilterOperators op;
    }

    /// <summary>
    /// New filter list
    /// </summary>
    public class BetterFilterList : AutoPackable, ICanSetCountAndArrayLength
    {
        [MessageField((PackAttributes)8380)]
        public Directions direction;
        [MessageField((PackAttributes)8380)]
        public byte priority;
        /// <summary>
        /// What to do with the frame if the filter is matched
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public HxFilterActions action;
        /// <summary>
        /// This count field goes with clauses. Resize through SetLength("numRules", n) so the array
        /// and the count stay equal.
        /// </summary>
        [MessageField((PackAttributes)73916)]
        public byte numRules;

        #region ICanSetCountandArrayLength
        /// <summary>
        /// Sets the length of the array when the count isn't known yet
        /// </summary>
        /// <param name="fiToSet">FieldInfo of the array to set</param>
        /// <param name="newLength">Length to set it to</param>
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        /// <summary>
        /// Sets the length of the array and also sets the count field associated with it
        /// </summary>
        /// <param name="countFieldName">Field name of the count</param>
        /// <param name="newLength">New Length to set to</param>
        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }
        #endregion ICanSetCountandArrayLength

        /// <summary>
        /// Rules within this filter
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public BetterFilterRule[] clauses = new BetterFilterRule[0];
    }

    /// <summary>
    /// Condition within a rule
    /// </summary>
    public class BetterOnuRuleClause : AutoPackable, IComparable
    {
        /// <summary>
        /// Which field to match on
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public OnuFieldSelect fieldSelect;
        /// <summary>
        /// Value to use in match
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public ulong lookupValue;
        /// <summary>
        /// Comparison operator to use
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public FilterOperators op;
        /// <summary>
        /// default constructor
        /// </summary>
        public BetterOnuRuleClause() { }
        /// <summary>
        /// Rule with field, value and operator parameters
        /// </summary>
        /// <param name="fieldSelect">Field to do the comparison with</param>
        /// <param name="lookUpVal">Value to compare to</param>
        /// <param name="op">Operator to use when comparing fieldSelect with lookUpVal</param>
        public BetterOnuRuleClause(OnuFieldSelect fieldSelect, UInt64 lookUpVal, FilterOperators op)
        {
            this.fieldSelect = fieldSelect;
            this.lookupValue = lookUpVal;
            this.op = op;
        }

        /// <summary>
        /// Retrieves a string representing this clause
        /// </summary>
        /// <returns>String of this clause</returns>
        public string MessageData()
        {
            var ret = "\tField Select : " + this.fieldSelect
                + "\n\t\tMatchValue : " + this.lookupValue
                + "\n\t\tOperator : " + this.op;
            return ret;
        }

        /// <summary>
        /// Compares two Rule clauses to each other
        /// </summary>
        /// <param name="obj">The rule to compare against</param>
        /// <returns>Comparison value</returns>
        public int CompareTo(object obj)
        {
            // Passing null or another type throws instead of following the IComparable convention
            // that null sorts first.
            var comparee = obj as BetterOnuRuleClause;
            if (comparee == null)
            {
                throw new Exception("Can only compare BetterOnuRuleClauses to other BetterOnuRuleClauses");
            }

            // The ordering is by field, then value, then operator. Two clauses compare as equal
            // only when all three match.
            int ret = this.fieldSelect.CompareTo(comparee.fieldSelect);
            if (ret != 0)
            {
                return ret;
            }

            ret = this.lookupValue.CompareTo(comparee.lookupValue);
            if (ret != 0)
            {
                return ret;
            }

            ret = this.op.CompareTo(comparee.op);
            return ret;
        }
    }
    /// <summary>
    /// Individual rule for within an ONU
    /// </summary>
    public class BetterOnuRuleEntry : AutoPackable, ICanSetCountAndArrayLength, IComparable
    {
        /// <summary>
        /// Settings flags within the message
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public OnuRulesFlags flags;
        /// <summary>
        /// Precedence of the rule
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public byte precedence;
        /// <summary>
        /// Action to take if all clauses match
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public RuleAction action;
        /// <summary>
        /// The parameter to use when executing the action
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public UInt16 actionParam;
        /// <summary>
        /// Number of clauses in the rule
        /// </summary>
        [MessageField((PackAttributes)73916)]
        public byte numClauses;

        #region ICanSetCountandArrayLength
        /// <summary>
        /// Sets the length of the array when the count isn't known yet
        /// </summary>
        /// <param name="fiToSet">FieldInfo of the array to set</param>
        /// <param name="newLength">Length to set it to</param>
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        /// <summary>
        /// Sets the length of the array and also sets the count field associated with it
        /// </summary>
        /// <param name="countFieldName">Field name of the count</param>
        /// <param name="newLength">New Length to set to</param>
        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }
        #endregion ICanSetCountandArrayLength

        /// <summary>
        /// Returns a message with a human readable string about the rule
        /// </summary>
        /// <returns>The message</returns>
        public string MessageData()
        {
            string ret = "\tRule Flags : " + this.flags
                + "\n\tPrecedence : " + this.precedence
                + "\n\tAction : " + this.action
                + "\n\tAction parameter : 0x" + this.actionParam.ToString("X")
                + "\n\tNumber of clauses : " + this.numClauses;
            // This loops over numClauses, not clauses.Length. If the two differ, it either skips
            // entries or throws IndexOutOfRangeException.
            for (int i = 0; i < this.numClauses; i++)
            {
                // If a clause slot was never filled, it is null, and this call throws
                // NullReferenceException.
                ret += "\n\tClause # " + (i + 1) + "\n\t" + this.clauses[i].MessageData();
            }

            return ret;
        }

        /// <summary>
        /// Compares this rule to another rule
        /// </summary>
        /// <param name="obj">The other ONU Rule to compare this one against</param>
        /// <returns>Comparison Value</returns>
        public int CompareTo(object obj)
        {
            var comparee = obj as BetterOnuRuleEntry;
            if (comparee == null)
            {
                throw new Exception("BetterOnuRuleEntries may only be compared to other BetterOnuRuleEntries");
            }

            // Header fields are compared first, in a fixed order. Clauses are only examined when
            // the flags, precedence, action, parameter and count are all equal.
            var ret = this.flags.CompareTo(comparee.flags);
            if (ret != 0)
            {
                return ret;
            }

            ret = this.precedence.CompareTo(comparee.precedence);
            if (ret != 0)
            {
                return ret;
            }

            ret = this.action.CompareTo(comparee.action);
            if (ret != 0)
            {
                return ret;
            }

            ret = this.actionParam.CompareTo(comparee.actionParam);
            if (ret != 0)
            {
                return ret;
            }

            ret = this.numClauses.CompareTo(comparee.numClauses);
            if (ret != 0)
            {
                return ret;
            }

            // The clauses are sorted so that rules with the same clauses in a different order
            // compare as equal. Note that this sorts both rules' arrays in place, which changes
            // their order as sent. Sorting also calls CompareTo on the clauses, so null entries
            // will throw.
            Array.Sort(this.clauses);
            Array.Sort(comparee.clauses);

            // numClauses is equal on both sides at this point, but clauses.Length may still be
            // shorter than numClauses.
            for (int i = 0; i < this.numClauses; i++)
            {
                ret = this.clauses[i].CompareTo(comparee.clauses[i]);
                if (ret != 0)
                {
                    return ret;
                }
            }

            return 0;
        }

        /// <summary>
        /// Rule Clauses within the message
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public BetterOnuRuleClause[] clauses = new BetterOnuRuleClause[0];
    }
    /// <summary>
    /// New rules message for ONT, and OLT
    /// </summary>
    public class BetterOnuRulesMessage : AutoPackMessage, ISetMessage, IDeleteMessage, IGetMessage, ICanSetCountAndArrayLength
    {
        /// <summary>
        /// ONU to configure
        /// </summary>
        [MessageField((PackAttributes)65534)]
        public PortLabel onuLabel = PortLabel.Default;
        /// <summary>
        /// Global flags, for clearing all rules
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public OnuRulesMessageFlags flags;
        /// <summary>
        /// Rules within this message
        /// </summary>
        [MessageField((PackAttributes)8380)]
        public BetterOnuRuleEntry[] rules = new BetterOnuRuleEntry[0];
        /// <summary>
        /// Number of rules in this message
        /// </summary>
        [MessageField((PackAttributes)73916)]
        public byte numRules;

        /// <summary>
        /// Adds a new rule message
        /// </summary>
        /// <param name="flags">Global Flags value</param>
        /// <param name="precedence">precedence value</param>
        /// <param name="action">action value</param>
        /// <param name="actionParam">action value</param>
        /// <param name="clauses">clause values</param>
        public void AddRule(OnuRulesFlags flags, byte precedence, RuleAction action, UInt16 actionParam, params BetterOnuRuleClause[] clauses)
        {
            // SetLength grows rules and sets numRules together, so numRules - 1 is the index of
            // the new slot. For example, with 2 rules already present, the new one goes at index
            // 2. The byte count limits the message to 255 rules. The new slot must hold an entry
            // object, or the assignments below throw.
            this.SetLength("numRules", this.numRules + 1);
            this.rules[this.numRules - 1].action = action;
            this.rules[this.numRules - 1].precedence = precedence;
            this.rules[this.numRules - 1].flags = flags;
            this.rules[this.numRules - 1].actionParam = actionParam;

            // This sizes the clause array and numClauses together, before the passed clauses are
            // copied in. The clause objects are stored by reference, not copied.
            this.rules[this.numRules - 1].SetLength("numClauses", clauses.Length);
            for (int i = 0; i < clauses.Length; i++)
            {
                this.rules[this.numRules - 1].clauses[i] = clauses[i];
            }
        }

        /// <summary>
        /// Returns a message describing the rule 
        /// </summary>
        /// <returns>The Message</returns>
        public override string MessageData()
        {
            // This loops over numRules, so rules added by writing the array directly without
            // SetLength are not listed.
            string ret = string.Empty + "Global Flags : " + this.flags + "\nNumber of Rules : " + this.numRules;
            for (int i = 0; i < this.numRules; i++)
            {
                ret += "\nRule # " + (i + 1) + "\n" + this.rules[i].MessageData();
            }

            return ret;
        }

        #region IDeleteMessage
        /// <summary>
        /// Sets this message as a Delete message to an ONT
        /// </summary>
        public void SetToDeleteMessage()
        {
            // The delete, set and get forms differ only in type and id. The onuLabel, flags and
            // rules carry over unchanged.
            this.SetType((MessageTypes)1040, MessageIds.DeleteOnuRulesAdvanced);
        }
        #endregion IDeleteMessage

        #region ISetMessage
        /// <summary>
        /// Sets this message as a set message to an ONT
        /// </summary>
        public void SetToSetMessage()
        {
            this.SetType((MessageTypes)260, MessageIds.SetOnuRulesAdvanced);
        }
        #endregion ISetMessage

        #region IGetMessage
        /// <summary>
        /// Sets this message as a get message to an ONT
        /// </summary>
        public void SetToGetMessage()
        {
            this.SetType((MessageTypes)130, MessageIds.GetOnuRulesAdvanced);
        }
        #endregion IGetMessage

        #region ICanSetCountandArrayLength
        /// <summary>
        /// Sets the length of the array when the count isn't known yet
        /// </summary>
        /// <param name="fiToSet">FieldInfo of the array to set</param>
        /// <param name="newLength">Length to set it to</param>
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        /// <summary>
        /// Sets the length of the array and also sets the count field associated with it
        /// </summary>
        /// <param name="countFieldName">Field name of the count</param>
        /// <param name="newLength">New Length to set to</param>
        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }
        #endregion ICanSetCountandArrayLength
    }

    /// <summary>
    /// The OLT Rule clause
    /// </summary>
    public class BetterOltRuleClause : AutoPackable
    {
        [MessageField((PackAttributes)8380)]
        public OltFieldSelect fieldSelect;
        [MessageField((PackAttributes)8380)]
        public UInt64 lookupValue;
        [MessageField((PackAttributes)8380)]
        public FilterOperators op;
        public BetterOltRuleClause() { }
        public BetterOltRuleClause(OltFieldSelect fieldSelect, UInt64 lookUpVal, FilterOperators op)
        {
            this.fieldSelect = fieldSelect;
            this.lookupValue = lookUpVal;
            this.op = op;
        }
    }
}
