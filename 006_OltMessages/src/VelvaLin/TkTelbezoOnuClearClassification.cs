/*
 * Describes a single clear operation on a port's classification. It carries only the target port
 * label, so the port alone selects what is cleared.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level clear ONU classification request
        [Comment("Clear ONU classification")]
        [TkMessageClassifier(310, MessageTypes.Clear)]
        public class TkTelbezoOnuClearClassification : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;
        }
    }
}
