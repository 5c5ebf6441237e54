/*
 * Defines ONU classification rules. A rule holds its precedence, a destination queue, a priority
 * byte and up to eight clauses. Each clause pairs a field selector and an operator with a six-byte
 * match value. A rule's constructor presets the priority byte, and clauses are then added to the
 * rule's existing list.
 */
using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Single clause in an ONU classification rule
        [Comment("A single clause in a TELBEZO ONU classification rule")]
        public class TkTelbezoOnuClassifClause : TkAutoConstruct
        {
            [Comment("The field to match against")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuClassifField field;

            /// <summary>
            /// Always six bytes whichever field is matched; a shorter value still occupies all six
            /// entries.
            /// </summary>
            [Comment("The value to match")]
            [TkFixedLength(6)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkFixedList<byte> val;

            [Comment("The operation to perform if matched")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuClassifOperator op;
        }

        // Single ONU classification rule
        [Comment("A single TELBEZO ONU classification rule")]
        public class TkTelbezoOnuClassifRule : TkAutoConstruct
        {
            [Comment("Rule precedence")]
            [MessageField(PackAttributes.Normal)]
            public byte precedence;

            [Comment("Destination queue")]
            [MessageField(PackAttributes.Normal)]
            public byte destQueue;

            [Comment("Should always be set to 0xFF")]
            [MessageField(PackAttributes.Normal)]
            public byte set8021dPri;

            /// <summary>
            /// Capped at eight clauses per rule. The list is readonly, so clauses go into the list
            /// the rule already holds.
            /// </summary>
            [Comment("Rule clauses")]
            [TkMaxLength(8)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkCountListU8<TkTelbezoOnuClassifClause> clauses;

            public TkTelbezoOnuClassifRule()
            {
                // Presets the value the attribute comment asks for, so a rule built with new
                // already carries it. The field stays public, so later code can still overwrite
                // it.
                set8021dPri = 0xFF;
            }
        }
    }
}
