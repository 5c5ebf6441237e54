/*
 * Keeps four ONU-wide bridging settings and exchanges them with the ONU in one TkOnuBridgingConfig
 * message addressed by the ONU MAC. Apply copies the fields into a set message. Revert issues a
 * get and copies the reply back into the fields.
 */
using System;
using VelvaLin;
using VelvaLin.Classification;
using AutoPacker;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuSettings(OltProductIds.All, OnuProductIds.ExternalSwitch)]
    public class OnuBridgingConfigTemplate : OnuSettingsTemplate
    {
        /// <summary>
        /// Sent as aggLearnLim without any range check, so any UInt16 value is passed through as
        /// is.
        /// </summary>
        [AutoSave]
        public UInt16 AggregateLearnLimit = 0;
        [AutoSave]
        public bool FloodUnknownDas = true;
        [AutoSave]
        public bool LocalSwitching = false;
        [AutoSave]
        public bool DnBurstTolerance = false;


        public OnuBridgingConfigTemplate(OnuTemplate pParent)
            : base("Bridging Config", pParent)
        {
        }

        protected override bool ApplySingleInner()
        {
            TkOnuBridgingConfig msg = new TkOnuBridgingConfig();
            msg.onu = new TkMacAddr(Onu.Mac);
            msg.aggLearnLim = AggregateLearnLimit;
            msg.floodUnknownDa = FloodUnknownDas;
            msg.allowLocalSwitching = LocalSwitching;
            msg.downstreamBurstTolerance = DnBurstTolerance;
            return (Comm.SendSet(msg) == MessageResult.OK);
        }

        /// <summary>
        /// None of the four fields change unless the get succeeds, so a failed read leaves the
        /// local values as they were.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            TkOnuBridgingConfig msg = new TkOnuBridgingConfig();
            msg.onu = new TkMacAddr(Onu.Mac);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            AggregateLearnLimit = msg.aggLearnLim;
            FloodUnknownDas = msg.floodUnknownDa;
            LocalSwitching = msg.allowLocalSwitching;
            DnBurstTolerance = msg.downstreamBurstTolerance;
            return true;
        }
    }
}
