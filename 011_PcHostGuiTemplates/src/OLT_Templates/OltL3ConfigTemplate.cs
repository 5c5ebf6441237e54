/*
 * Holds the OLT's layer-3 and DHCP parameters and moves them to and from one parameter message.
 * ApplyWithoutDisableEnable sends the set on its own. The normal apply wraps that set through the
 * parent OLT's Enabled template: an enabled OLT is disabled first and enabled again afterwards.
 * Revert reads the message back into the fields.
 */
using System;

using Utilities;
using VelvaLin.Layer3;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltL3ConfigTemplate : OltSettingsTemplate
    {
        #region Instance Vars

        [AutoSave] public SharedLayer3Modes ModeBits = SharedLayer3Modes.Off;
        [AutoSave] public UInt16 MaxLearnedIps = 0;
        [AutoSave] public UInt16 DhcpTimerInterval = 10;
        [AutoSave] public UInt16 DhcpRespTimerTicks = 3;
        [AutoSave] public UInt16 ArpRetryTicks = 1;
        [AutoSave] public IpAddress DhcpRelayAgentSa = new IpAddress(0);
        [AutoSave] public UInt32 DhcpMaxLeaseTime = 0;

        #endregion

        #region Constructors

        public OltL3ConfigTemplate(OltTemplate pParent)
            : base("L3 Config", pParent)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Public so that callers can push the L3 settings without the disable and enable steps
        /// that ApplySingleInner adds.
        /// </summary>
        public bool ApplyWithoutDisableEnable()
        {
            VelvaLin.Layer3.TkOltL3Params set = new VelvaLin.Layer3.TkOltL3Params();
            // The mode flags are cast straight to the message's mode type, and Revert casts back
            // the same way. Both enums must therefore share the same underlying values.
            set.mode = (VelvaLin.Layer3.TkOltL3Mode)ModeBits;
            set.maxLearnedIps = MaxLearnedIps;
            set.timerInterval = DhcpTimerInterval;
            set.respTimerTicks = DhcpRespTimerTicks;
            set.arpRetryTicks = ArpRetryTicks;
            set.relayAgentSa = new VelvaLin.TkIpV4Addr(DhcpRelayAgentSa);
            set.maxLeaseTime = DhcpMaxLeaseTime;
            return Comm.SendSet(set) == MessageResult.OK;
        }

        #endregion

        #region Protected Methods

        protected override bool ApplySingleInner()
        {
            // Holds the OLT's enabled state from before the apply. When it is true, the OLT is
            // switched off before the set and back on after it.
            bool disabled = Olt.Enabled.Enabled;
            if (disabled)
            {
                Olt.Enabled.Enabled = false;
                // The result of this apply is not looked at; the L3 set is sent whatever it
                // returns.
                Olt.Enabled.Apply();
            }

            // The OLT disabled above is enabled again even if the L3 set failed.
            bool applied = ApplyWithoutDisableEnable();

            if (disabled)
            {
                Olt.Enabled.Enabled = true;
                Olt.Enabled.Apply();
            }
            // Only the L3 set's outcome is returned, not the results of the two Enabled applies.
            return applied;
        }

        protected override bool RevertSingleInner()
        {
            VelvaLin.Layer3.TkOltL3Params get = new VelvaLin.Layer3.TkOltL3Params();
            if (Comm.SendGet(get) != MessageResult.OK)
                return false;

            ModeBits = (SharedLayer3Modes)get.mode;
            MaxLearnedIps = get.maxLearnedIps;
            DhcpTimerInterval = get.timerInterval;
            DhcpRespTimerTicks = get.respTimerTicks;
            ArpRetryTicks = get.arpRetryTicks;
            DhcpRelayAgentSa = new IpAddress(get.relayAgentSa.ip);
            DhcpMaxLeaseTime = get.maxLeaseTime;
            return true;
        }
        #endregion
    }
}
