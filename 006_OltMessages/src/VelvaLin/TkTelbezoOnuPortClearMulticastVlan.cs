/*
 * Describes a clear operation that removes all multicast VLANs from one ONU port. It carries only
 * the target port label, under a single clear code.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level clear ONU port multicast vlan request
        [Comment("Clear all multicast VLANs on a ONU port")]
        [TkMessageClassifier(309, MessageTypes.Clear)]
        public class TkTelbezoOnuPortClearMulticastVlan : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;
        }
    }
}
