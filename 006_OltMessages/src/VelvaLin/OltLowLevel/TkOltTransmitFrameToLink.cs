using Utilities;
using MeldeRo;

namespace VelvaLin.OltLowLevel
{
	/// <summary>
	/// Send an Ethernet frame on the OLT to the link
	/// </summary>
	/// 
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdTransmitFrameToLink, AutoPacker.MessageTypes.InternalCommand)]
	[Comment( "Send Ethernet frame to link" )]
	public class TkOltTransmitFrameToLink : TkMessage
	{
		/// Link ID
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Target link use 0xFFFFFFFFFFFF for broadcast link")]
        public TkLogLink link;
		
		/// <summary>
		/// Ethernet frame contents
		/// </summary>
        [DisplayInfo(DisplayModeInfo.AsHex)]
        [Comment("Frame contents")]
        [MessageField(PackAttributes.Default)]
        public readonly TkContinuousList<byte> toSend;
	}
}
