/*
 * Turns one-off OLT operations (reset, firmware upgrade, factory restore, link clearing and
 * blocking, loopback tests, statistics, alarms, register and GPIO access, vendor OAM and
 * heartbeats) into VelvaLin request messages sent through Comm, and turns the replies into the
 * GUI's own result types. Nearly every method follows one pattern: fill a request object, send it
 * with SendAct, SendSet, SendGet or SendMessage, compare the MessageResult with OK, and for reads
 * take the answer back out of the same request object. Upgrade and RestoreDefaults set
 * Comm.ResponsesBlocked for the length of the exchange and clear it in a finally block. Reset and
 * a successful RestoreDefaults call MarkAllTemplatesDirty so cached OLT, link and ONU templates
 * are reread.
 */
namespace PcHostGui.Templates.OLT_Templates
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using PcHostGui.Templates.Link_Templates;
    using PcHostGui.Templates.ONU_Templates;
    using VelvaLin;
    using VelvaLin.Alarms;
    using VelvaLin.Classification;
    using VelvaLin.Developer;
    using VelvaLin.Igmp;
    using VelvaLin.Loopback;
    using VelvaLin.NetworkParams;
    using VelvaLin.OltLowLevel;
    using VelvaLin.OltManagement;
    using VelvaLin.OnuManagement;
    using VelvaLin.Statistics;
    using Utilities;

    #endregion

    /// <summary>
    /// Groups all special functions such as resets, upgrades and
    /// restore defaults.
    /// </summary>
	[OltSettings(OltProductIds.All)]
	public class OltFunctionsTemplate : OltSettingsTemplate
	{
		#region Construction

		/// <summary>
		/// Create a new functions template.
		/// </summary>
		/// <param name="pParent">The parent tree element</param>
		public OltFunctionsTemplate(OltTemplate pParent)
			: base("Functions", pParent)
		{
		}

		#endregion

        /// <summary>
        /// Marks all templates as dirty so that the next time they are
        /// viewed, they are refreshed from the OLT (if an operation also
        /// refreshes the templates in memory).
        /// </summary>
        internal void MarkAllTemplatesDirty(bool includeOnus)
        {
            // Mark the OLT and all links as dirty
            Olt.SetDirty(true, Olt.Info);
            // Each link is flagged with its own Info, just as the OLT is flagged with Olt.Info;
            // the links covered are whatever Olt.GetAllLinks returns at the moment of the call.
            foreach (LinkTemplate link in Olt.GetAllLinks())
                link.SetDirty(true, link.Info);

            // Do the ONUs if needed
            if (includeOnus)
            {
                // ONUs are not flagged directly; each ONU's Functions object runs its own
                // MarkAllTemplatesDirty, so what an ONU refreshes is decided there. Reset and
                // RestoreDefaults pass true; with false, ONU templates keep their cached state.
                foreach (OnuTemplate onu in Olt.Onus)
                    onu.Functions.MarkAllTemplatesDirty();
            }
        }

		#region Actions

		/// <summary>
		/// Restarts the OLT.
		/// </summary>
		public void Reset()
		{
            // The reset request carries no fields and is sent as an action.
            TkOltReset req = new TkOltReset();
            // The result of the send is not inspected, so the templates below are marked dirty
            // whether or not the OLT accepted the reset.
            Comm.SendAct(req);
            // Passing true flags every ONU as well as the OLT and its links, so ONU views are
            // reread too.
            MarkAllTemplatesDirty(true);
        }

        /// <summary>
        /// Upgrades the OLT's firmware.
        /// ResponsesBlocked is set to true before the upgrade and reset to
        /// false afterwards.
        /// </summary>
        /// <param name="fileName">TKF file name</param>
        /// <returns>null for success, or error string on failure.</returns>
        public string Upgrade(string fileName)
        {
            // Responses are blocked before the upgrader is even created, so the whole transfer and
            // every error path run with the block in place; the finally block below is the only
            // place in this method that lifts it.
            Comm.ResponsesBlocked = true;
            try
            {
                // A new upgrader is created on each call; its outgoing messages reach the OLT
                // through the SendMessage event wired on the next line, so the subscription has to
                // happen before Upgrade is called.
                VelvaLin.Tftp.TkFirmwareUpgrader upgrader = new VelvaLin.Tftp.TkFirmwareUpgrader("app");
                upgrader.SendMessage += new VelvaLin.Tftp.VelvaLinender(Upgrader_SendMessage);
                upgrader.Upgrade(new System.IO.FileInfo(fileName));
                // Success is signalled by null rather than an empty string, so callers must test
                // for null.
                return null;
            }
            catch (System.IO.IOException ioex)
            {
                // IOException is caught ahead of the general Exception handler; C# rejects a
                // specific catch placed after a general one, so this order is required. The prefix
                // lets the caller tell file problems from transfer errors.
                return "Error opening TKF file! " + ioex.Message;
            }
            catch (Exception ex)
            {
                // Any other failure is turned into a message and nothing is rethrown, so callers
                // learn of errors only through the returned string.
                return "Error during upgrade! " + ex.Message;
            }
            finally
            {
                // Runs after success and after both error returns, so Comm is not left with
                // responses blocked when this method exits.
                Comm.ResponsesBlocked = false;
            }
        }

        /// <summary>
        /// Event handler for the upgrader: each message it raises is sent with the message type it
        /// supplies and a timeout of 30000000, six times the 5000000 that RestoreDefaults allows.
        /// The send result is discarded here.
        /// </summary>
        private void Upgrader_SendMessage(TkMessage msg, AutoPacker.MessageTypes msgType)
        {
            Comm.SendMessage(msgType, msg, 30000000);
        }

        /// <summary>
        /// Restore device to factory default state.
        /// </summary>
        public bool RestoreDefaults()
        {
            // Blocked as in Upgrade; the finally below restores it even if SendMessage throws, in
            // which case the exception still propagates to the caller.
            Comm.ResponsesBlocked = true;
            try
            {
                TkOltRestoreDefaults req = new TkOltRestoreDefaults();
                // SendMessage is used with an explicit SetMessage type, which lets this call pass
                // its own timeout of 5000000.
                AutoPacker.MessageTypes reqTypes = AutoPacker.MessageTypes.SetMessage;

                if (Comm.SendMessage(reqTypes, req, 5000000) == MessageResult.OK)
                {
                    // Templates are flagged only when the OLT reports OK; on any other result the
                    // cached views are kept and false is returned.
                    MarkAllTemplatesDirty(true);
                    return true;
                }
                else
                    return false;
            }
            finally
            {
                Comm.ResponsesBlocked = false;
            }
        }

        #endregion

        #region Link Forgetting

        /// <summary>
        /// Clear a link's provisioning from the OLT with given MAC address.
        /// </summary>
        public bool ClearLinkProvisioning(MacAddress linkMac)
        {
            // The MAC is wrapped in a TkLogLink to name the link whose provisioning the OLT drops;
            // the method is true only for MessageResult.OK and marks no templates dirty.
            TkOltClearLink msg = new TkOltClearLink();
            msg.toForget = new TkLogLink(linkMac);
            return Comm.SendAct(msg) == MessageResult.OK;
        }

        #endregion

        #region Link Blocking

        /// <summary>
        /// Block a link from logging on, by MAC address.
        /// </summary>
        public  bool BlockLink(MacAddress linkMac)
        {
            // Blocking and unblocking wrap the MAC the same way in a TkLogLink; neither call marks
            // templates dirty.
            TkOltBlockLink req = new TkOltBlockLink();
            req.linkReg = new TkLogLink(linkMac);
            return Comm.SendAct(req) == MessageResult.OK;
        }

        /// <summary>
        /// Unblock a link from logging on, by MAC address.
        /// </summary>
        public bool UnblockLink(MacAddress linkMac)
        {
            TkOltUnblockLink req = new TkOltUnblockLink();
            req.linkReg = new TkLogLink(linkMac);
            return Comm.SendAct(req) == MessageResult.OK;
        }

        #endregion

        #region Statistics

        /// <summary>
        /// Gets queue statistics for a given device.
        /// </summary>
        /// <param name="device"> is either OnuLink or OnuPort</param>
        /// <param name="dir">is the direction of the queue</param>
        public List<SingleQueueStatistics> GetQueueStatistics(TaggedLabel device, Directions dir)
        {
            // Stays null when device is neither OnuLink nor OnuPort, which makes the method return
            // null without sending anything.
            VelvaLin.TkList<TkQueueStatistics> stats = null;

            if (device.Type == TaggedLabel.Types.OnuLink)
            {
                TkOnuLinkQueueStatistics req = new TkOnuLinkQueueStatistics();
                // For a link only the MAC is used; the label's PortNumber is ignored.
                req.onuPort = new TkTaggedOnuLinkLabel(device.Mac);
                // The cast keeps the underlying integer of dir, so Directions and TkDirection
                // members must have matching values for the request to name the intended
                // direction; the same holds for every enum cast in this class.
                req.dir = (TkDirection)dir;
                // The reply is written back into req, so stats is read from the request object
                // after the call.
                Comm.SendGet(req);
                stats = req.stats;
            }
            else if (device.Type == TaggedLabel.Types.OnuPort)
            {
                TkOnuPortQueueStatistics req = new TkOnuPortQueueStatistics();
                // Port requests carry both the ONU MAC and the port number.
                req.onuPort = new TkTaggedOnuPortLabel(device.Mac, device.PortNumber);
                req.dir = (TkDirection)dir;
                Comm.SendGet(req);
                stats = req.stats;
            }

            if (stats != null)
            {
                List<SingleQueueStatistics> retval = new List<SingleQueueStatistics>();
                // One SingleQueueStatistics is built per queue in the reply, in reply order; a
                // reply with no queues gives an empty list, not null.
                foreach (TkQueueStatistics stat in stats)
                {
                    SingleQueueStatistics aQueueStat = new SingleQueueStatistics();

                    aQueueStat.OctetsTx = stat.octetsTransferred;
                    aQueueStat.FramesTx = stat.framesTransferred;
                    aQueueStat.FramesDropped = stat.framesDropped;
                    aQueueStat.OctetsDropped = stat.octetsDropped;
                    aQueueStat.OctetsDelayed = stat.octetsDelayed;
                    // The value is copied without conversion, so MaxDelay stays in whatever units
                    // the field carries; a raw 25 is stored as 25.
                    aQueueStat.MaxDelay = stat.maxDelay100usIncs;

                    retval.Add(aQueueStat);
                }

                return retval;
            }

            return null;
        }

        /// <summary>
        /// Gets the MPCP statistics for a link (OLT or ONU).
        /// </summary>
        public MpcpStatistics GetMpcpStatistics(TaggedLabel device, Directions dir)
        {
            // Stays null when device is neither OnuLink nor OltLink, which leads to a null result
            // with no request sent.
            VelvaLin.Statistics.TkMpcpStatistics stats = null;

            if (device.Type == TaggedLabel.Types.OnuLink)
            {
                TkOnuLinkMpcpStatistics req = new TkOnuLinkMpcpStatistics();
                req.onuLink = new TkTaggedOnuLinkLabel(device.Mac);
                req.dir = (TkDirection)dir;
                // Unlike the queue statistics, a failed get returns null at once instead of
                // reading the request.
                if (Comm.SendGet(req) != MessageResult.OK)
                    return null;
                stats = req.stats;
            }
            else if (device.Type == TaggedLabel.Types.OltLink)
            {
                TkOltLinkMpcpStatistics req = new TkOltLinkMpcpStatistics();
                req.oltLink = new TkTaggedOltLinkLabel(device.Mac);
                req.dir = (TkDirection)dir;
                if (Comm.SendGet(req) != MessageResult.OK)
                    return null;
                stats = req.stats;
            }

            if (stats != null)
            {
                // Counters are copied one to one into the GUI's MpcpStatistics; no totals or rates
                // are computed here.
                return new MpcpStatistics()
                {
                    Frames = stats.mpcpFrames,
                    DiscoveryWindows = stats.discGates,
                    DiscoveryTimeout = stats.discTimeout,
                    RegisterReqs = stats.regReq,
                    RegisterAcks = stats.regAck,
                    RegisterReports = stats.regReport,
                    Gates = stats.gates,
                    Registers = stats.registers
                };
            }
            else
                return null;
        }
        #endregion // Statistics

        #region Loopback

        /// <summary>
        /// Turns on manual loopback on the device with the specified MAC, port and direction.
        /// </summary>
        public bool EnableLoopback(TaggedLabel entity, LoopbackPlaces place,
            LoopbackDirections dir)
        {
            // One set of manual-loopback parameters is built and handed to whichever of the three
            // request types matches the label; place and dir are enum casts that depend on
            // matching member values.
            TkManualLoopbackParams param = new TkManualLoopbackParams();
            param.loc = (TkLoopbackLocation)place;
            param.dir = (TkLoopbackDirection)dir;

            // Only OltPort, OnuPort and OnuLink labels are handled; any other type returns false
            // without sending, which the caller cannot tell apart from a refused request.
            if (entity.Type == TaggedLabel.Types.OltPort)
            {
                TkOltPortEnableLoopback req = new TkOltPortEnableLoopback();
                req.target = new TkTaggedOltPortLabel(entity.Mac, entity.PortNumber);
                req.param = param;
                return Comm.SendAct(req) == MessageResult.OK;
            }
            else if (entity.Type == TaggedLabel.Types.OnuPort)
            {
                TkOnuPortEnableLoopback req = new TkOnuPortEnableLoopback();
                req.target = new TkTaggedOnuPortLabel(entity.Mac, entity.PortNumber);
                req.param = param;
                return Comm.SendAct(req) == MessageResult.OK;
            }
            else if (entity.Type == TaggedLabel.Types.OnuLink)
            {
                TkOnuLinkEnableLoopback req = new TkOnuLinkEnableLoopback();
                // OnuLink targets carry only the MAC, so the label's port number plays no part.
                req.target = new TkTaggedOnuLinkLabel(entity.Mac);
                req.param = param;
                return Comm.SendAct(req) == MessageResult.OK;
            }
            else
                return false;
        }

        /// <summary>
        /// Turns OFF manual loopback on the device with the specified MAC, port and direction.
        /// </summary>
        public bool DisableLoopback(TaggedLabel entity, LoopbackPlaces place,
            LoopbackDirections dir)
        {
            // Mirrors EnableLoopback field for field and differs only in the request types, so a
            // change to the supported label types has to be made in both methods.
            TkManualLoopbackParams param = new TkManualLoopbackParams();
            param.loc = (TkLoopbackLocation)place;
            param.dir = (TkLoopbackDirection)dir;

            if (entity.Type == TaggedLabel.Types.OltPort)
            {
                TkOltPortDisableLoopback req = new TkOltPortDisableLoopback();
                req.target = new TkTaggedOltPortLabel(entity.Mac, entity.PortNumber);
                req.param = param;
                return Comm.SendAct(req) == MessageResult.OK;
            }
            else if (entity.Type == TaggedLabel.Types.OnuPort)
            {
                TkOnuPortDisableLoopback req = new TkOnuPortDisableLoopback();
                req.target = new TkTaggedOnuPortLabel(entity.Mac, entity.PortNumber);
                req.param = param;
                return Comm.SendAct(req) == MessageResult.OK;
            }
            else if (entity.Type == TaggedLabel.Types.OnuLink)
            {
                TkOnuLinkDisableLoopback req = new TkOnuLinkDisableLoopback();
                req.target = new TkTaggedOnuLinkLabel(entity.Mac);
                req.param = param;
                return Comm.SendAct(req) == MessageResult.OK;
            }
            else
                return false;
        }

        /// <summary>
        /// Begins an integrated loopback on the device with the specified MAC, port and direction.
        /// </summary>
        public IntegratedLoopbackResults DoIntegratedLoopback(TaggedLabel entity, LoopbackPlaces place,
            UInt16 numFrames, UInt16 frameSize, LoopbackPayloadTypes payload, UInt16 vid,
            LoopbackFlags options)
        {
            // param.result is allocated empty and travels with the request; the test figures are
            // read from it once the reply has been copied back.
            TkLoopbackParams param = new TkLoopbackParams();
            param.testInfo = new TkLoopbackTestRequestParams();
            param.result = new TkLoopbackTestResult();

            param.testInfo.numFrames = numFrames;
            param.testInfo.payloadLen = frameSize;
            param.testInfo.payloadType = (TkLoopbackPayloadType)payload;
            param.testInfo.vid = vid;
            // numFrames, frameSize and vid are passed on unchecked, limited only by their UInt16
            // type; the options cast keeps any combined flag bits as they are.
            param.testInfo.options = (TkLoopbackOption)options;
            
            // Only ONU ports and ONU links can run the integrated test; every other label type
            // returns null before anything is sent.
            if (entity.Type == TaggedLabel.Types.OnuPort)
            {
                TkOnuPortLoopbackTest req = new TkOnuPortLoopbackTest();
                req.target = new TkTaggedOnuPortLabel(entity.Mac, entity.PortNumber);
                // The location goes on the request itself, not inside param as it does for the
                // manual loopback calls.
                req.loc = (TkLoopbackLocation)place;
                req.param = param;
                // Sent as a get so the reply's values are copied back into req; the timeout of
                // 300000000 is sixty times the 5000000 used by RestoreDefaults.
                if (Comm.SendMessage(AutoPacker.MessageTypes.GetMessage, req, 300000000) != MessageResult.OK)
                    return null;
                // param is replaced with the reply's copy, which is where the test results are
                // read from.
                param = req.param;
            }
            else if (entity.Type == TaggedLabel.Types.OnuLink)
            {
                TkOnuLinkLoopbackTest req = new TkOnuLinkLoopbackTest();
                req.target = new TkTaggedOnuLinkLabel(entity.Mac);
                req.loc = (TkLoopbackLocation)place;
                req.param = param;
                if (Comm.SendMessage(AutoPacker.MessageTypes.GetMessage, req, 300000000) != MessageResult.OK)
                    return null;
                param = req.param;
            }
            else
                return null;
            
            // A reply that leaves param null gives null, the same result as a failed send.
            if (param != null)
            {
                // Counts and delays are copied raw: a test that sent 100 frames with 98 received
                // and 2 corrupted reports 100, 98 and 2, and no loss percentage is computed here.
                return new IntegratedLoopbackResults()
                {
                    FramesSent = param.result.framesSent,
                    FramesRxOk = param.result.framesReceived,
                    CorruptFramesRx = param.result.framesCorrupted,
                    MinDelay = param.result.minDelay,
                    MaxDelay = param.result.maxDelay,
                    AverageDelay = param.result.averageDelay
                };
            }
            else
                return null;
        }
        #endregion // Loopback

        #region VlanStuffing

        /// <summary>
        /// Writes the OLT-wide stuffing flag with a set message; the result is true only for
        /// MessageResult.OK.
        /// </summary>
        public bool SetVlanStuffing(bool stuffing)
        {
            TkOltVlanStuffing req = new TkOltVlanStuffing();
            req.stuffTags = stuffing;
            return Comm.SendSet(req) == MessageResult.OK;
        }

        /// <summary>
        /// Gets the current VLAN stuffing setting for the OLT.
        /// </summary>
        /// <param name="stuffing">will be TRUE for VLAN stuffing enabled, FALSE otherwise</param>
        /// <returns>TRUE on success, FALSE otherwise</returns>
        public bool GetVlanStuffing(out bool stuffing)
        {
            TkOltVlanStuffing req = new TkOltVlanStuffing();
            if (Comm.SendGet(req) == MessageResult.OK)
            {
                // stuffing is forced to false on failure, which looks the same as a disabled
                // setting, so the return value has to be checked before the out value is trusted.
                stuffing = req.stuffTags;
                return true;
            }
            else
            {
                stuffing = false;
                return false;
            }
        }

        #endregion

        #region Alarms

        /// <summary>
        /// Gets the alarms for the given entity.
        /// </summary>
        /// <param name="entity">the entity for whom alarms will be returned -- ONU, ONU link or ONU port</param>
        /// <returns>returns the alarms, or NULL on error</returns>
        public List<EntityAlarms> GetAlarmsForEntity(TaggedLabel entity)
        {
            TkAlarmsForEntity req = new TkAlarmsForEntity();
            // The label is converted to its message form with ToTkMessage, so any label type that
            // conversion supports can be queried.
            req.entity = entity.ToTkMessage();

            if (Comm.SendGet(req) != MessageResult.OK)
                return null;

            List<EntityAlarms> retval = new List<EntityAlarms>();
            // The reply can cover several entities, so one EntityAlarms is built per entry; a
            // reply with none gives an empty list rather than null.
            foreach (TkAlarmForOneEntity perEntity in req.perEntity)
            {
                EntityAlarms alarmsForOneEntity = new EntityAlarms();
                alarmsForOneEntity.Entity = new TaggedLabel(perEntity.entity);
                foreach (TkAlarmInfoBase alarmInfoBase in perEntity.alarms)
                {
                    // Each AlarmInfo gets the label rebuilt from the reply entry it was reported
                    // under, not the label the caller passed in.
                    alarmsForOneEntity.Alarms.Add(new AlarmInfo(alarmsForOneEntity.Entity, alarmInfoBase));
                }
                retval.Add(alarmsForOneEntity);
            }
            
            return retval;
        }

        #endregion

        #region ResetStatistics

        /// <summary>
        /// Sends one action with no parameters; true only when the OLT answers OK, and no templates
        /// are marked dirty.
        /// </summary>
        public bool ResetStatistics()
        {
            TkOltResetStatistics req = new TkOltResetStatistics();
            return Comm.SendAct(req) == MessageResult.OK;
        }

        #endregion

        #region Link + Port Statistics

        /// <summary>
        /// Makes a request to get statistics for a given target and direction and returns them as a List
        /// of SingleStatistic objects.
        /// </summary>
        /// <param name="target">the ONU link for which to get statistics</param>
        /// <param name="dir">the direction for which to get statistics (upstream, downstream, etc.)</param>
        /// <returns>a list of SingleStatistic objects if successful, NULL otherwise</returns>
        public List<SingleStatistic> GetLinkStatistics(TaggedLabel target, Directions dir)
        {
            // Each case below either returns null or assigns stats from the reply, so the list is
            // built only after a successful get.
            TkLinkStatisticsParams stats = null;

            // Get the statistics
            switch (target.Type)
            {
                // Only OnuLink and OltLink labels are accepted here; port labels belong to
                // GetPortStatistics, and GetStatistics routes between the two.
                case TaggedLabel.Types.OnuLink:
                    TkOnuLinkStatistics onuLinkReq = new TkOnuLinkStatistics();
                    onuLinkReq.onuLink = new TkTaggedOnuLinkLabel(target.Mac);
                    onuLinkReq.dir = (TkDirection) dir;
                    if (Comm.SendGet(onuLinkReq) != MessageResult.OK)
                        return null;
                    stats = onuLinkReq.stats;
                    break;

                case TaggedLabel.Types.OltLink:
                    TkOltLinkStatistics oltLinkReq = new TkOltLinkStatistics();
                    oltLinkReq.oltLink = new TkTaggedOltLinkLabel(target.Mac);
                    oltLinkReq.dir = (TkDirection)dir;
                    if (Comm.SendGet(oltLinkReq) != MessageResult.OK)
                        return null;
                    stats = oltLinkReq.stats;
                    break;

                default:
                    return null;
            }

            // The list has 25 entries in fixed order, each pairing a StatisticsIds value with one
            // reply field, and callers that read by position depend on that order. Unlike the port
            // list it carries the maximum-delay and errored-frame counters but no collision, CRC-8
            // or pause counters; maxDelay is copied without unit conversion.
            List<SingleStatistic> calculatedStats = new List<SingleStatistic>()
            {
                new SingleStatistic(StatisticsIds.OctetsTransferred,                 stats.octetsTransferred),
                new SingleStatistic(StatisticsIds.TotalframesTransferred,            stats.totalFramesTransferred),
                new SingleStatistic(StatisticsIds.UnicastframesTransferred,          stats.unicastFramesTransferred),
                new SingleStatistic(StatisticsIds.BroadcastframesTransferred,        stats.broadcastFramesTransferred),
                new SingleStatistic(StatisticsIds.MulticastframesTransferred,        stats.multicastFramesTransferred),
                new SingleStatistic(StatisticsIds.Crc32Errors,                       stats.crc32Errors),
                new SingleStatistic(StatisticsIds.UndersizeFrames,                   stats.undersizeFrames),
                new SingleStatistic(StatisticsIds.OversizeFrames,                    stats.oversizeFrames),
                new SingleStatistic(StatisticsIds.B64OctetFrames,                    stats.b64OctetFrames),
                new SingleStatistic(StatisticsIds.B65_127OctetFrames,                stats.b65to127OctetFrames),
                new SingleStatistic(StatisticsIds.B128_255OctetFrames,               stats.b128to255OctetFrames),
                new SingleStatistic(StatisticsIds.B256_511OctetFrames,               stats.b256to511OctetFrames),
                new SingleStatistic(StatisticsIds.B512_1023OctetFrames,              stats.b512to1023OctetFrames),
                new SingleStatistic(StatisticsIds.B1024_1518OctetFrames,             stats.b1024to1518OctetFrames),
                new SingleStatistic(StatisticsIds.B1519PlusOctetFrames,              stats.b1519orMoreOctetFrames),
                new SingleStatistic(StatisticsIds.FramesDroppedQueueOverflow,        stats.framesDropped),
                new SingleStatistic(StatisticsIds.OctetsDroppedQueueOverflow,        stats.octetsDropped),
                new SingleStatistic(StatisticsIds.OctetsDelayed,                     stats.octetsDelayed),
                new SingleStatistic(StatisticsIds.OctetsGranted,                     stats.octetsGranted),
                new SingleStatistic(StatisticsIds.OctetsGrantedButUnused,            stats.octetsGrantedButUnused),
                new SingleStatistic(StatisticsIds.MaximumDelayUnitsOf100Usec,        stats.maxDelay),
                new SingleStatistic(StatisticsIds.LineCodeErrors,                    stats.lineCodeViolations),
                new SingleStatistic(StatisticsIds.ErroredFrameSeconds,               stats.errFrameSecs),
                new SingleStatistic(StatisticsIds.ErroredFramePeriod,                stats.errFramePeriod),
                new SingleStatistic(StatisticsIds.ErroredFrameSecondsSummary,        stats.errFrameSecSummary),
            };

            return calculatedStats;
        }

        /// <summary>
        /// Makes a request to get statistics for a given target and direction and returns them as a List
        /// of SingleStatistic objects.
        /// </summary>
        /// <param name="target">the ONU port for which to get statistics</param>
        /// <param name="dir">the direction for which to get statistics (upstream, downstream, etc.)</param>
        /// <returns>a list of SingleStatistic objects if successful, NULL otherwise</returns>
        public List<SingleStatistic> GetPortStatistics(TaggedLabel target, Directions dir)
        {
            // Same shape as GetLinkStatistics, with port parameters and labels in place of link
            // ones.
            TkPortStatisticsParams stats = null;

            // Get the statistics
            switch (target.Type)
            {
                case TaggedLabel.Types.OnuPort:
                    TkOnuPortStatistics onuPortReq = new TkOnuPortStatistics();
                    // Port statistics use the untagged TkOnuPortLabel and TkOltPortLabel, whereas
                    // the loopback and queue requests use tagged labels.
                    onuPortReq.onuPort = new TkOnuPortLabel(target.Mac, target.PortNumber);
                    onuPortReq.dir = (TkDirection)dir;
                    if (Comm.SendGet(onuPortReq) != MessageResult.OK)
                        return null;
                    stats = onuPortReq.stats;
                    break;

                case TaggedLabel.Types.OltPort:
                    TkOltPortStatistics oltPortReq = new TkOltPortStatistics();
                    // For an OLT port the MAC in the caller's label is passed straight through;
                    // the MDIO methods instead build the label from Olt.Mac.
                    oltPortReq.oltPort = new TkOltPortLabel(target.Mac, target.PortNumber);
                    oltPortReq.dir = (TkDirection)dir;
                    if (Comm.SendGet(oltPortReq) != MessageResult.OK)
                        return null;
                    stats = oltPortReq.stats;
                    break;

                default:
                    return null;
            }

            // The list has 24 entries in fixed order; Collisions, Crc8preambleErrors and
            // PauseFrames appear only here, while MaximumDelayUnitsOf100Usec and the errored-frame
            // counters appear only in the link list, so the two lists cannot be compared by index.
            List<SingleStatistic> calculatedStats = new List<SingleStatistic>()
            {
                new SingleStatistic(StatisticsIds.OctetsTransferred,                 stats.octetsTransferred),
                new SingleStatistic(StatisticsIds.TotalframesTransferred,            stats.totalFramesTransferred),
                new SingleStatistic(StatisticsIds.UnicastframesTransferred,          stats.unicastFramesTransferred),
                new SingleStatistic(StatisticsIds.BroadcastframesTransferred,        stats.broadcastFramesTransferred),
                new SingleStatistic(StatisticsIds.MulticastframesTransferred,        stats.multicastFramesTransferred),
                new SingleStatistic(StatisticsIds.Crc32Errors,                       stats.crc32Errors),
                new SingleStatistic(StatisticsIds.UndersizeFrames,                   stats.undersizeFrames),
                new SingleStatistic(StatisticsIds.OversizeFrames,                    stats.oversizeFrames),
                new SingleStatistic(StatisticsIds.Collisions,                        stats.collisions),
                new SingleStatistic(StatisticsIds.B64OctetFrames,                    stats.b64OctetFrames),
                new SingleStatistic(StatisticsIds.B65_127OctetFrames,                stats.b65to127OctetFrames),
                new SingleStatistic(StatisticsIds.B128_255OctetFrames,               stats.b128to255OctetFrames),
                new SingleStatistic(StatisticsIds.B256_511OctetFrames,               stats.b256to511OctetFrames),
                new SingleStatistic(StatisticsIds.B512_1023OctetFrames,              stats.b512to1023OctetFrames),
                new SingleStatistic(StatisticsIds.B1024_1518OctetFrames,             stats.b1024to1518OctetFrames),
                new SingleStatistic(StatisticsIds.B1519PlusOctetFrames,              stats.b1519orMoreOctetFrames),
                new SingleStatistic(StatisticsIds.FramesDroppedQueueOverflow,        stats.framesDropped),
                new SingleStatistic(StatisticsIds.OctetsDroppedQueueOverflow,        stats.octetsDropped),
                new SingleStatistic(StatisticsIds.OctetsDelayed,                     stats.octetsDelayed),
                new SingleStatistic(StatisticsIds.OctetsGranted,                     stats.octetsGranted),
                new SingleStatistic(StatisticsIds.OctetsGrantedButUnused,            stats.octetsGrantedButUnused),
                new SingleStatistic(StatisticsIds.Crc8preambleErrors,                stats.crc8errors),
                new SingleStatistic(StatisticsIds.PauseFrames,                       stats.pauseFrames),
                new SingleStatistic(StatisticsIds.LineCodeErrors,                    stats.lineCodeViolations)
            };

            return calculatedStats;
        }

        /// <summary>
        /// Makes a request to get statistics for a given target and direction and returns them as a List
        /// of SingleStatistic objects.
        /// </summary>
        /// <param name="target">the target for which to get statistics, can be ONU port or ONU link</param>
        /// <param name="dir">the direction for which to get statistics (upstream, downstream, etc.)</param>
        /// <returns>a list of SingleStatistic objects if successful, NULL otherwise</returns>
        public List<SingleStatistic> GetStatistics(TaggedLabel target, Directions dir)
        {
            // Routes by label type: link labels to GetLinkStatistics, port labels to
            // GetPortStatistics, anything else to null with no request sent. For example an
            // OltPort label yields the 24-entry port list.
            switch (target.Type)
            {
                case TaggedLabel.Types.OnuLink:
                case TaggedLabel.Types.OltLink:
                    return GetLinkStatistics(target, dir);

                case TaggedLabel.Types.OnuPort:
                case TaggedLabel.Types.OltPort:
                    return GetPortStatistics(target, dir);

                default:
                    return null;
            }
        }

        #endregion

        #region GetLinksForVlan

        /// <summary>
        /// Gets the MAC addresses of links that have the given VLAN tag configured in their upstream
        /// action tables.
        /// </summary>
        /// <param name="vlanTag">the VLAN tag to search for in configured links</param>
        /// <returns>returns the links</returns>
        public List<MacAddress> GetLinksForVlan(UInt16 vlanTag)
        {
            TkOltLinksForVlan req = new TkOltLinksForVlan();
            // The 16-bit tag is wrapped in TkVlanTag as the network VLAN to search for.
            req.networkVlan = new TkVlanTag(vlanTag);

            if (Comm.SendGet(req) != MessageResult.OK)
                return null;

            // Each returned link becomes a MacAddress built from its LongMac; a reply with no
            // links gives an empty list.
            return req.links.ConvertAll(e => new MacAddress(e.LongMac));
        }

        #endregion

        #region Delete All Channel Bandwidths

        /// <summary>
        /// Sends a channel-bandwidth set that names only the network VID 0xFFFF; no other request
        /// field is filled in here, so the outcome rests on how the OLT handles that VID.
        /// </summary>
        public bool DeleteAllIgmpChannelBandwidths()
        {
            TkOltChannelBandwidths req = new TkOltChannelBandwidths();
            req.networkVid = new TkVlanTag(0xFFFF);
            return Comm.SendSet(req) == MessageResult.OK;
        }

        #endregion

        #region Low Level API

        /// <summary>
        /// Writes a raw 32-bit value to a raw register address; neither is checked before sending.
        /// </summary>
        public bool SetRegister(UInt32 regAddr, UInt32 regVal)
        {
            TkOltReg req = new TkOltReg();
            req.reg = regAddr;
            req.val = regVal;
            return Comm.SendSet(req) == MessageResult.OK;
        }

        /// <summary>
        /// The same TkOltReg message serves set and get; for a get only reg is filled and val is
        /// read back from the reply. On failure regVal is 0, which can also be a real register
        /// value, so the return value must be checked.
        /// </summary>
        public bool GetRegister(UInt32 regAddr, out UInt32 regVal)
        {
            TkOltReg req = new TkOltReg();
            req.reg = regAddr;
            if (Comm.SendGet(req) == MessageResult.OK)
            {
                regVal = req.val;
                return true;
            }
            else
            {
                regVal = 0;
                return false;
            }
        }

        /// <summary>
        /// The port label is built from the OLT's own MAC, so portNum always names a port on this
        /// OLT.
        /// </summary>
        public bool SetMdioRegister(UInt16 portNum, UInt16 regAddr, UInt16 regValue)
        {
            TkOltMdioReg req = new TkOltMdioReg();
            req.port = new TkOltPortLabel(Olt.Mac, portNum);
            req.reg = regAddr;
            req.val = regValue;
            return Comm.SendSet(req) == MessageResult.OK;
        }

        /// <summary>
        /// On failure regValue is set to 0, with the same caveat as GetRegister.
        /// </summary>
        public bool GetMdioRegister(UInt16 portNum, UInt16 regAddr, out UInt16 regValue)
        {
            TkOltMdioReg req = new TkOltMdioReg();
            req.port = new TkOltPortLabel(Olt.Mac, portNum);
            req.reg = regAddr;
            if (Comm.SendGet(req) == MessageResult.OK)
            {
                regValue = req.val;
                return true;
            }
            else
            {
                regValue = 0;
                return false;
            }
        }

        /// <summary>
        /// input picks the pin direction, true sending Input and false Output, and regValue is the
        /// level sent with it.
        /// </summary>
        public bool SetGpioRegister(byte gpioPort, bool input, bool regValue)
        {
            TkOltGpioLegacy req = new TkOltGpioLegacy();
            req.pinIdx = gpioPort;
            req.dir = (input ? TkOltLegacyGpioDir.Input : TkOltLegacyGpioDir.Output);
            req.val = regValue;
            return Comm.SendSet(req) == MessageResult.OK;
        }

        public bool GetGpioRegister(byte gpioPort, out bool input, out bool regValue)
        {
            TkOltGpioLegacy req = new TkOltGpioLegacy();
            req.pinIdx = gpioPort;
            if (Comm.SendGet(req) == MessageResult.OK)
            {
                // The direction comes back as an enum and is reduced to a bool, so any value other
                // than Input reads as output; on failure both outs are false.
                input = (req.dir == TkOltLegacyGpioDir.Input);
                regValue = req.val;
                return true;
            }
            else
            {
                input = false;
                regValue = false;
                return false;
            }
        }

        #endregion // Low Level API

        #region Vendor OAM

        /// <summary>
        /// Sends a vendor OAM PDU to a link.
        /// </summary>
        /// <returns>
        /// Returns true on success, false otherwise.  pduData is changed only on success.
        /// </returns>
        public bool SendVendorOamPdu(MacAddress link, List<byte> pduData)
        {
            // The caller's bytes are copied into the request's toSend list, which the reply
            // reuses.
            TkOltTransmitVendorOamPdu req = new TkOltTransmitVendorOamPdu();
            req.link = new TkLogLink(link);

            req.toSend.AddRange(pduData);

            // Sent as a get so the OLT's answer comes back in toSend.
            if (Comm.SendGet(req) == MessageResult.OK)
            {
                // Clear then AddRange replaces the contents of the caller's list in place, so its
                // length after the call can differ from what was sent.
                pduData.Clear();
                pduData.AddRange(req.toSend);
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion // Vendor OAM

        #region Invicta Heartbeat
       
        /// <summary>
        /// Exchanges heartbeat counters with the OLT: both values go out in a set message with a
        /// timeout of 500000, a tenth of the 5000000 RestoreDefaults uses.
        /// </summary>
        public bool SendHeartbeat(ref uint hostHeartbeats, ref uint oltHearbeats)
        {
            TkOltHeartbeat req = new TkOltHeartbeat();
            req.HostHeartbeat = hostHeartbeats;
            req.OltHeartbeat = oltHearbeats;

            MessageResult rslt = Comm.SendMessage( AutoPacker.MessageTypes.SetMessage, req, 500000);
            switch (rslt)
            {
                case MessageResult.OK:
                case MessageResult.NotSupported:
                    // In both of these cases we've exchanged heartbeats
                    hostHeartbeats = req.HostHeartbeat;
                    oltHearbeats = req.OltHeartbeat;
                    return true;

                // Any other result leaves both ref arguments as they were passed in and returns
                // false.
                default:
                    return false;
            }
        }

        #endregion


        /// <summary>
        /// Not included in OLT batch apply since resets would undo the apply.
        /// </summary>
        public override bool IncludeInBatchApply
        {
            get { return false; }
        }

        /// <summary>
        /// Not included in OLT batch revert since resets would undo the revert.
        /// </summary>
        public override bool IncludeInBatchRevert
        {
            get { return false; }
        }
    }
}
