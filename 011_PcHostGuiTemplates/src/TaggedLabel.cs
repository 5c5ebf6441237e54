using System;

using Utilities;
using VelvaLin;

namespace PcHostGui.Templates
{
    /// <summary>Identifies a specific device. Unfortunately this cannot be in the Alarms namespace because it is
    /// used by all the namespaces in this DLL.</summary>
    public class TaggedLabel
    {
        /// <summary>
        /// The numeric order of these values is relied on: the constructor from a message casts its
        /// tag field straight to this enum.
        /// </summary>
        public enum Types { Olt, Onu, OnuPort, OnuLink, OnuQueue, OltPort, OltQueue, OltLink,
            // Names used by 009 (StateManager, PcHostGuiCommon); FEC labels have no wire value
            OnuLinkSensor = OnuLink, OltLinkSensor = OltLink, Link = OltLink, LinkPoint = OnuLink,
            OnuUni = OnuPort, OltNni = OltPort, OltFec = 8, OnuFec = 9 };
        [AutoSave] public Types Type = Types.Olt;                           // Entity type
        [AutoSave] public MacAddress Mac = MacAddress.Default;              // MAC address (ignored for OLT alarms)
        [AutoSave] public ushort PortNumber = 0;                            // Port number (ignored for OLT Alarms)
        [AutoSave] public ushort QueueNumber = 0;                           // Queue number (only used for queue alarms)

        public TaggedLabel() { }                                            // Most common variation, for Olt

        public TaggedLabel(Types type) { Type = type; }                     // For other variations
        public TaggedLabel(Types type, MacAddress macAddr) : this(type) { Mac = macAddr; }
        public TaggedLabel(Types type, MacAddress macAddr, ushort portNum) : this(type, macAddr) { PortNumber = portNum; }
        public TaggedLabel(Types type, MacAddress macAddr, ushort portNum, ushort queueNum)
            : this(type, macAddr, portNum) { QueueNumber = queueNum; }

        public TaggedLabel(TkTaggedLabelBase tkMsg)
        {
            // Defaults are set first so fields that the message type does not carry stay zeroed;
            // for example an ONU label leaves PortNumber at 0.
            Type = Types.Olt;
            Mac = MacAddress.Default;
            PortNumber = 0;
            QueueNumber = 0;
            
            // Queue labels are not matched by the branches below, so QueueNumber stays 0 and Mac
            // stays the default for them.
            Type = (Types)tkMsg.tag;
            if (tkMsg is TkTaggedOnuLabel)
            { Mac = new MacAddress(((TkTaggedOnuLabel)tkMsg).label.LongMac); }
            else if (tkMsg is TkTaggedOnuLinkLabel)
            { Mac = new MacAddress(((TkTaggedOnuLinkLabel)tkMsg).label.LongMac); }
            else if (tkMsg is TkTaggedOltLinkLabel)
            { Mac = new MacAddress(((TkTaggedOltLinkLabel)tkMsg).label.LongMac); }
            else if (tkMsg is TkTaggedOnuPortLabel)
            {
                Mac = new MacAddress(((TkTaggedOnuPortLabel)tkMsg).label.LongMac);
                // The ONU port field is cast to ushort; a value above 65535 keeps only its low 16
                // bits.
                PortNumber = (ushort)((TkTaggedOnuPortLabel)tkMsg).label.port;
            }
            else if (tkMsg is TkTaggedOltPortLabel)
            {
                // The OLT port label holds its MAC in a nested field, unlike the ONU port label.
                Mac = new MacAddress(((TkTaggedOltPortLabel)tkMsg).label.mac.LongMac);
                PortNumber = ((TkTaggedOltPortLabel)tkMsg).label.port;
            }
        }

        public override bool Equals(object obj)
        {
            TaggedLabel rhs = obj as TaggedLabel;
            if (null == rhs) { return false; }
            if (Type != rhs.Type) { return false; }
            // Fields a type ignores are left out of the comparison; two OLT labels are equal
            // whatever their MAC or port.
            switch (Type)
            {
                case Types.Olt: return true;
                case Types.Onu: case Types.OnuLink: case Types.OltLink: return Mac.Equals(rhs.Mac);
                case Types.OnuPort: case Types.OltPort: return Mac.Equals(rhs.Mac) && (PortNumber == rhs.PortNumber);
                case Types.OnuQueue: case Types.OltQueue: return Mac.Equals(rhs.Mac) && (PortNumber == rhs.PortNumber) && (QueueNumber == rhs.QueueNumber);
            }
            // Reached only for a Type value outside the enum; such labels compare equal when their
            // types match.
            return true;    //will never happen
        }

