/*
 * Declares the IGMP, MPCP, MDIO, bridging and LUE field-select messages, and the small records
 * they carry, all laid out for the AutoPacker through MessageField flags and PackedClass or
 * IPackable element types. Each message picks its kind and id by calling SetType inside its
 * SetToGet, Set, Add or DeleteMessage method, and several constructors do this at once. Messages
 * with count fields hand resizing, by FieldInfo or by the count field's name, to
 * ICanGetSetLengthHelper. ManageIgmpGroups needs its type set and its arrays sized before
 * per-index setup, and GetIgmpGroupStatusPerVlan merges a reply that arrives in numbered parts
 * through UnpackMore.
 */
using System;
using System.IO;
using Utilities;
using OltCommunicationLib;
using System.Reflection;
using AutoPacker;

namespace OltMessages
{
    /// <summary>
    /// Four 64-bit counters for one fifo. Pack and Unpack hand the whole object to a fresh
    /// SendingUtil built with null instead of writing each counter, so the bytes follow whatever
    /// that helper derives from the public fields.
    /// </summary>
    public class IgmpFifoStat : IPackable
    {
        public ulong BytesTx;
        public ulong BytesDropped;
        public ulong FramesTx;
        public ulong FramesDropped;

        public IgmpFifoStat()
        {
            
        }

        public override string ToString()
        {
            return "Bytes TX: " + BytesTx + " Bytes dropped " + BytesDropped + " Frames TX " + FramesTx + " Frames Dropped " + FramesDropped;
        }

        /// <summary>
        /// Reading constructor: the counters come straight from the reader at its current position,
        /// so the reader moves past this record.
        /// </summary>
        public IgmpFifoStat(BinaryReader b)
        {
            this.Unpack(b);
        }
        public void Pack(BinaryWriter b)
        {
            new SendingUtil(null).WritePublicFields(this, b);
        }

        public void Unpack(BinaryReader b)
        {
            new SendingUtil(null).ReadPublicFields(this, b);
        }
    }

