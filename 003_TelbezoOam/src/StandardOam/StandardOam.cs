using System;

using Utilities;
using AutoPacker;

namespace StandardOam
{
    #region standard OAM, chapter 9.
    /// <summary>
    /// Fallback for OAM opcodes that have no subclass registered.
    /// </summary>
    [OamOpCodeClassifier]
    public class OamUnknownOpCode : OamFrameHeader
    {
        /// <summary>
        /// Everything after the header is kept as raw bytes.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte [] leftOver = new byte [0];
    }

    /// <summary>
    /// Keys OAM frame subclasses on their opcode value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OamOpCodeClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// The classifier value is compared with the header's classified opcode.
        /// </summary>
        public OamOpCodeClassifierAttribute(object classifier) : base(classifier) { }
        /// <summary>
        /// Marks the catch-all class.
        /// </summary>
        public OamOpCodeClassifierAttribute() { }
    }
    #endregion


    #region OAM discovery info frames (got GII)

    /// <summary>
    /// Used when no vendor OUI layout matches.
    /// </summary>
    [OamInfoVendorExtendedClassifier]
    public  class VendorExtendedInfoFrameDefault : OamGeneralInfoTlvVendorBase
    {
        /// <summary>
        /// This field has no initializer, so it stays null until a decode fills it.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte [] val;
    }
    #endregion

    #region OAM Generic FEC mode
    /// <summary>
    /// This is a group of attibutes that are transported on the wire as LTV triplets.
    /// </summary>
    public class StdFecModeTlv : AutoPackable
    {
        /// <summary>
        /// The bytes are kept exactly as they arrive; nothing is done about byte order.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        // this will be in network byte order.   This will come across
        // as the 'value' of the TLV triplet, as the raw network byte order bytes.
        public byte[] fecMode = new byte[0];
    }
    #endregion
}
