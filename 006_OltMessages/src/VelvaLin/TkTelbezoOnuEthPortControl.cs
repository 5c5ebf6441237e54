/*
 * Describes a set operation on an ONU Ethernet port. Besides the target port label it carries four
 * independent flags: flow control, auto-negotiation, auto-negotiation restart and PHY enable.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level enable/disable ONU ethernet port request
        [Comment("Sets the status of an ONU ethernet port")]
        [TkMessageClassifier(299, MessageTypes.Set)]
        public class TkTelbezoOnuEthPortControl : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;

            [Comment("Flow control enable")]
            [MessageField(PackAttributes.Normal)]
            public bool flowControlEnable;

            [Comment("Auto-negotiation enable")]
            [MessageField(PackAttributes.Normal)]
            public bool autoNegoEnable;

            /// <summary>
            /// Unlike the other three flags, this names an action rather than a state. Because it
            /// travels in every set, callers must choose its value each time they send one.
            /// </summary>
            [Comment("Restart auto-negotiation")]
            [MessageField(PackAttributes.Normal)]
            public bool restartAutoNego;

            [Comment("PHY enable")]
            [MessageField(PackAttributes.Normal)]
            public bool phyEnable;
        }
    }
}
