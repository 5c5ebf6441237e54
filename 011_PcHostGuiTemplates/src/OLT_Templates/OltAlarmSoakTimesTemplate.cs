/*
 * Holds a list of per-alarm soak-time settings for the OLT. Each entry is sent as its own set
 * message, and each is refreshed from its own get message. The batch apply and revert walk every
 * entry in order and stop at the first one that fails. An empty list counts as success.
 */
using System;
using System.Collections.Generic;
using Utilities;
using PcHostGui.Localization;

using VelvaLin.Alarms;

namespace PcHostGui.Templates.OLT_Templates
{
	[OltSettings(OltProductIds.All)]
	public class OltAlarmSoakTimesTemplate : OltSettingsTemplate
	{
		/// <summary>
		/// One alarm's settings: whether it is reported, and the two soak times. The parameterless
		/// constructor lets new entries be created empty; RevertOneAlarm relies on this.
		/// </summary>
		public class Entry
		{
			[AutoSave]
			public AlarmCodes Alarm= AlarmCodes.StandardLinkFault;
			[AutoSave]
			public bool AlarmOn= true;
			[AutoSave]
			public UInt16 SoakTimeUntilSet= 0;
			[AutoSave]
			public UInt16 SoakTimeBeforeClear= 0;

			public Entry() { }
			public Entry(AlarmCodes pAlarm, bool pOn, UInt16 pUntilSet, UInt16 pBeforeClear)
			{
				Alarm= pAlarm;
				AlarmOn= pOn;
				SoakTimeUntilSet= pUntilSet;
				SoakTimeBeforeClear= pBeforeClear;
			}
		}

		[AutoSave]
		public readonly List<Entry> Entries= new List<Entry>();

		public OltAlarmSoakTimesTemplate(OltTemplate pParent)
			: base("Alarm Soak Times", pParent)
		{
		}

		/// <summary>
		/// Returns the first entry with the given alarm, or null when none exists, because
		/// List.Find returns default on no match.
		/// </summary>
		public Entry GetEntryForAlarm(AlarmCodes pAlarm)
		{
			return Entries.Find(delegate(Entry e) { return e.Alarm== pAlarm; });
		}

		/// <summary>
		/// Applies every entry whose alarm matches, not just the first one, and discards each
		/// result, so failures are not reported to the caller.
		/// </summary>
		public void ApplyOneAlarm(AlarmCodes pAlarm)
		{
			foreach(Entry e in Entries)
			{
				if(e.Alarm== pAlarm)
				{
					ApplyOneAlarm(e);
				}
			}
		}

		public bool ApplyOneAlarm(Entry pAlarmEntry)
		{
			TkAlarmSoakTime lAlarmSoakTime= new TkAlarmSoakTime();
			// The alarm code is narrowed to a byte before it is converted to the message's alarm
			// type.
			lAlarmSoakTime.alarmId= (TkAlarm)(byte)pAlarmEntry.Alarm;
			lAlarmSoakTime.report= pAlarmEntry.AlarmOn;
			lAlarmSoakTime.setSoak= pAlarmEntry.SoakTimeUntilSet;
			lAlarmSoakTime.clearSoak= pAlarmEntry.SoakTimeBeforeClear;
			return Comm.SendSet(lAlarmSoakTime) == MessageResult.OK;
		}

		public bool RevertOneAlarm(AlarmCodes pWhichAlarm)
		{
			TkAlarmSoakTime lAlarmSoakTime= new TkAlarmSoakTime();
			lAlarmSoakTime.alarmId= (TkAlarm)(byte)pWhichAlarm;
			if(Comm.SendGet(lAlarmSoakTime) != MessageResult.OK)
			{
				return false;
			}
			else
			{
				// When the alarm has no entry yet, one is created and appended, so reverting an
				// unknown alarm adds it to the list.
				Entry lEntry= Entries.Find(delegate(Entry i) { return i.Alarm== pWhichAlarm; });
				if(lEntry== null)
				{
					lEntry= new Entry();
					lEntry.Alarm= pWhichAlarm;
					Entries.Add(lEntry);
				}
				lEntry.AlarmOn= lAlarmSoakTime.report;
				lEntry.SoakTimeUntilSet= lAlarmSoakTime.setSoak;
				lEntry.SoakTimeBeforeClear= lAlarmSoakTime.clearSoak;
				
				// The change is signalled after each alarm is refreshed, so a full revert raises
				// one signal per entry.
				SignalChange();

				return true;
			}
		}

		protected override bool ApplySingleInner()
		{
			// TrueForAll stops at the first entry that returns false, so the entries after a
			// failed send are not applied.
			return Entries.TrueForAll(delegate(Entry e) { return ApplyOneAlarm(e); });
		}

		protected override bool RevertSingleInner()
		{
			// Each alarm passed in comes from an existing entry, so RevertOneAlarm always finds it
			// and never adds to the list while it is being enumerated.
			return Entries.TrueForAll(delegate(Entry e) { return RevertOneAlarm(e.Alarm); });
		}
	}
}
