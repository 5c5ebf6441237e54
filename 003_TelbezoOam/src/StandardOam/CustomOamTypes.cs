using System;

using Utilities;
using AutoPacker;

namespace StandardOam
{
    /////////////////////////////////////////////////////
    // custom OAM types:

    #region OamLinkEvent
    // this is the container that contains all the link events
    [OamOpCodeClassifier(OamOpCode.EventNotification)]   // the line manager isn't blocking on this, so this can't be specified on the request, only on the reply.
    public class OamLinkEventTlv : OamFrameHeader
    {
        /// <summary>
        /// Read and written in network byte order, ahead of the event list.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public ushort seqNum;

        /// <summary>
        /// DynamicCount has no count field, so events keep being decoded until the frame's bytes
        /// run out.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.DynamicCount)]
        public OamOneLinkEventTlvBase[] tlvs = new OamOneLinkEventTlvBase[0];
    }

    // 05Hex frames are chopped up into discrete events with this classifier
    public class OamOneLinkEventTlvBase : AutoPackable, IUsesClassifier
    {
        /// <summary>
        /// This opcode byte picks the concrete event subclass through
        /// OamLinkEventTlvClassifierAttribute.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifiedBy(typeof(OamLinkEventTlvClassifierAttribute))]
        public OamLinkEventOpcodes opCode;
    }

    #region specific link events
    /// <summary>
    /// With no argument this is the fallback for any opcode without its own subclass, and its body
    /// is kept as raw bytes.
    /// </summary>
    [OamLinkEventTlvClassifier]
    public class OamOneLinkEventTlvDefault : OamOneLinkEventTlvBase
    {
        /// <summary>
        /// Unknown packing takes every remaining byte, so nothing can be decoded after this field.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte [] val = new byte [0];
    }

    // this is the 'terminator' that is found for each occurance of a 05Hex
    // register address.  Just trim any bytes this Tlv contains.
    [OamLinkEventTlvClassifier(OamLinkEventOpcodes.End)]
    public class OamOneLinkEventTlvEnd : OamOneLinkEventTlvBase
    {
        // presumably there can be leftover bytes on this thing
        // so it's unknown.
        [MessageField(PackAttributes.Unknown)]
        public byte[] val = new byte[0];
    }

    // vendor specific link event.
    [OamLinkEventTlvClassifier(OamLinkEventOpcodes.VendorEvent)]
    public class OamOneLinkEventTlvVendor : OamOneLinkEventTlvBase
    {
        // in bytes
        // total length of this TLV, not counting opCode
        [MessageField(PackAttributes.Network), FieldIsTlvLength(-2)]
        public byte length;
        // network, not host
        [MessageField(PackAttributes.Network)]
        public Oui oui;
        /// <summary>
        /// Takes whatever bytes follow the OUI, up to the end of the frame.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] val = new byte [0];
    }
    #endregion

    /// <summary>
    /// Marks link-event subclasses with the opcode they decode; the parameterless form marks the
    /// default.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OamLinkEventTlvClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// The classifier value is compared with the opcode field marked ClassifiedBy on the base
        /// class.
        /// </summary>
        public OamLinkEventTlvClassifierAttribute(object classifier) : base(classifier) { }
        /// <summary>
        /// Used for the catch-all subclass.
        /// </summary>
        public OamLinkEventTlvClassifierAttribute() { }
    }
    #endregion
}
