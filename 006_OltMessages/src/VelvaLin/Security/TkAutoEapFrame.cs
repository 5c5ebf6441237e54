/*
 * Declares the autonomous message with ID 0x8003 that carries a logical link and an EAP frame of
 * variable length, described by attributes for the packing framework.
 */
using AutoPacker;
using Constants;
using MeldeRo;
using Utilities;
using OltMessages;

namespace VelvaLin.Security
{
    /// <summary>
    /// 0x8003 is at least 0x8000 and typed Autonomous, which is what TkMessageValidityChecker
    /// requires of an autonomous message.
    /// </summary>
    [TkMessageClassifier(0x8003, MessageTypes.Autonomous)]
    [Comment("Sent by the OLT when an EAP frame is encountered")]
	public class TkAutoEapFrame : TkAutonomousMessage
	{
		public TkAutoEapFrame()
		{
		}

        [Comment("Logical link associated with the frame")]
        [MessageField(PackAttributes.Both)]
        public TkLogLink link;

		[DisplayInfo(DisplayModeInfo.AsHex)]
        [MessageField(PackAttributes.Both)]
		[Comment("EAP frame (variable length)")]
		public readonly TkContinuousList<byte> frame;
	}
}
