using Utilities;
using MeldeRo;


namespace VelvaLin.OltLowLevel
{
    /// <summary>
    /// Sent by the OLT when a GOUI port changes state
    /// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxAutoGpioChangeAlert, AutoPacker.MessageTypes.AutonomousMessage)]
    [Comment("Sent by the OLT when a GOUI port changes state")]

    public class TkAutoGpioChangeAlert : TkAutonomousMessage
    {
        /// GPIO port number (0 to 31) 
        [Comment("GPIO port number (0 to 31)")]
        [MessageField(PackAttributes.ReceiveOnly)]
        public byte port;

        /// <summary>
        /// GPIO port state 
        /// </summary> 
        [MessageField(PackAttributes.ReceiveOnly)]
        [Comment("GPIO port state")]
        public bool state;
    }
}
