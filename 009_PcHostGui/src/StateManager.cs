/*
 * Tracks one OLT, its ONUs and their links on a background thread. It turns driver messages and
 * periodic polls into template state changes, alarm tables and logs, and announces each change
 * through events. The worker thread started by Start wakes every 500 ms. It first drains the
 * autonomous messages queued by the messaging thread's handler, then runs one main-loop pass: a
 * heartbeat while Active, a full info and provisioning read when Ready, a periodic alarm audit,
 * and at most one queued SLA, key-timer or alarm-fetch request. Alarms from both paths go through
 * HandleAlarm, which fills the logs and set/clear tables the query methods read. Public link edits
 * take syncLock and the same list locks the thread uses.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using PcHostGui.Templates.Link_Templates;
using OltCommunicationLib;
using VelvaLin;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Localization;
using Utilities;
using VelvaLin.Classification;
using PcHostGui.Templates.Common_Templates;
using TaggedLabel = PcHostGui.Templates.TaggedLabel;
using StatisticsIds = PcHostGui.Templates.StatisticsIds;
using AlarmCodes = PcHostGui.Templates.AlarmCodes;

namespace PcHostGui
{
    public partial class StateManager
    {
        /// <summary>
        /// The one OLT this manager follows; every ONU and link template it builds hangs beneath
        /// it, and IsMacInUse checks candidate MACs against it and its children.
        /// </summary>
        private OltTemplate _olt;
        /// <summary>
        /// A non-null _thr means Start has run; Start and Stop both key off it rather than off
        /// _running.
        /// </summary>
        private Thread _thr;
        /// <summary>
        /// Read by the worker loop once per pass and by HandleAutonomousMessage; clearing it ends
        /// the loop after the current pass and drops any messages still being drained.
        /// </summary>
        private bool _running;
        /// <summary>
        /// Time of the last alarm audit. The constructor sets it one day back, so with auditing on
        /// and a period under a day the first pass audits at once (60000 ms: a day ago plus a
        /// minute is still before now).
        /// </summary>
        private DateTime _lastAlarmUpdate;

        /// <summary>
        /// Passed by ref to SendHeartbeat on every beat; the host count rises by one after each
        /// successful beat, while the OLT count is whatever the call writes back.
        /// </summary>
        private uint _hostHeartbeats = 0;
        private uint _oltHeartbeats = 0;

        /// <summary>
        /// Caches keyed by MAC so a unit or link that vanishes and returns reuses the same template
        /// object; this class never removes entries from either cache.
        /// </summary>
        private Dictionary<MacAddress, OnuTemplate> _cachedOnuTemplates = new Dictionary<MacAddress, OnuTemplate>();
        private Dictionary<MacAddress, LinkTemplate> _cachedLinkTemplates = new Dictionary<MacAddress, LinkTemplate>();

        /// <summary>
        /// Serializes the public link edits (add, delete provisioning, block, unblock) with the
        /// link move done in StateManager_LinkAlarmSet.
        /// </summary>
        private object syncLock = new object();

        /// <summary>
        /// Per-label table of the latest reported state of each alarm code. A cleared code stays as
        /// false rather than being removed; only ClearAlarmsForDiscovery drops whole labels.
        /// </summary>
        private Dictionary<TaggedLabel, Dictionary<AlarmCodes, bool>> _alarmStates;
        /// <summary>
        /// Statistic alarm tables, one per direction, shaped like _alarmStates but keyed by
        /// statistic id; HandleAlarm picks the table from the report's direction.
        /// </summary>
        private Dictionary<TaggedLabel, Dictionary<StatisticsIds, bool>> _upStatAlarms;
        private Dictionary<TaggedLabel, Dictionary<StatisticsIds, bool>> _dnStatAlarms;

        /// <summary>
        /// One log per device, created on first use by GetAlarmLog or HandleAlarm; _allLog gets
        /// every entry, including those whose device cannot be found.
        /// </summary>
        private Dictionary<FirstClassDeviceTemplate, AlarmLog> _alarmLogs;
        private AlarmLog _allLog;

        /// <summary>
        /// Work queues filled from several places and drained only by DoMainLoop, one item per
        /// pass; every enqueue here first checks Contains, so an item waits in a queue at most
        /// once.
        /// </summary>
        private Queue<LinkTemplate> _enableSlasFor;
        private Queue<LinkTemplate> _setLinkTimerFor;
        private Queue<TaggedLabel> _getAlarmsFor;
        /// <summary>
        /// Autonomous messages in the order they came, handled on this thread: a handler may wait
        /// for a reply, which the driver's thread that raised the message delivers.
        /// </summary>
        private Queue<TkAutonomousMessage> _autonomousMessages = new Queue<TkAutonomousMessage>();

        /// <summary>
        /// Logs fed one entry per matching autonomous message by the Handle* methods below and
        /// exposed read-only through the properties.
        /// </summary>
        private IgmpFrameCopyLog _igmpFrmCpyLog;
        private HostCopiedFrameLog _hostFrmCpyLog;
        private GpioChangeLog _gpioChangeLog;
        private UnallowedLinkRegistrationLog _unallowedLinkRegLog;

        public OltTemplate Olt
        {
            get { return _olt; }
        }

        public event OltStateChangedHandler OltStateChanged;
        public event OnuStateChangedHandler OnuStateChanged;
        public event LinkStateChangedHandler LinkStateChanged;

        public event OltAlarmHandler OltAlarmSet;
        public event OltAlarmHandler OltAlarmClear;
        public event OnuAlarmHandler OnuAlarmSet;
        public event OnuAlarmHandler OnuAlarmClear;
        public event LinkAlarmHandler LinkAlarmSet;
        public event LinkAlarmHandler LinkAlarmClear;

        public event OltStatisticAlarmHandler OltStatisticAlarmSet;
        public event OltStatisticAlarmHandler OltStatisticAlarmClear;
        public event OnuStatisticAlarmHandler OnuStatisticAlarmSet;
        public event OnuStatisticAlarmHandler OnuStatisticAlarmClear;
        public event LinkStatisticAlarmHandler LinkStatisticAlarmSet;
        public event LinkStatisticAlarmHandler LinkStatisticAlarmClear;

        public event EventHandler<OltProductIDEventArgs> NewOltProductIdEncountered;
        public event EventHandler<OnuProductIDEventArgs> NewOnuProductIdEncountered;

        public event EventHandler<SkippableErrorEventArgs> ErrorEncountered;

        public AlarmLog MainLog
        {
            get { return _allLog; }
        }

        public IgmpFrameCopyLog IgmpFrameCopyLog
        {   get { return _igmpFrmCpyLog; }
        }

        public HostCopiedFrameLog HostCopiedFrameLog
        {   get { return _hostFrmCpyLog; }
        }

        public GpioChangeLog GpioChangeLog
        { get { return _gpioChangeLog; }
        }

        public UnallowedLinkRegistrationLog UnallowedLinkRegistrationLog
        {   get { return _unallowedLinkRegLog; }
        }

        /// <summary>
        /// Builds empty tables, queues and logs and leaves the thread unstarted; no device traffic
        /// happens until Start.
        /// </summary>
        public StateManager(OltTemplate pOlt)
        {
            _alarmStates = new Dictionary<TaggedLabel, Dictionary<AlarmCodes, bool>>();
            _upStatAlarms = new Dictionary<TaggedLabel, Dictionary<StatisticsIds, bool>>();
            _dnStatAlarms = new Dictionary<TaggedLabel, Dictionary<StatisticsIds, bool>>();

            _alarmLogs = new Dictionary<FirstClassDeviceTemplate, AlarmLog>();
            _allLog = new AlarmLog();

            _igmpFrmCpyLog = new IgmpFrameCopyLog();
            _hostFrmCpyLog = new HostCopiedFrameLog();
            _gpioChangeLog = new GpioChangeLog();
            _unallowedLinkRegLog = new UnallowedLinkRegistrationLog();

            _enableSlasFor = new Queue<LinkTemplate>();
            _setLinkTimerFor = new Queue<LinkTemplate>();
            _getAlarmsFor = new Queue<TaggedLabel>();

            _olt = pOlt;
            _thr = null;
            _running = false;
            _lastAlarmUpdate = DateTime.Now.AddDays(-1);
            // Own handler subscribed before any outside subscriber, so it runs first when a link
            // alarm is raised and can move the link to the unassociated list before other handlers
            // see the alarm.
            LinkAlarmSet += new LinkAlarmHandler(StateManager_LinkAlarmSet);
            BridgeDeviceEvents();
        }

        /// <summary>
        /// A second call while running does nothing. The thread is a background thread, so it does
        /// not keep the process alive on exit.
        /// </summary>
        public void Start()
        {
            if (_thr == null)
            {
                _running = true;
                _thr = new Thread(ThreadMain);
                _thr.Name = "State Manager";
                _thr.IsBackground = true;
                _thr.Start();
            }
        }

        /// <summary>
        /// Waits at most 5 s for the loop to notice the cleared flag; a pass that runs longer than
        /// that keeps going, and _thr is cleared whether or not the thread has ended.
        /// </summary>
        public void Stop()
        {
            if (_thr != null)
            {
                _running = false;
                _thr.Join(5000);
                _thr = null;
            }
        }

        /// <summary>
        /// Answers false both for a code never reported and for one last reported as cleared, and
        /// for an unknown label.
        /// </summary>
        public bool GetAlarmState(TaggedLabel pDevice, AlarmCodes pCode)
        {
            if (_alarmStates.ContainsKey(pDevice))
            {
                Dictionary<AlarmCodes, bool> table = _alarmStates[pDevice];
                if (table.ContainsKey(pCode))
                {
                    return table[pCode];
                }
            }
            return false;
        }
        /// <summary>
        /// Any direction other than Upstream reads the downstream table.
        /// </summary>
        public bool GetStatisticAlarmState(TaggedLabel pDevice, StatisticsIds pStatistic, Directions pDir)
        {
            Dictionary<TaggedLabel, Dictionary<StatisticsIds, bool>> statAlarms = pDir == Directions.Upstream ? _upStatAlarms : _dnStatAlarms;
            if (statAlarms.ContainsKey(pDevice))
            {
                Dictionary<StatisticsIds, bool> devStatAlarms = statAlarms[pDevice];
                if (devStatAlarms.ContainsKey(pStatistic))
                {
                    return devStatAlarms[pStatistic];
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the set codes under the inner table's lock, so the caller gets a list that later
        /// reports do not change.
        /// </summary>
        public List<AlarmCodes> GetActiveAlarms(TaggedLabel pDevice)
        {
            List<AlarmCodes> lst = new List<AlarmCodes>();
            if (_alarmStates.ContainsKey(pDevice))
            {
                Dictionary<AlarmCodes, bool> table = _alarmStates[pDevice];
                lock (table)
                {
                    foreach (AlarmCodes code in table.Keys)
                    {
                        if (table[code])
                        {
                            lst.Add(code);
                        }
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Resolves every label in the table to its device and keeps those that map to pDevice, so
        /// one device can contribute several labels (an ONU and its UNI labels, say). pAssocLabels
        /// is cleared and filled in step with the result, one label per code: two active codes on
        /// an ONU label and one on its UNI label give three codes and three labels, where the label
        /// at each index is the one the code at that index came from.
        /// </summary>
        public List<AlarmCodes> GetActiveAlarms(FirstClassDeviceTemplate pDevice, List<TaggedLabel> pAssocLabels)
        {
            pAssocLabels.Clear();

            List<AlarmCodes> result = new List<AlarmCodes>();
            lock (_alarmStates)
            {
                foreach (TaggedLabel label in _alarmStates.Keys)
                {
                    if (GetTemplateForEntity(label) == pDevice)
                    {
                        foreach (AlarmCodes code in GetActiveAlarms(label))
                        {
                            result.Add(code);
                            pAssocLabels.Add(label);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Empty list for a label never seen in the upstream table.
        /// </summary>
        public List<StatisticsIds> GetActiveUpStatisticAlarms(TaggedLabel pDevice)
        {
            if (_upStatAlarms.ContainsKey(pDevice))
            {
                return GetActiveStatisticAlarms(_upStatAlarms[pDevice]);
            }
            return new List<StatisticsIds>();
        }
        /// <summary>
        /// Upstream form of the device-wide query: same pairing of result and pAssocLabels by index
        /// as the alarm-code version.
        /// </summary>
        public List<StatisticsIds> GetActiveUpStatisticAlarms(FirstClassDeviceTemplate pDevice, List<TaggedLabel> pAssocLabels)
        {
            pAssocLabels.Clear();

            List<StatisticsIds> result = new List<StatisticsIds>();
            lock (_upStatAlarms)
            {
                foreach (TaggedLabel label in _upStatAlarms.Keys)
                {
                    if (GetTemplateForEntity(label) == pDevice)
                    {
                        foreach (StatisticsIds code in GetActiveUpStatisticAlarms(label))
                        {
                            result.Add(code);
                            pAssocLabels.Add(label);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Empty list for a label never seen in the downstream table.
        /// </summary>
        public List<StatisticsIds> GetActiveDnStatisticAlarms(TaggedLabel pDevice)
        {
            if (_dnStatAlarms.ContainsKey(pDevice))
            {
                return GetActiveStatisticAlarms(_dnStatAlarms[pDevice]);
            }
            return new List<StatisticsIds>();
        }
        /// <summary>
        /// Downstream counterpart of the upstream device-wide query, same rules.
        /// </summary>
        public List<StatisticsIds> GetActiveDnStatisticAlarms(FirstClassDeviceTemplate pDevice, List<TaggedLabel> pAssocLabels)
        {
            pAssocLabels.Clear();

            List<StatisticsIds> result = new List<StatisticsIds>();
            lock (_dnStatAlarms)
            {
                foreach (TaggedLabel label in _dnStatAlarms.Keys)
                {
                    if (GetTemplateForEntity(label) == pDevice)
                    {
                        foreach (StatisticsIds code in GetActiveDnStatisticAlarms(label))
                        {
                            result.Add(code);
                            pAssocLabels.Add(label);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects the ids whose latest state is set, locking the inner table while reading it.
        /// </summary>
        private static List<StatisticsIds> GetActiveStatisticAlarms(Dictionary<StatisticsIds, bool> pTable)
        {
            List<StatisticsIds> lst = new List<StatisticsIds>();
            lock (pTable)
            {
                foreach (StatisticsIds id in pTable.Keys)
                {
                    if (pTable[id])
                    {
                        lst.Add(id);
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// True as soon as any of the three tables holds a set entry for a label resolving to
        /// pDevice; the checks stop at the first hit.
        /// </summary>
        public bool HasOutstandingAlarm(FirstClassDeviceTemplate pDevice)
        {
            return HasOutstandingAlarm(pDevice, _alarmStates) ||
                   HasOutstandingAlarm(pDevice, _upStatAlarms) ||
                   HasOutstandingAlarm(pDevice, _dnStatAlarms);
        }

        /// <summary>
        /// Generic over the key type so one scan serves alarm codes and statistic ids; the outer
        /// table stays locked for the whole scan, including each GetTemplateForEntity lookup.
        /// </summary>
        private bool HasOutstandingAlarm<T>(FirstClassDeviceTemplate device, Dictionary<TaggedLabel, Dictionary<T, bool>> hash)
        {
            lock (hash)
            {
                foreach (TaggedLabel key in hash.Keys)
                {
                    if (GetTemplateForEntity(key) == device)
                    {
                        foreach (bool state in hash[key].Values)
                        {
                            if (state)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Creates an empty log on first request, so a caller always gets a log object even for a
        /// device with no alarms yet.
        /// </summary>
        public AlarmLog GetAlarmLog(FirstClassDeviceTemplate pDevice)
        {
            if (!_alarmLogs.ContainsKey(pDevice))
            {
                _alarmLogs[pDevice] = new AlarmLog();
            }
            return _alarmLogs[pDevice];
        }

        /// <summary>
        /// Returns false without change when the MAC is the OLT's or belongs to any known link or
        /// ONU. Otherwise the cached or new template is placed under the OLT, marked Active and
        /// added to the unassociated list.
        /// </summary>
        public bool AddPreprovisionedLink(MacAddress linkMac)
        {
            if (this.IsMacInUse(linkMac))
            {
                return false;
            }

            lock (syncLock)
            {
                // A cached template that last sat under an ONU is reparented to the OLT here.
                LinkTemplate template = GetLinkTemplate(_olt, linkMac);
                template.State = LinkTemplate.States.Active;

                lock (_olt.UnassociatedLinks)
                {
                    _olt.UnassociatedLinks.Add(template);
                }
                OnLinkStateChanged(template);
            }

            return true;
        }

        /// <summary>
        /// Checks the OLT's own MAC first, then every link the OLT reports, then every ONU.
        /// </summary>
        public bool IsMacInUse(MacAddress mac)
        {
            
            if (mac.Equals(_olt.Mac))
                return true;

            if (_olt.GetAllLinks().Find(delegate(LinkTemplate t) { return mac.Equals(t.Mac); }) != null)
                return true;

            if (_olt.GetAllOnus().Find(delegate(OnuTemplate t) { return mac.Equals(t.Mac); }) != null)
                return true;

            return false;

        }

        /// <summary>
        /// A link without a MAC is ignored. Local state changes only after the device confirms the
        /// clear; a false result leaves the template where it was.
        /// </summary>
        public void DeleteLinkProvisioning(LinkTemplate pLink)
        {
            if (pLink.Mac == null)
            {
                return;
            }

            lock (syncLock)
            {
                if (pLink.Olt.Functions.ClearLinkProvisioning(pLink.Mac))
                {
                    if (pLink.Unassociated)
                    {
                        lock (pLink.Olt.UnassociatedLinks)
                        {
                            pLink.Olt.UnassociatedLinks.Remove(pLink);
                        }
                    }
                    else
                    {
                        lock (pLink.Onu.Links)
                        {
                            pLink.Onu.Links.Remove(pLink);
                        }
                        // Removing an ONU's last link drops the ONU back to Discovered; the same
                        // rule recurs wherever a link leaves an ONU.
                        if (pLink.Onu.Links.Count == 0)
                        {
                            pLink.Onu.State = OnuTemplate.States.Discovered;
                        }
                    }
                    // The template stays in the link cache, so the same object returns if the MAC
                    // is provisioned again.
                    pLink.State = LinkTemplate.States.Undiscovered;
                    OnLinkStateChanged(pLink);
                }
            }
        }

        /// <summary>
        /// Unlike DeleteLinkProvisioning, the local move and the Blocked state come first and the
        /// device call comes last; its outcome does not change what was done locally.
        /// </summary>
        public void BlockLink(LinkTemplate pLink)
        {
            if (pLink.Mac == null)
            {
                return;
            }

            lock (syncLock)
            {
                // An associated link moves from its ONU to the OLT's unassociated list, so
                // FindLink and GetTemplateForEntity still reach it while blocked.
                if (!pLink.Unassociated)
                {
                    lock (pLink.Onu.Links)
                    {
                        pLink.Onu.Links.Remove(pLink);
                    }
                    if (pLink.Onu.Links.Count == 0)
                    {
                        pLink.Onu.State = OnuTemplate.States.Discovered;
                    }

                    lock (_olt.UnassociatedLinks)
                    {
                        pLink.SetParent(_olt);
                        _olt.UnassociatedLinks.Add(pLink);
                    }
                }
                pLink.State = LinkTemplate.States.Blocked;
                OnLinkStateChanged(pLink);

                pLink.Olt.Functions.BlockLink(pLink.Mac);
            }
        }

        /// <summary>
        /// Only a confirmed unblock changes state: an unassociated link becomes Active, while one
        /// under an ONU is left Inactive rather than Active.
        /// </summary>
        public void UnblockLink(LinkTemplate pLink)
        {
            if (pLink.Mac == null)
            {
                return;
            }

            lock (syncLock)
            {
                if (pLink.Olt.Functions.UnblockLink(pLink.Mac))
                {
                    if (pLink.Unassociated)
                    {
                        pLink.State = LinkTemplate.States.Active;
                    }
                    else
                    {
                        pLink.State = LinkTemplate.States.Inactive;
                    }
                    OnLinkStateChanged(pLink);
                }
            }
        }

        /// <summary>
        /// Marks the unit Discovered and announces it; its links' states are not touched here.
        /// </summary>
        public void ResetOnu(OnuTemplate pOnu)
        {
            pOnu.Functions.Reset();
            pOnu.State = OnuTemplate.States.Discovered;
            OnOnuStateChanged(pOnu);
        }

        /// <summary>
        /// After the reset the OLT is NotReady, every ONU Discovered and every link under an ONU
        /// Inactive; unassociated links keep their state. The main loop does nothing for NotReady,
        /// and HandleOltReady moves the OLT to Ready when that message arrives.
        /// </summary>
        public void ResetOlt()
        {
            _olt.Functions.Reset();
            _olt.State = OltTemplate.States.NotReady;
            OnOltStateChanged(_olt);

            lock (_olt.Onus)
            {
                foreach (OnuTemplate onu in _olt.Onus)
                {
                    onu.State = OnuTemplate.States.Discovered;
                    OnOnuStateChanged(onu);

                    lock (onu.Links)
                    {
                        foreach (LinkTemplate link in onu.Links)
                        {
                            link.State = LinkTemplate.States.Inactive;
                            OnLinkStateChanged(link);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only acts on a unit of this OLT. The template stays in the ONU cache, so rediscovering
        /// the MAC returns the same object.
        /// </summary>
        public void ClearOnu(OnuTemplate pOnu)
        {
            if (pOnu.Olt == _olt)
            {
                lock (_olt.Onus)
                {
                    _olt.Onus.Remove(pOnu);
                }
                pOnu.State = OnuTemplate.States.Undiscovered;
                OnOnuStateChanged(pOnu);
            }
        }

        /// <summary>
        /// Returns the cached ONU for a MAC, creating it under parent on first use; the parent of a
        /// cached ONU is not changed here.
        /// </summary>
        private OnuTemplate GetOnuTemplate(OltTemplate parent, MacAddress mac)
        {
            if (!_cachedOnuTemplates.ContainsKey(mac))
            {
                _cachedOnuTemplates[mac] = new OnuTemplate(parent);
                _cachedOnuTemplates[mac].SetMac(mac);
            }
            return _cachedOnuTemplates[mac];
        }

        /// <summary>
        /// Returns the cached link for a MAC and reparents it when the parent differs: a link first
        /// kept under the OLT and later found under an ONU comes back as the same object, now under
        /// the ONU.
        /// </summary>
        private LinkTemplate GetLinkTemplate(FirstClassDeviceTemplate parent, MacAddress mac)
        {
            if (!_cachedLinkTemplates.ContainsKey(mac))
            {
                _cachedLinkTemplates[mac] = new LinkTemplate(parent);
                _cachedLinkTemplates[mac].SetMac(mac);
            }
            else if (_cachedLinkTemplates[mac].Parent != parent)
            {
                _cachedLinkTemplates[mac].SetParent(parent);
            }
            return _cachedLinkTemplates[mac];
        }

        private void ThreadMain()
        {
            // Subscribed on the worker thread itself, so messages queue only while the loop runs;
            // the removal after the loop works because delegates built from the same target and
            // method compare equal.
            _olt.Comm.AutonomousMessageSeen += new OltMessaging.TkAutoMessageHandler(Comm_OnAutonomousMessageSeen);

            while (_running)
            {
                // The 500 ms sleep sets the pace for every queue: with one queued request served
                // per pass, ten waiting alarm fetches take at least about five seconds.
                Thread.Sleep(500);
                DoAutonomousMessages();
                DoMainLoop();
            }

            _olt.Comm.AutonomousMessageSeen -= new OltMessaging.TkAutoMessageHandler(Comm_OnAutonomousMessageSeen);
        }

        /// <summary>
        /// One pass of the state machine: the OLT state picks the branch, then the alarm audit and
        /// one queued request run unless a heartbeat failure returned early.
        /// </summary>
        private void DoMainLoop()
        {
            if (_olt.State == OltTemplate.States.Active)
            {
                // Heartbeats are skipped while responses are blocked on the OLT's link, so a
                // blocked link is not taken as a dead OLT.
                if (Settings.Current.SendHeartbeat && !_olt.Comm.ResponsesBlocked)
                {
                    bool commFailure = false;

                    // A beat goes out only when nothing has been received for over 500 ms, so
                    // ordinary reply traffic counts as a sign of life.
                    if ((DateTime.Now - _olt.Comm.LastReceiveTime).TotalMilliseconds > 500)
                    {
                        // Example: starting from zero, three successful beats leave the host count
                        // at 3.
                        if (_olt.Functions.SendHeartbeat(ref _hostHeartbeats, ref _oltHeartbeats))
                        {
                            _hostHeartbeats++;
                        }
                        else
                        {
                            commFailure = true;
                        }
                    }
                    
                    // A failed beat drops the OLT to NotReady, every ONU to Discovered and every
                    // link under an ONU to Inactive, then returns, skipping the audit and the
                    // queues for this pass.
                    if (commFailure)
                    {
                        _olt.State = OltTemplate.States.NotReady;
                        OnOltStateChanged(_olt);

                        lock (_olt.Onus)
                        {
                            foreach (OnuTemplate onu in _olt.Onus)
                            {
                                onu.State = OnuTemplate.States.Discovered;
                                OnOnuStateChanged(onu);

                                lock (onu.Links)
                                {
                                    foreach (LinkTemplate link in onu.Links)
                                    {
                                        link.State = LinkTemplate.States.Inactive;
                                        OnLinkStateChanged(link);
                                    }
                                }
                            }
                        }
                        return;
                    }
                }
            }
            else if (_olt.State == OltTemplate.States.Ready)
            {
                // A failed info read leaves the OLT Ready, so the whole Ready branch is retried on
                // the next pass; on success DoUpdateOltInfo has already made the OLT Active.
                if (!DoUpdateOltInfo())
                {
                    return;
                }

                TaggedLabel oltLabel = new TaggedLabel(TaggedLabel.Types.Olt);
                // The lock covers only the check and enqueue; an equal label already waiting is
                // not queued again.
                lock (_getAlarmsFor)
                if (!_getAlarmsFor.Contains(oltLabel))
                {
                    _getAlarmsFor.Enqueue(oltLabel);
                }

                // Provisioning is re-read before DoGetLinkInfo, which builds ONU and link
                // templates from the lists just loaded.
                DoUpdateOltLinksProv();

                DoGetLinkInfo();
            }

            // Example: with a period of 60000 ms, about once a minute the OLT label and one label
            // per known ONU are queued for an alarm fetch; link labels are not queued by the
            // audit.
            if (Settings.Current.AuditAlarms)
            {
                int ms = Settings.Current.AuditAlarmsPeriod;
                if (_lastAlarmUpdate.AddMilliseconds(ms) < DateTime.Now)
                {
                    TaggedLabel oltLabel = new TaggedLabel(TaggedLabel.Types.Olt);
                    lock (_getAlarmsFor)
                    if (!_getAlarmsFor.Contains(oltLabel))
                    {
                        _getAlarmsFor.Enqueue(oltLabel);
                    }

                    lock (_olt.Onus)
                    {
                        foreach (OnuTemplate onu in _olt.Onus)
                        {
                            TaggedLabel onuLabel = new TaggedLabel(TaggedLabel.Types.Onu, onu.Mac);
                            lock (_getAlarmsFor)
                            if (!_getAlarmsFor.Contains(onuLabel))
                            {
                                _getAlarmsFor.Enqueue(onuLabel);
                            }
                        }
                    }
                    _lastAlarmUpdate = DateTime.Now;
                }
            }

            // Queues are served in fixed priority, SLA enables first, then key timers, then alarm
            // fetches, and at most one item per pass. The count is read outside the lock; only
            // this thread dequeues, so a nonzero count is still nonzero at the dequeue.
            if (_enableSlasFor.Count > 0)
            {
                LinkTemplate link;
                lock (_enableSlasFor)
                {
                    link = _enableSlasFor.Dequeue();
                }
                // A link that left Active while waiting in the queue is dropped without action.
                if (link.State == LinkTemplate.States.Active)
                {
                    link.Functions.EnableSla(Directions.Upstream);
                    link.Functions.EnableSla(Directions.Downstream);
                }
            }
            else if (_setLinkTimerFor.Count > 0)
            {
                LinkTemplate link;
                lock (_setLinkTimerFor)
                {
                    link = _setLinkTimerFor.Dequeue();
                }
                if (link.State == LinkTemplate.States.Active)
                {
                    // The setting is cast to 16 bits without a range check: 70000 becomes 4464.
                    link.Functions.SetKeyExchangeTimer((ushort) Settings.Current.KeyExchangeTimer);
                }

            }
            else if (_getAlarmsFor.Count > 0)
            {
                TaggedLabel label;
                lock (_getAlarmsFor)
                {
                    label = _getAlarmsFor.Dequeue();
                }
                // The fetched alarms go through HandleAlarm as polled, not autonomous, entries.
                GetAlarmsFromDevice(label);
            }

        }


        /// <summary>
        /// Returns false only when the info read fails, so product-id events and port templates are
        /// created from fresh data only. Enabled, NVS and TELBEZO settings are read just once per
        /// session.
        /// </summary>
        private bool DoUpdateOltInfo()
        {
            // Info, product-id checks and port templates are refreshed only when the info is
            // marked dirty.
            if (_olt.Info.Dirty)
            {
                if (!_olt.Info.Revert())
                {
                    return false;
                }
                OnAnyOltProductIdEncountered(_olt.GetOperationMode(), _olt.GetProductID());
                _olt.CreatePortTemplates();
            }

            // These reads run once per session; their results are not checked, so a failed read
            // does not stop the OLT going Active.
            if (!_olt.Enabled.HasRevertedAtLeastOnce)
            {
                _olt.Enabled.Revert();
            }

            if (!_olt.NvsEnabled.HasRevertedAtLeastOnce)
            {
                _olt.NvsEnabled.Revert();
            }

            if (_olt.TelbezoConfig.ValidOn(_olt) && !_olt.TelbezoConfig.HasRevertedAtLeastOnce)
            {
                _olt.TelbezoConfig.Revert();
            }

            // Announced before the optional enable below, so subscribers see Active first.
            _olt.State = OltTemplate.States.Active;
            OnOltStateChanged(_olt);

            if (Settings.Current.EnableOltAfterBoot)
            {
                // VLAN stuffing is set before the enable is applied.
                if (Settings.Current.EnableVlanStuffingOnOltEnable)
                {
                    _olt.Functions.SetVlanStuffing(true);
                }
                _olt.Enabled.Enabled = true;            
                _olt.Enabled.Apply();
            }

            return true;
        }

        /// <summary>
        /// Reloads the provisioned, discovered and blocked MAC lists that DoGetLinkInfo reads.
        /// </summary>
        private void DoUpdateOltLinksProv()
        {
            _olt.LinksProv.Revert();
        }

        /// <summary>
        /// Works in two phases. First, each provisioned MAC that is also discovered has its info
        /// read and is grouped by the base MAC the info reports; one that is not discovered is
        /// parked on the unassociated list with empty info. Second, each group gets an ONU and its
        /// links are attached, blocked or sent to authentication. Discovered MACs that are not
        /// provisioned are not looked at.
        /// </summary>
        private void DoGetLinkInfo()
        {
            List<MacAddress> provList = _olt.LinksProv.ProvisionedLinks;
            List<MacAddress> discList = _olt.LinksProv.DiscoveredLinks;
            List<MacAddress> blockList = _olt.LinksProv.BlockedLinks;

            Dictionary<MacAddress, PcHostGui.Templates.Common_Templates.LinkInfoStructure> retrievedMacHash = new Dictionary<MacAddress, PcHostGui.Templates.Common_Templates.LinkInfoStructure>();

            Dictionary<MacAddress, List<MacAddress>> perOnuDict = new Dictionary<MacAddress, List<MacAddress>>();


            foreach (MacAddress macToVerify in provList)
            {
                if (discList.Contains(macToVerify))
                {
                    LinkInfoStructure lis = new LinkInfoStructure();

                    int i;
                    // Up to three reads, 500 ms apart after each failure; i reaches 3 only when
                    // all three fail, costing about 1.5 s of sleep on this thread for that MAC.
                    for (i = 0; i < 3; i++)
                    {
                        if (lis.Revert(_olt.Comm, macToVerify))
                        {
                            break;
                        }
                        Thread.Sleep(500);
                    }

                    // A MAC whose reads all failed is left out of both maps, so its template is
                    // not touched this pass.
                    if (i == 3)
                    {
                        OnErrorEncountered(Loc.Str("strLnkOnuInfoErrMsg", macToVerify));
                    }
                    else
                    {
                        OnAnyOnuProductIdEncountered(lis.GetOperationMode(), lis.ProductCode);

                        retrievedMacHash[macToVerify] = lis;
                        if (!perOnuDict.ContainsKey(lis.BaseMac))
                        {
                            perOnuDict[lis.BaseMac] = new List<MacAddress>();
                        }
                        perOnuDict[lis.BaseMac].Add(macToVerify);
                    }
                }
                else
                {
                    // A provisioned but undiscovered link is moved or added to the unassociated
                    // list. Its state is changed only if it is blocked, yet the change event is
                    // raised either way.
                    LinkTemplate link = _olt.FindLink(macToVerify);

                    if (link == null)
                    {
                        link = GetLinkTemplate(_olt, macToVerify);

                        lock (_olt.UnassociatedLinks)
                        {
                            _olt.UnassociatedLinks.Add(link);
                        }
                    }
                    else if (!link.Unassociated)
                    {
                        lock (link.Onu.Links)
                        {
                            link.Onu.Links.Remove(link);
                        }
                        if (link.Onu.Links.Count == 0)
                        {
                            link.Onu.State = OnuTemplate.States.Discovered;
                        }

                        lock (_olt.UnassociatedLinks)
                        {
                            link.SetParent(_olt);
                            _olt.UnassociatedLinks.Add(link);
                        }
                    }

                    // Empty info replaces whatever was read when the link was last discovered.
                    link.Info.ApplyInfo(new LinkInfoStructure());

                    if (blockList.Contains(macToVerify))
                    {
                        link.State = LinkTemplate.States.Blocked;
                    }

                    OnLinkStateChanged(link);
                }
            }

            foreach (MacAddress baseMac in perOnuDict.Keys)
            {
                OnuTemplate onu = null;

                lock (_olt.Onus)
                {
                    // Searches the live ONU list first; only a MAC not in it is taken from the
                    // cache and added.
                    foreach (OnuTemplate existingOnu in _olt.Onus)
                    {
                        if (existingOnu.Mac == baseMac)
                        {
                            onu = existingOnu;
                            break;
                        }
                    }
                }

                if (onu == null)
                {
                    onu = GetOnuTemplate(_olt, baseMac);

                    lock (_olt.Onus)
                    {
                        _olt.Onus.Add(onu);
                    }
                }

                LinkInfoStructure pickedInfoStruct;
                // Prefers the info of the link whose MAC equals the base MAC; otherwise the first
                // link grouped under it, in provisioned-list order. Example: for base ...10 with
                // links ...11 and ...12, ...11's info is used.
                if (retrievedMacHash.ContainsKey(baseMac) && retrievedMacHash[baseMac] != null)
                {
                    pickedInfoStruct = retrievedMacHash[baseMac];
                }
                else
                {
                    pickedInfoStruct = retrievedMacHash[perOnuDict[baseMac][0]];
                }

                onu.Info.ApplyInfo(pickedInfoStruct);
                onu.CreatePortTemplates();
                // The ONU is marked Partial here before its links are authenticated.
                onu.State = OnuTemplate.States.Partial;
                OnOnuStateChanged(onu);

                TaggedLabel onuAlarmLabel = new TaggedLabel(TaggedLabel.Types.Onu, baseMac);

                lock (_getAlarmsFor)
                if (!_getAlarmsFor.Contains(onuAlarmLabel))
                {
                    _getAlarmsFor.Enqueue(onuAlarmLabel);
                }

                // Each link is found under the ONU or created there, gets its own info, then
                // becomes Blocked or starts authentication, which sets its state and raises its
                // event.
                foreach (MacAddress macToUse in perOnuDict[baseMac])
                {
                    LinkTemplate link = null;

                    lock (onu.Links)
                    {
                        foreach (LinkTemplate existingLink in onu.Links)
                        {
                            if (existingLink.Mac == macToUse)
                            {
                                link = existingLink;
                                break;
                            }
                        }
                    }

                    if (link == null)
                    {
                        link = GetLinkTemplate(onu, macToUse);

                        lock (onu.Links)
                        {
                            onu.Links.Add(link);
                        }
                    }

                    link.Info.ApplyInfo(retrievedMacHash[macToUse]);

                    if (blockList.Contains(macToUse))
                    {
                        link.State = LinkTemplate.States.Blocked;
                        OnLinkStateChanged(link);
                    }
                    else
                    {
                        StartLinkAuthentication(link);
                    }
                }
            }
        }
        
        /// <summary>
        /// Maps a label to its device by type and MAC: OLT-type labels need the OLT's MAC, ONU-type
        /// labels search the ONU list, link-type labels search each ONU's links and then the
        /// unassociated list. Any other type or an unknown MAC gives null, and HandleAlarm then
        /// records the entry in the main log only.
        /// </summary>
        private FirstClassDeviceTemplate GetTemplateForEntity(TaggedLabel pLabel)
        {
            switch (pLabel.Type)
            {
                case TaggedLabel.Types.Olt:
                case TaggedLabel.Types.OltFec:
                case TaggedLabel.Types.OltNni:
                    if (_olt.Mac == pLabel.Mac)
                    {
                        return _olt;
                    }
                    return null;

                case TaggedLabel.Types.Onu:
                case TaggedLabel.Types.OnuFec:
                case TaggedLabel.Types.OnuUni:
                    lock (_olt.Onus)
                    {
                        foreach (OnuTemplate onu in _olt.Onus)
                        {
                            if (onu.Mac == pLabel.Mac)
                            {
                                return onu;
                            }
                        }
                    }
                    return null;

                case TaggedLabel.Types.Link:
                case TaggedLabel.Types.LinkPoint:
                    lock (_olt.Onus)
                    {
                        foreach (OnuTemplate onu in _olt.Onus)
                        {
                            lock (onu.Links)
                            {
                                foreach (LinkTemplate link in onu.Links)
                                {
                                    if (link.Mac == pLabel.Mac)
                                    {
                                        return link;
                                    }
                                }
                            }
                        }
                    }
                    lock (_olt.UnassociatedLinks)
                    {
                        foreach (LinkTemplate link in _olt.UnassociatedLinks)
                        {
                            if (link.Mac == pLabel.Mac)
                            {
                                return link;
                            }
                        }
                    }
                    return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Queues a key-exchange timer when that setting is on, whatever happens with
        /// authentication, then either starts the EAP exchange or makes the link Active at once.
        /// </summary>
        private void StartLinkAuthentication(LinkTemplate pLink)
        {
            if (Settings.Current.SetKeyExchangeTimerOnDiscovery)
            {
                lock (_setLinkTimerFor)
                if (!_setLinkTimerFor.Contains(pLink))
                {
                    _setLinkTimerFor.Enqueue(pLink);
                }
            }

            if (Settings.Current.AuthenticateLinks)
            {
                // A link already waiting for its answer keeps its challenge: a second request
                // would replace the digest that the answer is checked against.
                if (pLink.State == LinkTemplate.States.Authenticating)
                {
                    return;
                }
                pLink.State = LinkTemplate.States.Authenticating;
                OnLinkStateChanged(pLink);
                Eap.SendRequest(pLink);
            }
            else
            {
                // Without authentication the link is Active immediately and SLAs are queued here;
                // with it, HandleEapFrame does this after a good answer.
                pLink.State = LinkTemplate.States.Active;
                OnLinkStateChanged(pLink);
                if (Settings.Current.EnableSlasOnDiscovery)
                {
                    lock (_enableSlasFor)
                    if (!_enableSlasFor.Contains(pLink))
                    {
                        _enableSlasFor.Enqueue(pLink);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the messaging thread, not the state thread: the message waits for the state thread.
        /// </summary>
        private void Comm_OnAutonomousMessageSeen(TkAutonomousMessage msg)
        {
            // Locked because this queue is filled on the messaging thread and emptied on the state
            // thread.
            lock (_autonomousMessages)
            {
                _autonomousMessages.Enqueue(msg);
            }
        }

        /// <summary>
        /// Drains everything queued each pass, taking the lock per dequeue only, so handlers run
        /// without it and the messaging thread can keep adding messages meanwhile.
        /// </summary>
        private void DoAutonomousMessages()
        {
            while (true)
            {
                TkAutonomousMessage msg;
                lock (_autonomousMessages)
                {
                    if (_autonomousMessages.Count == 0)
                        return;
                    msg = _autonomousMessages.Dequeue();
                }
                // A handler that fails loses its message only, as on the driver's thread.
                try
                {
                    HandleAutonomousMessage(msg);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e.Message + "\n" + e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Runs on the state thread. Message types not listed here are ignored.
        /// </summary>
        private void HandleAutonomousMessage(TkAutonomousMessage msg)
        {
            // Messages still being drained after Stop clears the flag are dropped without
            // handling.
            if (_running)
            {
                if (msg is VelvaLin.Alarms.TkAutoAlarmReport)
                {
                    HandleAlarmMessage((VelvaLin.Alarms.TkAutoAlarmReport)msg, true);
                }
                else if (msg is VelvaLin.OnuManagement.TkAutoLinkDiscovery)
                {
                    HandleLinkDiscovery((VelvaLin.OnuManagement.TkAutoLinkDiscovery)msg);
                }
                else if (msg is VelvaLin.Security.TkAutoEapFrame)
                {
                    HandleEapFrame((VelvaLin.Security.TkAutoEapFrame)msg);
                }
                else if (msg is VelvaLin.OltManagement.TkAutoOltReady)
                {
                    HandleOltReady((VelvaLin.OltManagement.TkAutoOltReady)msg);
                }
                else if (msg is VelvaLin.Igmp.TkAutoIgmpCapture)
                {
                    HandleIgmpFrameCopy((VelvaLin.Igmp.TkAutoIgmpCapture)msg);
                }
                else if (msg is VelvaLin.Classification.TkAutoCapturedFrame)
                {
                    HandleHostFrameNotify((VelvaLin.Classification.TkAutoCapturedFrame)msg);
                }
                else if (msg is VelvaLin.OltLowLevel.TkAutoGpioChangeAlert)
                {
                    HandleGpioChangeAlert((VelvaLin.OltLowLevel.TkAutoGpioChangeAlert)msg);
                }
                else if (msg is VelvaLin.Telbezo.TkAutoTelbezoUnallowedRegAttempt)
                {
                    HandleUnallowedLinkReg((VelvaLin.Telbezo.TkAutoTelbezoUnallowedRegAttempt)msg);
                }
            }
        }

        /// <summary>
        /// Every entry goes to the main log. Only an entity that resolves to a device also gets a
        /// per-device log entry, a table update and an event. Statistic reports update the upstream
        /// or downstream table by direction; every other code updates _alarmStates. Events are
        /// raised after the table update and outside its lock, so a handler reading the state sees
        /// the new value.
        /// </summary>
        private void HandleAlarm(AlarmInfo alarmInfo, bool wasAutonomous)
        {
            TaggedLabel entity = alarmInfo.Entity;
            AlarmCodes alarm = alarmInfo.Alarm;
            StatisticsIds stat = alarmInfo.StatId;
            Directions dir = alarmInfo.StatDirection;
            bool state = alarmInfo.State;

            AlarmLog.Entry entry = new AlarmLog.Entry(alarmInfo, wasAutonomous);

            // The main log is written before the device lookup, so it also keeps reports for
            // entities no longer known.
            _allLog.Add(entry);

            FirstClassDeviceTemplate templ = GetTemplateForEntity(entity);
            if (templ != null)
            {
                lock (_alarmLogs)
                {
                    if (!_alarmLogs.ContainsKey(templ))
                    {
                        _alarmLogs[templ] = new AlarmLog();
                    }
                    _alarmLogs[templ].Add(entry);
                }
                if (alarm != AlarmCodes.Statistics)
                {
                    lock (_alarmStates)
                    {
                        if (!_alarmStates.ContainsKey(entity))
                        {
                            _alarmStates[entity] = new Dictionary<AlarmCodes, bool>();
                        }
                        _alarmStates[entity][alarm] = state;
                    }
                    if (templ is OltTemplate)
                    {
                        if (state)
                        {
                            OnOltAlarmSet((OltTemplate)templ, entity, alarm);
                        }
                        else
                        {
                            OnOltAlarmClear((OltTemplate)templ, entity, alarm);
                        }
                    }
                    if (templ is OnuTemplate)
                    {
                        if (state)
                        {
                            OnOnuAlarmSet((OnuTemplate)templ, entity, alarm);
                        }
                        else
                        {
                            OnOnuAlarmClear((OnuTemplate)templ, entity, alarm);
                        }
                    }
                    if (templ is LinkTemplate)
                    {
                        if (state)
                        {
                            OnLinkAlarmSet((LinkTemplate)templ, entity, alarm);
                        }
                        else
                        {
                            OnLinkAlarmClear((LinkTemplate)templ, entity, alarm);
                        }
                    }
                }
                else
                {
                    if (dir == Directions.Upstream)
                    {
                        lock (_upStatAlarms)
                        {
                            if (!_upStatAlarms.ContainsKey(entity))
                            {
                                _upStatAlarms[entity] = new Dictionary<StatisticsIds, bool>();
                            }
                            _upStatAlarms[entity][stat] = state;
                        }
                    }
                    else
                    {
                        lock (_dnStatAlarms)
                        {
                            if (!_dnStatAlarms.ContainsKey(entity))
                            {
                                _dnStatAlarms[entity] = new Dictionary<StatisticsIds, bool>();
                            }
                            _dnStatAlarms[entity][stat] = state;
                        }
                    }
                    if (templ is OltTemplate)
                    {
                        if (state)
                        {
                            OnOltStatisticAlarmSet((OltTemplate)templ, entity, stat, dir);
                        }
                        else
                        {
                            OnOltStatisticAlarmClear((OltTemplate)templ, entity, stat, dir);
                        }
                    }
                    if (templ is OnuTemplate)
                    {
                        if (state)
                        {
                            OnOnuStatisticAlarmSet((OnuTemplate)templ, entity, stat, dir);
                        }
                        else
                        {
                            OnOnuStatisticAlarmClear((OnuTemplate)templ, entity, stat, dir);
                        }
                    }
                    if (templ is LinkTemplate)
                    {
                        if (state)
                        {
                            OnLinkStatisticAlarmSet((LinkTemplate)templ, entity, stat, dir);
                        }
                        else
                        {
                            OnLinkStatisticAlarmClear((LinkTemplate)templ, entity, stat, dir);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unpacks the driver report. A payload of neither known type keeps the defaults (statistic
        /// 0, upstream, count 0, state false), so it is recorded as a clear.
        /// </summary>
        private void HandleAlarmMessage(VelvaLin.Alarms.TkAutoAlarmReport msg, bool wasAutonomous)
        {
            TaggedLabel entity = new TaggedLabel(msg.entity);
            AlarmCodes alarm = (AlarmCodes)msg.alarm.alarmId;
            StatisticsIds stat = 0;
            Directions dir = Directions.Upstream;
            bool state = false;
            byte count = 0;

            if (msg.alarm is VelvaLin.Alarms.TkAlarmInfoStat)
            {
                stat = (StatisticsIds)((VelvaLin.Alarms.TkAlarmInfoStat)msg.alarm).statId;
                dir = (Directions)((VelvaLin.Alarms.TkAlarmInfoStat)msg.alarm).dir;
                state = ((VelvaLin.Alarms.TkAlarmInfoStat)msg.alarm).alarmState;
                count = ((VelvaLin.Alarms.TkAlarmInfoStat)msg.alarm).alarmCount;
            }
            else if (msg.alarm is VelvaLin.Alarms.TkAlarmInfoNonStat)
            {
                state = ((VelvaLin.Alarms.TkAlarmInfoNonStat)msg.alarm).alarmState;
                count = ((VelvaLin.Alarms.TkAlarmInfoNonStat)msg.alarm).alarmCount;
            }

            AlarmInfo alarmInfo = new AlarmInfo(alarm, entity, state, stat, dir, count);
            HandleAlarm(alarmInfo, wasAutonomous);
        }

        /// <summary>
        /// Removes every label with this MAC from all three tables, so a rediscovered link starts
        /// with no active alarms. No clear events are raised and the logs keep their entries.
        /// </summary>
        private void ClearAlarmsForDiscovery(Utilities.MacAddress pMac)
        {
            ClearAlarmsForDiscovery<AlarmCodes>(pMac, _alarmStates);
            ClearAlarmsForDiscovery<StatisticsIds>(pMac, _upStatAlarms);
            ClearAlarmsForDiscovery<StatisticsIds>(pMac, _dnStatAlarms);
        }

        private static void ClearAlarmsForDiscovery<T>(Utilities.MacAddress mac, Dictionary<TaggedLabel, Dictionary<T, bool>> hash)
        {
            lock (hash)
            {
                // Iterates over a copy of the keys, since removing from a dictionary while
                // enumerating its keys throws.
                foreach (TaggedLabel key in new List<TaggedLabel>(hash.Keys))
                {
                    if (key.Mac == mac)
                    {
                        lock (hash)
                        {
                            hash.Remove(key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the MAC's alarms, detaches any existing template from wherever it was, applies
        /// the new info, then attaches it under the ONU named by the base MAC, creating that ONU if
        /// needed, and starts authentication.
        /// </summary>
        private void HandleLinkDiscovery(VelvaLin.OnuManagement.TkAutoLinkDiscovery msg)
        {
            PcHostGui.Templates.Common_Templates.LinkInfoStructure lis = new LinkInfoStructure();
            lis.Revert(msg.info);

            OnAnyOnuProductIdEncountered(lis.GetOperationMode(), lis.ProductCode);

            MacAddress linkMac = new MacAddress(msg.linkMac.LongMac);

            ClearAlarmsForDiscovery(linkMac);

            // see if an link template exists for this link.
            
            LinkTemplate linkTempl = _olt.FindLink(linkMac);
            // SetParent below makes the link Discovering; one already waiting for its EAP answer
            // keeps waiting (see StartLinkAuthentication).
            bool waitingForEap = (linkTempl != null && linkTempl.State == LinkTemplate.States.Authenticating);
            
            // remove that template if it does.
            
            if (linkTempl != null)
            {
                if (linkTempl.Unassociated)
                {
                    lock (_olt.UnassociatedLinks)
                    {
                        _olt.UnassociatedLinks.Remove(linkTempl);
                    }
                }
                else
                {
                    lock (linkTempl.Onu.Links)
                    {
                        linkTempl.Onu.Links.Remove(linkTempl);
                    }
                    if (linkTempl.Onu.Links.Count == 0)
                    {
                        linkTempl.Onu.State = OnuTemplate.States.Discovered;
                    }
                }
            }
            else
            {
                linkTempl = GetLinkTemplate(_olt, linkMac);
            }
            
            linkTempl.Info.ApplyInfo(lis);

            linkTempl.SetMac(linkMac);

            OnuTemplate onu = _olt.FindOnu(lis.BaseMac);

            // Known ONU: the link joins it under the ONU's link-list lock, so a concurrent lookup
            // sees either the old list or the list with the link.
            if (onu != null)
            {
                lock (onu.Links)
                {
                    linkTempl.SetParent(onu);
                    onu.Links.Add(linkTempl);
                }
                if (waitingForEap)
                {
                    linkTempl.State = LinkTemplate.States.Authenticating;
                }
                StartLinkAuthentication(linkTempl);
                // Partial only when every link of the ONU is Active; with authentication on, the
                // link just attached is Authenticating, so the move waits for HandleEapFrame.
                if (OnuAllDiscovered(onu))
                {
                    onu.State = OnuTemplate.States.Partial;
                    OnOnuStateChanged(onu);
                }
            }
            else
            {
                OnuTemplate onuTempl;
                // The new ONU is built entirely under the ONU-list lock, so readers that take that
                // lock see it only once its info, port templates and first link are in place; its
                // alarms are queued for a fetch.
                lock (_olt.Onus)
                {
                    onuTempl = GetOnuTemplate(_olt, lis.BaseMac);
                    _olt.Onus.Add(onuTempl);
                    
                    onuTempl.Info.ApplyInfo(lis);
                    TaggedLabel onuAlarmLabel = new TaggedLabel(TaggedLabel.Types.Onu, onuTempl.Mac);

                    lock (_getAlarmsFor)
                    if (!_getAlarmsFor.Contains(onuAlarmLabel))
                    {
                        _getAlarmsFor.Enqueue(onuAlarmLabel);
                    }

                    onuTempl.CreatePortTemplates();
                    
                    linkTempl.SetParent(onuTempl);
                    
                    onuTempl.Links.Add(linkTempl);
                }
                if (waitingForEap)
                {
                    linkTempl.State = LinkTemplate.States.Authenticating;
                }
                StartLinkAuthentication(linkTempl);
                if (OnuAllDiscovered(onuTempl))
                {
                    onuTempl.State = OnuTemplate.States.Partial;
                    OnOnuStateChanged(onuTempl);
                }
            }
            // Raised after attachment, even when StartLinkAuthentication already raised an event
            // for the same link.
            OnLinkStateChanged(linkTempl);
        }

        /// <summary>
        /// A frame for a MAC with no template is ignored; Eap.Authenticate decides between Active
        /// and AuthFailed for the rest.
        /// </summary>
        private void HandleEapFrame(VelvaLin.Security.TkAutoEapFrame msg)
        {
            LinkTemplate link = _olt.FindLink(new MacAddress(msg.link.LongMac));

            if (link != null)
            {
                if (Eap.Authenticate(link, msg.frame.ToArray()))
                {
                    link.State = LinkTemplate.States.Active;
                    OnLinkStateChanged(link);
                    if (Settings.Current.EnableSlasOnDiscovery)
                    {
                        lock (_enableSlasFor)
                        if (!_enableSlasFor.Contains(link))
                        {
                            _enableSlasFor.Enqueue(link);
                        }
                    }
                    // As in HandleLinkDiscovery, the unit moves to Partial once every link is Active.
                    if (!link.Unassociated && OnuAllDiscovered(link.Onu))
                    {
                        link.Onu.State = OnuTemplate.States.Partial;
                        OnOnuStateChanged(link.Onu);
                    }
                }
                else
                {
                    link.State = LinkTemplate.States.AuthFailed;
                    OnLinkStateChanged(link);
                }
            }
        }

        /// <summary>
        /// Setting Ready makes the next main-loop pass re-read OLT info, provisioning and link
        /// info, rebuilding ONU and link states from the device.
        /// </summary>
        private void HandleOltReady(VelvaLin.OltManagement.TkAutoOltReady msg)
        {
            // If the OLT is reset, lets go through all the entities and reset 
            // their states (because they now must reenter their link
            // discovery

            _olt.State = OltTemplate.States.Ready;
            // Unassociated links are not reset; only links under an ONU go Inactive.
            OnOltStateChanged(_olt);

            lock (_olt.Onus)
            {
                foreach (OnuTemplate onu in _olt.Onus)
                {
                    onu.State = OnuTemplate.States.Discovered;
                    OnOnuStateChanged(onu);

                    lock (onu.Links)
                    {
                        foreach (LinkTemplate link in onu.Links)
                        {
                            link.State = LinkTemplate.States.Inactive;
                            OnLinkStateChanged(link);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each boolean is one bit of the message flags, tested on its own; any mix of bits can be
        /// set at once.
        /// </summary>
        private void HandleIgmpFrameCopy(VelvaLin.Igmp.TkAutoIgmpCapture msg)
        {
            IgmpFrameCopyLog.Entry entry = new IgmpFrameCopyLog.Entry();

            entry.Entity = new TaggedLabel(msg.source);
            entry.Group = new MulticastLabel(msg.label);
            entry.IgmpFrame = msg.frame.ToArray();
            entry.OltCurrentlyForwarding = ((msg.flags & VelvaLin.Igmp.copyFrameFlags.currForwardingByDevice) != 0);
            entry.OnuCurrentlyForwarding = ((msg.flags & VelvaLin.Igmp.copyFrameFlags.currForwardingToDevice) != 0);
            entry.GeneratedDueToRemoval = ((msg.flags & VelvaLin.Igmp.copyFrameFlags.generatedDueToRemoval) != 0);
            entry.ProxyOriginated = ((msg.flags & VelvaLin.Igmp.copyFrameFlags.origProxyReport) != 0);
            entry.BadChecksum = ((msg.flags & VelvaLin.Igmp.copyFrameFlags.badChecksum) != 0);

            this.IgmpFrameCopyLog.Add(entry);
        }

        /// <summary>
        /// One log entry per captured frame, labelled with its source entity.
        /// </summary>
        private void HandleHostFrameNotify(VelvaLin.Classification.TkAutoCapturedFrame msg)
        {
            this.HostCopiedFrameLog.Add(new HostCopiedFrameLog.Entry(new TaggedLabel(msg.source), msg.frame.ToArray()));
        }

        /// <summary>
        /// The port number is cast to int for the log entry.
        /// </summary>
        private void HandleGpioChangeAlert(VelvaLin.OltLowLevel.TkAutoGpioChangeAlert msg)
        {
            this.GpioChangeLog.Add(new GpioChangeLog.Entry((int)msg.port, msg.state));
        }

        /// <summary>
        /// One log entry per MAC listed in the message.
        /// </summary>
        private void HandleUnallowedLinkReg(VelvaLin.Telbezo.TkAutoTelbezoUnallowedRegAttempt msg)
        {
            foreach (TkMacAddr address in msg.linkMacs)
            {
                this.UnallowedLinkRegistrationLog.Add(new UnallowedLinkRegistrationLog.Entry(new MacAddress(address.LongMac)));
            }
        }

        private UInt16 DefaultProductIdTranslator(UInt16 unfiltered)
        {
            return unfiltered;
        }

        /// <summary>
        /// A null list adds nothing; otherwise every alarm of every returned entity goes through
        /// HandleAlarm flagged as polled.
        /// </summary>
        private void GetAlarmsFromDevice(TaggedLabel pLabel)
        {
            List<EntityAlarms> lst = _olt.Functions.GetAlarmsForEntity(pLabel);
            if (lst != null)
            {
                foreach (EntityAlarms entAlarms in lst)
                {
                    foreach (AlarmInfo info in entAlarms.Alarms)
                    {
                        HandleAlarm(info, false);
                    }
                }
            }
        }

        /// <summary>
        /// An ONU with no links counts as fully discovered, since no link fails the check.
        /// </summary>
        private static bool OnuAllDiscovered(OnuTemplate pTemplate)
        {
            lock (pTemplate.Links)
            {
                foreach (LinkTemplate link in pTemplate.Links)
                {
                    if (link.State != LinkTemplate.States.Active)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// On LinkPointActivated for an Active link under an ONU, the link moves to the OLT's
        /// unassociated list and keeps its Active state; an ONU left with no links drops back to
        /// Discovered. It runs on whichever thread raised the alarm event, normally the state
        /// thread via HandleAlarm.
        /// </summary>
        private void StateManager_LinkAlarmSet(LinkTemplate pLink, TaggedLabel pEntity, AlarmCodes pAlarm)
        {
            if (pAlarm == AlarmCodes.LinkPointActivated)
            {
                lock (syncLock)
                {
                    if (!pLink.Unassociated)
                    {
                        if (pLink.State == LinkTemplate.States.Active)
                        {
                            OltTemplate olt = pLink.Olt;
                            OnuTemplate onu = pLink.Onu;

                            lock (onu.Links)
                            {
                                onu.Links.Remove(pLink);
                            }
                            if (onu.Links.Count == 0)
                            {
                                onu.State = OnuTemplate.States.Discovered;
                            }

                            lock (olt.UnassociatedLinks)
                            {
                                pLink.SetParent(olt);
                                olt.UnassociatedLinks.Add(pLink);
                            }
                            OnLinkStateChanged(pLink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each raiser checks for subscribers and calls them synchronously on the current thread:
        /// the state thread for loop and message work, the caller's thread for public methods such
        /// as BlockLink.
        /// </summary>
        private void OnOltStateChanged(OltTemplate pTemplate)
        {
            if (OltStateChanged != null)
            {
                OltStateChanged(pTemplate);
            }
        }
        private void OnOnuStateChanged(OnuTemplate pTemplate)
        {
            if (OnuStateChanged != null)
            {
                OnuStateChanged(pTemplate);
            }
        }
        private void OnLinkStateChanged(LinkTemplate pTemplate)
        {
            if (LinkStateChanged != null)
            {
                LinkStateChanged(pTemplate);
            }
        }
        private void OnOltAlarmSet(OltTemplate pTemplate, TaggedLabel pLabel, AlarmCodes pCode)
        {
            if (OltAlarmSet != null)
            {
                OltAlarmSet(pTemplate, pLabel, pCode);
            }
        }
        private void OnOltAlarmClear(OltTemplate pTemplate, TaggedLabel pLabel, AlarmCodes pCode)
        {
            if (OltAlarmClear != null)
            {
                OltAlarmClear(pTemplate, pLabel, pCode);
            }
        }
        private void OnOnuAlarmSet(OnuTemplate pTemplate, TaggedLabel pLabel, AlarmCodes pCode)
        {
            if (OnuAlarmSet != null)
            {
                OnuAlarmSet(pTemplate, pLabel, pCode);
            }
        }
        private void OnOnuAlarmClear(OnuTemplate pTemplate, TaggedLabel pLabel, AlarmCodes pCode)
        {
            if (OnuAlarmClear != null)
            {
                OnuAlarmClear(pTemplate, pLabel, pCode);
            }
        }
        private void OnLinkAlarmSet(LinkTemplate pTemplate, TaggedLabel pLabel, AlarmCodes pCode)
        {
            if (LinkAlarmSet != null)
            {
                LinkAlarmSet(pTemplate, pLabel, pCode);
            }
        }
        private void OnLinkAlarmClear(LinkTemplate pTemplate, TaggedLabel pLabel, AlarmCodes pCode)
        {
            if (LinkAlarmClear != null)
            {
                LinkAlarmClear(pTemplate, pLabel, pCode);
            }
        }
        private void OnOltStatisticAlarmSet(OltTemplate pTemplate, TaggedLabel pLabel, StatisticsIds pStatId, Directions pDirection)
        {
            if (OltStatisticAlarmSet != null)
            {
                OltStatisticAlarmSet(pTemplate, pLabel, pStatId, pDirection);
            }
        }
        private void OnOltStatisticAlarmClear(OltTemplate pTemplate, TaggedLabel pLabel, StatisticsIds pStatId, Directions pDirection)
        {
            if (OltStatisticAlarmClear != null)
            {
                OltStatisticAlarmClear(pTemplate, pLabel, pStatId, pDirection);
            }
        }
        private void OnOnuStatisticAlarmSet(OnuTemplate pTemplate, TaggedLabel pLabel, StatisticsIds pStatId, Directions pDirection)
        {
            if (OnuStatisticAlarmSet != null)
            {
                OnuStatisticAlarmSet(pTemplate, pLabel, pStatId, pDirection);
            }
        }
        private void OnOnuStatisticAlarmClear(OnuTemplate pTemplate, TaggedLabel pLabel, StatisticsIds pStatId, Directions pDirection)
        {
            if (OnuStatisticAlarmClear != null)
            {
                OnuStatisticAlarmClear(pTemplate, pLabel, pStatId, pDirection);
            }
        }
        private void OnLinkStatisticAlarmSet(LinkTemplate pTemplate, TaggedLabel pLabel, StatisticsIds pStatId, Directions pDirection)
        {
            if (LinkStatisticAlarmSet != null)
            {
                LinkStatisticAlarmSet(pTemplate, pLabel, pStatId, pDirection);
            }
        }
        private void OnLinkStatisticAlarmClear(LinkTemplate pTemplate, TaggedLabel pLabel, StatisticsIds pStatId, Directions pDirection)
        {
            if (LinkStatisticAlarmClear != null)
            {
                LinkStatisticAlarmClear(pTemplate, pLabel, pStatId, pDirection);
            }
        }
        /// <summary>
        /// Raises the event only when the id needs a mapping that does not exist yet; the same id
        /// fires again on each sighting until a mapping is added.
        /// </summary>
        private void OnAnyOltProductIdEncountered(OperationModes opMode, UInt16 productId)
        {
            if (ProductIdMapping.Instance.MappingNeeded(productId) && !ProductIdMapping.Instance.MappingExists(productId))
            {
                OnNewOltProductIdEncountered(opMode, productId);
            }
        }
        private void OnNewOltProductIdEncountered(OperationModes opMode, UInt16 productId)
        {
            if (NewOltProductIdEncountered != null)
            {
                NewOltProductIdEncountered(this, new OltProductIDEventArgs(opMode, productId));
            }
        }
        /// <summary>
        /// Same rule as the OLT check, fired from both link discovery paths.
        /// </summary>
        private void OnAnyOnuProductIdEncountered(OperationModes opMode, UInt16 productId)
        {
            if (ProductIdMapping.Instance.MappingNeeded(productId) && !ProductIdMapping.Instance.MappingExists(productId))
            {
                OnNewOnuProductIdEncountered(opMode, productId);
            }
        }
        private void OnNewOnuProductIdEncountered(OperationModes opMode, UInt16 productId)
        {
            if (NewOnuProductIdEncountered != null)
            {
                NewOnuProductIdEncountered(this, new OnuProductIDEventArgs(opMode, productId));
            }
        }
        /// <summary>
        /// Wraps the message in skippable-error arguments; with no subscriber the error is dropped.
        /// </summary>
        private void OnErrorEncountered(string error)
        {
            if (ErrorEncountered != null)
            {
                ErrorEncountered(this, new SkippableErrorEventArgs(error));
            }
        }
    }


}
