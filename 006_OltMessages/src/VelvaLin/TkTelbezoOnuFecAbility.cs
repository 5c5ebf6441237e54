/*
 * Defines two ONU FEC messages with identical layouts: one gets or sets the current FEC mode, the
 * other only gets the FEC ability. Both name the ONU by MAC address and hold a value of the same
 * mode type, so only their classifier codes tell them apart.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get/set ONU FEC active mode request
        [Comment("Manage current ONU FEC status")]
        [TkMessageClassifier(291, MessageTypes.Get)]
        [TkMessageClassifier(290, MessageTypes.Set)]
        public class TkTelbezoOnuFecMode : TkMessage
        {
            [Comment("Target ONU MAC address")]
            [MessageField(PackAttributes.Big)]
            public TkMacAddr targetOnu;

            [Comment("Current FEC mode")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuFecModeType mode;
        }

        // Top-level get ONU FEC ability request
        [Comment("Get ONU FEC ability")]
        [TkMessageClassifier(292, MessageTypes.Get)]
        public class TkTelbezoOnuFecAbility : TkMessage
        {
            [Comment("Target ONU MAC address")]
            [MessageField(PackAttributes.Big)]
            public TkMacAddr targetOnu;

            /// <summary>
            /// Reuses the mode type to report ability, so one enumeration describes both what the
            /// ONU supports and what it runs.
            /// </summary>
            [Comment("Whether or not this ONU supports FEC")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuFecModeType mode;
        }
    }
}
