/*
 * Holds link-level SLA settings for one direction of a link, or for its multicast SLA, with
 * bandwidth, burst, delay and TDM values, and moves them to and from the device over Comm. Apply
 * builds a set request from the public AutoSave fields; Revert issues a get and copies the reply
 * back into the same fields. Unicast templates also send a separate enable or disable action, and
 * private state decides when it is needed. The small subclasses only fix the direction or pick the
 * multicast form. The weights template does the same set and get round trip for DBA token weights.
 */
using System;
using PcHostGui.Templates;
using VelvaLin;
using VelvaLin.SlaControl;
using VelvaLin.OnuManagement;

namespace PcHostGui.Templates.Link_Templates
{
    //**************************** LinkSlaTemplate ********************************

    [LinkSettings(OltProductIds.All, OnuProductIds.All, OperationModes.All)]
    public class LinkSlaTemplate : LinkSettingsTemplate
    {
        // fields -----------------------
        private Directions _dir;
        private bool _multicast;
        /// <summary>
        /// Stays false until a revert has read the enabled state from the device. While it is
        /// false, each unicast apply sends an enable or disable action.
        /// </summary>
        private bool _knowEnabledness = false;
        /// <summary>
        /// The Enabled value last sent to or read from the device. It is compared with Enabled to
        /// decide whether another enable or disable action is needed.
        /// </summary>
        private bool _lastEnabled = true;

        // properties -------------------
        public Directions Direction { get { return (_dir); } }

        public bool Multicast { get { return (_multicast); } }

        // data -------------------------
        [AutoSave]
        public UInt32 MinBandwidth = 100000;
        [AutoSave]
        public UInt32 MaxBandwidth = 100000;
        [AutoSave]
        public bool DelaySensitive = false;
        [AutoSave]
        public UInt16 MaxBurst = 100;
        [AutoSave]
        public UInt32 TdmRate = 0;
        [AutoSave]
        public UInt32 TdmGrantLength = 0;
        [AutoSave]
        public bool Enabled = true;
        [AutoSave]
        public bool TdmEnabled = false;


        // consructor -------------------
        public LinkSlaTemplate(LinkTemplate pParent, Directions pDirection)
            : base(pDirection.ToString() + " SLA", pParent)
        {
            // Unicast form: the display name is the direction name plus " SLA", so Upstream gives
            // "Upstream SLA".
            _dir = pDirection;
            _multicast = false;
        }
        /// <summary>
        /// Multicast form: the direction is set to Downstream and the multicast flag is set. Every
        /// request below then uses the multicast message types, which carry no direction.
        /// </summary>
        public LinkSlaTemplate(LinkTemplate pParent)
            : base("Multicast SLA", pParent)
        {
            _dir = Directions.Downstream;
            _multicast = true;
        }

       /// <summary>
       /// Removes this SLA from the device with either the multicast delete or the per-direction
       /// delete. Returns true only when the device answers OK, and leaves the local field values
       /// untouched.
       /// </summary>
       public bool Delete()
        {
            if (_multicast)
            {
                TkSlaMulticastDelete lReq = new TkSlaMulticastDelete();
                lReq.target = new TkOltQueueLabel(Link.Mac);
                return Comm.SendAct(lReq) == MessageResult.OK;
            }
            else
            {
                TkSlaDelete lReq = new TkSlaDelete();
                lReq.target = new TkOltQueueLabel(Link.Mac);
                // The Directions value is cast by number, so its members must share numeric values
                // with TkDirection.
                lReq.dir = (TkDirection)_dir;
                return (Comm.SendAct(lReq) == MessageResult.OK);
            }
        }

