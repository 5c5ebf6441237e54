using Utilities;
using MeldeRo;


namespace VelvaLin.OltLowLevel
{
    /// <summary>
    /// OLT GPIO purposes
    /// </summary>
    /// 
    
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdGetOltGpioState, AutoPacker.MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdSetOltGpioState, AutoPacker.MessageTypes.SetMessage)]
    [Comment("OLT GPIO state")]
    
    public class TkOltGpioState : TkMessage
    {
        /// <summary>
        /// OLT GPIO purpose
        /// </summary>
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Gpio Purpose")]
        public TkOltGpioPurpose purpose;

        /// <summary>
        /// State of the OLT GPIO
        /// </summary>
        [Comment("GPIO state")]
        [MessageField(PackAttributes.Default)]
        public bool state;
    }


    /// <summary>
    /// Set/Get legacy GPIO 
    /// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdGetOltGpioLegacy, AutoPacker.MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdSetOltGpioLegacy, AutoPacker.MessageTypes.SetMessage)]
    [Comment("OLT GPIO Legacy")]
    public class TkOltGpioLegacy : TkMessage
    {
        /// <summary>
        /// OLT GPIO number
        /// </summary> 
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Gpio Purpose")]
        public byte pinIdx;
        /// <summary>
        /// GPIO direction
        /// </summary>
        [Comment("GPIO direction")]
        [MessageField(PackAttributes.Default)]
        public TkOltLegacyGpioDir dir;
        /// <summary>
        /// GPIO value
        /// </summary>
        [Comment("GPIO value")]
        [MessageField(PackAttributes.Default)]
        public bool val;
    }
}
