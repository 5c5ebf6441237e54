/*
 * Describes get, add and delete operations on an ONU port's classification rules. Each operation
 * is bound to its own numeric code, and all three share one port label and one list of rules.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get/add/delete ONU classification request
        [Comment("Manage ONU TELBEZO classification per port")]
        [TkMessageClassifier(284, MessageTypes.Get)]
        [TkMessageClassifier(285, MessageTypes.Add)]
        [TkMessageClassifier(311, MessageTypes.Delete)]
        public class TkTelbezoOnuClassification : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;

            /// <summary>
            /// Readonly, so rules are placed in the existing list object rather than assigning a
            /// new one.
            /// </summary>
            [Comment("Classification rules")]
            [MessageField(PackAttributes.Normal)]
            public readonly TkCountListU8<TkTelbezoOnuClassifRule> rules;
        }
    }
}
