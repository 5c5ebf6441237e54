using Utilities;
using MeldeRo;


namespace VelvaLin.OltLowLevel
{
    /// <summary>
    /// This message is sent by the OLT when it receives an OAM frame with the generic OUI (i.e. not TK_OUI)
    /// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxAutoVendorFrameToHost, AutoPacker.MessageTypes.AutonomousMessage)]
    [Comment("Sent by the OLT when it receives an OAM frame with non-Ixnedex OUI")]

    public class TkAutoVendorOamPdu : TkAutonomousMessage
    {
        /// <summary>
        /// ONU MAC address
        /// </summary>
        [MessageField(PackAttributes.ReceiveOnly)]
        [Comment("Logical link associated with the frame")]
        public TkLogLink link;

        /// <summary>
        /// Ethernet frame contents
        /// </summary>
        [MessageField(PackAttributes.ReceiveOnly)]
        [Comment("Vendor OAM PDU frame (variable length)")]
        [DisplayInfo( DisplayModeInfo.AsHex )]
        public readonly TkContinuousList<byte> frame;
    }
}
