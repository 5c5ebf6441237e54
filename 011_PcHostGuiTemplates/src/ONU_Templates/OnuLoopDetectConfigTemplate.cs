/*
 * Mirrors one boolean, Enabled, to and from the ONU's RSTP bridge mode. Applying sends a set
 * message keyed by the ONU's MAC, and reverting sends a get and copies the returned mode back into
 * Enabled.
 */
using VelvaLin.Rstp;

namespace PcHostGui.Templates.ONU_Templates
{
    /// <summary>
    /// Onu spanning tree config template. Currently this is a loop detect config setting function.
    /// </summary>
    [OnuSettings(OltProductIds.All, OnuProductIds.NotTK3713Plus)]
    public class OnuLoopDetectConfigTemplate : OnuSettingsTemplate
    {
        public OnuLoopDetectConfigTemplate(OnuTemplate pParent)
            : base("RSTP Config", pParent)
        { }

        protected override bool ApplySingleInner()
        {
            TkOnuRstpControl set = new TkOnuRstpControl();
            set.onuMac = new VelvaLin.TkMacAddr(Onu.Mac);
            set.bridgeMode = Enabled ? TkOnuRstpBridgeMode.Enabled : TkOnuRstpBridgeMode.Disabled;
            // Only an OK result counts as success; any other result makes the apply report
            // failure.
            return Comm.SendSet(set) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOnuRstpControl msg = new TkOnuRstpControl();
            msg.onuMac = new VelvaLin.TkMacAddr(Onu.Mac);
            if (Comm.SendGet(msg) != MessageResult.OK)
            {
                return false;
            }
            // The mode is read from the same message object after the get, and any mode other than
            // Enabled maps to false.
            Enabled = (msg.bridgeMode == TkOnuRstpBridgeMode.Enabled);
            return true;
        }

        /// <summary>
        /// Persisted by AutoSave; starts false, so applying a new template sends Disabled until it
        /// is changed or reverted.
        /// </summary>
        [AutoSave]
        public bool Enabled = false;
    }
}
