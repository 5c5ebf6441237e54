/*
 * Two OLT IGMP templates: one reads proxy statistics and per-FIFO counters from the device for
 * display, and the other applies and reads back the IGMP proxy configuration. The statistics
 * template keeps its 42 counters in a flat list. Index i of that list matches STAT_NAMES[i] and
 * STAT_DESCRIPTIONS[i], and both arrays are built once from localized strings. Its public revert
 * methods each read one group of counters, can ask the device to reset them, and signal a change
 * only on success. Batch revert reads both groups without a reset. The proxy template maps each
 * AutoSave field one to one onto a TkOltIgmpConfiguration request, for set and for get.
 */
using System;
using System.Collections.Generic;
using VelvaLin;
using VelvaLin.Igmp;

namespace PcHostGui.Templates.OLT_Templates
{
    //**************************** OltIgmpStatsTemplate ********************************

    [OltSettings(OltProductIds.All)]
    public class OltIgmpStatsTemplate : OltSettingsTemplate
    {
        // consts -----------------------
        public const int NUM_STATS = 42;
        /// <summary>
        /// Name lookup keys are this prefix followed by the index, from strIgmpStat0 to
        /// strIgmpStat41.
        /// </summary>
        const string STAT_NAME_PREFIX = "strIgmpStat";
        /// <summary>
        /// Description keys use this prefix the same way, so index 5 looks up strIgmpStatDesc5.
        /// </summary>
        const string STAT_DESCRIPTION_PREFIX = "strIgmpStatDesc";

        public static readonly string[] STAT_NAMES;
        public static readonly string[] STAT_DESCRIPTIONS;

        /// <summary>
        /// Runs once before the class is first used and fills both arrays with one localized string
        /// for each statistic index from 0 to NUM_STATS - 1.
        /// </summary>
        static OltIgmpStatsTemplate()
        {
            STAT_NAMES = new string[NUM_STATS];
            STAT_DESCRIPTIONS = new string[NUM_STATS];

            for (int i = 0; i < NUM_STATS; ++i)
            {
                STAT_NAMES[i] = Localization.Loc.Str(string.Format("{0}{1}", STAT_NAME_PREFIX, i));
                STAT_DESCRIPTIONS[i] = Localization.Loc.Str(string.Format("{0}{1}", STAT_DESCRIPTION_PREFIX, i));
            }
        }

        // data -------------------------
        public class FifoStat // for lists/arrays/etc, contained <T> must be a class for AutoSave (except for int/uint/char/...)
        {
            [AutoSave]
            public UInt64 BytesTransmitted = 0;
            [AutoSave]
            public UInt64 FramesTransmitted = 0;
            [AutoSave]
            public UInt64 FramesDropped = 0;
            [AutoSave]
            public UInt64 BytesDropped = 0;
        }
        /// <summary>
        /// Empty until a standard read succeeds. After that it holds NUM_STATS values in the order
        /// built by RevertStandardStatsBase.
        /// </summary>
        [AutoSave]
        public List<UInt32> Stats = new List<UInt32>();
        /// <summary>
        /// After a successful FIFO read this holds one entry for each FIFO the device reported, in
        /// reply order.
        /// </summary>
        [AutoSave]
        public List<FifoStat> FifoStats = new List<FifoStat>();

        // constructor ------------------
        public OltIgmpStatsTemplate(OltTemplate pParent) : base("IGMP Stats", pParent)
        {
        }

        /// <summary>
        /// Returning false keeps this template out of batch apply.
        /// </summary>
        public override bool IncludeInBatchApply { get { return (false); } } // stats are not for configuration; no need to get or apply

        /// <summary>
        /// Reads the 42 standard counters and calls SignalChange only when the read succeeded. With
        /// pClearOnRead set, the request carries the Reset flag.
        /// </summary>
        public void RevertStandardStats(bool pClearOnRead)
        {
            if (RevertStandardStatsBase(pClearOnRead))
                SignalChange();
        }
        /// <summary>
        /// Same pattern as RevertStandardStats, but for the per-FIFO counters.
        /// </summary>
        public void RevertFifoStats(bool pClearOnRead)
        {
            if (RevertFifoStatsBase(pClearOnRead))
                SignalChange();
        }

