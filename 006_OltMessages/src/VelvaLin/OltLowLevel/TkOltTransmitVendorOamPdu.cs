using MeldeRo;
using Utilities;

namespace VelvaLin.OltLowLevel
{
    /// <summary>
	/// Send an OAM packet in Ethernet format.  The message contents are payload, the source MAC is the OLT management MAC, and the 
	/// destination MAC is the ONU for the specified logical link.  The EtherType is set by firmware to User OAM. 
	/// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdVendorVarFrame, AutoPacker.MessageTypes.GetMessage)]
    [Comment("Send vendor OAM pdu")]
    public class TkOltTransmitVendorOamPdu : TkMessage
    {
        /// <summary>
        /// ONU MAC address
        /// </summary>
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Target link")]
        public TkLogLink link;

        /// <summary>
        /// Ethernet frame contents
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("Frame contents")]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkContinuousList<byte> toSend;
    }
}
