/*
 * Describes get and set operations on an ONU port's multicast settings. After the port label come
 * a reserved byte and a flag choosing whether VLAN tags are stripped.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get/set ONU port multicast configuration request
        [Comment("Manage TELBEZO ONU port multicast parameters")]
        [TkMessageClassifier(306, MessageTypes.Get)]
        [TkMessageClassifier(307, MessageTypes.Set)]
        public class TkTelbezoOnuPortMulticastConfig : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;

            /// <summary>
            /// Holds a place in the field sequence ahead of stripVlanTag; removing it would shift
            /// the position the flag is read from.
            /// </summary>
            [Comment("Reserved -- set to 0")]
            [MessageField(PackAttributes.Normal)]
            public byte reserved;

            [Comment("Whether or not to strip VLAN tags")]
            [MessageField(PackAttributes.Normal)]
            public bool stripVlanTag;
        }
    }
}
