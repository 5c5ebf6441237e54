/*
 * Defines a VLAN-mode TLV whose only field, mode, is packed as one unsigned byte and marked as its
 * classifier, while the empty subclass carries the classifier attribute for the Transparent value.
 */
using OltCommunicationLib;
using Utilities;
using AutoPacker;
using  TelbezoOam;

namespace OltMessages
{
    [HostTelbezoVlanClassifier(OamTelbezoVlanMode.Transparent)]
    public class HostTelbezoVlanTransparent : HostTelbezoVlanTlv
    { }

    public class HostTelbezoVlanTlv : AutoPackable, IUsesClassifier
    {
        [ClassifiedBy(typeof(HostTelbezoVlanClassifierAttribute))]
        [MessageField(PackAttributes.UnsignedByte | PackAttributes.SetOnCreation )]
        public OamTelbezoVlanMode mode = OamTelbezoVlanMode.Transparent;
    }
}
