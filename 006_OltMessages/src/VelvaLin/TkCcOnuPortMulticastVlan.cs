/*
 * Describes one message that gets, adds or deletes the multicast VLAN tags of a single ONU port.
 * The classifier attributes tie the class to three numeric codes, one per operation, and all three
 * operations share the same two fields.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get/add/delete ONU port multicast vlan request
        [Comment("Manage multicast VLANs on an ONU port")]
        [TkMessageClassifier(277, MessageTypes.Add)]
        [TkMessageClassifier(278, MessageTypes.Delete)]
        [TkMessageClassifier(276, MessageTypes.Get)]
        public class TkCcOnuPortMulticastVlan : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;

            /// <summary>
            /// Readonly, so tags are added to or read from the existing list object rather than
            /// replacing it.
            /// </summary>
            [Comment("Multicast VLAN tags")]
            [MessageField(PackAttributes.Normal)]
            public readonly TkContinuousList<TkVlanTag> vlanTags;
        }
    }
}
