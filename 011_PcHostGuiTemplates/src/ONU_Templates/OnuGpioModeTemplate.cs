/*
 * Holds an ONU's GPIO alert bit mask as a saved field; apply sends it in a set message addressed
 * by the ONU's MAC, and revert reads it back with a get message.
 */
using System;
using VelvaLin;
using VelvaLin.OnuLowLevel;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuSettings(OltProductIds.All, OnuProductIds.All)]
    public class OnuGpioModeTemplate : OnuSettingsTemplate
    {
        [AutoSave]
        public UInt32 BitMask = 0;

        public OnuGpioModeTemplate(OnuTemplate pParent) : base("GPIO Mode", pParent) { }

        protected override bool ApplySingleInner()
        {
            TkOnuGpioMode msg = new TkOnuGpioMode();
            msg.onu = new TkMacAddr(Onu.Mac);
            msg.alerts = BitMask;

            return Comm.SendSet(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOnuGpioMode msg = new TkOnuGpioMode();
            msg.onu = new TkMacAddr(Onu.Mac);

            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;

            // BitMask changes only after the get succeeds.
            BitMask = msg.alerts;

            return true;
        }
    }
}
