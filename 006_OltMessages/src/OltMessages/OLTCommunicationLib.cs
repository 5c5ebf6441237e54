/*
 * Defines request and response messages for an OLT, plus the packed entries they carry. Each
 * message lists its wire fields with MessageField attributes, and the AutoPackMessage or
 * AutoPackable base packs and unpacks them in declaration order. A count field marked Framing
 * always sits before the array whose length it gives. SetLength passes that pair to
 * ICanGetSetLengthHelper, and IsAllGenZero relies on it to resize and fill the array. Each
 * SetToXMessage method picks the message type and id before sending, and InfoTlv and
 * BeltaraInfoTlvBase let a classifier field choose which subclass unpacks a block.
 */
using OltMessages;
using System;
using System.IO;
using Utilities;
using FrameParsing;
using System.Linq;
using AutoPacker;
using System.Text;
using System.Reflection;
using OltCommunicationLib;

namespace OltMessages
{
	/// <summary>
	/// One rule inside OltAdvancedFilterMessage. The framing byte numClauses comes right before
	/// clauses and gives its length, so resize both together with SetLength rather than assigning
	/// clauses directly.
	/// </summary>
	public class BetterOltRuleEntry : AutoPackable, ICanSetCountAndArrayLength
	{
		[MessageField]
		public OltPerRuleFlags flags;

		[MessageField]
		public byte pri;

		[MessageField]
		public OltRuleResult action;

		[MessageField]
		public uint actionParam;

		[MessageField(PackAttributes.Framing | PackAttributes.Default)]
		public byte numClauses;

		[MessageField] public BetterOltRuleClause[] clauses = new BetterOltRuleClause[0];

