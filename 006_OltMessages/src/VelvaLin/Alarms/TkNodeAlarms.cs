using System;
using DebugUtils;
using Utilities;
using AutoPacker;
using MeldeRo;
using VelvaLin;
using VelvaLin.TkSwitching;

// -------------------------------------------------------------- //
// A list of the alarm messages that are supported by the mib.
// These are currently supported in the OLT.
// -------------------------------------------------------------- //

namespace VelvaLin.Alarms
{
	#region Generic Alarms
	//
	//  The following alarm types are all that is 
	//  necessary to implement all alarms for Galdara 
	//  Nodes.  You should not have to add any more
	//  alarm types.  The only thing that you should
	//  have to add when adding a new alarm is the
	//  type TkAlarm in TkSupportingDataTypes file.
	//  
	//  browse references to TkAlarm TkAlarmClassifier
	//  helpers to get a good understanding of
	//  these generic alarms.
	//
	[AttributeUsage(AttributeTargets.Class)]
	public class TkAlarmClassifierAttribute : ObjectClassifierAttribute
	{
		/// <summary>
		/// Marks alarm info subclasses with the TkAlarm value that selects them when
		/// TkAlarmInfoBase.alarmId is unpacked.
		/// </summary>
		public TkAlarmClassifierAttribute(object classifier) : base(classifier) {}
		public TkAlarmClassifierAttribute() : base() {}
	}
	
	/// <summary>
	/// Alarm information base
	/// </summary>
	[Comment("Base structure for alarm structures")]
	public class TkAlarmInfoBase : TkAutoConstruct
	{
		/// <summary>
		/// Alarm ID
		/// </summary>
		[MessageField(PackAttributes.BigEndian)]
		[ClassifiedBy(typeof(TkAlarmClassifierAttribute))]
		[Comment("Who the alarm was reported against")]
		public TkAlarm alarmId;
	}

	/// <summary>
	/// Statistic alarm information
	/// </summary>
	[Comment("An alarm referencing a statistic")]
	[TkAlarmClassifier(TkAlarm.StatisticsAlarm)]
	public class TkAlarmInfoStat : TkAlarmInfoBase
	{
		/// <summary>
		/// Statistic ID
		/// </summary>
		[MessageField(PackAttributes.BigEndian)]
		[Comment("Statistic ID")]
		public TkStatId statId;
		
		/// <summary>
		/// Traffic direction
		/// </summary>
		[MessageField(PackAttributes.BigEndian)]
		[Comment("Traffic direction")]
		public TkDirection dir;

		/// <summary>
		/// Alarm state (true = set, false = cleared)
		/// </summary>
		[MessageField(PackAttributes.BigEndian)]
		[Comment("Alarm state (on or off)")]
		public bool alarmState;

		/// <summary>
		/// Number of oscillations (indicates soak problems)
		/// </summary>
		[MessageField(PackAttributes.BigEndian)]
		[Comment("Alarm count")]
		public byte alarmCount;
	}
	
	/// <summary>
	/// Statistic alarm information
	/// </summary>
	[Comment("An alarm not referencing a statistic")]
	[TkAlarmClassifier()]
	public class TkAlarmInfoNonStat : TkAlarmInfoBase
	{
		/// <summary>
		/// Alarm state (true = set, false = cleared)
		/// </summary>
		[Comment("Alarm state (on or off)")]
		[MessageField(PackAttributes.BigEndian)]
		public bool alarmState;

		/// <summary>
		/// Number of oscillations (indicates soak problems)
		/// </summary>
		[Comment("Alarm count")]
		[MessageField(PackAttributes.BigEndian)]
		public byte alarmCount;
	}
	


	/// <summary>
	/// Automatic alarm report type 
	/// </summary>
	[TkMessageClassifier(0x8001, MessageTypes.Autonomous)]
	[Comment("Alarm report from OLT")]
	public class TkAutoAlarmReport : TkAutonomousMessage
	{
		/// <summary>
		/// Who the alarm is reporting on or against
		/// </summary>
		[MessageField(PackAttributes.BigEndian)]
		[Comment("Who the alarm was reported against")]
		public TkTaggedLabelBase entity;
		
		/// <summary>
		/// The alarm being reported
		/// </summary>
		[MessageField(PackAttributes.BigEndian)]
		[Comment("Who the alarm was reported against")]
		public TkAlarmInfoBase alarm;
	}
	#endregion Generic Alarms

	#region Node Alarm Configuration
	//
	//  This is the message that will either set or get the soak
	//  and report alarm state (so that the OLT can inform the SNMP
	//  agent that an alarm has been set or cleared).
	//
	[TkMessageClassifier(0x003D, MessageTypes.Set)]
	[TkMessageClassifier(0x003C, MessageTypes.Get)]
	[Comment("Alarm soak times")]
	public class TkAlarmSoakTime : TkMessage
	{
		/// <summary>
		/// Alarm ID
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Alarm ID")]
		public TkAlarm alarmId;

		/// <summary>
		/// Whether to report this alarm when it sets/clears (true = set)
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Report alarm")]
		public bool report;
		
		/// <summary>
		/// Time before set
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Soak time until set (100 ms increments)")]
		public ushort setSoak;
		
