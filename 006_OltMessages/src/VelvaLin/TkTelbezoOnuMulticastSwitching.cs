/*
 * Describes get and set operations on an ONU's multicast switching mode. The ONU is chosen by MAC
 * address rather than by a port label, so this setting is addressed per ONU, not per port.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get/set ONU multicast switching request
        [Comment("Manage TELBEZO ONU multicast switching parameters")]
        [TkMessageClassifier(320, MessageTypes.Get)]
        [TkMessageClassifier(321, MessageTypes.Set)]
        public class TkTelbezoOnuMulticastSwitching : TkMessage
        {
            [Comment("Target ONU MAC address")]
            [MessageField(PackAttributes.Big)]
            public TkMacAddr targetOnu;

            [Comment("Multicast switching mode")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuMulticastSwitchingMode mode;
        }
    }
}