		public void SetLength(FieldInfo fiToSet, int newLength) { ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength); }
		public void SetLength(string countFieldName, int newLength) { ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength); }
	}

	/// <summary>
	/// One class serves set, get and delete, and the chosen SetTo method fixes type and id. The
	/// delete variant uses the Set message type and is told apart only by DelOltFilterAdvanced.
	/// numRules is the framing count for rules.
	/// </summary>
	public class OltAdvancedFilterMessage : AutoPackMessage, ISetMessage, IDeleteMessage, IGetMessage, ICanSetCountAndArrayLength
	{
		[MessageField(PackAttributes.Tagged)]
		public TaggedLabel target = new OltTaggedPortLabel(PortLabel.Default);

		[MessageField]
		public OltGlobalRulesFlags flags;

		[MessageField(PackAttributes.Framing | PackAttributes.Default)]
		public byte numRules;

		[MessageField] 
		public BetterOltRuleEntry[] rules = new BetterOltRuleEntry[0];

		public void SetToSetMessage() { SetType(MessageTypes.Set, MessageIds.SetOltFilterAdvanced); }
		public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetOltFilterAdvanced); }
		public void SetToDeleteMessage() { SetType(MessageTypes.Set, MessageIds.DelOltFilterAdvanced); }

		public void SetLength(FieldInfo fiToSet, int newLength) { ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength); }
		public void SetLength(string countFieldName, int newLength) { ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength); }
	}

    public class UserStatsReqEntry : PackedClass
    {
        public byte statIndex;
        public UserStatsFlags flags;
    }

    public class UserStats : PackedClass
    {
        public byte index; //index in UserStatsReqEntry[] statsReq array
		public ulong bytes;
		public ulong frames;
	}

    /// <summary>
    /// Request and response share one object. numStatsToGet and statsReq are packed only in the
    /// request, and numStatsReturned and stats only in the response. The count field comes before
    /// the tagged target label on the wire.
    /// </summary>
    public class GetUserStat : AutoPackMessage, IGetMessage, ICanSetCountAndArrayLength
    {
        [MessageField(PackAttributes.Framing | PackAttributes.GetRequest)]
        public ushort numStatsToGet;

        [MessageField(PackAttributes.Tagged)]
        public PortLabel target = PortLabel.Default;

        [MessageField(PackAttributes.GetRequest)]
        public UserStatsReqEntry[] statsReq = new UserStatsReqEntry[0];

        [MessageField(PackAttributes.Framing | PackAttributes.GetResponse)]
        public ushort numStatsReturned;

        [MessageField(PackAttributes.GetResponse)]
        public UserStats[] stats = new UserStats[0];

        public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetUserStats); }

        public void SetLength(FieldInfo fiToSet, int newLength) { ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength); }
        public void SetLength(string countFieldName, int newLength) { ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength); }
    }

    /// <summary>
    /// Filters for an OLT logical link. filterCount is framing only in responses, so a request
    /// packs filters with no count in front of it.
    /// </summary>
    public class BetterOltFiltersMessage : AutoPackMessage, ISetMessage, IDeleteMessage, IGetMessage, ICanSetCountAndArrayLength
	{
		[MessageField(PackAttributes.Tagged)]
		public TaggedLabel entity = new OltTaggedLogicalLinkLabel(new MacAddress(0));

		[MessageField(PackAttributes.Framing | PackAttributes.GetResponse)]
		public ushort filterCount;

		[MessageField]
		public BetterFilterList[] filters = new BetterFilterList[0];

		public void SetToDeleteMessage()
		{
			// Sizes the list to exactly one entry before picking the type, so a delete carries a
			// single filter list; set it again if filters was grown earlier.
			SetLength("filterCount", 1);
			SetType(MessageTypes.Delete, MessageIds.DeleteOltFilter);
		}

		public void SetToSetMessage() { SetType(MessageTypes.Set, MessageIds.SetOltFilter); }

		public void SetToGetMessage()
		{
			// As with delete, a get carries exactly one filter list, which is resized here before
			// the type is set.
			SetLength("filterCount", 1);
			SetType(MessageTypes.Get, MessageIds.GetOltFilter);
		}

		public void SetLength(FieldInfo fiToSet, int newLength) { ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength); }
		public void SetLength(string countFieldName, int newLength) { ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength); }
	}


	/// <summary>
	/// stateAfterNextBoot travels in both directions, while currentState is read only from a get
	/// response.
	/// </summary>
	public class ManageOltNvsEnabled : AutoPackMessage, IGetMessage, ISetMessage
	{
		[MessageField]
		public byte stateAfterNextBoot;

		[MessageField(PackAttributes.GetResponse)]
		public byte currentState;

		public void SetToSetMessage() { SetType(MessageTypes.Set, MessageIds.HxCmdSetOltNvsEnabled); }
		public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.HxCmdGetOltNvsEnabled); }
	}

	/// <summary>
	/// Same layout and call order as BetterOltFiltersMessage, but uses the ONU filter message ids.
	/// </summary>
	public class BetterOnuFiltersMessage : AutoPackMessage, ISetMessage, IDeleteMessage, IGetMessage, ICanSetCountAndArrayLength
	{
		[MessageField(PackAttributes.Tagged)]
		public TaggedLabel entity = new OltTaggedLogicalLinkLabel(new MacAddress(0));

		[MessageField(PackAttributes.Framing | PackAttributes.GetResponse)]
		public ushort filterCount;

		[MessageField]
		public BetterFilterList[] filters = new BetterFilterList[0];

		public void SetToDeleteMessage()
		{
			SetLength("filterCount", 1);
			SetType(MessageTypes.Delete, MessageIds.DeleteOnuFilter);
		}

		public void SetToSetMessage() { SetType(MessageTypes.Set, MessageIds.SetOnuFilter); }

		public void SetToGetMessage()
		{
			SetLength("filterCount", 1);
			SetType(MessageTypes.Get, MessageIds.GetOnuFilter);
		}

		public void SetLength(FieldInfo fiToSet, int newLength) { ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength); }
		public void SetLength(string countFieldName, int newLength) { ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength); }
	}

	public class PassThroughStatsEntry : PackedClass
	{
		public ushort vlan;
		public uint numFrames;
	}

	/// <summary>
	/// Shared body of the RSTP and LACP pass-through statistics gets. resetAfterRead is packed only
	/// in the request. stats has no count field; it is framed by the MultipleFraming attribute
	/// instead.
	/// </summary>
	public class OltPassThroughStatsBase : AutoPackMessage
	{
		[MessageField(PackAttributes.Tagged)]
		public PortLabel port;

		[MessageField(PackAttributes.GetRequest)]
		public byte resetAfterRead = 0;

		[MessageField]
		public uint untaggedCount;

		[MessageField]
		public uint frameTypeMismatch;

		[MessageField]
		public uint forwardLookupFail;

		[MessageField]
		public uint softwareLueLookupFail;

		[MessageField(PackAttributes.MultipleFraming | PackAttributes.GetResponse, Description = "Only valid vlans will be listed.")]
		public PassThroughStatsEntry[] stats = new PassThroughStatsEntry[0];

		/// <summary>
		/// Converts stats array to a simple array of size 4097. The first 0-4095 indices ARE vlans and the last reserved
		/// value is for untagged frames.
		/// </summary>
		public uint[] ConvertToArray()
		{
			// Index is the VLAN id and value the frame count; VLANs with no entry stay 0. For
			// example, entries {10, 5} and {20, 7} with untaggedCount 3 give a[10]=5, a[20]=7 and
			// a[4096]=3.
			var a = new uint[4097];
			for (var i = 0; i < stats.Length; ++i)
			{
				a[stats[i].vlan] = stats[i].numFrames;
			}

			// Written after the loop, so it replaces any entry whose vlan is 4096; a vlan above
			// 4096 throws IndexOutOfRangeException in the loop.
			a[4096] = untaggedCount;

			return a;
		}
	}


	/// <summary>
	/// Subclasses only add the message id; the fields come from OltPassThroughStatsBase.
	/// </summary>
	public class OltRstpPassthroughStats : OltPassThroughStatsBase, IGetMessage
	{
		public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetOltRstpPassThroughStats); }
	}

	public class OltLacpPassthroughStats : OltPassThroughStatsBase, IGetMessage
	{
		public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetOltLacpPassThroughStats); }
	}

	/// <summary>
	/// Port label plus one settings word, shared by ONU forwarding messages such as
	/// OnuArpReplication.
	/// </summary>
	public class OnuFrameForwardingBase : AutoPackMessage
	{
		[MessageField(PackAttributes.Tagged)]
		public PortLabel onuPort = PortLabel.Default;

		[MessageField]
		public ushort settings;
	}

	public class OnuArpReplication : OnuFrameForwardingBase, IGetMessage, ISetMessage
	{
		public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetOnuArpReplication); }
		public void SetToSetMessage() { SetType(MessageTypes.Set, MessageIds.SetOnuArpReplication); }
	}

	/// <summary>
	/// Same fields as OnuFrameForwardingBase, but the target is a TaggedLabel, so it can address a
	/// logical link as well as a port.
	/// </summary>
	public class OnuLacpPassthrough : AutoPackMessage, IGetMessage, ISetMessage
	{
		[MessageField(PackAttributes.Tagged)]
		public TaggedLabel onuPortOrLink = OnuTaggedLogicalLinkLabel.Default;

		[MessageField]
		public ushort settings;

		public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetOnuLacpPassThrough); }

		public void SetToSetMessage() { SetType(MessageTypes.Set, MessageIds.SetOnuLacpPassThrough); }
	}

	public class PassThroughOverride : PackedClass
	{
		public ushort vlan;
		public PassThroughWay way;
	}

	/// <summary>
	/// Per-VLAN pass-through setting for an OLT port: defaultWay for unlisted VLANs, untaggedWay
	/// for untagged frames and count framing overrides.
	/// </summary>
	public class OltPassThroughBase : AutoPackMessage, ICanSetCountAndArrayLength
	{
		[MessageField(PackAttributes.Tagged)]
		public PortLabel oltPort = PortLabel.Default;

		[MessageField]
		public PassThroughWay defaultWay;

		[MessageField]
		public PassThroughWay untaggedWay;

		[MessageField(PackAttributes.Framing | PackAttributes.Default)]
		public ushort count = 0;

		[MessageField(Description = "only valid overrides, no default or untagged.")]
		public PassThroughOverride[] overrides = new PassThroughOverride[0];

		public void SetLength(FieldInfo fiToSet, int newLength) { ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength); }
		public void SetLength(string countFieldName, int newLength) { ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength); }
		/// <summary>
		/// converts overrides array to a simple array of size 4097, the first 0-4095 indices ARE vlans,  and the last reserved
		/// value is for untagged frames
		/// </summary>
		public PassThroughWay[] ConvertToArray()
		{
			// Builds the full table in three passes: every slot gets defaultWay, listed overrides
			// replace their VLAN and untaggedWay goes last. With defaultWay A, one override {100,
			// B} and untaggedWay C, ret[100] is B, ret[4096] is C and every other slot is A.
			var ret = new PassThroughWay[4097];

			for (var i = 0U; i < ret.Length; ++i)
			{
				ret[i] = defaultWay;
			}

			// Loops to count rather than overrides.Length, so count above the array length throws
			// IndexOutOfRangeException and count below it ignores the extra entries.
			for (var i = 0U; i < count; ++i)
			{
				ret[overrides[i].vlan] = overrides[i].way;
			}

			ret[4096] = untaggedWay;

			return ret;
		}
	}

	public class OltLacpPassthroughConfig : OltPassThroughBase, IGetMessage, ISetMessage
	{
		public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetOltLacpPassThrough); }

		public void SetToSetMessage() { SetType(MessageTypes.Set, MessageIds.SetOltLacpPassThrough); }
	}

	public class OltRstpPassthroughConfig : OltPassThroughBase, IGetMessage, ISetMessage
	{
		public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetOltRstpPassThrough); }

		public void SetToSetMessage() { SetType(MessageTypes.Set, MessageIds.SetOltRstpPassThrough); }
	}

	/// <summary>
	/// IGMP frame copy mode for the link named by target, which LinkLabel exposes for ILinkLabel.
	/// count is the framing count for vlanConfig, and SetupReporting edits one entry of that array.
	/// </summary>
	public class ManageOltIgmpProcessingMode : AutoPackMessage, ILinkLabel, IGetMessage, ISetMessage, ICanSetCountAndArrayLength
    {
		[MessageField(PackAttributes.Tagged)]
		public MacAddress target = MacAddress.Default;

		[MessageField]
		public ForwardingInfoPerOlt perOlt;
		[MessageField(PackAttributes.Framing | PackAttributes.Default)]
		public byte count;
		[MessageField]
		public HxIgmpOneVlanCopyMode[] vlanConfig = new HxIgmpOneVlanCopyMode[0];
        public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetIgmpFrameCopyMode); }

        public void SetToSetMessage() { SetType(MessageTypes.Set, MessageIds.SetIgmpFrameCopyMode); }

		public void SetLength(FieldInfo fiToSet, int newLength) { ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength); }
		public void SetLength(string countFieldName, int newLength) { ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength); }

		public MacAddress LinkLabel
		{
			get { return target; }
			set { target = value; }
		}

		/// <summary>
		/// Applies the same choice to both directions, downstream first.
		/// </summary>
		public void SetupReporting(IgmpFrameType type, ForwardingInfoPerFrameType WhenToForward, int vlanIndex)
		{
			SetupReporting(type, WhenToForward, vlanIndex, Directions.Downstream);
			SetupReporting(type, WhenToForward, vlanIndex, Directions.Upstream);
		}

		/// <summary>
		/// Sets one direction of one frame-type group on vlanConfig[vlanIndex]. vlanIndex must be
		/// below the array length, and the entry must exist, so size the array with SetLength
		/// first. AllOtherTypes maps to recvOther, and an unmatched type changes nothing.
		/// </summary>
		public void SetupReporting(IgmpFrameType type, ForwardingInfoPerFrameType WhenToForward, int vlanIndex, Directions UpOrDn)
		{
			switch (type)
            {
                case IgmpFrameType.ReceivedReport:
                    if (UpOrDn == Directions.Downstream)
                    {
                        vlanConfig[vlanIndex].recvReport.down = WhenToForward;
                    }
                    else
                    {
                        vlanConfig[vlanIndex].recvReport.up = WhenToForward;
                    }
                    break;
                case IgmpFrameType.ReceivedQuery:
                    if (UpOrDn == Directions.Downstream)
                    {
                        vlanConfig[vlanIndex].recvQuery.down = WhenToForward;
                    }
                    else
                    {
                        vlanConfig[vlanIndex].recvQuery.up = WhenToForward;
                    }
                    break;
                case IgmpFrameType.ReceivedLeave:
                    if (UpOrDn == Directions.Downstream)
                    {
                        vlanConfig[vlanIndex].recvLeave.down = WhenToForward;
                    }
                    else
                    {
                        vlanConfig[vlanIndex].recvLeave.up = WhenToForward;
                    }
                    break;
                case IgmpFrameType.GeneratedReport:
                    if (UpOrDn == Directions.Downstream)
                    {
                        vlanConfig[vlanIndex].genReport.down = WhenToForward;
                    }
                    else
                    {
                        vlanConfig[vlanIndex].genReport.up = WhenToForward;
                    }
                    break;
                case IgmpFrameType.GeneratedQuery:
                    if (UpOrDn == Directions.Downstream)
                    {
                        vlanConfig[vlanIndex].genQuery.down = WhenToForward;
                    }
                    else
                    {
                        vlanConfig[vlanIndex].genQuery.up = WhenToForward;
                    }
                    break;
                case IgmpFrameType.GeneratedLeave:
                    if (UpOrDn == Directions.Downstream)
                    {
                        vlanConfig[vlanIndex].genLeave.down = WhenToForward;
                    }
                    else
                    {
                        vlanConfig[vlanIndex].genLeave.up = WhenToForward;
                    }
                    break;
                case IgmpFrameType.AllOtherTypes:
                    if (UpOrDn == Directions.Downstream)
                    {
                        vlanConfig[vlanIndex].recvOther.down = WhenToForward;
                    }
                    else
                    {
                        vlanConfig[vlanIndex].recvOther.up = WhenToForward;
                    }
                    break;
                default:
                    break;
            }
        }

		/// <summary>
		/// Prints one block per VLAN up to count, not vlanConfig.Length, so count must not exceed
		/// the array length.
		/// </summary>
		public override string MessageData()
		{
			var sb = new StringBuilder();
			sb.Append("\nTarget: " + target);
			sb.Append("\nPer OLT Forwarding Info: " + perOlt);
			for (var i = 0; i < count; ++i)
			{
				sb.Append("\nVLAN TABLE INDEX: " + i);
				sb.Append("\n" + vlanConfig[i].MessageData());
				sb.Append("\n\n");
			}
			return sb.ToString();
		}
    }

	public class HxIgmpOneVlansStatsOneDir : PackedClass
	{
		public uint reportFrames;
		public uint leaveFrames;
		public uint queryFrames;
		public uint otherFrames;
	}

    /// <summary>
    /// One group of IGMP counters split by direction; both halves start as new objects, so neither
    /// is null.
    /// </summary>
    public class HxIgmpStatsGenOrProcessed : PackedClass
    {
        public HxIgmpOneVlansStatsOneDir down = new HxIgmpOneVlansStatsOneDir();
        public HxIgmpOneVlansStatsOneDir up = new HxIgmpOneVlansStatsOneDir();
		/// <summary>
		/// Any value other than Upstream returns down.
		/// </summary>
		public HxIgmpOneVlansStatsOneDir ByDir(Directions d)
		{
			if (d == Directions.Upstream) { return up; }
			return down;
		}
    }

    public class HxIgmpOneVlansStats : PackedClass
    {
        public HxIgmpStatsGenOrProcessed generated = new HxIgmpStatsGenOrProcessed();
        public HxIgmpStatsGenOrProcessed processed = new HxIgmpStatsGenOrProcessed();
        public HxIgmpStatsGenOrProcessed recieved = new HxIgmpStatsGenOrProcessed();

        public HxIgmpStatsGenOrProcessed rxForwarded = new HxIgmpStatsGenOrProcessed();
        public HxIgmpStatsGenOrProcessed genForwarded = new HxIgmpStatsGenOrProcessed();

        public HxIgmpStatsGenOrProcessed genSentToNet = new HxIgmpStatsGenOrProcessed();
    }

    /// <summary>
    /// IGMP copy statistics per VLAN table entry, with count as the framing count for perVlan.
    /// </summary>
    public class IgmpHostCopyStatistics : AutoPackMessage, IGetMessage, ICanSetCountAndArrayLength
    {
        [MessageField(PackAttributes.Framing | PackAttributes.Default)]
        public uint count;
        [MessageField]
        public HxIgmpOneVlansStats[] perVlan = new HxIgmpOneVlansStats[0];

        /// <summary>
        /// Last entry of perVlan; throws IndexOutOfRangeException when the array is empty.
        /// </summary>
        private HxIgmpOneVlansStats unknownVlan
        {
            get
            {
                return perVlan[perVlan.Length - 1];
            }
        }
        /// <summary>
        /// Numbers entries from 1 because of the pre-increment and walks perVlan.Length rather than
        /// count. Each entry is printed through its ToString.
        /// </summary>
        public override string MessageData()
        {
            var sb = new StringBuilder();
            sb.Append("count " + count + "\n");
            var vlanIndex = 0;
            foreach (var vStats in perVlan)
            {
                sb.Append("VLAN " + ++vlanIndex + " " + vStats + "\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds a fresh message of the same size as a zero reference, then compares only the
        /// three generated-side groups with that type's != operator. An empty perVlan returns true.
        /// </summary>
        public bool IsAllGenZero()
        {
            var zeros = new IgmpHostCopyStatistics();
            zeros.SetLength("count", perVlan.Length);
            for (var i = 0; i < perVlan.Length; ++i)
            {
                if (zeros.perVlan[i].genForwarded != perVlan[i].genForwarded || zeros.perVlan[i].genSentToNet != perVlan[i].genSentToNet || zeros.perVlan[i].generated != perVlan[i].generated)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same method as IsAllGenZero, but for the receive-side groups: rxForwarded, recieved and
        /// processed.
        /// </summary>
        public bool IsAllRxZero()
        {
            var zeros = new IgmpHostCopyStatistics();
            zeros.SetLength("count", perVlan.Length);
            for (var i = 0; i < perVlan.Length; ++i)
            {
                if (zeros.perVlan[i].rxForwarded != perVlan[i].rxForwarded || zeros.perVlan[i].recieved != perVlan[i].recieved || zeros.perVlan[i].processed != perVlan[i].processed)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same fields as SetToGetMessage; only the message id differs, and its name marks the
        /// counters as cleared on read.
        /// </summary>
        public void SetToGetAndClearMessage() { SetType(MessageTypes.Get, MessageIds.GetIgmpFrameCopyStatsClearOnRead); }
        public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetIgmpFrameCopyStats); }

        public void SetLength(FieldInfo fiToSet, int newLength) { ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength); }
        public void SetLength(string countFieldName, int newLength) { ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength); }
    }

    /// <summary>
    /// Response-only OLT identity. Equality and hashing use oltMac alone, so two replies from the
    /// same OLT compare equal even when their versions differ.
    /// </summary>
    [Serializable]
	public class GetOltInformationMessage : AutoPackMessage, ICloneable, IGetMessage, INoLabel
	{
		[MessageField(PackAttributes.GetResponse)]
		public MacAddress oltMac = MacAddress.Default;

		[MessageField(PackAttributes.GetResponse)]
		public ushort PortZero;

		[MessageField(PackAttributes.GetResponse)]
		public byte[] IEEOui = new byte[3];

		[MessageField(PackAttributes.GetResponse)]
		public ushort productCode;

		[MessageField(PackAttributes.GetResponse)]
		public ushort productVersion;

		[MessageField(PackAttributes.GetResponse)]
		public ushort firmwareVersion;

		[MessageField(PackAttributes.GetResponse)]
		public ushort jedecId;

		[MessageField(PackAttributes.GetResponse)]
		public ushort chipId;

		[MessageField(PackAttributes.GetResponse)]
		public uint chipVersion;

		[MessageField(PackAttributes.GetResponse)]
		public byte[] vendorInfo = new byte[65 - 1];

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType()) return false;

			var info = (GetOltInformationMessage) obj;

			return (info.oltMac == oltMac);
		}

		/// <summary>
		/// object.Equals returns true for two nulls and false for one null, then calls the Equals
		/// override above.
		/// </summary>
		public static bool operator ==(GetOltInformationMessage a, GetOltInformationMessage b) { return Equals(a, b); }
		public static bool operator !=(GetOltInformationMessage a, GetOltInformationMessage b) { return !Equals(a, b); }

		public override int GetHashCode() { return oltMac.GetHashCode(); }

		/// <summary>
		/// PortZero is not copied either, so it is 0 in the clone.
		/// </summary>
		public object Clone()
		{
			return new GetOltInformationMessage
			{
				oltMac = oltMac.Clone() as MacAddress,
				firmwareVersion = firmwareVersion,
				IEEOui = IEEOui.Clone() as byte[],
				productCode = productCode,
				productVersion = productVersion,
				jedecId = jedecId,
				chipId = chipId,
				chipVersion = chipVersion
			}; //This does NOT clone the vendor info
		}

		/// <summary>
		/// Unpacks the fields in two index ranges of the same reader, 0 to 7 and then 7 to 10. The
		/// second range is read only when the reader position, less a fixed 6, is still below
		/// msgLength. A shorter response leaves those later fields at their initial values.
		/// </summary>
		public override void Unpack(byte[] data)
		{
			BinaryReader r;

			base.Unpack(data, out r);

			new SendingUtil(new ClassificationContext(1,1)).AutoUnpack(this, r, myType, 0, 7, MessageTypes.Response);

			// A longer packet may be available, but must check length
			// to ensure backwards compatibility
			if (r.BaseStream.Position - 6 < this.msgLength)
			{
				new SendingUtil(new ClassificationContext(1,1)).AutoUnpack(this, r, myType, 7, 10, MessageTypes.Response);
			}
		}

		public void SetToGetMessage() { SetType(MessageTypes.Get, MessageIds.GetOltInformation); }
	}

    /// <summary>
    /// Builds a get with a chosen id, correlation tag and stated length. correlationTag,
    /// fakeMessageId and specifiedMessageLength have no MessageField, so they are not packed as
    /// body fields. actualDataLength frames dataPortion, and GetLength returns
    /// specifiedMessageLength through IFakeLength, so it can differ from the data sent.
    /// </summary>
    public class SendBadMessageToOlt : AutoPackMessage, ICanSetCountAndArrayLength, IGetMessage, IFakeLength
    {
        public ushort correlationTag;
        
        public ushort fakeMessageId;

        [MessageField(PackAttributes.Framing)]
        public ushort actualDataLength = 0;

        public ushort specifiedMessageLength;

        [MessageField(PackAttributes.GetRequest)]
        public byte[] dataPortion = new byte[0];

        public override byte[] Pack(ushort corrTag)
        {
            // Set before base.Pack so the packed message carries fakeMessageId. The corrTag
            // argument is ignored in favour of the correlationTag field.
            msgId = fakeMessageId;
            return base.Pack(correlationTag);
        }
        public void SetLength(FieldInfo fiToSet, int newLength) { ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength); }
        public void SetLength(string countFieldName, int newLength) { ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength); }
        /// <summary>
        /// Casts any ushort to MessageIds, including values with no named member.
        /// </summary>
        public void SetToGetMessage() { SetType(MessageTypes.Get, (MessageIds)fakeMessageId); }
        public ushort GetLength() { return specifiedMessageLength; }
    }
}

