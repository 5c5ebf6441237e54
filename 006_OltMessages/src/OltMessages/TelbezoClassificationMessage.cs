/*
 * Builds TELBEZO classification messages for an ONU port. A message holds a count-prefixed list of
 * rules, and each rule holds a count-prefixed list of clauses. Both counts are kept in step with
 * their arrays through ICanGetSetLengthHelper. AddRule grows the rule list by one and fills the
 * new rule. The Get, Add and Delete setters choose the message type and id, with add and delete
 * both using the Set type.
 */
using System;
using AutoPacker;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// One clause: a field selector, an operator and a match value held as a MacAddress.
    /// </summary>
    public class TelbezoRuleClause : PackedClass
    {
        public VelvaLin.Telbezo.TkTelbezoOnuClassifField field;
        public Utilities.MacAddress matchVal;
        public VelvaLin.Telbezo.TkTelbezoOnuClassifOperator op;

        /// <summary>
        /// ICanGetSetLengthHelper needs this constructor to fill new slots when a clause array
        /// grows, and throws without it.
        /// </summary>
        public TelbezoRuleClause() { }


        public TelbezoRuleClause(VelvaLin.Telbezo.TkTelbezoOnuClassifField field, UInt64 matchVal, VelvaLin.Telbezo.TkTelbezoOnuClassifOperator op)
        {
            this.field = field;
            this.op = op;
            // The UInt64 argument becomes a MacAddress through a conversion defined on that type.
            this.matchVal = matchVal;
        }

    }

    /// <summary>
    /// A single classification rule as packed inside TelbezoClassifcationMessage. Its clause array is
    /// sized through numClauses.
    /// </summary>
    public class HostTelbezoRule : AutoPackable, ICanSetCountAndArrayLength
    {
        [Utilities.MessageField(MessageFieldOptions.DontCare)]
        public byte precedence;
        [Utilities.MessageField(MessageFieldOptions.DontCare)]
        public byte destQ;
        [Utilities.MessageField(MessageFieldOptions.DontCare)]
        public byte priMarking;
        /// <summary>
        /// Must stay the field declared directly before clauses, because the length helper pairs a
        /// count with the next declared field.
        /// </summary>
        [Utilities.MessageField(MessageFieldOptions.DontCare | PackAttributes.CountField)]
        public byte numClauses;
        #region ICanSetCountAndArrayLength Members
        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }


        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion

        [Utilities.MessageField(MessageFieldOptions.DontCare)]
        public TelbezoRuleClause[] clauses = new TelbezoRuleClause[0];

    }

    /// <summary>
    /// Get, add and delete forms of the TELBEZO classification message for one ONU port. Delete uses
    /// the Set message type with its own id.
    /// </summary>
    public class TelbezoClassifcationMessage : AutoPackMessage, IGetMessage, IAddMessage, ICanSetCountAndArrayLength, IDeleteMessage
    {
        #region IGetMessage Members

        public void SetToGetMessage()
        {
            this.SetType(MessageTypes.Get, MessageIds.HxTelbezoCmdGetClassification);
        }

        #endregion

        #region IAddMessage Members

        public void SetToAddMessage()
        {
            this.SetType(MessageTypes.Set, MessageIds.HxTelbezoCmdAddClassificaiton);
        }

        #endregion

        #region ICanSetCountAndArrayLength Members
        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }
        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }
        #endregion

        [Utilities.MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public OltCommunicationLib.PortLabel onuPort = PortLabel.Default;
        

        /// <summary>
        /// Number of classfication rules on the LLID
        /// </summary>
        [Utilities.MessageField(MessageFieldOptions.DontCare | PackAttributes.CountField)]
        public byte numRules = 0;

        /// <summary>
        /// Grown only together with numRules through SetLength, so numRules must stay the field
        /// declared right before it.
        /// </summary>
        [Utilities.MessageField(MessageFieldOptions.DontCare)]
        public HostTelbezoRule[] rules = new HostTelbezoRule[0];

        /// <summary>
        /// Throws from the length helper when numRules is already 255, since 256 does not convert
        /// to a byte.
        /// </summary>
        public void AddRule(byte precedence, byte destQ, byte priMarking, params TelbezoRuleClause[] clauses)
        {
            // Growing the count also builds a new default HostTelbezoRule in the added slot, so the
            // lines below write into a real object rather than null.
            this.SetLength("numRules", this.numRules + 1);
            // numRules already holds the new count here, so numRules-1 indexes the slot just
            // created; e.g. adding to two rules makes numRules 3 and fills rules[2].
            this.rules[this.numRules-1].precedence = precedence;
            this.rules[this.numRules-1].destQ = destQ;
            this.rules[this.numRules-1].priMarking = priMarking;
            // Sets numClauses and sizes clauses to match, creating default clauses that the loop
            // then replaces one by one. An empty params list leaves zero clauses.
            this.rules[this.numRules-1].SetLength("numClauses", clauses.Length);
            for(int i=0;i<clauses.Length;i++)
            {
                this.rules[this.numRules-1].clauses[i] = clauses[i];
            }
        }

        public void SetToDeleteMessage()
        {
            this.SetType(MessageTypes.Set, MessageIds.HxTelbezoCmdDeleteClassificaiton);
        }
    }
}