        protected override bool ApplySingleInner()
        {
            if (_multicast)
            {
                TkSlaMulticast lReqMc = new TkSlaMulticast();
                lReqMc.target = new TkOltQueueLabel(Link.Mac);
                lReqMc.minBw = MinBandwidth;
                lReqMc.maxBw = MaxBandwidth;
                lReqMc.delay = DelaySensitive ? TkDelayMode.Sensitive : TkDelayMode.Tolerant;
                lReqMc.maxBurst = MaxBurst;
                // With TDM off, zero rate and grant length are sent, while the stored TdmRate and
                // TdmGrantLength keep their values in case TDM is switched back on.
                if (TdmEnabled)
                {
                    lReqMc.tdmRate = TdmRate;
                    lReqMc.tdmGrantLen = TdmGrantLength;
                }
                else
                {
                    lReqMc.tdmRate = 0;
                    lReqMc.tdmGrantLen = 0;
                }

                // A failed set returns at once, so the enable step below is skipped and
                // _lastEnabled stays unchanged.
                if (Comm.SendSet(lReqMc) != MessageResult.OK)
                    return false;
            }
            else
            {
                TkSla lReq = new TkSla();
                lReq.target = new TkOltQueueLabel(Link.Mac);
                lReq.dir = (TkDirection)_dir;
                lReq.minBw = MinBandwidth;
                lReq.maxBw = MaxBandwidth;
                lReq.delay = DelaySensitive ? TkDelayMode.Sensitive : TkDelayMode.Tolerant;
                lReq.maxBurst = MaxBurst;
                if (TdmEnabled)
                {
                    lReq.tdmRate = TdmRate;
                    lReq.tdmGrantLen = TdmGrantLength;
                }
                else
                {
                    lReq.tdmRate = 0;
                    lReq.tdmGrantLen = 0;
                }

                if (Comm.SendSet(lReq) != MessageResult.OK)
                    return false;
            }

            // Enable state is handled only for unicast SLAs. Example: a revert reads Enabled =
            // true; a later apply with Enabled still true sends nothing extra. Changing Enabled to
            // false sends TkSlaDisable once, and _lastEnabled becomes false. Apply never sets
            // _knowEnabledness, so before any revert the action is sent on every apply.
            if (!_multicast && (!_knowEnabledness || _lastEnabled != Enabled))
            {
                if (Enabled)
                {
                    TkSlaEnable lEnReq = new TkSlaEnable();
                    lEnReq.target = new TkOltQueueLabel(Link.Mac);
                    lEnReq.dir = (TkDirection)_dir;
                    if (Comm.SendAct(lEnReq) != MessageResult.OK)
                        return false;
                }
                else
                {
                    TkSlaDisable lDiReq = new TkSlaDisable();
                    lDiReq.target = new TkOltQueueLabel(Link.Mac);
                    lDiReq.dir = (TkDirection)_dir;
                    if (Comm.SendAct(lDiReq) != MessageResult.OK)
                        return false;
                }
                // This is recorded only after the action succeeded, so a failed enable or disable
                // is tried again on the next apply.
                _lastEnabled = Enabled;
            }

            return true;
        }

        protected override bool RevertSingleInner()
        {
            if (_multicast)
            {
                TkSlaMulticast lReq = new TkSlaMulticast();
                lReq.target = new TkOltQueueLabel(Link.Mac);

                // On a failed get every field keeps its previous value.
                if (Comm.SendGet(lReq) != MessageResult.OK)
                    return false;

                MinBandwidth = lReq.minBw;
                MaxBandwidth = lReq.maxBw;
                DelaySensitive = lReq.delay == TkDelayMode.Sensitive;
                MaxBurst = lReq.maxBurst;
                TdmRate = lReq.tdmRate;
                TdmGrantLength = lReq.tdmGrantLen;
                TdmEnabled = (TdmRate > 0 && TdmGrantLength != 0); // not equal, since during disable, .tdmRate may be 0 and .tdmGrantLen may not be 0
                Enabled = lReq.enabled;
                _lastEnabled = Enabled; // GET messages have a side effect of committing all settings, including what was read above, so use _lastEnabled
                _knowEnabledness = true;
            }
            else
            {
                TkSla lReq = new TkSla();
                lReq.target = new TkOltQueueLabel(Link.Mac);
                lReq.dir = (TkDirection)_dir;

                // As in the multicast branch, a failed get leaves all fields and the enabled
                // tracking as they were.
                if (Comm.SendGet(lReq) != MessageResult.OK)
                    return false;

                MinBandwidth = lReq.minBw;
                MaxBandwidth = lReq.maxBw;
                DelaySensitive = lReq.delay == TkDelayMode.Sensitive;
                MaxBurst = lReq.maxBurst;
                TdmRate = lReq.tdmRate;
                TdmGrantLength = lReq.tdmGrantLen;
                TdmEnabled = (TdmRate > 0 && TdmGrantLength != 0); // not equal, since during disable, .tdmRate may be 0 and .tdmGrantLen may not be 0
                Enabled = lReq.enabled;
                _lastEnabled = Enabled; // GET messages have a side effect of committing all settings, including what was read above, so use _lastEnabled
                _knowEnabledness = true;
            }

            return true;
        }
    }

