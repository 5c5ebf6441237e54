/*
 * Declares the autonomous message with ID 0x8005 that carries a logical link and a whole Ethernet
 * frame of variable length, described by attributes for the packing framework.
 */
using AutoPacker;
using MeldeRo;
using Utilities;

namespace VelvaLin.Security
{
    /// <summary>
    /// The ID is at least 0x8000 and the type is Autonomous, matching the rules that
    /// TkMessageValidityChecker applies to autonomous classes.
    /// </summary>
    [TkMessageClassifier(0x8005, MessageTypes.Autonomous)]
    [Comment("Sent by the OLT when an EAPOL frame is received with an SA that does not match an ONU link MAC")]
	public class TkAutoEthernetFrameAlert : TkAutonomousMessage    
	{
		public TkAutoEthernetFrameAlert()
		{
		}

        [MessageField(PackAttributes.Both)]
        [Comment("Logical link associated with the frame")]
        public TkLogLink link;

        [MessageField(PackAttributes.Both)]
		[DisplayInfo(DisplayModeInfo.AsHex)]
		[Comment("Ethernet frame (variable length)")]
		public readonly TkContinuousList<byte> frame;
	}
}