        private bool RevertStandardStatsBase(bool pClearOnRead)
        {
            TkOltIgmpStats lReq = new TkOltIgmpStats();

            lReq.flags = pClearOnRead ? TkIgmpStatsFlags.Reset : TkIgmpStatsFlags.None;

            if (Comm.SendGet(lReq) != MessageResult.OK)
                return false;

            // A new list replaces Stats, so code still holding the old list does not see the new
            // values. The order is fixed: position i here is named by STAT_NAMES[i]. The eight
            // per-VID refusal counters fill indices 12 to 19, and the total must stay equal to
            // NUM_STATS.
            Stats = new List<uint>()
            {
                lReq.intervalsIgmpDosProtectionEnabled,
                lReq.discardMsgs,
                lReq.generalQueryMsgsRx,
                lReq.generalQueryMsgsTx,
                lReq.groupSpecificQueryMsgsRxKnownGroup,
                lReq.groupSpecificQueryMsgsRxUnknownGroup,
                lReq.groupSpecificQueryMsgsTx,
                lReq.joinRefusedBecauseProvisionedToReject,
                lReq.joinRefusedCouldNotMapPonVidToNetVid,
                lReq.joinRefusedFifoAllocationFailedForcedFifo,
                lReq.joinRefusedFifoAllocationFailedPickedFifo,
                lReq.joinRefusedMaxIgmpBwExceeded,
                lReq.joinRefusedPerVidMaxExceeded[0],
                lReq.joinRefusedPerVidMaxExceeded[1],
                lReq.joinRefusedPerVidMaxExceeded[2],
                lReq.joinRefusedPerVidMaxExceeded[3],
                lReq.joinRefusedPerVidMaxExceeded[4],
                lReq.joinRefusedPerVidMaxExceeded[5],
                lReq.joinRefusedPerVidMaxExceeded[6],
                lReq.joinRefusedPerVidMaxExceeded[7],
                lReq.joinRefusedTooManyGroups,
                lReq.instancesDosProtectionApplied,
                lReq.invalidMsgs,
                lReq.joinDuringLmqSequence,
                lReq.joinForGroupAlreadyJoined,
                lReq.joinForGroupNotAlreadyJoined,
                lReq.leavesForKnownGroupRx,
                lReq.leavesForUnknownGroupRx,
                lReq.leavesWhileInLmqCycle,
                lReq.leaveTxBecauseGeneralTimerExpired,
                lReq.leaveTxBecauseLastMemQueryCtrExpired,
                lReq.leaveTxBecauseProxyGoingDown,
                lReq.msgAllocFailures,
                lReq.msgSendFailures,
                lReq.reportMsgsTx,
                lReq.reportsInResponseToGeneralQueryTx,
                lReq.reportsInResponseToGroupSpecificQueryTx,
                lReq.timerCreateFailures,
                lReq.unknownMsgs,
                lReq.joinFailedNoSearchTableRoom,
                lReq.joinRefusedBecauseNotIpMcAddress,
                lReq.joinIgnoredBecauseInAlwaysForwardRange
            };

            return true;
        }
        private bool RevertFifoStatsBase(bool pClearOnRead)
        {
            TkOltIgmpFifoStats lReq = new TkOltIgmpFifoStats();

            lReq.flags = pClearOnRead ? TkIgmpStatsFlags.Reset : TkIgmpStatsFlags.None;

            if (Comm.SendGet(lReq) != MessageResult.OK)
                return false;

            // The list is cleared only after a successful get, so a failed read keeps the previous
            // FIFO counters. Unlike Stats, the same list object is reused.
            FifoStats.Clear();
            foreach (TkIgmpFifoStats lReqStat in lReq.fifoStats)
            {
                FifoStat lFifoStat = new FifoStat();

                lFifoStat.BytesTransmitted = lReqStat.bytesTx;
                lFifoStat.FramesTransmitted = lReqStat.framesTx;
                lFifoStat.FramesDropped = lReqStat.framesDropped;
                lFifoStat.BytesDropped = lReqStat.bytesDropped;

                FifoStats.Add(lFifoStat);
            }

            return true;
        }