    //**************************** LinkUpstreamSlaTemplate ********************************

    public class LinkUpstreamSlaTemplate : LinkSlaTemplate
    {
        // constructor ------------------
        public LinkUpstreamSlaTemplate(LinkTemplate pParent)
            : base(pParent, Directions.Upstream)
        {
        }
    }

    //**************************** LinkDownstreamSlaTemplate ********************************

    public class LinkDownstreamSlaTemplate : LinkSlaTemplate
    {
        // constructor ------------------
        public LinkDownstreamSlaTemplate(LinkTemplate pParent)
            : base(pParent, Directions.Downstream)
        {
        }
    }

    //**************************** LinkMulticastSlaTemplate ********************************

    public class LinkMulticastSlaTemplate : LinkSlaTemplate
    {
        // constructor ------------------
        public LinkMulticastSlaTemplate(LinkTemplate pParent)
            : base(pParent)
        {
        }
    }

    //**************************** LinkSlaWeightsTemplate ********************************

    [LinkSettings(OltProductIds.All, OnuProductIds.All)]
    public class LinkSlaWeightsTemplate : LinkSettingsTemplate
    {
        // fields -----------------------
        private Directions _dir;

        // properties -------------------
        public Directions Direction { get { return (_dir); } }

        // data -------------------------
        [AutoSave]
        public UInt16 DbaTokens = 2;
        [AutoSave]
        public UInt16 MinTokens = 2;
        [AutoSave]
        public UInt16 MaxTokens = 2;
        [AutoSave]
        public bool ForceReport = true;

        // constructor ------------------
        public LinkSlaWeightsTemplate(LinkTemplate pParent, Directions pDirection)
            : base(pDirection.ToString() + " SLA Weights", pParent)
        {
            _dir = pDirection;
        }

        /// <summary>
        /// Sends all four weight fields for this direction in one advanced-weights set. The target
        /// is the logical link built from the link's Mac, not the queue label that the SLA messages
        /// use.
        /// </summary>
        protected override bool ApplySingleInner()
        {
            TkSlaWeightsAdv lReq = new TkSlaWeightsAdv();

            lReq.target = new TkLogLink(Link.Mac);
            lReq.dir = (TkDirection)_dir;
            lReq.dbaTokens = DbaTokens;
            lReq.minTokens = MinTokens;
            lReq.maxTokens = MaxTokens;
            lReq.forceReport = ForceReport;

            return Comm.SendSet(lReq) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkSlaWeightsAdv lReq = new TkSlaWeightsAdv();

            lReq.target = new TkLogLink(Link.Mac);
            lReq.dir = (TkDirection)_dir;

            // The fields are overwritten only after the get succeeds.
            if (Comm.SendGet(lReq) != MessageResult.OK)
                return false;

            DbaTokens = lReq.dbaTokens;
            MinTokens = lReq.minTokens;
            MaxTokens = lReq.maxTokens;
            ForceReport = lReq.forceReport;

            return true;
        }
    }

    //**************************** LinkUpstreamSlaWeightsTemplate ********************************

    public class LinkUpstreamSlaWeightsTemplate : LinkSlaWeightsTemplate
    {
        // constructor ------------------
        public LinkUpstreamSlaWeightsTemplate(LinkTemplate pParent)
            : base(pParent, Directions.Upstream)
        {
        }
    }

    //**************************** LinkDownstreamSlaWeightsTemplate ********************************

    public class LinkDownstreamSlaWeightsTemplate : LinkSlaWeightsTemplate
    {
        // constructor ------------------
        public LinkDownstreamSlaWeightsTemplate(LinkTemplate pParent)
            : base(pParent, Directions.Downstream)
        {
        }
    }
}
