/*
 * Reads a TELBEZO ONU's FEC support and FEC setting with two gets, and writes the setting with one
 * set. Every message is addressed by the ONU's MAC. The attribute lists TELBEZO as the only mode
 * the template is valid in.
 */
using VelvaLin;
using VelvaLin.Telbezo;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    /// <summary>
    /// TELBEZO ONU FEC: whether the ONU supports FEC (TkTelbezoOnuFecAbility, read only) and whether
    /// it is on (TkTelbezoOnuFecMode).
    /// </summary>
    [OnuSettings(OltProductIds.All, OnuProductIds.All, OperationModes.Telbezo)]
    public class OnuTelbezoFecModeTemplate : OnuSettingsTemplate
    {
        [AutoSave]
        public TelbezoOnuFecModes Ability = TelbezoOnuFecModes.Unknown;
        [AutoSave]
        public TelbezoOnuFecModes Current = TelbezoOnuFecModes.Unknown;

        public OnuTelbezoFecModeTemplate(OnuTemplate pParent)
            : base("TELBEZO FEC Mode", pParent)
        {
        }

        protected override bool ApplySingleInner()
        {
            TkTelbezoOnuFecMode msg = new TkTelbezoOnuFecMode();
            msg.targetOnu = new TkMacAddr(Onu.Mac);
            // Ability is never sent; the mode is cast by numeric value.
            msg.mode = (TkTelbezoOnuFecModeType)Current;
            return Comm.SendSet(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkTelbezoOnuFecAbility ability = new TkTelbezoOnuFecAbility();
            ability.targetOnu = new TkMacAddr(Onu.Mac);
            if (Comm.SendGet(ability) != MessageResult.OK)
                return false;
            // The second get runs only after the first has succeeded. Neither field changes until
            // both gets have succeeded, so a failure of either leaves Ability and Current as they
            // were.
            TkTelbezoOnuFecMode mode = new TkTelbezoOnuFecMode();
            mode.targetOnu = new TkMacAddr(Onu.Mac);
            if (Comm.SendGet(mode) != MessageResult.OK)
                return false;
            Ability = (TelbezoOnuFecModes)ability.mode;
            Current = (TelbezoOnuFecModes)mode.mode;
            return true;
        }
    }
}
