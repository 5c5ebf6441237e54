/*
 * Models protection groups that pair an OLT session A with an optional session B, with per-PON
 * settings. Groups raise events on LoS alarms and on switches. ProtectionSwitchingGroup serializes
 * to and from XML elements, matching sessions by their ConnectionInfo text. The static
 * ProtectionSwitchingControl keeps the program's list of groups under a lock and enforces one
 * group per OLT. It loads and saves that list as protection_switching.xml and calls Attach on each
 * group it adds, so alarm events start flowing. PerformSwitch is the only operation that talks to
 * an OLT, through GPIO get/set; most of the other operations throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using VelvaLin.OltLowLevel;

namespace PcHostGui
{
	public enum ProtectionSwitchingType
	{
		TypeA,
		TypeB,
		TypeC,
		/// <summary>
		/// The Gpon names are aliases with the same values, so GponTypeB == TypeB and Enum.Parse
		/// maps either name to the same value.
		/// </summary>
		GponTypeA = TypeA,
		GponTypeB = TypeB,
		GponTypeC = TypeC,
	}

	[Flags]
	public enum HoldoverFlags : ushort
	{
		None = 0,
		ReRangeEnable = 1,
	}

	[Flags]
	public enum OltEponPortProtectionSwitchingFlags : ushort
	{
		EnableBaseProtectionStandbyLosDetect = 1,
		EnableBaseProtectionSwitchingOnStandbyLos = 2,
	}

	public enum StaticRegistrationProtectionOptions : ushort
	{
		None = 0,
	}

	public class ProtectionSwitchingEventArgs : EventArgs
	{
		public int PonIndex { get; private set; }
		public ProtectionSwitchingEventArgs(int ponIndex) { PonIndex = ponIndex; }
	}

	/// <summary>
	/// A protection group: the PONs of OLT A protected by OLT B (Type B/C) or by a second fibre switched by GPIO (Type
	/// A, no OLT B). Its setup is kept in protection_switching.xml. Operations for which this program's OLT message set
	/// has no message throw NotSupportedException.
	/// </summary>
	public class ProtectionSwitchingGroup
	{
		/// <summary>The setup of one PON of the group.</summary>
		public class Pon
		{
			/// <summary>
			/// A null GPIO means none is configured. ToXml then omits that attribute, and
			/// ToggleTranceiverSwitch refuses to run without OutGpioSwitch.
			/// </summary>
			public TkOltGpioPurpose? OutGpioSwitch;
			public TkOltGpioPurpose? OutGpioFail;
			public TkOltGpioPurpose? InputGpioTrigger;
			public int RttDelta;
			public ushort SyncGateDuration;
			public byte DiscoveryGateCount;
			public ushort DiscoveryInterval;
			public bool Enabled = true;
			public bool IsActiveOnSessionA = true;
		}

		/// <summary>
		/// Always holds at least two Pons, and grows on demand through the indexer.
		/// </summary>
		readonly List<Pon> pons = new List<Pon>();

		public ProtectionSwitchingType Type { get; private set; }
		public Session SessionA { get; private set; }
		public Session SessionB { get; private set; }
		public StaticRegistrationProtectionOptions StaticRegOptions { get; set; }
		public HoldoverFlags HoldoverFlags { get; set; }
		public TimeSpan HoldoverInterval { get; set; }
		public OltEponPortProtectionSwitchingFlags BaseFlags { get; set; }
		public TimeSpan EponLoSAlarmSoakTime { get; set; }
		public int CdsrPollingRateMs { get; set; }
		public bool IsCdsrEnabled { get; private set; }
		public bool IsSessionAStaticLinkRegistrationSet { get; private set; }
		public bool IsSessionBStaticLinkRegistrationSet { get; private set; }
		public bool IsProvisioningReflected { get; private set; }
		public bool IsReRangingEnabled { get { return (HoldoverFlags & HoldoverFlags.ReRangeEnable) != 0; } }
		/// <summary>
		/// Returns the group itself, so CDSR calls made through Cdsr act on this group.
		/// </summary>
		public ProtectionSwitchingGroup Cdsr { get { return this; } }

		public event EventHandler<ProtectionSwitchingEventArgs> SessionAAlarmSet;
		public event EventHandler<ProtectionSwitchingEventArgs> SessionBAlarmSet;
		public event EventHandler<ProtectionSwitchingEventArgs> Switched;

		public ProtectionSwitchingGroup(ProtectionSwitchingType type, Session sessionA, Session sessionB)
		{
			// SessionB may be null; Type A groups have no OLT B.
			if (sessionA == null || sessionA == sessionB)
				throw new ArgumentException("A group needs OLT A and, if any, a different OLT B.");
			Type = type;
			SessionA = sessionA;
			SessionB = sessionB;
			// Two PONs: the status lines read PON 0 and PON 1.
			pons.Add(new Pon());
			pons.Add(new Pon());
		}

		public Pon this[int ponIndex]
		{
			get
			{
				// Reading an index past the end appends default Pons. For example, g[3] on a
				// two-PON group creates PONs 2 and 3. A negative index still throws from List.
				while (pons.Count <= ponIndex)
					pons.Add(new Pon());
				return pons[ponIndex];
			}
		}

		/// <summary>Starts listening for LoS alarms on the group's OLTs (once their state managers run).</summary>
		internal void Attach()
		{
			if (SessionA.StateManager != null)
				SessionA.StateManager.OltAlarmSet += (olt, label, alarm) => OnLos(SessionAAlarmSet, label, alarm);
			if (SessionB != null && SessionB.StateManager != null)
				SessionB.StateManager.OltAlarmSet += (olt, label, alarm) => OnLos(SessionBAlarmSet, label, alarm);
		}

		void OnLos(EventHandler<ProtectionSwitchingEventArgs> evt, TaggedLabel label, AlarmCodes alarm)
		{
			// Only LoS alarms on OLT ports are reported, and the port number becomes the PON index
			// in the event.
			if (alarm == AlarmCodes.LossOfSignal && label.Type == TaggedLabel.Types.OltPort && evt != null)
				evt(this, new ProtectionSwitchingEventArgs(label.PortNumber));
		}

		/// <summary>Moves the PON to the other side: flips the transceiver switch GPIO and records which OLT is active.</summary>
		public void PerformSwitch(int ponIndex)
		{
			// The GPIO is toggled first; if it throws, IsActiveOnSessionA is left unchanged and no
			// event is raised.
			ToggleTranceiverSwitch(ponIndex);
			this[ponIndex].IsActiveOnSessionA = !this[ponIndex].IsActiveOnSessionA;
			if (Switched != null)
				Switched(this, new ProtectionSwitchingEventArgs(ponIndex));
			ProtectionSwitchingControl.OnAnyGroupSwitched(this);
		}

		/// <summary>Reads the PON's switch GPIO on OLT A and sets it to the other state.</summary>
		public void ToggleTranceiverSwitch(int ponIndex)
		{
			TkOltGpioPurpose? purpose = this[ponIndex].OutGpioSwitch;
			if (!purpose.HasValue)
				throw new InvalidOperationException("PON " + ponIndex + " has no switch GPIO.");
			var msg = new TkOltGpioState { purpose = purpose.Value };
			// Check throws on any result other than OK, so a failed read means the inverted state
			// is never sent.
			Check(SessionA.Olt.Comm.SendGet(msg));
			msg.state = !msg.state;
			Check(SessionA.Olt.Comm.SendSet(msg));
		}

		/// <summary>Gives OLT B the provisioning of OLT A (the whole template tree) and applies it.</summary>
		public void CopyANetworkShellToB()
		{
			if (SessionB == null)
				throw new InvalidOperationException("The group has no OLT B.");
			// The GetXml(true) tree from OLT A replaces OLT B's provisioning before Apply runs. An
			// Apply that returns false becomes an exception.
			SessionB.Olt.SetXml(SessionA.Olt.GetXml(true));
			if (!SessionB.Olt.Apply())
				throw new ApplicationException("OLT B did not accept all of OLT A's provisioning.");
		}

		public void StartReflectingProvisioning() { IsProvisioningReflected = true; }
		public void StopReflectingProvisioning() { IsProvisioningReflected = false; }

		public void PerformAllPreProvisioning()
		{
			// PerformPortPreProvisioning throws NotSupportedException, so the two steps after it
			// are not reached.
			PerformPortPreProvisioning();
			PerformLinkPreProvisioning();
			SendPreprovSwitchMessages();
		}

		public void Start() { StartCdsr(); }
		public void StartCdsr() { throw NoMessage("continuous dynamic state replication"); }
		public void StopCdsr() { throw NoMessage("continuous dynamic state replication"); }
		public void SetSessionAStaticLinkRegistration() { throw NoMessage("static link registration"); }
		public void ClearSessionAStaticLinkRegistration() { throw NoMessage("static link registration"); }
		public void SetSessionBStaticLinkRegistration() { throw NoMessage("static link registration"); }
		public void ClearSessionBStaticLinkRegistration() { throw NoMessage("static link registration"); }
		public void SetSessionAOnuHoldover() { throw NoMessage("ONU holdover"); }
		public void SendPreprovSwitchMessages() { throw NoMessage("protection switch"); }
		public void PerformPortPreProvisioning() { throw NoMessage("EPON port protection"); }
		public void PerformLinkPreProvisioning() { throw NoMessage("link pre-provisioning"); }

		/// <summary>
		/// Returns the exception rather than throwing it, so callers write "throw NoMessage(...)"
		/// and the compiler sees the throw.
		/// </summary>
		static Exception NoMessage(string what)
		{
			return new NotSupportedException("This program's OLT messages have no " + what + " message.");
		}

		static void Check(MessageResult result)
		{
			if (result != MessageResult.OK)
				throw new ApplicationException("The OLT answered: " + result);
		}

		internal XElement ToXml()
		{
			// XElement ignores null content, so the optional SessionB and GPIO attributes are
			// simply left out when unset. Flags are written as their names, for example
			// "ReRangeEnable".
			return new XElement("Group",
				new XAttribute("Type", Type),
				new XAttribute("SessionA", SessionA.ConnectionInfo.ToString()),
				SessionB != null ? new XAttribute("SessionB", SessionB.ConnectionInfo.ToString()) : null,
				new XAttribute("HoldoverFlags", HoldoverFlags),
				new XAttribute("HoldoverIntervalMs", HoldoverInterval.TotalMilliseconds),
				new XAttribute("BaseFlags", BaseFlags),
				new XAttribute("LosSoakMs", EponLoSAlarmSoakTime.TotalMilliseconds),
				new XAttribute("CdsrPollingRateMs", CdsrPollingRateMs),
				pons.Select(p => new XElement("Pon",
					p.OutGpioSwitch.HasValue ? new XAttribute("OutGpioSwitch", p.OutGpioSwitch) : null,
					p.OutGpioFail.HasValue ? new XAttribute("OutGpioFail", p.OutGpioFail) : null,
					p.InputGpioTrigger.HasValue ? new XAttribute("InputGpioTrigger", p.InputGpioTrigger) : null,
					new XAttribute("RttDelta", p.RttDelta),
					new XAttribute("SyncGateDuration", p.SyncGateDuration),
					new XAttribute("DiscoveryGateCount", p.DiscoveryGateCount),
					new XAttribute("DiscoveryInterval", p.DiscoveryInterval),
					new XAttribute("Enabled", p.Enabled),
					new XAttribute("ActiveOnA", p.IsActiveOnSessionA))));
		}

		/// <summary>The group of this element, or null when one of its OLTs is no longer among the sessions.</summary>
		internal static ProtectionSwitchingGroup FromXml(XElement e, IEnumerable<Session> sessions)
		{
			// A missing SessionA yields null. So does a SessionB attribute that names no current
			// session. A group whose XML has no SessionB attribute loads with a null OLT B.
			Func<string, Session> find = s => s == null ? null : sessions.FirstOrDefault(x => x.ConnectionInfo.ToString() == s);
			Session a = find((string)e.Attribute("SessionA"));
			Session b = find((string)e.Attribute("SessionB"));
			if (a == null || (b == null && e.Attribute("SessionB") != null))
				return null;
			// A missing Type throws at .Value, and a missing HoldoverIntervalMs, LosSoakMs or
			// CdsrPollingRateMs throws in its cast. HoldoverFlags defaults to None and BaseFlags
			// defaults to 0.
			var g = new ProtectionSwitchingGroup(Parse<ProtectionSwitchingType>(e, "Type").Value, a, b);
			g.HoldoverFlags = Parse<HoldoverFlags>(e, "HoldoverFlags") ?? HoldoverFlags.None;
			g.HoldoverInterval = TimeSpan.FromMilliseconds((double)e.Attribute("HoldoverIntervalMs"));
			g.BaseFlags = Parse<OltEponPortProtectionSwitchingFlags>(e, "BaseFlags") ?? 0;
			g.EponLoSAlarmSoakTime = TimeSpan.FromMilliseconds((double)e.Attribute("LosSoakMs"));
			g.CdsrPollingRateMs = (int)e.Attribute("CdsrPollingRateMs");
			int i = 0;
			foreach (XElement p in e.Elements("Pon"))
			{
				// Pon elements fill g[0], g[1] and so on in document order, growing the list past
				// two when the file has more.
				Pon pon = g[i++];
				pon.OutGpioSwitch = Parse<TkOltGpioPurpose>(p, "OutGpioSwitch");
				pon.OutGpioFail = Parse<TkOltGpioPurpose>(p, "OutGpioFail");
				pon.InputGpioTrigger = Parse<TkOltGpioPurpose>(p, "InputGpioTrigger");
				pon.RttDelta = (int)p.Attribute("RttDelta");
				// These narrowing casts are unchecked. For example, a SyncGateDuration of 70000
				// becomes 70000−65536 = 4464, and a DiscoveryGateCount of 300 becomes 44.
				pon.SyncGateDuration = (ushort)(int)p.Attribute("SyncGateDuration");
				pon.DiscoveryGateCount = (byte)(int)p.Attribute("DiscoveryGateCount");
				pon.DiscoveryInterval = (ushort)(int)p.Attribute("DiscoveryInterval");
				pon.Enabled = (bool)p.Attribute("Enabled");
				pon.IsActiveOnSessionA = (bool)p.Attribute("ActiveOnA");
			}
			return g;
		}

		static T? Parse<T>(XElement e, string name) where T : struct
		{
			XAttribute a = e.Attribute(name);
			// Enum.Parse also reads comma lists, so two BaseFlags written as
			// "EnableBaseProtectionStandbyLosDetect, EnableBaseProtectionSwitchingOnStandbyLos"
			// come back as the value 3.
			return a == null ? (T?)null : (T)Enum.Parse(typeof(T), a.Value);
		}
	}

	/// <summary>The protection groups of the program; FormMain loads them at start and saves them at exit.</summary>
	public static class ProtectionSwitchingControl
	{
		/// <summary>
		/// A relative path, so it resolves against the process's current directory.
		/// </summary>
		public static string FileName = "protection_switching.xml";
		/// <summary>
		/// Also serves as the lock object for every access to the list.
		/// </summary>
		static readonly List<ProtectionSwitchingGroup> groups = new List<ProtectionSwitchingGroup>();

		public static event EventHandler GroupsChanged;
		public static event EventHandler AnyGroupSwitched;

		public static List<ProtectionSwitchingGroup> GetGroups()
		{
			// Returns a copy, so callers can iterate while groups are added or removed.
			lock (groups)
				return new List<ProtectionSwitchingGroup>(groups);
		}

		public static ProtectionSwitchingGroup GetGroupForSession(Session session)
		{
			lock (groups)
				return groups.FirstOrDefault(g => g.SessionA == session || g.SessionB == session);
		}

		/// <summary>Adds a group; an OLT can be in one group only.</summary>
		public static void AddProtectionSwitchingGroup(ProtectionSwitchingGroup group)
		{
			lock (groups)
			{
				// GetGroupForSession takes the same lock again, which is allowed because C# locks
				// are re-entrant.
				if (GetGroupForSession(group.SessionA) != null || (group.SessionB != null && GetGroupForSession(group.SessionB) != null))
					throw new InvalidOperationException("An OLT of this group is already in a protection group.");
				groups.Add(group);
			}
			// Attach and the change event run outside the lock.
			group.Attach();
			OnGroupsChanged();
		}

		public static void DeleteProtectionSwitchingGroup(ProtectionSwitchingGroup group)
		{
			lock (groups)
				groups.Remove(group);
			OnGroupsChanged();
		}

		public static void LoadFromFile(IEnumerable<Session> sessions)
		{
			// When the file is missing, the current groups are kept and GroupsChanged is not
			// raised.
			if (!File.Exists(FileName))
				return;
			lock (groups)
			{
				groups.Clear();
				foreach (XElement e in XDocument.Load(FileName).Root.Elements("Group"))
				{
					// Groups whose OLTs are not among the given sessions are dropped without
					// notice. They are then also missing from the next SaveToFile.
					ProtectionSwitchingGroup g = ProtectionSwitchingGroup.FromXml(e, sessions);
					if (g != null)
					{
						groups.Add(g);
						g.Attach();
					}
				}
			}
			OnGroupsChanged();
		}

		public static void SaveToFile()
		{
			lock (groups)
				new XDocument(new XElement("ProtectionSwitching", groups.Select(g => g.ToXml()))).Save(FileName);
		}

		static void OnGroupsChanged()
		{
			if (GroupsChanged != null)
				GroupsChanged(null, EventArgs.Empty);
		}

		internal static void OnAnyGroupSwitched(ProtectionSwitchingGroup group)
		{
			if (AnyGroupSwitched != null)
				AnyGroupSwitched(group, EventArgs.Empty);
		}
	}
}