namespace OltMessages
{
	/// <summary>
	/// Tags a BeltaraInfoTlvBase subclass with the value of the classifying field that selects it;
	/// the parameterless form gives no value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class BeltaraInfoClassifierAttribute : ObjectClassifierAttribute
	{
		public BeltaraInfoClassifierAttribute(object classifier)
			: base(classifier) {}

		public BeltaraInfoClassifierAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class InfoTlvClassifierAttribute : ObjectClassifierAttribute
	{
		public InfoTlvClassifierAttribute(object classifier)
			: base(classifier) {}
		public InfoTlvClassifierAttribute() { }
	}

	/// <summary>
	/// Header of one vendor information TLV. vendorOui is the classifying field, matched against
	/// InfoTlvClassifier values on the subclasses, and length is marked as the TLV length field.
	/// </summary>
	public class InfoTlv : AutoPackable, IUsesClassifier
	{
		[MessageField, ClassifiedBy(typeof (InfoTlvClassifierAttribute))]
		public Oui vendorOui;

		[MessageField, FieldIsTlvLength(0)]
		public ushort length; //TLV Length
	}

	/// <summary>
	/// infoLen is the framing count for fwver; the chipset, serial number and capabilities blocks
	/// follow it in order.
	/// </summary>
	[InfoTlvClassifier("111111")]
	public class InfoTlvTelbezo : InfoTlv
	{
		[MessageField]
		public byte telbezoExtVer;

		[MessageField(PackAttributes.Framing | PackAttributes.Default)]
		public byte infoLen;

		[MessageField]
		public byte[] fwver = new byte[0];

		[MessageField]
		public VelvaLin.Telbezo.TkTelbezoOnuChipsetIdParams chipId = new VelvaLin.Telbezo.TkTelbezoOnuChipsetIdParams();

		[MessageField]
		public VelvaLin.Telbezo.TkTelbezoOnuSerialNumberParams sn = new VelvaLin.Telbezo.TkTelbezoOnuSerialNumberParams();

		[MessageField]
		public VelvaLin.Telbezo.TkTelbezoOnuCapabilitiesParams caps = new VelvaLin.Telbezo.TkTelbezoOnuCapabilitiesParams();

		public static object GetClassifier()
		{
			return Oui.Telbezo;
		}
	}

	/// <summary>
	/// Carries no classifier value, and val is framed by MultipleFraming rather than by a count
	/// field.
	/// </summary>
	[InfoTlvClassifier]
	public class InfoTlvUnknown : InfoTlv
	{
		[MessageField(PackAttributes.MultipleFraming)]
		public byte[] val;
	}

	public class BeltaraInfoTlvBase : AutoPackable, IUsesClassifier
	{
		/// <summary>
		/// Selects the BeltaraInfoTlvBase subclass through BeltaraInfoClassifier.
		/// </summary>
		[MessageField(PackAttributes.Response), ClassifiedBy(typeof (BeltaraInfoClassifierAttribute))]
		public ushort extentionsSupported;
	}

	/// <summary>
	/// Chosen when extentionsSupported matches BeltaraExtInfoTag.NotExist, and adds nothing beyond
	/// that field.
	/// </summary>
	[BeltaraInfoClassifier(BeltaraExtInfoTag.NotExist)]
	public class BeltaraInfoNotExist : BeltaraInfoTlvBase
	{
		//No other members
	}
}
