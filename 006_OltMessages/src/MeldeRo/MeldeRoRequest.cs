using System;
using AutoPacker;
using OltMessages;
using Utilities;

namespace MeldeRo
{
    /// <summary>
    /// Common base for request and response envelopes, so both can be handled as one autopackable
    /// type.
    /// </summary>
    public class MeldeRoBase : AutoPackable
    {
    }

    /// <summary>
    /// The header fields are packed in declaration order, and msgId must come before msg because
    /// msg's concrete type is chosen from msgId.
    /// </summary>
    public class MeldeRoRequest : MeldeRoBase, IUsesClassifier
    {
        /// <summary>
        ///  Message id
        /// </summary>
        [MessageField(PackAttributes.DefaultHeaderType)]
        public MessageIds msgId;

        /// <summary>
        ///  Transaction correlator tag
        /// </summary>
        [MessageField(PackAttributes.DefaultHeaderType)]
        public UInt16 corrTag = 0;

        /// <summary>
        /// Length of message body
        /// </summary>
        [MessageField(PackAttributes.DefaultHeaderType)]
        public UInt16 len = 0;

        /// <summary>
        /// Message body
        /// </summary>
        [MessageField(PackAttributes.DefaultHeaderType)]
        [ClassifiedByField(typeof(TkMessageClassifierAttribute), "msgId")]
        public AutoPackMessage msg = null;
    }
}
