/*
 * Reads the OLT's IGMP frame-copy counters and keeps them as a list with one entry per VLAN. Each
 * VLAN entry holds six counter groups, and each group holds downstream and upstream report, leave,
 * query and unknown counts. RevertStats chooses between a plain read and a clear-on-read request,
 * and RevertStatsBase sends that request. On success, RevertStatsBase rebuilds VlanStats from the
 * reply's per-VLAN records through Convert. The inherited revert path always uses the plain read,
 * so device counters are reset only when RevertStats is called with true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PcHostGui.Localization;
using OltCommunicationLib;
using VelvaLin.Igmp;
using VelvaLin;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltIgmpFrameCopyStatsTemplate : OltSettingsTemplate
    {
        /// <summary>
        /// Holds eight counters copied from one TkIgmpStatsGenOrProc: the Downstream fields come
        /// from its down part and the Upstream fields from its up part.
        /// </summary>
        public class OneType
        {
            [AutoSave]
            public UInt32 DownstreamReport = 0;
            [AutoSave]
            public UInt32 DownstreamLeave = 0;
            [AutoSave]
            public UInt32 DownstreamQuery = 0;
            [AutoSave]
            public UInt32 DownstreamUnknown = 0;

            [AutoSave]
            public UInt32 UpstreamReport = 0;
            [AutoSave]
            public UInt32 UpstreamLeave = 0;
            [AutoSave]
            public UInt32 UpstreamQuery = 0;
            [AutoSave]
            public UInt32 UpstreamUnknown = 0;
        }

        /// <summary>
        /// Holds one counter group for each of the six groups in a reply's per-VLAN record, filled
        /// in the same order by RevertStatsBase.
        /// </summary>
        public class OneVlan
        {
            [AutoSave]
            public OneType Generated = new OneType();
            [AutoSave]
            public OneType Processed = new OneType();
            [AutoSave]
            public OneType Received = new OneType();
            [AutoSave]
            public OneType ReceivedForwarded = new OneType();
            [AutoSave]
            public OneType GeneratedForwarded = new OneType();
            [AutoSave]
            public OneType GeneratedTransmitted = new OneType();
        }

        /// <summary>
        /// Replaced as a whole after each successful read, in the reply's perVlan order; a failed
        /// request leaves the previous list untouched.
        /// </summary>
        [AutoSave]
        public List<OneVlan> VlanStats = new List<OneVlan>();

        public OltIgmpFrameCopyStatsTemplate(OltTemplate pParent)
            : base("IGMP Frame Copy Stats", pParent)
        {
        }

        /// <summary>
        /// Returning false keeps this read-only statistics view out of batch apply.
        /// </summary>
        public override bool IncludeInBatchApply
        {
             get { return false; } 
        }

        /// <summary>
        /// SignalChange runs only after a successful read, so a failed request neither changes
        /// VlanStats nor notifies listeners.
        /// </summary>
        public void RevertStats(bool pClearOnRead)
        {
            if (RevertStatsBase(pClearOnRead))
                SignalChange();
        }

        private bool RevertStatsBase(bool pClearOnRead)
        {
            TkMessage lMessage;
            // The clear-on-read message asks the device to reset its counters once they are
            // reported; the plain message leaves them running.
            if (pClearOnRead)
                lMessage = new TkOltIgmpFrameCopyStatsClearOnRead();
            else
                lMessage = new TkOltIgmpFrameCopyStats();
            if (Comm.SendGet(lMessage) != MessageResult.OK)
                return false;

            TkIgmpForwardingStats lStats;
            // The reply is read back from the same object that was sent, so the stats are taken
            // after casting to its runtime type.
            if (lMessage is TkOltIgmpFrameCopyStatsClearOnRead)
                lStats = ((TkOltIgmpFrameCopyStatsClearOnRead)lMessage).stats;
            else
                lStats = ((TkOltIgmpFrameCopyStats)lMessage).stats;

            // Clearing before the loop makes the list match the reply exactly; a reply with no
            // perVlan records leaves VlanStats empty.
            VlanStats.Clear();
            foreach (TkIgmpOneVlanStats lOneOltStats in lStats.perVlan)
            {
                OneVlan lNew = new OneVlan();
                lNew.Generated = Convert(lOneOltStats.generated);
                lNew.Processed = Convert(lOneOltStats.processed);
                lNew.Received = Convert(lOneOltStats.recieved);
                lNew.ReceivedForwarded = Convert(lOneOltStats.rxForwarded);
                lNew.GeneratedForwarded = Convert(lOneOltStats.genForwarded);
                lNew.GeneratedTransmitted = Convert(lOneOltStats.genSentToNet);
                VlanStats.Add(lNew);
            }
            return true;
        }

        /// <summary>
        /// Builds a new OneType, so no counter object is shared between VLANs or groups;
        /// otherFrames becomes the Unknown counts.
        /// </summary>
        private OneType Convert(TkIgmpStatsGenOrProc pOther)
        {
            return new OneType()
            {
                DownstreamReport = pOther.down.reportFrames,
                DownstreamLeave = pOther.down.leaveFrames,
                DownstreamQuery = pOther.down.queryFrames,
                DownstreamUnknown = pOther.down.otherFrames,
                UpstreamReport = pOther.up.reportFrames,
                UpstreamLeave = pOther.up.leaveFrames,
                UpstreamQuery = pOther.up.queryFrames,
                UpstreamUnknown = pOther.up.otherFrames
            };
        }

        /// <summary>
        /// Uses the plain read, so device counters keep running, and it does not call SignalChange
        /// itself.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            return RevertStatsBase(false);
        }
    }
}
