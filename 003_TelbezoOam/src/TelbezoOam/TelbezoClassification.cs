using System;
using System.Linq;
using Utilities;
using AutoPacker;

namespace TelbezoOam
{
    #region filtering

    /// <summary>
    /// Each clause is one byte for the field, one for the operator, then a six-byte value.
    /// </summary>
    public class TelbezoRuleClauseTlv : PackedClass
    {
        /// <summary>
        /// Selects which bytes of the frame are compared.
        /// </summary>
        public TelbezoFieldSelect field;         //< Bytes of frame to compare matchval
        /// <summary>
        /// Comparison operator.
        /// </summary>
        public TelbezoRuleOperator op;           //< Ne or Lt
        /// <summary>
        /// Always six bytes.
        /// </summary>
        public byte[] matchVal = new byte [6]; //< Comparison value, form is just plain value, not value/mask.
    }

    /// <summary>
    /// A rule holds its header and then numClauses clauses.
    /// </summary>
    public class TelbezoRule : AutoPackable
    {
        /// <summary>
        /// Network byte order.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public byte precedence; //< Higher means this rule executes first in the sequence.

        /// <summary>
        /// Filled from the TLV size with offset 0.
        /// </summary>
        [MessageField(PackAttributes.Network), FieldIsTlvLength(0)]
        public byte ruleLength; //< populated by system

        /// <summary>
        /// Target queue.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public byte queue; //< 0 = queue 0 is matched
        /// <summary>
        /// Priority marking byte.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public byte priMarking;
        /// <summary>
        /// Sets how many entries rules holds.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.Count)]
        public byte numClauses; //< number of TelbezoRuleClauseTlvs

        /// <summary>
        /// Its length comes from numClauses.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public TelbezoRuleClauseTlv[] rules = new TelbezoRuleClauseTlv[0];
    }

    /// <summary>
    /// The op byte comes first. For Clear, decoding stops before the count and the rules.
    /// </summary>
    public class TelbezoClassificationTlv : AutoPackable
    {
        /// <summary>
        /// IsClearRequest is evaluated after op is read.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifyStopIfError("IsClearRequest")]
        public TelbezoClassificationOperation op;

        /// <summary>
        /// Sets how many entries rules holds.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.Count)]
        public byte ruleCount;

        // Don't attempt to parse subsequent rule attributes if we're clearing the ruleset.
        public bool IsClearRequest() { return op == TelbezoClassificationOperation.Clear; }

        /// <summary>
        /// Its length comes from ruleCount.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public TelbezoRule [] rules = new TelbezoRule [0];
    }


    #endregion

}
