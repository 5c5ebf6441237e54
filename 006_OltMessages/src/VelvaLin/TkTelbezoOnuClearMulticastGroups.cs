/*
 * Describes a clear operation that removes all multicast groups from one ONU port. The only data
 * is the target port label, bound to a single clear code.
 */
using System.Linq;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level clear ONU multicast group request
        [Comment("Clear all multicast groups from a port")]
        [TkMessageClassifier(308, MessageTypes.Clear)]
        public class TkTelbezoOnuClearMulticastGroups : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;
        }
    }
}