        public TkTaggedLabelBase ToTkMessage()
        {
            TkTaggedLabelBase ret = null;
            // Queue types have no case here, so for them this returns null.
            switch (Type)
            {
                case Types.Olt:         ret = new TkTaggedOltLabel();   break;
                case Types.Onu:         ret = new TkTaggedOnuLabel();       ((TkTaggedOnuLabel)ret).label = new TkMacAddr(Mac); break;
                case Types.OnuLink:     ret = new TkTaggedOnuLinkLabel();   ((TkTaggedOnuLinkLabel)ret).label = new TkLogLink(Mac); break;
                case Types.OltLink:     ret = new TkTaggedOltLinkLabel();   ((TkTaggedOltLinkLabel)ret).label = new TkLogLink(Mac); break;
                case Types.OnuPort:     ret = new TkTaggedOnuPortLabel();   ((TkTaggedOnuPortLabel)ret).label = new TkOnuPortLabel(Mac, PortNumber); break;
                case Types.OltPort:     ret = new TkTaggedOltPortLabel();   ((TkTaggedOltPortLabel)ret).label = new TkOltPortLabel(Mac, PortNumber); break;
            }
            return ret;
        }

        /// <summary>
        /// The hash includes only the fields Equals compares for the label's type, so equal labels
        /// hash alike when they are used as dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            switch (Type)
            {
                case Types.Olt: return Type.GetHashCode();
                case Types.Onu: case Types.OnuLink: case Types.OltLink: return string.Format("{0}: {1}", Type, Mac).GetHashCode();
                case Types.OnuPort: case Types.OltPort: return string.Format("{0}: {1}, {2}", Type, Mac, PortNumber).GetHashCode();
                case Types.OnuQueue: case Types.OltQueue: return ToString().GetHashCode();
            }
            return Type.GetHashCode();
        }
        public override string ToString() { return string.Format("{0}: {1}, {2}, {3}", Type, Mac, PortNumber, QueueNumber); }
    }
    
    public class MulticastLabel
    {
        [AutoSave] public MulticastLabelTypes LabelType = MulticastLabelTypes.None;
        
        [AutoSave] public ushort VlanTag = 0;
        [AutoSave] public IpAddress IpV4Da = IpAddress.Default;

        public MulticastLabel() { }
        public MulticastLabel(VelvaLin.Igmp.TkMulticastGroupLabelBase ttrLabel)
        {
            LabelType = MulticastLabelTypes.None;
            VlanTag = 0;
            IpV4Da = IpAddress.Default;
            
            // For VlanIpv4 the label is cast to the VLAN/IPv4 subtype; a base object of another
            // class with that type throws InvalidCastException.
            LabelType = (MulticastLabelTypes)ttrLabel.labelType;
            switch (LabelType)
            {
                case MulticastLabelTypes.None:
                    // Nothing to do.
                    break;
                case MulticastLabelTypes.VlanIpv4:
                    VlanTag = ((VelvaLin.Igmp.TkMulticastGroupLabelVlanIpV4)ttrLabel).vlan.tag;
                    IpV4Da = new IpAddress(((VelvaLin.Igmp.TkMulticastGroupLabelVlanIpV4)ttrLabel).ipAddr.ip);
                    break;
            }
        }

        public override bool Equals(object obj)
        {
            MulticastLabel rhs = obj as MulticastLabel;
            if (null == rhs) { return false; }
            if (LabelType != rhs.LabelType) { return false; }

            // Types with no case here are never equal, not even to themselves.
            switch (LabelType)
            {
                case MulticastLabelTypes.None: return true;
                case MulticastLabelTypes.VlanIpv4: return (VlanTag == rhs.VlanTag) && (IpV4Da.Equals(rhs.IpV4Da));
            }

            return false;
        }

        /// <summary>
        /// Hashing the whole string matches Equals only while unused fields stay at their defaults,
        /// as the message constructor leaves them.
        /// </summary>
        public override int GetHashCode() { return ToString().GetHashCode(); }
        public override string ToString() { return string.Format("{0},{1},{2}", LabelType, VlanTag, IpV4Da); }
    }

    /// <summary>Used to set and get alarms. Multiple of these can be grouped together (based both
    /// on which alarms are interesting and which entities you want them for) into an EntityAlarms struct to
    /// actually set and get them.</summary>
    public class AlarmInfo
    {
        public AlarmCodes Alarm;            // Identifier
        public TaggedLabel Entity;          // Which entity (Olt, Onu, Port, Queue, etc.) to set/get the alarm for
        public bool State;                  // New alarm state to be set (ignored for get)
        public StatisticsIds StatId;        // Statistic identifier (if a threshold alarm)
        public Directions StatDirection;    // Statistic direction (if a threshold alarm)
        public byte Count;                  // While debouncing, number of messages received of wrong state

        public AlarmInfo() { }
        public AlarmInfo(AlarmCodes alarmCode, TaggedLabel entity, bool state, StatisticsIds statId, Directions statDir, byte count)
        { Alarm = alarmCode; Entity = entity; State = state; StatId = statId; StatDirection = statDir; Count = count; }
        public AlarmInfo(TaggedLabel entity, VelvaLin.Alarms.TkAlarmInfoBase tkMsg)
        {
            Entity = entity;
            Alarm = (AlarmCodes)tkMsg.alarmId;
            if (tkMsg is VelvaLin.Alarms.TkAlarmInfoNonStat)
            {
                State = ((VelvaLin.Alarms.TkAlarmInfoNonStat)tkMsg).alarmState;
                Count = ((VelvaLin.Alarms.TkAlarmInfoNonStat)tkMsg).alarmCount;
            }
            else if (tkMsg is VelvaLin.Alarms.TkAlarmInfoStat)
            {
                State = ((VelvaLin.Alarms.TkAlarmInfoStat)tkMsg).alarmState;
                StatId = (StatisticsIds)((VelvaLin.Alarms.TkAlarmInfoStat)tkMsg).statId;
                StatDirection = (Directions)((VelvaLin.Alarms.TkAlarmInfoStat)tkMsg).dir;
                Count = ((VelvaLin.Alarms.TkAlarmInfoStat)tkMsg).alarmCount;
            }
        }
    };


    /// <summary>Contains several AlarmInfos for a particular entity. Should combine all or most of the
    /// alarms desired for the entity into one of these structures.</summary>
    public class EntityAlarms
    {
        public TaggedLabel Entity = new TaggedLabel();          // Which entity these are for
        public System.Collections.Generic.List<AlarmInfo> Alarms = new System.Collections.Generic.List<AlarmInfo>();           // List of alarms
    }



    public class IntegratedLoopbackResults
    {
        public ushort FramesSent = 0;
        public ushort FramesRxOk = 0;
        public ushort CorruptFramesRx = 0;
        public ushort MinDelay = 0;
        public ushort MaxDelay = 0;
        public ushort AverageDelay = 0;
    }

    public class SingleStatistic
    {
        public StatisticsIds Id = default(StatisticsIds);
        public ulong Value = 0;
        
        public SingleStatistic() { }
        public SingleStatistic(StatisticsIds id, ulong val) { Id = id; Value = val; }
    }
    
    public class SingleQueueStatistics
    {
        public ulong OctetsTx = 0;
        public ulong FramesTx = 0;
        public ulong FramesDropped = 0;
        public ulong OctetsDropped = 0;
        public ulong OctetsDelayed = 0;
        public ulong MaxDelay = 0;
    }
    
    public class MpcpStatistics
    {
        public uint Frames = 0;
        public uint DiscoveryWindows = 0;
        public uint DiscoveryTimeout = 0;
        public uint RegisterReqs = 0;
        public uint RegisterAcks = 0;
        public uint RegisterReports = 0;
        public uint Gates = 0;
        public uint Registers = 0;
    }
}
