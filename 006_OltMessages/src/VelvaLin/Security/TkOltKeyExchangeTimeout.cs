/*
 * Declares the message that sets or reads the encryption key exchange interval for one link, in
 * seconds.
 */
using System;
using AutoPacker;
using MeldeRo;
using Utilities;

namespace VelvaLin.Security
{
	/// <summary>
	/// Two classifiers map one class to two IDs; because the IDs and the types differ, the checker
	/// reports neither as a duplicate.
	/// </summary>
	[TkMessageClassifier(0x42, (MessageTypes)0x82)]
	[TkMessageClassifier(0x43, (MessageTypes)0x104)]
	[Comment("Manages OLT encryption key exchange time")]
	public class TkOltKeyExchangeTimeout : TkMessage
	{
		public TkOltKeyExchangeTimeout()
		{}

		[Comment("Link to set key exchange time for")]
        [MessageField(Constants.PackFlags.Both)]
		public TkLogLink link;

        /// <summary>
        /// Zero turns the exchange off; the largest interval is 65535 seconds.
        /// </summary>
        [MessageField((PackAttributes)0x20BC)]
		[Comment("In seconds. Set to 0 to disable")]
		public UInt16 exchangeFrequency;
	}
}
