using Utilities;
using MeldeRo;

namespace VelvaLin.OltLowLevel
{
	/// <summary>
	/// Send an Ethernet frame upstream on the OLT port
	/// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdTransmitFrameUpstream, AutoPacker.MessageTypes.InternalCommand)]
	[Comment( "Send Ethernet frame upstream" )]	
	public class TkOltTransmitFrameUpstream : TkMessage
	{
		/// OLT port to send frame upstream on
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Target port to use")]
        public TkOltPortLabel port;
		
		/// <summary>
		/// Ethernet frame contents
		/// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("Frame contents")]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkContinuousList<byte> toSend;	
	}
}