    /// <summary>
    /// Fifo statistics request. flags is marked both WRITE and READ, count only WRITE, and
    /// fifoStats only READ, so the count goes out with the request while the array is filled only
    /// from the reply.
    /// </summary>
    public class GetIgmpFifoStatistics : AutoPackMessage, IGetMessage, ICanSetCountAndArrayLength
    {
        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.READ | PackAttributes.WRITE)]
        public uint flags;

        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.CAN_UNPACK_SCALAR_FROM_CONNECTED_HIGHER_BITS | PackAttributes.WRITE)]
        public ushort count = 0;

        [MessageField(PackAttributes.ARRAY | PackAttributes.CAN_SIZE | PackAttributes.READ)]
        public IgmpFifoStat[] fifoStats = new IgmpFifoStat[0];

        #region ISetCountMessage
        /// <summary>
        /// Both SetLength overloads defer to ICanGetSetLengthHelper; this one names the count field
        /// by FieldInfo, and the next names it by a string.
        /// </summary>
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        /// <summary>
        /// Callers in this file pass literal field names such as "count" and "delCount", so a
        /// renamed count field no longer matches those strings.
        /// </summary>
        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion

        /// <summary>
        /// Marks the message as a GET with the GetIgmpFifoStatistics id; the other SetTo...Message
        /// methods below follow the same pattern with their own ids.
        /// </summary>
        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetIgmpFifoStatistics);
        }
    }

    /// <summary>
    /// One group to remove: its fifo, the leave way, the tagged port and the group label. Both
    /// labels start as new default instances, the group label as a VLAN plus IPv4 label, so a new
    /// entry has no null labels.
    /// </summary>
    public class HxIgmpGroupEntryDelete : PackedClass
    {
        public ushort fifo;
        public HxLeaveWays leaveWay;

        public TaggedPortLabel portLabel = new OltTaggedPortLabel(PortLabel.Default);
        public HxMulticastLabel groupLbl = new HxMulticastLabelVlanIpV4();
    }

    /// <summary>
    /// Entry for get and add. It carries a join way where the delete entry has a leave way, and it
    /// has no port label of its own.
    /// </summary>
    public class HxIgmpGroupEntryGetOrSet : PackedClass
    {
        public ushort fifo;
        public HxJoinWays joinWay;
        public HxMulticastLabel groupLbl = new HxMulticastLabelVlanIpV4();
    }

    /// <summary>
    /// ManageIgmpGroups uses this subclass for get and add, so that each entry also names its
    /// tagged port.
    /// </summary>
    public class HxIgmpGroupEntryGetOrSetWithTaggedLabel : HxIgmpGroupEntryGetOrSet
    {
        public TaggedPortLabel portLabel = new OltTaggedPortLabel(PortLabel.Default);
    }

    //This is a real class with the design goal of simply packing and unpacking itself.

    public class IgmpVlanIpFifo : IPackable
    {
        /// <summary>
        /// One row of a group status reply, holding the VLAN id, the group address and the fifo;
        /// both the per-VLAN and the per-group status messages use it.
        /// </summary>
        public ushort vlan;
        /// <summary>
        /// Defaults to IpAddress.Default, which the parameterless constructor keeps until Unpack or
        /// a caller replaces it.
        /// </summary>
        public IpAddress groupIp = IpAddress.Default;
        public ushort fifo;

        public override string ToString()
        {
            return "Vid: " + vlan + " IP " + groupIp + " Fifo " + fifo;
        }

        public IgmpVlanIpFifo(ushort vlan, IpAddress groupIp, ushort fifo)
        {
            this.vlan = vlan;
            this.groupIp = groupIp;
            this.fifo = fifo;
        }

        public IgmpVlanIpFifo()
        {
            
        }

        public IgmpVlanIpFifo(BinaryReader b)
        {
            this.Unpack(b);
        }
        /// <summary>
        /// Packs and unpacks through a fresh SendingUtil, the same way IgmpFifoStat does.
        /// </summary>
        public void Pack(BinaryWriter b)
        {
            new SendingUtil(null).WritePublicFields(this, b);
        }
        public void Unpack(BinaryReader b)
        {
            new SendingUtil(null).ReadPublicFields(this, b);
        }
    }

    /// <summary>
    /// Per-VLAN group status. The request carries netVid, and a reply may come in several numbered
    /// parts that UnpackMore joins into one groups array.
    /// </summary>
    public class GetIgmpGroupStatusPerVlan : AutoPackMessage, IGetMessage, ICanUnpackMoreThanOnce
    {
        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.WRITE | PackAttributes.READ)]
        public ushort netVid;

        //This field only valid on response in the unpack more routine
        [MessageField(PackAttributes.CAN_SIZE | PackAttributes.ARRAY | PackAttributes.READ)]
        public ushort seqNum;

        /// <summary>
        /// Marked READ only here, unlike the fifo statistics count, so it comes from the reply
        /// rather than going out with the request.
        /// </summary>
        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.CAN_UNPACK_SCALAR_FROM_CONNECTED_HIGHER_BITS | PackAttributes.READ)]
        public ushort count = 0;

        [MessageField(PackAttributes.CAN_SIZE | PackAttributes.ARRAY | PackAttributes.READ)]
        public IgmpVlanIpFifo[] groups = new IgmpVlanIpFifo[0];


        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetIgmpGroupStatusPerVlan);
        }

        #region ICanUnpackMoreThanOnce Members

        /// <summary>
        /// Keeps the groups and seqNum gathered so far, then unpacks the new part over this object,
        /// which replaces them. It requires the new seqNum to be exactly one above the old, then
        /// appends the new groups after the old. Example: holding 3 groups at seq 4, a part with
        /// seq 5 and 2 groups leaves 5 groups and count 5, while a part with seq 6 throws. If
        /// called before any part, prevSeq is 0 and prevGroups is empty, so the first part must
        /// carry seq 1.
        /// </summary>
        public void UnpackMore(byte[] rxBytes)
        {
            IgmpVlanIpFifo[] prevGroups = groups;
            ushort prevSeq = seqNum;

            Unpack(rxBytes);

            // seqNum - 1 is evaluated as int, so a part whose seqNum is 0 gives -1, never matches,
            // and always throws. On a throw the object already holds only the new part, because
            // the earlier groups lived only in prevGroups.
            if (prevSeq != seqNum-1)
                throw new Exception("last sequence " + prevSeq + " not equal " + seqNum + " -1");
            IgmpVlanIpFifo[] newGroups = new IgmpVlanIpFifo[prevGroups.Length + groups.Length];
            Array.Copy(prevGroups, 0, newGroups, 0, prevGroups.Length);
            Array.Copy(groups, 0, newGroups, prevGroups.Length, groups.Length);
            groups = newGroups;
            // count is cast to ushort, so it reflects the merged length only while that length
            // stays at or below 65535.
            count = (ushort) groups.Length;
        }

        #endregion
    }

    /// <summary>
    /// A pair of uint settings, packed through SendingUtil like the other IPackable records. Each
    /// IgmpVlanEntry holds one, and ManageIgmpVlanProvisoning carries one as a header field.
    /// </summary>
    public class IgmpAlarmSettings : IPackable
    {
        public uint SetBw;
        public uint ClrBw;

        public IgmpAlarmSettings()
        {
        }

        public IgmpAlarmSettings(BinaryReader b)
        {
            this.Unpack(b);
        }

        public void Pack(BinaryWriter b)
        {
            new SendingUtil(null).WritePublicFields(this, b);
        }

        public void Unpack(BinaryReader b)
        {
            new SendingUtil(null).ReadPublicFields(this, b);
        }

        /// <summary>
        /// Prints through ClassPrinter.WriteObject instead of building its own string like the
        /// other records.
        /// </summary>
        public override string ToString()
        {
            return ClassPrinter.WriteObject(this);
        }
    }

    /// <summary>
    /// Five single-byte selector settings for one LUE field, used as the array element of
    /// BetterManageOnuLueFieldSelects.
    /// </summary>
    public class BetterLueFieldSelect : PackedClass, ICloneable
    {
        public byte ReferenceCount;
        public byte LayerSelect;
        public byte DwordOffset;
        public byte LeastSignificantBit;
        public byte BitWidth;

        #region ICloneable Members

        /// <summary>
        /// Every field is a byte, so copying the five values gives a fully independent copy.
        /// </summary>
        public object Clone()
        {
            return new BetterLueFieldSelect()
                        {
                            ReferenceCount = this.ReferenceCount,
                            LeastSignificantBit = this.LeastSignificantBit,
                            LayerSelect = this.LayerSelect,
                            DwordOffset = this.DwordOffset,
                            BitWidth = this.BitWidth
                        };
        }

        #endregion
    }

    /// <summary>
    /// Gets or sets an ONU's LUE field selectors. numFields is a header field marked
    /// CAN_ALWAYS_FIT_MINUS_CONSTANT, and fieldSelects is both written and read. target carries
    /// only SET_ON_UNPACK_IF_DATA, with no WRITE or READ flag.
    /// </summary>
    public class BetterManageOnuLueFieldSelects : AutoPackMessage, IGetMessage, ISetMessage, ICanSetCountAndArrayLength, IPortLabel
    {
        [MessageField(PackAttributes.CAN_ALWAYS_FIT_MINUS_CONSTANT | PackAttributes.ALWAYS_IN_HEADER | PackAttributes.WRITE  | PackAttributes.READ)]
        public byte numFields = 0;

        [MessageField(PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public PortLabel target = PortLabel.Default;

        [MessageField(PackAttributes.ARRAY | PackAttributes.CAN_SIZE | PackAttributes.WRITE | PackAttributes.READ)]
        public BetterLueFieldSelect[] fieldSelects = new BetterLueFieldSelect[0];

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetOnuLueFieldSelectors);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.SET, MessageIds.SetOnuLueFieldSelectors);
        }

        #endregion

        #region ISetCountMessage
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion

        #region IPortLabel Members

        /// <summary>
        /// Reads and writes target directly, so the port label and the target field are one value.
        /// </summary>
        public PortLabel MyPortLabel
        {
            get
            {
                return target;
            }
            set
            {
                target = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Per-VLAN entry for ONU IGMP provisioning; maxGroups is a byte, so its limit ranges from 0 to
    /// 255.
    /// </summary>
    public class OnuIgmpVlanEntry : PackedClass
    {
        public ushort netVid;               //The network side VLAN
        public ushort eponVid;              //The EPON side VLAN
        public byte maxGroups = 0;          //The maximum number of multicast groups allowable on this VLAN.
    }

    /// <summary>
    /// Per-VLAN entry for IGMP VLAN provisioning: two bandwidth bounds, a per-channel default, and
    /// an IgmpAlarmSettings created for each entry, so entries share no alarm object.
    /// </summary>
    public class IgmpVlanEntry : PackedClass
    {
        public ushort NetVid;               //The network side VLAN
        public ushort EponVid;              //The EPON side VLAN
        public uint MinBwMbps = 0;
        public uint MaxBwMbps = 0;
        public uint DefaultPerChBw = 0;
        public IgmpAlarmSettings alarmSettings = new IgmpAlarmSettings();
    }

    /// <summary>
    /// ONU IGMP provisioning. numVlans, onu and action are header fields, vlans is the body array,
    /// and LinkLabel maps straight onto onu.
    /// </summary>
    public class ManageOnuIgmpVlanProvisoning : AutoPackMessage, IGetMessage, ISetMessage, ICanSetCountAndArrayLength, ILinkLabel
    {
        [MessageField(PackAttributes.CAN_ALWAYS_FIT_MINUS_CONSTANT | PackAttributes.ALWAYS_IN_HEADER | PackAttributes.WRITE | PackAttributes.READ)]
        public byte numVlans = 0;

        /// <summary>
        /// Sent in the header and read back, and set on unpack only when the reply carries it.
        /// </summary>
        [MessageField(PackAttributes.ALWAYS_IN_HEADER | PackAttributes.WRITE | PackAttributes.READ | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public MacAddress onu = MacAddress.Default;

        [MessageField(PackAttributes.ARRAY | PackAttributes.CAN_SIZE | PackAttributes.WRITE | PackAttributes.READ)]
        public OnuIgmpVlanEntry[] vlans = new OnuIgmpVlanEntry[0];

        [MessageField(PackAttributes.ALWAYS_IN_HEADER | PackAttributes.READ | PackAttributes.WRITE)]
        public OnuActionsForUnknownGroups action;

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetOnuIgmpProvisioning);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.SET, MessageIds.SetOnuIgmpProvisioning);
        }

        #region ISetCountMessage
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion

        #endregion

        #region ILinkLabel Members

        /// <summary>
        /// The getter and setter go straight to onu, so setting LinkLabel changes the ONU address
        /// sent in the header.
        /// </summary>
        public MacAddress LinkLabel
        {
            get
            {
                return onu;
            }
            set
            {
                onu = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// IGMP VLAN provisioning with no label field, implementing INoLabel. NumVlans, FcfsPoolSize
    /// and FcfsAlarmSettings go in the header, and Vlans goes in the body.
    /// </summary>
    public class ManageIgmpVlanProvisoning : AutoPackMessage, IGetMessage, ISetMessage, INoLabel, ICanSetCountAndArrayLength
    {
        [MessageField(PackAttributes.CAN_ALWAYS_FIT_MINUS_CONSTANT | PackAttributes.ALWAYS_IN_HEADER | PackAttributes.WRITE | PackAttributes.READ)]
        public byte NumVlans = 0;

        [MessageField(PackAttributes.ARRAY | PackAttributes.CAN_SIZE | PackAttributes.WRITE | PackAttributes.READ)]
        public IgmpVlanEntry[] Vlans = new IgmpVlanEntry[0];

        [MessageField(PackAttributes.ALWAYS_IN_HEADER | PackAttributes.WRITE | PackAttributes.READ)]
        public uint FcfsPoolSize = 0;

        /// <summary>
        /// A nested IPackable in the header, created with each message so that it starts non-null
        /// when packed.
        /// </summary>
        [MessageField(PackAttributes.ALWAYS_IN_HEADER | PackAttributes.WRITE | PackAttributes.READ)]
        public IgmpAlarmSettings FcfsAlarmSettings = new IgmpAlarmSettings();

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetIgmpVlanProvisioning);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.SET, MessageIds.SetIgmpVlanProvisioning);
        }

        #region ISetCountMessage
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// V2 per-VLAN group query. vlan and portLabel are written in the header and reset from a reply
    /// that carries them. groups has no count field and is marked FILL instead of CAN_SIZE.
    /// </summary>
    public class GetIgmpGroupsForVlanV2 : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.WRITE | PackAttributes.ALWAYS_IN_HEADER | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public ushort vlan;

        [MessageField(PackAttributes.WRITE | PackAttributes.ALWAYS_IN_HEADER | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public TaggedPortLabel portLabel = new OltTaggedPortLabel(PortLabel.Default);

        [MessageField(PackAttributes.FILL | PackAttributes.ARRAY | PackAttributes.READ)]
        public HxIgmpGroupEntryGetOrSet[] groups = new HxIgmpGroupEntryGetOrSet[0];

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetIgmpGroupStatusPerVlanV2);
        }

        #endregion
    }

    /// <summary>
    /// One message for getting, adding and deleting IGMP groups. Get and add use getOrSetCount and
    /// getOrSetGroups; delete uses delCount and delGroups, which are marked WRITE only. Setup calls
    /// depend on both the type and the sizes, so the order is: set the type, size the matching
    /// array with SetGetOrSetCount or SetDeleteCount, then fill each index with a SetupIpv4Group
    /// call.
    /// </summary>
    public class ManageIgmpGroups : AutoPackMessage, IGetMessage, IAddMessage, IDeleteMessage, ICanSetCountAndArrayLength
    {
        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.WRITE | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public ushort delCount = 0;

        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.CAN_UNPACK_SCALAR_FROM_CONNECTED_HIGHER_BITS | PackAttributes.WRITE | PackAttributes.READ | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public ushort getOrSetCount;

        [MessageField(PackAttributes.ARRAY | PackAttributes.CAN_SIZE | PackAttributes.WRITE)]
        public HxIgmpGroupEntryDelete[] delGroups = new HxIgmpGroupEntryDelete[0];

        [MessageField(PackAttributes.ARRAY | PackAttributes.CAN_SIZE | PackAttributes.WRITE | PackAttributes.READ | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public HxIgmpGroupEntryGetOrSetWithTaggedLabel[] getOrSetGroups = new HxIgmpGroupEntryGetOrSetWithTaggedLabel[0];

        #region helpers
        #region constructors
        /// <summary>
        /// Sets both counts to 0 through the helper by field name, so a new message starts with no
        /// entries in either array.
        /// </summary>
        public ManageIgmpGroups()
        {
            this.SetLength("getOrSetCount", 0);
            this.SetLength("delCount", 0);
        }
        #endregion // constructors

        #region setups per index
        /// <summary>
        /// Delete setup passes the leave way through the shared byte argument and always uses fifo
        /// 0.
        /// </summary>
        public void SetupIpv4GroupDelete(TaggedPortLabel p, int idx, ushort vlan, IpAddress groupAddr, HxLeaveWays leaveWay)
        {
            SetupIpv4Group(p, idx, vlan, groupAddr, (byte)leaveWay, 0);
        }

        /// <summary>
        /// Get setup sends the join way for value 0 and fifo 0.
        /// </summary>
        public void SetupIpv4GroupGet(TaggedPortLabel p, int idx, ushort vlan, IpAddress groupAddr)
        {
            SetupIpv4Group(p, idx, vlan, groupAddr, 0, 0);
        }

        public void SetupIpv4GroupAdd(TaggedPortLabel p, int idx, ushort vlan, IpAddress groupAddr, HxJoinWays joinWay, ushort fifo)
        {
            SetupIpv4Group(p, idx, vlan, groupAddr, (byte)joinWay, fifo);
        }

        /// <summary>
        /// Writes entry idx of the array that matches myType. GET and ADD fill getOrSetGroups,
        /// casting the byte to HxJoinWays; DELETE fills delGroups, casting it to HxLeaveWays; any
        /// other type throws. idx must lie within the length last set for that array, and the slot
        /// must already hold an element, or indexing fails. Calling the delete setup while the type
        /// is still GET puts the leave way into getOrSetGroups as a join way.
        /// </summary>
        protected void SetupIpv4Group(TaggedPortLabel p, int idx, ushort vlan, IpAddress groupAddr, byte joinOrLeave, ushort fifo)
        {
            if (this.myType == AutoPacker.MessageTypes.GET || this.myType == AutoPacker.MessageTypes.ADD)
            {
                getOrSetGroups[idx].portLabel = p;
                getOrSetGroups[idx].groupLbl = new HxMulticastLabelVlanIpV4(vlan, groupAddr);
                getOrSetGroups[idx].joinWay = (HxJoinWays)joinOrLeave;
                getOrSetGroups[idx].fifo = fifo;
            }
            else if (this.myType == AutoPacker.MessageTypes.DELETE)
            {
                delGroups[idx].portLabel = p;
                delGroups[idx].groupLbl = new HxMulticastLabelVlanIpV4(vlan, groupAddr);
                delGroups[idx].leaveWay = (HxLeaveWays)joinOrLeave;
                delGroups[idx].fifo = fifo;
            }
            else
            {
                throw new Exception("Unexpected message type " + myType);
            }
        }
        #endregion // setups per index

        #region parent In Body
        
        /// <summary>
        /// Both wrappers depend on the literal names "getOrSetCount" and "delCount" matching the
        /// count fields.
        /// </summary>
        public void SetGetOrSetCount(Int32 newValue)
        {
            this.SetLength("getOrSetCount", newValue);
        }

        public void SetDeleteCount(Int32 newValue)
        {
            this.SetLength("delCount", newValue);
        }
        #endregion // parent In Body
        #endregion // helpers

        #region IGetMessage
        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetIgmpGroups);
        }
        #endregion

        #region ISetCountMessage
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion

        /// <summary>
        /// Clears the delete count before switching to ADD, so entries left from a delete setup are
        /// dropped from the add.
        /// </summary>
        public void SetToAddMessage()
        {
            this.SetLength("delCount", 0);
            this.SetType(AutoPacker.MessageTypes.ADD, MessageIds.AddIgmpGroups);
        }

        /// <summary>
        /// Mirror of the add case: zeroes getOrSetCount before switching to DELETE. SetToGetMessage
        /// clears neither count.
        /// </summary>
        public void SetToDeleteMessage()
        {
            this.SetLength("getOrSetCount", 0);
            this.SetType(AutoPacker.MessageTypes.DELETE, MessageIds.DeleteIgmpGroups);
        }
    }

    /// <summary>
    /// Per-group status query. count is sent with the request, and the constructor sets it to 5
    /// through the helper. groups is a READ array marked FILL rather than sized by count.
    /// </summary>
    public class GetIgmpGroupStatusPerGroup : AutoPackMessage, IGetMessage, ICanSetCountAndArrayLength
    {
        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.CAN_UNPACK_SCALAR_FROM_CONNECTED_HIGHER_BITS | PackAttributes.WRITE)]
        public ushort count;

        [MessageField(PackAttributes.ARRAY | PackAttributes.FILL | PackAttributes.READ)]
        public IgmpVlanIpFifo[] groups = new IgmpVlanIpFifo[0];

        public GetIgmpGroupStatusPerGroup()
        {
            this.SetLength("count", 5);
        }

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetIgmpGroupStatusPerGroup);
        }

        #region ISetCountMessage
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion
    }

    /// <summary>
    /// FIFO allocation query: count is sent, and stats is read as a uint array marked CAN_SIZE.
    /// Unlike the CAC status and statistics messages, no constructor sets the type, so
    /// SetToGetMessage must be called before use.
    /// </summary>
    public class IgmpFifoAllocationMessage : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.CAN_UNPACK_SCALAR_FROM_CONNECTED_HIGHER_BITS | PackAttributes.WRITE)]
        public ushort count;

        [MessageField(PackAttributes.ARRAY | PackAttributes.CAN_SIZE | PackAttributes.READ)]
        public uint[] stats = new uint[0];

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetIgmpFifoAllocations);
        }
    }

    /// <summary>
    /// CAC status query with the same layout as the allocation query, but stats carries both
    /// CAN_SIZE and FILL, and the constructor sets GET at once.
    /// </summary>
    public class IgmpCacStatusMessage : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.CAN_UNPACK_SCALAR_FROM_CONNECTED_HIGHER_BITS | PackAttributes.WRITE)]
        public ushort count;

        [MessageField(PackAttributes.ARRAY | PackAttributes.CAN_SIZE | PackAttributes.FILL | PackAttributes.READ)]
        public uint[] stats = new uint[0];

        public IgmpCacStatusMessage()
        {
            this.SetToGetMessage();
        }

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetIgmpCacStatus);
        }
    }

    /// <summary>
    /// IGMP statistics query whose body is a run of uint counters, each marked FILL and READ, after
    /// the Flags enum.
    /// </summary>
    public class IgmpStatisticsMessage : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.FILL | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public IgmpStatsFlags Flags;
        /// <summary>
        /// A uint view of Flags: the getter and setter cast both ways, so both names hold one
        /// value. As a property it carries no MessageField attribute.
        /// </summary>
        public uint flags
        {
            get { return (uint)Flags; }
            set { Flags = (IgmpStatsFlags)value; }
        }

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint intervalsIgmpDosProtectionEnabledMs = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint discardMsgs = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint generalQueryMsgsRx = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint generalQueryMsgsTx = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint groupSpecificQueryMsgsRxKnownGroup = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint groupSpecificQueryMsgsRxUnknownGroup = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint groupSpecificQueryMsgsTx = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint igmpJoinRefusedBecauseProvisionedToReject = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint igmpJoinRefusedCouldNotMapPonVidToNetVid = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint igmpJoinRefusedFifoAllocationFailedForcedFifo = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint igmpJoinRefusedFifoAllocationFailedPickedFifo = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint igmpJoinRefusedMaxIgmpBwExceeded = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint igmpJoinRefusedTooManyGroups = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint instancesDosProtectionApplied = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint invalidMsgs = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint joinDuringLmqSequence = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint joinForGroupAlreadyJoined = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint joinForGroupNotAlreadyJoined = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint leavesForKnownGroupRx = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint leavesForUnknownGroupRx = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint leavesWhileInLmqCycle = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint leaveTxBecauseGeneralTimerExpired = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint leaveTxBecauseLastMemQueryCtrExpired = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint leaveTxBecauseProxyGoingDown = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint msgAllocFailures = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint msgSendFailures = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint reportMsgsTx = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint reportsInResponseToGeneralQueryTx = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint reportsInResponseToGroupSpecificQueryTx = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint timerCreateFailures = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint unknownMsgs = 0;

        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint igmpJoinFailedNoSearchTableRoom = 0;
        /// <summary>
        /// The MessageContinueOnlyIfDataLeft argument is sizeof(ulong), 8 bytes, which is the size
        /// of this uint and the uint after it together.
        /// </summary>
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        [MessageContinueOnlyIfDataLeft(sizeof(ulong))]
        public uint igmpJoinRefusedBecauseNotIpMcAddress = 0;
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint igmpJoinIgnoredBecauseInAlwaysForwardRange = 0;
        /// <summary>
        /// Preallocated to 8 entries, 32 bytes, with no count field of its own.
        /// </summary>
        [MessageField(PackAttributes.FILL | PackAttributes.READ)]
        public uint[] igmpJoinRefusedPerVidMaxExceeded = new uint[8];

        /// <summary>
        /// Built already as a GET, so a new instance needs no SetToGetMessage call.
        /// </summary>
        public IgmpStatisticsMessage()
        {
            this.SetToGetMessage();
        }

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetIgmpStatistics);
        }
    }

    /// <summary>
    /// MPCP statistics query. direction is sent, the eight uint counters are read, and target is a
    /// header label that defaults to a logical-link label for MacAddress.Default. The constructor
    /// sets GET.
    /// </summary>
    public class MpcpStatisticsMessage : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.CAN_UNPACK_SCALAR_FROM_CONNECTED_HIGHER_BITS | PackAttributes.WRITE)]
        public Directions direction;

        [MessageField(PackAttributes.READ)]
        public uint Frames;
        [MessageField(PackAttributes.READ)]
        public uint DiscoveryWindows;
        [MessageField(PackAttributes.READ)]
        public uint DiscoveryTimeout;
        [MessageField(PackAttributes.READ)]
        public uint RegisterRequests;
        [MessageField(PackAttributes.READ)]
        public uint RegisterAcks;
        [MessageField(PackAttributes.READ)]
        public uint RegisterReports;
        [MessageField(PackAttributes.READ)]
        public uint Gates;
        [MessageField(PackAttributes.READ)]
        public uint Registers;

        [MessageField(PackAttributes.CAN_ALWAYS_FIT | PackAttributes.ALWAYS_IN_HEADER | PackAttributes.WRITE | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public TaggedLabel target = new OltTaggedLogicalLinkLabel(MacAddress.Default);

        public MpcpStatisticsMessage()
        {
            this.SetToGetMessage();
        }

        /// <summary>
        /// Prints six of the counters, one per line; RegisterAcks and RegisterReports are not part
        /// of the text.
        /// </summary>
        public override string ToString()
        {
            return "Frames: " + Frames + "\nDiscoveryWindows: " + DiscoveryWindows + "\nDiscovery Timeouts: " + DiscoveryTimeout + "\nRegister requests: " + RegisterRequests + "\nGates: " + Gates + "\nRegisters: " + Registers;
        }

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetMpcpStatistics);
        }
    }

    /// <summary>
    /// ONU PHY register access over MDIO. PhyAddress and RegisterAddress are sent only,
    /// BitsToAffect and ValueToReadOrSet go both ways, and Onu is the header address that LinkLabel
    /// maps onto. The constructor starts it as a GET, and SetToSetMessage switches it.
    /// </summary>
    public class ManageOnuPhyAddressableMdio : AutoPackMessage, IGetMessage, ISetMessage, ILinkLabel
    {
        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.WRITE)]
        public byte PhyAddress;

        [MessageField(PackAttributes.CAN_SIZE_VALUE | PackAttributes.WRITE)]
        public UInt16 RegisterAddress;

        [MessageField(PackAttributes.WRITE | PackAttributes.READ)]
        public UInt16 BitsToAffect;

        [MessageField(PackAttributes.WRITE | PackAttributes.READ)]
        public UInt16 ValueToReadOrSet;

        [MessageField(PackAttributes.ALWAYS_IN_HEADER | PackAttributes.WRITE | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public MacAddress Onu = MacAddress.Default;

        public ManageOnuPhyAddressableMdio()
        {
            SetToGetMessage();
        }

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetONUPHYAddressableMDIO);
        }

        public void SetToSetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.SET, MessageIds.SetONUPHYAddressableMDIO);
        }

        #region ILinkLabel Members

        public MacAddress LinkLabel
        {
            get
            {
                return this.Onu;

            }
            set
            {
                this.Onu = value;

            }
        }

        #endregion
    }

    /// <summary>
    /// Bridging mode get and set. bridgingMode and macEntries go both ways, and the header
    /// linkLabel is set on unpack when the reply carries it.
    /// </summary>
    public class BridgingModeMessage : AutoPackMessage, ISetMessage, IGetMessage, ILinkLabel
    {
        [MessageField(PackAttributes.WRITE | PackAttributes.READ)]
        public BridgeModes bridgingMode;

        [MessageField(PackAttributes.WRITE | PackAttributes.READ)]
        public ushort macEntries;

        [MessageField(PackAttributes.CAN_ALWAYS_FIT | PackAttributes.ALWAYS_IN_HEADER | PackAttributes.WRITE | PackAttributes.SET_ON_UNPACK_IF_DATA)]
        public LogicalLinkLabel linkLabel = LogicalLinkLabel.Default;

        /// <summary>
        /// Wraps the MAC in a new LogicalLinkLabel; the parameterless constructor leaves
        /// LogicalLinkLabel.Default in place.
        /// </summary>
        public BridgingModeMessage(MacAddress linkLabel)
        {
            this.linkLabel = new LogicalLinkLabel(linkLabel);
        }

        public BridgingModeMessage()
        {
        }

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetOltBridgingMode);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.SET, MessageIds.SetOltBridgingMode);
        }

        #endregion

        #region ILinkLabel Members

        /// <summary>
        /// The getter unwraps linkMac from the label. The setter builds a new LogicalLinkLabel
        /// instead of changing fields on the current one.
        /// </summary>
        public MacAddress LinkLabel
        {
            get
            {
                return linkLabel.linkMac;
            }
            set
            {
                this.linkLabel = new LogicalLinkLabel(value);
            }
        }

        #endregion
    }
}//End namespace
