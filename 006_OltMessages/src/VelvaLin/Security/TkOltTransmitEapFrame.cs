/*
 * Declares the command that sends an EAP frame to a given logical link, with the frame bytes
 * packed after the link.
 */
using AutoPacker;
using MeldeRo;
using Utilities;

namespace VelvaLin.Security
{
    [Comment("Transmits an EAP frame to the OLT")]
    [TkMessageClassifier(0x1b, (MessageTypes)0x6000)]
	public class TkOltTransmitEapFrame : TkMessage
	{
		public TkOltTransmitEapFrame()
		{
		}

        [MessageField(Constants.PackFlags.Both)]
        [Comment("Target link")]
        public TkLogLink link;

        [MessageField((PackAttributes)0x20BC)]
		[Comment("Frame contents")]
		[DisplayInfo(DisplayModeInfo.AsHex)]
		public readonly TkContinuousList<byte> toSend;
	}
}