        /// <summary>
        /// The &amp;&amp; stops after a failed standard read, so the FIFO counters are not read in
        /// that case. Neither read resets the counters, and no change is signalled here.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            // get both standard and fifo stats - this is run during batch operations
            return (RevertStandardStatsBase(false) && RevertFifoStatsBase(false));
        }
    }

    //**************************** OltIgmpProxyTemplate ********************************

    [OltSettings(OltProductIds.All)]
    public class OltIgmpProxyTemplate : OltSettingsTemplate
    {

        // data -------------------------
        [AutoSave]
        public UInt16 MaxIgmpGroups = 0;
        /// <summary>
        /// The defaults here and below are what apply sends if no revert has first loaded the
        /// device's values.
        /// </summary>
        [AutoSave]
        public UInt16 RobustnessCount = 2;
        [AutoSave]
        public UInt16 QueryInterval = 12500;
        [AutoSave]
        public UInt16 QueryResponseTimeout = 1001;
        [AutoSave]
        public UInt16 QueryMaxMessageResponseTime = 100;
        [AutoSave]
        public UInt16 StartupQueryCount = 2;
        [AutoSave]
        public UInt16 StartupQueryInterval = 3125;
        [AutoSave]
        public UInt16 LastMemberQueryCount = 2;
        [AutoSave]
        public UInt16 LastMemberQueryInterval = 110;
        [AutoSave]
        public UInt16 LastMemberQueryMessageMaxResponseTime = 10;
        [AutoSave]
        public UInt16 RetransmitCount = 0;
        [AutoSave]
        public UInt16 RetransmitInterval = 1000;
        [AutoSave]
        public UInt16 VlanTag = 0;
        [AutoSave]
        public UInt16 NumIgmpQueues = 4;
        [AutoSave]
        public UInt32 SlaMinBw = 100000;
        [AutoSave]
        public UInt32 SlaMaxBw = 100000;
        [AutoSave]
        public bool SlaSensitive = false;
        [AutoSave]
        public UInt16 SlaMaxBurstSize = 2;
        [AutoSave]
        public Utilities.IpAddress SourceIp = Utilities.IpAddress.Parse("192.168.1.100");
        [AutoSave]
        public bool EnableIgmpFrameChecksumValidation = false;
        [AutoSave]
        public bool EnableIpHeaderChecksumValidation = false;

        // constructor ------------------
        public OltIgmpProxyTemplate(OltTemplate pParent) : base("IGMP Proxy", pParent)
        {
        }

        /// <summary>
        /// Copies every field into one configuration request. Several names differ from the wire
        /// fields: QueryMaxMessageResponseTime goes to generalQueryResponseWindow, and SlaMaxBw
        /// goes to maxAllowedBw.
        /// </summary>
        protected override bool ApplySingleInner()
        {
            TkOltIgmpConfiguration lReq = new TkOltIgmpConfiguration();

            lReq.maxIgmpGroups = MaxIgmpGroups;
            lReq.robustnessCount = RobustnessCount;
            lReq.generalQueryInterval = QueryInterval;
            lReq.generalQueryResponseTimeout = QueryResponseTimeout;
            lReq.generalQueryResponseWindow = QueryMaxMessageResponseTime;
            lReq.startQueryCount = StartupQueryCount;
            lReq.startQueryInterval = StartupQueryInterval;
            lReq.lastMemQueryCount = LastMemberQueryCount;
            lReq.lastMemQueryInterval = LastMemberQueryInterval;
            lReq.lastMemQueryResponseWindow = LastMemberQueryMessageMaxResponseTime;
            lReq.rexmitCount = RetransmitCount;
            lReq.rexmitInterval = RetransmitInterval;
            // The raw tag number is wrapped in TkVlanTag here, and on revert it is read back from
            // the tag member.
            lReq.vlanTag = new TkVlanTag(VlanTag);
            lReq.numQueues = NumIgmpQueues;
            lReq.minBw = SlaMinBw;
            lReq.maxAllowedBw = SlaMaxBw;
            lReq.delayMode = SlaSensitive ? VelvaLin.SlaControl.TkDelayMode.Sensitive : VelvaLin.SlaControl.TkDelayMode.Tolerant;
            lReq.maxBurst = SlaMaxBurstSize;
            lReq.proxyIpAddr = new TkIpV4Addr(SourceIp);

            // Option bits start from None and gain one flag for each enabled checksum check. With
            // both enabled the result is CheckIgmpCheckSum | CheckIgmpIpCheckSum.
            lReq.optionBits = TkOltIgmpOptions.None;
            if (EnableIgmpFrameChecksumValidation)
                lReq.optionBits |= TkOltIgmpOptions.CheckIgmpCheckSum;
            if (EnableIpHeaderChecksumValidation)
                lReq.optionBits |= TkOltIgmpOptions.CheckIgmpIpCheckSum;

            return Comm.SendSet(lReq) == MessageResult.OK;
        }

        /// <summary>
        /// Fields change only after a successful get. The two checksum flags are recovered by
        /// masking optionBits.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            TkOltIgmpConfiguration lReq = new TkOltIgmpConfiguration();

            if (Comm.SendGet(lReq) != MessageResult.OK)
                return false;

            MaxIgmpGroups = lReq.maxIgmpGroups;
            RobustnessCount = lReq.robustnessCount;
            QueryInterval = lReq.generalQueryInterval;
            QueryResponseTimeout = lReq.generalQueryResponseTimeout;
            QueryMaxMessageResponseTime = lReq.generalQueryResponseWindow;
            StartupQueryCount = lReq.startQueryCount;
            StartupQueryInterval = lReq.startQueryInterval;
            LastMemberQueryCount = lReq.lastMemQueryCount;
            LastMemberQueryInterval = lReq.lastMemQueryInterval;
            LastMemberQueryMessageMaxResponseTime = lReq.lastMemQueryResponseWindow;
            RetransmitCount = lReq.rexmitCount;
            RetransmitInterval = lReq.rexmitInterval;
            VlanTag = lReq.vlanTag.tag;
            NumIgmpQueues = lReq.numQueues;
            SlaMinBw = lReq.minBw;
            SlaMaxBw = lReq.maxAllowedBw;
            SlaSensitive = lReq.delayMode == VelvaLin.SlaControl.TkDelayMode.Sensitive;
            SlaMaxBurstSize = lReq.maxBurst;
            // The source address is rebuilt as a new IpAddress from the reply's ip member.
            SourceIp = new Utilities.IpAddress(lReq.proxyIpAddr.ip);
            EnableIgmpFrameChecksumValidation = (lReq.optionBits & TkOltIgmpOptions.CheckIgmpCheckSum) != 0;
            EnableIpHeaderChecksumValidation = (lReq.optionBits & TkOltIgmpOptions.CheckIgmpIpCheckSum) != 0;

            return true;
        }
    }
}
