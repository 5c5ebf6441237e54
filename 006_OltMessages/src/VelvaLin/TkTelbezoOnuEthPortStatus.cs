/*
 * Describes a get operation that returns an ONU Ethernet port's status. The reply holds link, flow
 * control, PHY and auto-negotiation flags, then two lists of auto-negotiation abilities: one local
 * and one advertised.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get ONU Ethernet port status request
        [Comment("Get the status of an ONU ethernet port")]
        [TkMessageClassifier(305, MessageTypes.Get)]
        public class TkTelbezoOnuEthPortStatus : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;

            [Comment("Link UP or DOWN (true implies UP)")]
            [MessageField(PackAttributes.Normal)]
            public bool linked;

            [Comment("Flow control enabled")]
            [MessageField(PackAttributes.Normal)]
            public bool flowControlEnabled;

            [Comment("PHY enabled")]
            [MessageField(PackAttributes.Normal)]
            public bool phyEnabled;

            [Comment("Auto-negotiation enabled")]
            [MessageField(PackAttributes.Normal)]
            public bool autoNegoEnabled;

            /// <summary>
            /// Capped at 32 entries. The list is readonly, so a reply's entries fill the existing
            /// list object.
            /// </summary>
            [Comment("Local auto-negotiation abilities")]
            [TkMaxLength(32)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkCountListU8<TkTelbezoOnuAutoCaps> abilities;

            /// <summary>
            /// Shares its element type and 32-entry cap with abilities, so both lists hold values
            /// of the same kind.
            /// </summary>
            [Comment("Advertised auto-negotiation abilities")]
            [TkMaxLength(32)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkCountListU8<TkTelbezoOnuAutoCaps> advertised;
        }
    }
}
