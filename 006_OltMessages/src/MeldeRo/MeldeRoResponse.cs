using System;
using AutoPacker;
using OltMessages;
using Utilities;

namespace MeldeRo
{
    /// <summary>
    /// The response header mirrors the request header, with a return code placed between len and
    /// the body.
    /// </summary>
    public class MeldeRoResponse : MeldeRoBase, IUsesClassifier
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
		///  Length of message body
		/// </summary>
		[MessageField(PackAttributes.DefaultHeaderType)]
        public UInt16 len = 0;

        /// <summary>
        /// Predicate that returns whether to stop parsing
        /// </summary>
        /// <returns></returns>
        public bool IsNotOkResponse() { return rc != ReturnCodes.Ok; }

        /// <summary>
        /// Return code
        /// </summary>
        [MessageField(PackAttributes.DefaultHeaderType)]
        [ClassifyStopIfError("IsNotOkResponse")]
        public ReturnCodes rc;

		/// <summary>
		/// Reponse message body
		/// </summary>
		[MessageField(PackAttributes.DefaultHeaderType)]
        [ClassifiedByField(typeof(TkMessageClassifierAttribute), "msgId")]
        public AutoPackMessage msg = null;
	}
}
