/*
 * Describes a get operation that reports whether one ONU port is enabled. The reply is a single
 * flag alongside the port label that selects the port.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get ONU port status request
        [Comment("Check the enabled status of an ONU port")]
        [TkMessageClassifier(274, MessageTypes.Get)]
        public class TkTelbezoOnuPortStatus : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;

            [Comment("Port enabled state")]
            [MessageField(PackAttributes.Normal)]
            public bool enabled;
        }
    }
}
