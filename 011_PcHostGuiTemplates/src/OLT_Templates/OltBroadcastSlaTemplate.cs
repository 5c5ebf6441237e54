/*
 * Two settings templates for the OLT's downstream broadcast traffic, each addressed by the
 * all-ones MAC address. The first holds bandwidth, delay mode and burst limits. Its Apply builds
 * one SLA message from the auto-saved fields and sends it as a set. Its Revert sends the same kind
 * of message as a get and copies the reply back into the fields, and DeleteSla sends a downstream
 * delete action for the same target. The second template does the same set and get round trip for
 * the minimum and maximum token weights of the downstream logical link.
 */
using System;

using Utilities;
using VelvaLin.SlaControl;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltBroadcastSlaTemplate : OltSettingsTemplate
    {
        #region Instance Vars

        [AutoSave]
        public UInt32 MinBandwidth = 100000;
        [AutoSave]
        public UInt32 MaxBandwidth = 100000;
        [AutoSave]
        public bool DelaySensitive = false;
        [AutoSave]
        public UInt16 MaxBurst = 100;
        [AutoSave]
        public bool Enabled = true;

        #endregion

        #region Constructors

        public OltBroadcastSlaTemplate(OltTemplate pParent)
            : base("Broadcast SLA", pParent)
        { }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns true only when the action's reply is OK; the template's fields are left as they
        /// are either way.
        /// </summary>
        public bool DeleteSla()
        {
            TkSlaDelete del = new TkSlaDelete();
            del.target = new VelvaLin.TkOltQueueLabel(new MacAddress(0xffffffffffffL));
            del.dir = VelvaLin.TkDirection.Downstream;

            return Comm.SendAct(del) == MessageResult.OK;
        }

        protected override bool ApplySingleInner()
        {
            TkSla sla = new TkSla();
            sla.target = new VelvaLin.TkOltQueueLabel(new MacAddress(0xffffffffffffL));

            sla.minBw = MinBandwidth;
            sla.maxBw = MaxBandwidth;
            // The bool becomes one of two delay modes: true sends Sensitive and false sends
            // Tolerant.
            sla.delay = DelaySensitive == true ? TkDelayMode.Sensitive : TkDelayMode.Tolerant;
            sla.maxBurst = MaxBurst;

            return Comm.SendSet(sla) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkSla sla = new TkSla();
            sla.target = new VelvaLin.TkOltQueueLabel(new MacAddress(0xffffffffffffL));

            // On a failed get, false is returned before any field is touched, so the template
            // keeps its earlier values.
            if (Comm.SendGet(sla) != MessageResult.OK)
                return false;

            MinBandwidth = sla.minBw;
            MaxBandwidth = sla.maxBw;
            // Any delay mode other than Sensitive reads back as false.
            DelaySensitive = sla.delay == TkDelayMode.Sensitive;
            MaxBurst = sla.maxBurst;
            Enabled = sla.enabled;

            return true;
        }
        #endregion
    }

    [OltSettings(OltProductIds.All)]
    public class OltBroadcastSlaTempalteTokensTemplate : OltSettingsTemplate
    {
        #region Instance Vars

        [AutoSave]
        public UInt16 MinTokens = 2;
        [AutoSave]
        public UInt16 MaxTokens = 2;

        #endregion

        #region Constructors

        public OltBroadcastSlaTempalteTokensTemplate(OltTemplate pParent)
            : base("Broadcast SLA Tokens", pParent)
        { }

        #endregion

        #region Protected Methods

        protected override bool ApplySingleInner()
        {
            TkSlaWeightsAdv sw = new TkSlaWeightsAdv();
            sw.target = new VelvaLin.TkLogLink(new MacAddress(0xffffffffffffL));
            sw.dir = VelvaLin.TkDirection.Downstream;

            sw.minTokens = MinTokens;
            sw.maxTokens = MaxTokens;
            sw.dbaTokens = 4; // n/a
            // forceReport is always sent as false and has no field in the template, so Revert
            // never reads it back.
            sw.forceReport = false;

            return Comm.SendSet(sw) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkSlaWeightsAdv sw = new TkSlaWeightsAdv();
            sw.target = new VelvaLin.TkLogLink(new MacAddress(0xffffffffffffL));
            sw.dir = VelvaLin.TkDirection.Downstream;

            if (Comm.SendGet(sw) != MessageResult.OK)
                return false;

            // Only the two token counts are copied back; the dbaTokens and forceReport values in
            // the reply are dropped.
            MinTokens = sw.minTokens;
            MaxTokens = sw.maxTokens;

            return true;
        }
        #endregion
    }
}
