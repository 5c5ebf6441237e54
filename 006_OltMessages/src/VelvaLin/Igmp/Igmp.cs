using System.Collections.Generic;
using System.Linq;
using System;
using AutoPacker;
using MeldeRo;
using Utilities;

namespace VelvaLin.Igmp
{
	#region general
    /// <summary>
    /// Base structure for multicast group labels
    /// </summary>
    [Comment("Base structure for multicast group labels")]
    public class TkMulticastGroupLabelBase : TkAutoConstruct
    {
        /// <summary>
        /// Length of the label
        /// </summary>
        [Comment("Length of the label")]
        [MessageField(PackAttributes.Bit0)]
        public byte length;
        /// <summary>
        /// Type of multicast group label 
        /// </summary>
        [ClassifiedBy(typeof(TkMulticastGroupClassifierAttribute))]
        [Comment("Type of multicast group label")]
        [MessageField(PackAttributes.Bit0)]
        public TkMulticastGroupLabelId labelType;
    }

    #region multicast group labels
    /// <summary>
    /// Unknown type of multicast group label
    /// </summary>
    [TkMulticastGroupClassifier]
    [Comment("Unknown type of multicast group label")]
    public class TkMulticastGroupLabelUnknown : TkMulticastGroupLabelBase { }
    /// <summary>
    /// Nil multicast group label
    /// </summary>
    [TkMulticastGroupClassifier(TkMulticastGroupLabelId.None)]
    [Comment("Nil multicast group label")]
    public class TkMulticastGroupLabelNone : TkMulticastGroupLabelBase { }
    /// <summary>
    /// Marks which label subclass stands for which TkMulticastGroupLabelId value.
    /// TkMulticastGroupLabelBase.labelType is ClassifiedBy this attribute, so the decoder chooses
    /// the subclass whose attribute value matches the type read from the wire. A new label type
    /// therefore needs its own subclass carrying this attribute with the matching enum value;
    /// without it, that type is never mapped to its subclass. The parameterless constructor is the
    /// form placed on TkMulticastGroupLabelUnknown, which names no enum value. Usage is limited to
    /// classes because only the class-level attribute is consulted when classifying.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TkMulticastGroupClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// Classifier constructor
        /// </summary>
        public TkMulticastGroupClassifierAttribute(object classifier)
            : base(classifier)
        { }
        /// <summary>
        /// Default constructor
        /// </summary>
        public TkMulticastGroupClassifierAttribute() { }
    }
	
	/// <summary>
    /// VLAN tag + IPv4 address
    /// </summary>
    [TkMulticastGroupClassifier(TkMulticastGroupLabelId.VlanIpV4)]
    [Comment("VLAN tag + IPv4 address")]
    public class TkMulticastGroupLabelVlanIpV4 : TkMulticastGroupLabelBase
    {
        /// <summary>
        /// The ID VLAN tag
        /// </summary>
        [Comment("The ID VLAN tag")]
        [MessageField(PackAttributes.Bit0)]
        public TkVlanTag vlan;
        /// <summary>
        /// The ID IPv4 address
        /// </summary>
        [Comment("The ID IPv4 address")]
        [MessageField(PackAttributes.Bit0)]
        public TkIpV4Addr ipAddr;

        /// <summary>
        /// Constructor
        /// </summary>
        public TkMulticastGroupLabelVlanIpV4()
        {
            // labelType is set here so that a label built in code packs with its own type tag. If
            // this line were dropped, labelType would keep the enum default, and a peer decoding
            // the message would classify the bytes as some other label type instead of VlanIpV4.
            labelType = TkMulticastGroupLabelId.VlanIpV4;
            // The length is fixed because both fields this class adds, vlan and ipAddr, are of
            // fixed types. It must be kept in step with those fields: if a field is added, removed
            // or resized, this value has to change too. A receiver relying on length would
            // otherwise misread where the label ends and where the fields after it in the
            // containing structure begin. The same applies to groupId in TkOltIgmpGroupFifoState
            // and mcastLabel in TkIgmpOneGroupBase.
            length = 8;
        }
    }
    #endregion
	
	/// <summary>
    /// Per-IGMP group state
    /// </summary>
    [Comment("Per-IGMP group state")]
    public class TkOltIgmpGroupFifoState : TkAutoConstruct
    {
        /// <summary>
        /// Mutlicast group label
        /// </summary>
        [Comment("Mutlicast group label")]
        [MessageField]
        public TkMulticastGroupLabelBase groupId;
        /// <summary>
        /// FIFO queue index
        /// </summary>
        [Comment("FIFO queue index")]
        [MessageField]
        public ushort fifoIdx;
        /// <summary>
        /// Join mode for the IGMP group
        /// </summary>
        [Comment("Join mode for the IGMP group")]
        [MessageField]
        public TkOltIgmpJoinWay joinWay;
    }

    /// <summary>
    /// OLT port IGMP groups by VLAN
    /// </summary>
    [TkMessageClassifier(217, AutoPacker.MessageTypes.Get)]
    [Comment("OLT port IGMP groups by VLAN")]
    public class TkOltPortIgmpGroupsByVlan : TkMessage
    {
        /// <summary>
        /// Target OLT port
        /// </summary>
        [Comment("Target OLT port")]
        [MessageField(PackAttributes.Fixed)]
        public TkTaggedOltPortLabel oltPort;
        /// <summary>
        /// Target VLAN tag
        /// </summary>
        [Comment("Target VLAN tag")]
        [MessageField(PackAttributes.Fixed)]
        public TkVlanTag vlan;
        /// <summary>
        /// IGMP groups for that VLAN
        /// </summary>
        [Comment("IGMP groups for that VLAN")]
        [MessageField]
        public readonly TkContinuousList<TkOltIgmpGroupFifoState> groups;
    }

    /// <summary>
    /// ONU port IGMP groups by VLAN
    /// </summary>
    [TkMessageClassifier(217, AutoPacker.MessageTypes.Get)]
    [Comment("ONU port IGMP groups by VLAN")]
    public class TkOnuPortIgmpGroupsByVlan : TkMessage
    {
        /// <summary>
        /// Target ONU port
        /// </summary>
        [Comment("Target ONU port")]
        [MessageField(PackAttributes.Fixed)]
        public TkTaggedOnuPortLabel oltPort;
        /// <summary>
        /// Target VLAN tag
        /// </summary>
        [Comment("Target VLAN tag")]
        [MessageField(PackAttributes.Fixed)]
        public TkVlanTag vlan;
        /// <summary>
        /// IGMP groups for that VLAN
        /// </summary>
        [Comment("IGMP groups for that VLAN")]
        [MessageField]
        public readonly TkContinuousList<TkOltIgmpGroupFifoState> groups;
    }

    /// <summary>
    /// Base structure for single IGMP group info
    /// </summary>
    [Comment("Base structure for single IGMP group info")]
    public class TkIgmpOneGroupBase : TkAutoConstruct
    {
        /// <summary>
        /// Tagged device label
        /// </summary>
		[Comment("Tagged device label")]
		[MessageField]
        public TkTaggedLabelBase taggedLabel;
        /// <summary>
        /// Mutlicast group label
        /// </summary>
		[Comment("Mutlicast group label")]
		[MessageField]
        public TkMulticastGroupLabelBase mcastLabel;
        /// <summary>
        /// IFMP FIFO queue index
        /// </summary>
		[Comment("IFMP FIFO queue index")]
		[MessageField]
        public ushort igmpFifo; 
    }
    /// <summary>
    /// Single IGMP group info for add/get operations
    /// </summary>
    [Comment("Single IGMP group info for add/get operations")]
    public class TkIgmpOneGroupAddGet : TkIgmpOneGroupBase
    {
        /// <summary>
        /// Join mode for the IGMP group
        /// </summary>
		[Comment("Join mode for the IGMP group")]
		[MessageField]
        public TkOltIgmpJoinWay joinWay;
    }
    /// <summary>
    /// Single IGMP group info for leave operation
    /// </summary>
    [Comment("Single IGMP group info for leave operation")]
    public class TkIgmpOneGroupLeave : TkIgmpOneGroupBase
    {
        /// <summary>
        /// Do we want to generate a leave frame?
        /// </summary>
		[Comment("Do we want to generate a leave frame?")]
		[MessageField]
        public bool generateLeave; 
    }

    /// <summary>
    /// OLT IGMP groups by group IP add/get
    /// </summary>
    [TkMessageClassifier(218, AutoPacker.MessageTypes.Get)]
    [TkMessageClassifier(219, AutoPacker.MessageTypes.Add)]
    [Comment("OLT IGMP groups by group IP add/get")]
    public class TkOltIgmpGroupsByGroup : TkMessage
    {
        /// <summary>
        /// The IGMP groups in question
        /// </summary>
		[Comment("The IGMP groups in question")]
		[MessageField(PackAttributes.Chained)]
        public readonly TkCountListU16<TkIgmpOneGroupAddGet> groups;
    }

    /// <summary>
    /// OLT IGMP groups by group IP delete/leave
    /// </summary>
    [TkMessageClassifier(220, AutoPacker.MessageTypes.DeleteRequest)]
    [Comment("OLT IGMP groups by group IP delete/leave")]
    public class TkOltIgmpGroupsByGroupDelete : TkMessage
    {
        /// <summary>
        /// The IGMP groups in question
        /// </summary>
		[Comment("The IGMP groups in question")]
		[MessageField]
        public readonly TkCountListU16<TkIgmpOneGroupLeave> groups; 
    }
	#endregion

	#region IGMP stats
	/// <summary>
	/// IGMP FIFO stats
	/// </summary>
    [Comment("IGMP FIFO stats")]
    [TkMessageClassifier(193, AutoPacker.MessageTypes.Get)]
	public class TkOltIgmpFifoStats:TkMessage
	{
		/// <summary>
		/// Reset or not
		/// </summary>
        [Comment("Reset or not")]
        [MessageField(PackAttributes.Fixed)]
		public TkIgmpStatsFlags flags;

		/// <summary>
		/// FIFO statistics 
		/// </summary>
        [Comment("FIFO statistics")]
        [MessageField]
		public readonly TkCountListU16<TkIgmpFifoStats> fifoStats;
	}

	/// <summary>
	/// IGMP proxy statistics
	/// </summary>
    [Comment("IGMP FIFO stats")]
    [TkMessageClassifier(189, AutoPacker.MessageTypes.Get)]
	public class TkOltIgmpStats:TkMessage
	{
		/// <summary>
		/// Reset or not
		/// </summary>
        [Comment("Reset or not")]
        [MessageField(PackAttributes.Fixed)]
		public TkIgmpStatsFlags flags;

		/// <summary>
		/// Time the IGMP DOS protection has been active
		/// </summary>
		[Comment("The number of milliseconds that the IGMP DOS protection feature has been active")]
		[MessageField]public uint intervalsIgmpDosProtectionEnabled;

		/// <summary>
		/// IGMP packets discarded by the proxy
		/// </summary>
		[Comment("IGMP type packets that were sent to the OLT processor but discarded because the proxy wasn’t interested in them.  The following packets increment this statistic: Upstream queries. Downstream reports. Downstream leaves")]
		[MessageField]public uint discardMsgs;

		/// <summary>
		/// Downstream general queries received
		/// </summary>
		[Comment("A downstream general query message has been received and processed by the OLT")]
		[MessageField]public uint generalQueryMsgsRx;

		/// <summary>
		/// General queries generated
		/// </summary>
		[Comment("Number of general query messages generated by the OLT. ")]
		[MessageField]public uint generalQueryMsgsTx;

		/// <summary>
		/// Group specific queries received for a forwarded group
		/// </summary>
		[Comment("The OLT has received a group specific query from the network side and the proxy is currently forwarding the group. ")]
		[MessageField]public uint groupSpecificQueryMsgsRxKnownGroup;

		/// <summary>
		/// Group specific queries received for a group not forwarded
		/// </summary>
		[Comment("The OLT has received a group specific query from the network side and the proxy is not currently forwarding the group. ")]
		[MessageField]public uint groupSpecificQueryMsgsRxUnknownGroup;

		/// <summary>
		/// Group specific queries sent
		/// </summary>
		[Comment("The number of group specific queries that the OLT has sent. ")]
		[MessageField]public uint groupSpecificQueryMsgsTx;

		/// <summary>
		/// Joins refused because the group bandwidth resolved to zero
		/// </summary>
		[Comment("The CAC resolution process produced a zero for the amount of bandwidth used by the group so the OLT disallowed the join")]
		[MessageField]public uint joinRefusedBecauseProvisionedToReject;

		/// <summary>
		/// Joins refused because the network VID could not be determined
		/// </summary>
		[Comment("Multiple network VLANs map to the same PON side VLAN and the OLT was not able to use the CAC database to determine which network VID a group belonged to")]
		[MessageField]public uint joinRefusedCouldNotMapPonVidToNetVid;

		/// <summary>
		/// Joins refused because a forced FIFO lacked bandwidth
		/// </summary>
		[Comment("The OLT FIFO allocation algorithm was forced to pick a FIFO that did not have enough bandwidth left.  [See IGMP technote.] ")]
		[MessageField]public uint joinRefusedFifoAllocationFailedForcedFifo;

		/// <summary>
		/// Joins refused because no FIFO with enough bandwidth was found
		/// </summary>
		[Comment("The OLT FIFO allocation algorithm tried and failed to find a FIFO with enough free bandwidth for a particular join even though the CAC tracker decided there was enough bandwidth available.  [See IGMP technote.] ")]
		[MessageField]public uint joinRefusedFifoAllocationFailedPickedFifo;

		/// <summary>
		/// Joins refused because the FCFS pool was full
		/// </summary>
		[Comment("The first come first serve bandwidth pool did not have enough room for the OLT to allow a join to occur")]
		[MessageField]public uint joinRefusedMaxIgmpBwExceeded;

		/// <summary>
		/// Joins refused per VLAN because of the VLAN bandwidth limit
		/// </summary>
		[TkFixedLength(8)]
		[Comment("A join was refused because it would have exceeded the maximum provisioned bandwidth for the VLAN")]
		[MessageField]public readonly TkFixedList<uint> joinRefusedPerVidMaxExceeded;

		/// <summary>
		/// Joins refused because of the group limit
		/// </summary>
		[Comment("A join was refused because it would have caused the proxy to exceed the maximum number of groups to forward")]
		[MessageField]public uint joinRefusedTooManyGroups;

		/// <summary>
		/// Times the IGMP DOS protection has been activated
		/// </summary>
		[Comment("Number of times the IGMP DOS protection algorithm has been activated")]
		[MessageField]public uint instancesDosProtectionApplied;

		/// <summary>
		/// Unexpected messages discarded
		/// </summary>
		[Comment("The IGMP proxy message queue has received a message that it did not expect.  The message was discarded as unprocessed. ")]
		[MessageField]public uint invalidMsgs;

		/// <summary>
		/// Joins during the last member query sequence
		/// </summary>
		[Comment("A join that occurred for a group while it was going through the Lmq sequence. ")]
		[MessageField]public uint joinDuringLmqSequence;

		/// <summary>
		/// Joins for groups already forwarded
		/// </summary>
		[Comment("The proxy sees a join for a group that it is already forwarding. ")]
		[MessageField]public uint joinForGroupAlreadyJoined;

		/// <summary>
		/// Joins for groups not yet forwarded
		/// </summary>
		[Comment("The proxy sees a join for a group that it is not forwarding. ")]
		[MessageField]public uint joinForGroupNotAlreadyJoined;

		/// <summary>
		/// Leaves for forwarded groups
		/// </summary>
		[Comment("The proxy sees a leave for a group that it is currently forwarding. ")]
		[MessageField]public uint leavesForKnownGroupRx;

		/// <summary>
		/// Leaves for groups not forwarded
		/// </summary>
		[Comment("The proxy sees a leave for a group that it is not currently forwarding")]
		[MessageField]public uint leavesForUnknownGroupRx;

		/// <summary>
		/// Leaves during the last member query cycle
		/// </summary>
		[Comment("A group was already in the last member query cycle when an additional leave was seen by the OLT proxy. ")]
		[MessageField]public uint leavesWhileInLmqCycle;

		/// <summary>
		/// Leaves sent on general query timer expiry
		/// </summary>
		[Comment("An upstream leave for a group was transmitted because a general query timer expired")]
		[MessageField]public uint leaveTxBecauseGeneralTimerExpired;

		/// <summary>
		/// Leaves sent on last member query counter expiry
		/// </summary>
		[Comment("An upstream leave for a group was transmitted because a group specific query caused the last member query counter to decrement to zero. ")]
		[MessageField]public uint leaveTxBecauseLastMemQueryCtrExpired;

		/// <summary>
		/// Leaves sent because the proxy was turned off
		/// </summary>
		[Comment("The number of leaves sent because the IGMP proxy on the OLT was turned off.  ")]
		[MessageField]public uint leaveTxBecauseProxyGoingDown;

		/// <summary>
		/// Block allocation failures
		/// </summary>
		[Comment("OLT IGMP proxy couldn’t allocate a block in its block pool. ")]
		[MessageField]public uint msgAllocFailures;

		/// <summary>
		/// Message enqueue failures
		/// </summary>
		[Comment("OLT IGMP proxy couldn’t enqueue a message to a task")]
		[MessageField]public uint msgSendFailures;

		/// <summary>
		/// Upstream reports sent
		/// </summary>
		[Comment("Number of upstream report messages the OLT IGMP proxy has sent upstream")]
		[MessageField]public uint reportMsgsTx;

		/// <summary>
		/// Reports sent in response to general queries
		/// </summary>
		[Comment("The number of reports the OLT has generated in response to a general query. ")]
		[MessageField]public uint reportsInResponseToGeneralQueryTx;

		/// <summary>
		/// Reports sent in response to group specific queries
		/// </summary>
		[Comment("The number of reports the OLT has generated in response to a group specific query. ")]
		[MessageField]public uint reportsInResponseToGroupSpecificQueryTx;

		/// <summary>
		/// Timer creation failures
		/// </summary>
		[Comment("The IGMP proxy was unable to create a timer. ")]
		[MessageField]public uint timerCreateFailures;

		/// <summary>
		/// IGMP frames of unknown type
		/// </summary>
		[Comment("The IGMP proxy received a frame with IGMP protocol type but it was not one of the types that the proxy knows how to process.  The proxy can process IGMP V1 join, IGMP V2 join, IGMP leave, and IGMP query messages.  ")]
		[MessageField]public uint unknownMsgs;

		/// <summary>
		/// Joins failed for lack of search table room
		/// </summary>
		[Comment("The OLT ran out of room for forwarding entries in its binary search table. ")]
		[MessageField]public uint joinFailedNoSearchTableRoom;

		/// <summary>
		/// Joins refused for non-multicast addresses
		/// </summary>
		[Comment("The IGMP proxy will discard joins for group addresses that do not fall within the IP multicast range")]
		[MessageField]public uint joinRefusedBecauseNotIpMcAddress;

		/// <summary>
		/// Joins ignored in the always forwarded range
		/// </summary>
		[Comment("The IGMP proxy always forwards 224.0.0.0 – 224.0.0.255 so there is no need to perform any action upon receipt of a join in this range")]
		[MessageField]public uint joinIgnoredBecauseInAlwaysForwardRange;

		/// <summary>
		/// Messages with bad IGMP checksum
		/// </summary>
		[Comment("Proxy recieved IGMP message with bad IGMP checksum")]
		[MessageField]public uint badIgmpCsum;

		/// <summary>
		/// Messages with bad IP checksum
		/// </summary>
		[Comment("Proxy recieved IGMP message with bad IP checksum")]
		[MessageField]public uint badIpCsum;
	}

	/// <summary>
	/// IGMP VLAN stats (per direction) 
	/// </summary>
	[Comment("IGMP VLAN stats (per direction)")]
	public class TkIgmpVlanStatsOneDir:TkAutoConstruct
	{
		/// <summary>
		/// IGMP report frames 
		/// </summary>
		[Comment("IGMP report frames")]
		[MessageField]public uint reportFrames;

		/// <summary>
		/// IGMP leave frames 
		/// </summary>
		[Comment("IGMP leave frames")]
		[MessageField]public uint leaveFrames;

		/// <summary>
		/// IGMP query frames 
		/// </summary>
		[Comment("IGMP query frames")]
		[MessageField]public uint queryFrames;

		/// <summary>
		/// Other IGMP frames 
		/// </summary>
		[Comment("Other IGMP frames")]
		[MessageField]public uint otherFrames;
	}

	/// <summary>
	/// IGMP VLAN stats (per VLAN) 
	/// </summary>
	[Comment("IGMP VLAN stats (per VLAN)")]
	public class TkIgmpOneVlanStats:TkAutoConstruct
	{
		/// <summary>
		/// Frames generated 
		/// </summary>
		[Comment("Frames generated")]
		[MessageField]public TkIgmpStatsGenOrProc generated;

		/// <summary>
		/// Frames proccessed 
		/// </summary>
		[Comment("Frames proccessed")]
		[MessageField]public TkIgmpStatsGenOrProc processed;

		/// <summary>
		/// Frames received 
		/// </summary>
		[Comment("Frames received")]
		[MessageField]public TkIgmpStatsGenOrProc recieved;

		/// <summary>
		/// Frames received and forwarded 
		/// </summary>
		[Comment("Frames received and forwarded")]
		[MessageField]public TkIgmpStatsGenOrProc rxForwarded;

		/// <summary>
		/// Frames generated and forwarded 
		/// </summary>
		[Comment("Frames generated and forwarded")]
		[MessageField]public TkIgmpStatsGenOrProc genForwarded;

		/// <summary>
		/// Frames generated and sent to network 
		/// </summary>
		[Comment("Frames generated and sent to network")]
		[MessageField]public TkIgmpStatsGenOrProc genSentToNet;
	}

	/// <summary>
	/// IGMP VLAN stats (both directions) 
	/// </summary>
	[Comment("IGMP VLAN stats (both directions)")]
	public class TkIgmpStatsGenOrProc:TkAutoConstruct
	{
		/// <summary>
		/// Downstream stats 
		/// </summary>
		[Comment("Downstream stats")]
		[MessageField]public TkIgmpVlanStatsOneDir down;

		/// <summary>
		/// Upstream stats 
		/// </summary>
		[Comment("Upstream stats")]
		[MessageField]public TkIgmpVlanStatsOneDir up;
	}

	/// <summary>
	/// IGMP forwarding statistics information
	/// </summary>
	[Comment("IGMP forwarding statistics information")]
	public class TkIgmpForwardingStats:TkAutoConstruct
	{
		/// <summary>
		/// IGMP forwarding stats per VLAN 
		/// </summary>
		[Comment("IGMP forwarding stats per VLAN")]
		[MessageField]public readonly TkCountListU32<TkIgmpOneVlanStats> perVlan;
	 }

	/// <summary>
	/// IGMP frame copy statistics 
	/// </summary>
	[TkMessageClassifier( 215, AutoPacker.MessageTypes.Get )]
    [Comment("IGMP frame copy statistics")]
	public class TkOltIgmpFrameCopyStats:TkMessage
	{
		/// <summary>
		/// Statisics base 
		/// </summary>
		[Comment("Statisics base")]
		[MessageField]public TkIgmpForwardingStats stats;
	}
	/// <summary>
	/// IGMP frame copy statistics Clear on read
	/// </summary>
	[TkMessageClassifier( 216, AutoPacker.MessageTypes.Get )]
    [Comment("IGMP frame copy statistics Clear on read")]
	public class TkOltIgmpFrameCopyStatsClearOnRead:TkMessage
	{
		/// <summary>
		/// Statisics base 
		/// </summary>
		[Comment("Statisics base")]
		[MessageField]public TkIgmpForwardingStats stats;
	}
    #endregion 

	#region configure VLan
	/// <summary>
	/// Single OLT IGMP VLAN channel bandwidths entry 
	/// </summary>
	[Comment("Single OLT IGMP VLAN channel bandwidths entry")]
	public class TkOltIgmpCacEntry:TkAutoConstruct
	{
		/// <summary>
		/// IP of group 
		/// </summary>
		[Comment("IP of group")]
		[MessageField]public TkIpV4Addr ip;

		/// <summary>
		/// Amount of bandwidth used by group in Kbps 
		/// </summary>
		[Comment("Amount of bandwidth used by group in Kbps")]
		[MessageField]public uint bw;
	}

	/// <summary>
	/// IGMP VLAN Channel Bandwidths 
	/// </summary>
	[TkMessageClassifier( 187, AutoPacker.MessageTypes.Get )]
	[TkMessageClassifier( 188, AutoPacker.MessageTypes.Response|AutoPacker.MessageTypes.Set )]
	[Comment("IGMP VLAN Channel Bandwidths")]
	public class TkOltChannelBandwidths:TkMessage
	{
		/// <summary>
		/// IGMP VLAN provisioning 
		/// </summary>
		[Comment("IGMP VLAN provisioning")]
		[MessageField(PackAttributes.Fixed)]public TkVlanTag networkVid;

		/// <summary>
		/// Reserved, set to zero, ignore on get 
		/// </summary>
		[Comment("Reserved, set to zero, ignore on get")]
		[MessageField]public ushort reserved;

		/// <summary>
		/// CAC database entries 
		/// </summary>
		[Comment("CAC database entries")]
		[MessageField]public readonly TkCountListU16<TkOltIgmpCacEntry> vlans;
	}

	/// <summary>
	/// IGMP VLAN information (per VLAN) 
	/// </summary>
	[Comment("IGMP VLAN information (per VLAN)")]
	public class TkOltIgmpVlan:TkAutoConstruct
	{
		/// <summary>
		/// Network VLAN tag of multicast streams and control traffic 
		/// </summary>
		[Comment("Network VLAN tag of multicast streams and control traffic")]
		[MessageField]public TkVlanTag networkVlan;

		/// <summary>
		/// EPON VLAN tag of multicast streams and control traffic 
		/// </summary>
		[Comment("EPON VLAN tag of multicast streams and control traffic")]
		[MessageField]public TkVlanTag eponVlan;

		/// <summary>
		/// Reserved bandwidth for this VLAN 
		/// </summary>
		[Comment("Reserved bandwidth for this VLAN")]
		[MessageField]public uint minGuaranteedBwKbps;

		/// <summary>
		/// Maximum allowed bandwidth for htis VLAN 
		/// </summary>
		[Comment("Maximum allowed bandwidth for htis VLAN")]
		[MessageField]public uint maxAllowedBwKpbs;

		/// <summary>
		/// By default each channel in the VLAN requires this many kbps to join 
		/// </summary>
		[Comment("By default each channel in the VLAN requires this many kbps to join")]
		[MessageField]public uint defaultPerChBwKbps;

		/// <summary>
		/// If the amount of bandwidth used by this VLAN exceeds this value set an alarm 
		/// </summary>
		[Comment("If the amount of bandwidth used by this VLAN exceeds this value set an alarm")]
		[MessageField]public uint perVlanAlarmSetKbps;

		/// <summary>
		/// If the amount of bandwidth used by this VLAN falls below this level clear the alarm 
		/// </summary>
		[Comment("If the amount of bandwidth used by this VLAN falls below this level clear the alarm")]
		[MessageField]public uint perVlanAlarmClearKbps;
	}

	/// <summary>
	/// IGMP VLAN provisioning 
	/// </summary>
	[TkMessageClassifier( 185, AutoPacker.MessageTypes.Get )]
	[TkMessageClassifier( 186, AutoPacker.MessageTypes.Response|AutoPacker.MessageTypes.Set )]
	[Comment("IGMP VLAN provisioning")]
	public class TkOltIgmpVlanConfiguration:TkMessage
	{
		/// <summary>
		/// Size of first come first serve bandwidth pool that all VLANs can use 
		/// </summary>
		[Comment("Size of first come first serve bandwidth pool that all VLANs can use")]
		[MessageField]public uint fcfsPoolSizeKbps;

		/// <summary>
		/// If the amount of bandwidth used by the FCFS pool exceeds this value set an alarm 
		/// </summary>
		[Comment("If the amount of bandwidth used by the FCFS pool exceeds this value set an alarm")]
		[MessageField]public uint fcfsAlarmSet;

		/// <summary>
		/// If the amount of bandwidth used by this FCFS pool falls below this level clear the alarm 
		/// </summary>
		[Comment("If the amount of bandwidth used by this FCFS pool falls below this level clear the alarm")]
		[MessageField]public uint fcfsAlarmClear;

		/// <summary>
		/// 1-8 individual IGMP VLANs 
		/// </summary>
		[Comment("1-8 individual IGMP VLANs")]
		[MessageField]public readonly TkCountListU8<TkOltIgmpVlan> vlans;
	}
    #endregion

	#region switch/ONU IGMP snooping configuration/control
	/// <summary>
	/// ONU IGMP Snooping configuration 
	/// </summary>
	[TkMessageClassifier( 137, AutoPacker.MessageTypes.Get )]
	[TkMessageClassifier( 138, AutoPacker.MessageTypes.Response|AutoPacker.MessageTypes.Set )]
	[Comment("ONU IGMP Snooping configuration")]
	public class TkOnuIgmpSnooping:TkMessage
	{
		/// <summary>
		/// Target ONU 
		/// </summary>
		[Comment("Target ONU")]
		[MessageField(PackAttributes.Fixed)]public TkMacAddr onu;

		/// <summary>
		/// Robustness count 
		/// </summary>
		[Comment("Robustness count")]
		[MessageField]public byte robustnessCount;

		/// <summary>
		/// Last member query count 
		/// </summary>
		[Comment("Last member query count")]
		[MessageField]public byte lastMemberQueryCount;

		/// <summary>
		/// Per-port snooping configuration 
		/// </summary>
		[TkMaxLength(8)]
		[Comment("Per-port snooping configuration")]
		[MessageField]public readonly TkCountListU8<TkOnuIgmpSnoopingPortCfg> portCfg;

		/// <summary>
		/// IGMP group forwarding qualifier bitmap 
		/// </summary>
		[MessageContinueOnlyIfDataLeft(3)]
		[Comment("IGMP group forwarding qualifier bitmap")]
		[MessageField]public TkOnuIgmpFwdWays fwdMode;

		/// <summary>
		/// Options bitmap 
		/// </summary>
		[MessageContinueOnlyIfDataLeft(1)]
		[Comment("Options bitmap")]
		[MessageField]public TkOnuIgmpSnoopingOpt snoopMode;
	}

	/// <summary>
	/// Single ONU IGMP group info 
	/// </summary>
	[Comment("Single ONU IGMP group info")]
	public class TkOnuIgmpGroup:TkAutoConstruct
	{
		/// <summary>
		/// IP address of the group 
		/// </summary>
		[Comment("IP address of the group")]
		[MessageField]public TkIpV4Addr ip;

		/// <summary>
		/// Ports to which the group applies 
		/// </summary>
		[Comment("Ports to which the group applies")]
		[MessageField]public TkOnuIgmpPortBitmap ports;
	}

	/// <summary>
	/// IGMP snooping configuration (per port) 
	/// </summary>
	[Comment("IGMP snooping configuration (per port)")]
	public class TkOnuIgmpSnoopingPortCfg:TkAutoConstruct
	{
		/// <summary>
		/// Maxmimum number of IGMP groups 
		/// </summary>
		[Comment("Maxmimum number of IGMP groups")]
		[MessageField]public byte numIgmpGroups;

		/// <summary>
		/// Queue index for classification 
		/// </summary>
		[Comment("Queue index for classification")]
		[MessageField]public byte queueForClassification;
	}
	#endregion
}
