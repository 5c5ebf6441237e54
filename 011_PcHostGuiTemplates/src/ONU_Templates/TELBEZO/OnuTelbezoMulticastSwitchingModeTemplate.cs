/*
 * Stores one multicast switching mode for a subscriber unit and writes or reads it with the same
 * Telbezo message, addressed by the unit's MAC. The mode stays at IGMP snooping until a revert
 * reads the device.
 */
using System.Linq;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    /// <summary>
    /// Applies only in TELBEZO operation mode, for any central unit or subscriber unit product.
    /// </summary>
    [OnuSettings(OltProductIds.All, OnuProductIds.All, OperationModes.Telbezo)]
    public class OnuTelbezoMulticastSwitchingModeTemplate : OnuSettingsTemplate
    {
        [AutoSave]
        public OnuTelbezoMulticastSwitchingModes Mode = OnuTelbezoMulticastSwitchingModes.IgmpSnooping;

        public OnuTelbezoMulticastSwitchingModeTemplate(OnuTemplate pParent)
            : base("TELBEZO Multicast Switching Mode", pParent)
        {
        }

        protected override bool ApplySingleInner()
        {
            VelvaLin.Telbezo.TkTelbezoOnuMulticastSwitching setMessage = new VelvaLin.Telbezo.TkTelbezoOnuMulticastSwitching();
            setMessage.targetOnu = new VelvaLin.TkMacAddr(Onu.Mac);
            // The cast between the two enum types relies on matching numeric values; no range
            // check is done in either direction.
            setMessage.mode = (VelvaLin.Telbezo.TkTelbezoOnuMulticastSwitchingMode)Mode;

            return Comm.SendSet(setMessage) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            VelvaLin.Telbezo.TkTelbezoOnuMulticastSwitching getMessage = new VelvaLin.Telbezo.TkTelbezoOnuMulticastSwitching();
            getMessage.targetOnu = new VelvaLin.TkMacAddr(Onu.Mac);
            // On failure Mode keeps its previous value.
            if (Comm.SendGet(getMessage) != MessageResult.OK)
                return false;

            // A device value with no named member still converts and is stored as an unnamed enum
            // value.
            Mode = (OnuTelbezoMulticastSwitchingModes)getMessage.mode;

            return true;
        }
    }
}