		/// <summary>
		/// Time before clear
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Soak time until clear (100 ms increments)")]
		public ushort clearSoak;
	}
	#endregion Node Alarm Configuration

	#region Statistic Alarm Configuration
	/// <summary>
	/// Statistci threshold information
	/// </summary>
	[Comment("Statistic threshold information")]
	public class TkStatsThreshold : TkAutoConstruct
	{					
		/// <summary>
		/// Rising value
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Rising threshold; 0 to disable")]
		public uint rising;
		
		/// <summary>
		/// Falling value
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Falling threshold")]
		public uint falling;						
	}

	/// <summary>
	/// Alarm set for one entity
	/// </summary>
	[Comment("A collection of active alarms for a single entity")]
	public class TkAlarmForOneEntity : TkAutoConstruct
	{
		/// <summary>
		/// Who the alarm is against
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("The entity for which the alarms are reported")]
		public TkTaggedLabelBase entity;
		
		/// <summary>
		/// The alarms
		/// </summary>
		[MessageField(PackAttributes.BigEndian)]
		[Comment("Who the alarm was reported against")]
		[TkMaxLength(256)]
		public readonly TkCountListU8<TkAlarmInfoBase> alarms;
	}
	/// <summary>
	/// All alarms on a target entity
	/// </summary>
	[TkMessageClassifier(0x003E, MessageTypes.Get)]
	[Comment("Get all active alarms form some entity in the network")]
	public class TkAlarmsForEntity : TkMessage
	{
		/// <summary>
		/// The entity to retrieve the alarms for
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison | PackAttributes.FieldRequiresClassification)]
		[Comment("The entity to check against")]
		public TkTaggedLabelBase entity;
				
		/// <summary>
		/// Alarms on a single entity
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Who the alarm was reported against")]
		public readonly TkCountListU8<TkAlarmForOneEntity> perEntity;
	}
	
	/// <summary>
	/// Statistic alarm thresholds for ports
	/// on OLTs
	/// </summary>
	[TkMessageClassifier(0x0040, MessageTypes.Get)]
	[TkMessageClassifier(0x0041, MessageTypes.Set)]	
	[Comment("Statistic alarm thresholds")]
	public class TkOltPortStatisticAlarmThreshold : TkMessage
	{
		/// <summary>
		/// Port
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Port")]
		public TkTaggedOltPortLabel port;
		
		/// <summary>
		/// Traffic direction
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Direction")]
		public TkDirection dir;
		
		/// <summary>
		/// Statistic ID
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Statstic")]
		public TkStatId stat;

		/// <summary>
		/// The thresholds
		/// </summary>
		[MessageField(PackAttributes.LittleEndianAndFieldRequiresComparison)]
		[Comment("Threshold info")]
		public TkStatsThreshold thresh;		
	}
	/// <summary>
	/// Statistic alarm thresholds for links
	/// on the olt
	/// </summary>
	[TkMessageClassifier(0x0040, MessageTypes.Get)]
	[TkMessageClassifier(0x0041, MessageTypes.Set)]	
	[Comment("Statistic alarm thresholds")]
	public class TkOltLinkStatisticAlarmThreshold : TkMessage
	{
		/// <summary>
		/// Link
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Link")]
		public TkTaggedOltLinkLabel link;

		/// <summary>
		/// Traffic direction
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Direction")]
		public TkDirection dir;
		
		/// <summary>
		/// Statistic ID
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Statstic")]
		public TkStatId stat;

		/// <summary>
		/// The thresholds
		/// </summary>
		[MessageField(PackAttributes.LittleEndianAndFieldRequiresComparison)]
		[Comment("Threshold info")]
		public TkStatsThreshold thresh;		
	}
	/// <summary>
	/// Statistic alarm thresholds for ports
	/// on the ONU
	/// </summary>
	[TkMessageClassifier(0x0040, MessageTypes.Get)]
	[TkMessageClassifier(0x0041, MessageTypes.Set)]	
	[Comment("Statistic alarm thresholds")]
	public class TkOnuPortStatisticAlarmThreshold : TkMessage
	{
		/// <summary>
		/// Port
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Port")]
		public TkTaggedOnuPortLabel port;
		
		/// <summary>
		/// Traffic direction
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Direction")]
		public TkDirection dir;
		
		/// <summary>
		/// Statistic ID
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Statstic")]
		public TkStatId stat;

		/// <summary>
		/// The thresholds
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Threshold info")]
		public TkStatsThreshold thresh;		
	}
	/// <summary>
	/// Statistic alarm thresholds for links
	/// on the onu
	/// </summary>
	[TkMessageClassifier(0x0040, MessageTypes.Get)]
	[TkMessageClassifier(0x0041, MessageTypes.Set)]	
	[Comment("Statistic alarm thresholds")]
	public class TkOnuLinkStatisticAlarmThreshold : TkMessage
	{
		/// <summary>
		/// Link
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Link")]
		public TkTaggedOnuLinkLabel onuLink;

		/// <summary>
		/// Traffic direction
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Direction")]
		public TkDirection dir;
		
		/// <summary>
		/// Statistic ID
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Statstic")]
		public TkStatId stat;

		/// <summary>
		/// The thresholds
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Threshold info")]
		public TkStatsThreshold thresh;		
	}
	#endregion Statistic Alarm Configuration	
}
