using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.Igmp
{
	/// <summary>
	///  Response or indication containing all of the controlled groups that exist
	///  (empty list if no such groups)
	/// </summary>
	[TkMessageClassifier(148, MessageTypes.AckResponse)]
	[TkMessageClassifier(149, (MessageTypes)520)]
	[TkMessageClassifier(150, (MessageTypes)1040)]
	[Comment("Manage ONU IGMP groups")]
	public class TkOnuIgmpGroups : TkMessage
	{
		/// <summary>
		/// Only the onu field carries the ONU id pack type; the group list that follows is packed
		/// as ordinary data.
		/// </summary>
		[MessageField(PackAttributes.OnuIdFieldType)]
		[Comment("Target ONU")]
		public TkMacAddr onu;

		/// <summary>
		/// The list is packed with a byte-sized count, so at most 255 groups fit in one message,
		/// and an empty list means no controlled groups exist.
		/// </summary>
		[MessageField(PackAttributes.DefaultDataType)]
		[Comment("IGMP group information")]
		public readonly TkCountListU8<TkOnuIgmpGroup> groups;
	}

	/// <summary>
	/// Per-VLAN IGMP information
	/// </summary>
	[Comment("ONU IGMP VLAN info (per VLAN)")]
	public class TkOnuOneIgmpVlan : TkAutoConstruct
	{
		/// <summary>
		/// Network VID
		/// </summary>
		[MessageField(PackAttributes.DefaultDataType)]
		[Comment("Network VID")]
		public UInt16 netVid = 0;

		/// <summary>
		/// EPON VID
		/// </summary>
		[MessageField(PackAttributes.DefaultDataType)]
		[Comment("EPON VID")]
		public UInt16 eponVid = 0;

		/// <summary>
		///  Maximum allowed number of groups
		/// </summary>
		[MessageField(PackAttributes.DefaultDataType)]
		[Comment("Maximum allowed number of groups")]
		public byte maxGroups = 0;
	}

	/// <summary>
	///  ONU IGMP VLAN provisioning
	/// </summary>
	[TkMessageClassifier(211, MessageTypes.AckResponse)]
	[TkMessageClassifier(212, (MessageTypes)260)]
	[Comment("ONU IGMP VLAN provsioning")]
	public class TkOnuIgmpVlanProv : TkMessage
	{
		/// <summary>
		/// Target ONU
		/// </summary>
		[MessageField(PackAttributes.OnuIdFieldType)]
		[Comment("Target ONU")]
		public TkMacAddr onu;

		/// <summary>
		/// What do we do if the ONU reports a group that isn't in this table?
		///  By "unmanaged" we mean that the VLAN isn't listed here.  Also, if the
		///  agent places more restrictions on acceptable groups, the groups might not
		///  be flagged as unmanaged.  Each message should specify the behavior that
		///  the user wants, or should let the user know that the underlying hardware
		///  will behave in an unknown manner.
		/// </summary>
		[MessageField(PackAttributes.DefaultDataType)]
		[Comment("Which action do we want to take for unmanaged groups?")]
		public TkOnuIgmpVlanGroupAction actionForUnmanaged;

		/// <summary>
		///  Per-VLAN IGMP information
		/// </summary>
		[MessageField(PackAttributes.DefaultDataType)]
		[Comment("Per IGMP VLAN information")]
		public readonly TkCountListU8<TkOnuOneIgmpVlan> vlans;

	}

	/// <summary>
	///  ONU IGMP Leave Forwarding message - identifies intended forwarding behavior for
	///  IGMP leave messages with an unknown group ID
	/// </summary>
	[TkMessageClassifier(536, MessageTypes.AckResponse)]
	[TkMessageClassifier(537, (MessageTypes)260)]
	[Comment("ONU IGMP Leave Forwarding")]
	public class TkOnuIgmpLeaveForwarding : TkMessage
	{
		/// <summary>
		/// Target ONU
		/// </summary>
		[MessageField(PackAttributes.OnuIdFieldType)]
		[Comment("Target ONU")]
		public TkMacAddr onu;


		/// <summary>
		/// How should an leave message with an unknown group ID be forwarded?
		/// </summary>
		[MessageField(PackAttributes.DefaultDataType)]
		[Comment("IGMP unknown leave forwarding behavior")]
		public TkOnuIgmpUnknownLeaveForwarding forwarding;

	}
}
