using AutoPacker;
using MeldeRo;
using OltMessages;
using Utilities;

namespace VelvaLin.Tftp
{
    /// <summary>
    /// One TFTP frame for the OLT's firmware transfer, sent as Act; the reply's TFTP frame replaces it.
    /// </summary>
    [TkMessageClassifier((ushort)MessageIds.UpgradeOltFirmware, MessageTypes.ActMessage)]
    public class TkOltUpgradePacket : TkMessage
    {
        [MessageField(PackAttributes.PackOnAct | PackAttributes.UnpackOnAct)]
        public readonly TkContinuousList<byte> tftpFrame;
    }

    /// <summary>
    /// One TFTP frame for an ONU's firmware transfer through the OLT, addressed by the ONU's MAC.
    /// </summary>
    [TkMessageClassifier((ushort)MessageIds.UpgradeOnuFirmware, MessageTypes.ActMessage)]
    public class TkOnuUpgradePacket : TkMessage
    {
        [MessageField(PackAttributes.IdField)]
        public TkMacAddr onuMac;

        [MessageField(PackAttributes.PackOnAct | PackAttributes.UnpackOnAct)]
        public readonly TkContinuousList<byte> tftpFrame;
    }
}
