using System;
using System.Reflection;
using System.IO;
using System.Threading;
using AutoPacker;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// Class to read/write the autonegotiation capabilites of a port
    /// </summary>
    public class ManagePortAutonegotiationCapabilites : Message, IGetMessage, ISetMessage, IPortLabel
    {
        private CapsBits _CurrentCapsBits;
        private CapsBits _PhysicalCaps;

        /// <summary>
        /// Construct the class
        /// </summary>
        public ManagePortAutonegotiationCapabilites()
        {
            // CapsBits reaches these fields by name through reflection, so renaming currentCaps or
            // physicalCaps makes GetField return null and breaks the wrappers.
            Type t = typeof(ManagePortAutonegotiationCapabilites);
            this._CurrentCapsBits = new CapsBits(t.GetField("currentCaps"), this);
            this._PhysicalCaps = new CapsBits(t.GetField("physicalCaps"), this);
            // A new message starts as a GET with ID 128.
            this.SetToGetMessage();
        }

        /// <summary>
        /// Port label that this message is set/get from
        /// </summary>
        public PortLabel onuPort = PortLabel.Default;

        private bool isSetMsg = false;

        /// <summary>
        /// Bit field that controls what the port supports
        /// </summary>
        public ushort currentCaps = 0;

        /// <summary>
        /// Bit field that defines what the port physically supports
        /// </summary>
        public ushort physicalCaps = 0;


        /// <summary>
        /// Get the current capabilites bits
        /// </summary>
        public CapsBits CurrentCapsBits
        {
            get { return this._CurrentCapsBits; }
        }

        /// <summary>
        /// Get the physical capabilities bits--constant
        /// </summary>
        public CapsBits CurrentPhysicalCaps
        {
            get { return this._PhysicalCaps; }
        }


        /// <summary>
        /// Pack the message
        /// </summary>
        /// <param name="corrTag"></param>
        /// <returns></returns>
        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;
            /// create a list of bytes and a binarywriter to build the argument portion of the message
            MemoryStream args = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(args);

            this.onuPort.Pack(bw);

            // Only a SET carries currentCaps, and physicalCaps is never sent.
            if (this.isSetMsg)
            {
                bw.Write(this.currentCaps);
            }

            return base.Pack(corrTag, args.ToArray());
        }


        /// <summary>
        /// Unpack the message
        /// </summary>
        /// <param name="data"></param>
        public override void Unpack(byte[] data)
        {
            BinaryReader b;

            /// will throw a returncode exception if the return code is bad! 
            base.Unpack(data, out b);

            PortLabel ret = new PortLabel(b);
            // The reply must echo the label that was sent, or the unpack fails.
            if (ret != onuPort)
                throw new Exception("Mismatched label!");

            // Only a GET reply carries the two capability words, current first and then physical,
            // while a SET reply ends after the label.
            if (this.isSetMsg == false)
            {
                this.currentCaps = b.ReadUInt16();
                this.physicalCaps = b.ReadUInt16();
            }
        }



        /// <summary>
        /// Set the message to be a GET style message
        /// </summary>
        public void SetToGetMessage()
        {
            this.isSetMsg = false;
            this.msgId = 128;
        }

        /// <summary>
        /// Set the message to be a SET style message
        /// </summary>
        public void SetToSetMessage()
        {
            this.isSetMsg = true;
            this.msgId = 129;
        }


        /// <summary>
        /// Port label property from the IPortLabel interface
        /// </summary>
        public PortLabel MyPortLabel
        {
            get
            {
                return this.onuPort;
            }
            set
            {
                this.onuPort = value;

            }
        }


        /// <summary>
        /// Wrap a bitflag field in this class and query/change them more easily. The purpose
        /// is not to deviate from the OLT FW team standard defs
        /// </summary>
        public class CapsBits
        {
            private FieldInfo bitFi;
            private object ofObj;

            /// <summary>
            /// Each access reads or writes the owner's field through reflection, so the wrapper
            /// holds no copy and always sees the latest value.
            /// </summary>
            private ushort bits
            {
                get
                {
                    // This unboxing cast requires the reflected field to stay a ushort.
                    return (ushort)this.bitFi.GetValue(this.ofObj);
                }
                set
                {
                    this.bitFi.SetValue(this.ofObj, value);
                }
            }

            internal CapsBits(FieldInfo bitFi, object ofObj)
            {
                this.bitFi = bitFi;
                this.ofObj = ofObj;
            }
            private bool GetBit(int bit)
            {
                return (((this.bits >> bit) & 0x1) == 1);
            }

            private void SetBit(int bit, bool val)
            {
                // For example, bit 3 gives the mask 0x0008.
                ushort bitToChange = (ushort)(1 << bit);

                if (val)
                { this.bits |= bitToChange; }
                else
                {
                    // For example, clearing bit 3 of 0x001F leaves 0x0017.
                    this.bits = (ushort)(this.bits & ~bitToChange);
                }
            }


            /// <summary>
            /// The properties cover bits 0 to 8, and bits 9 to 15 have no accessor.
            /// </summary>
            public bool HalfDuplex
            {
                get { return this.GetBit(0); }
                set { this.SetBit(0, value); }
            }

            public bool FullDuplex
            {
                get { return this.GetBit(1); }
                set { this.SetBit(1, value); }
            }

            public bool S10Mbps
            {
                get { return this.GetBit(2); }
                set { this.SetBit(2, value); }
            }

            public bool S100Mbps
            {
                get { return this.GetBit(3); }
                set { this.SetBit(3, value); }
            }

            public bool S1000Mbps
            {
                get { return this.GetBit(4); }
                set { this.SetBit(4, value); }
            }

            public bool S10Gbps
            {
                get { return this.GetBit(5); }
                set { this.SetBit(5, value); }
            }

            public bool FlowControl
            {
                get { return this.GetBit(6); }
                set { this.SetBit(6, value); }
            }

            public bool AutoNegotiation
            {
                get { return this.GetBit(7); }
                set { this.SetBit(7, value); }
            }

            public bool AutoMdiMdiX
            {
                get { return this.GetBit(8); }
                set { this.SetBit(8, value); }
            }
        }
    }
    /// <summary>
    /// A class to pack/unpack queue statistics
    /// </summary>
    public class QueueStatistics : IPackable
    {
        /// <summary>
        /// Octets transferred
        /// </summary>
        public ulong OctetsTransferred;

        /// <summary>
        /// Frames transferred
        /// </summary>
        public ulong FramesTransferred;

        /// <summary>
        /// Frames dropped
        /// </summary>
        public ulong FramesDropped;

        /// <summary>
        /// Octets dropped
        /// </summary>
        public ulong OctetsDropped;

        /// <summary>
        /// Octets Delayed
        /// </summary>
        public ulong OctetsDelayed;

        /// <summary>
        /// Maximum Delay
        /// </summary>
        public ulong MaximumDelay;

        /// <summary>
        /// Pack this class so that it can be indexed via field index
        /// </summary>
        /// <param name="b">Binary writer to pack to</param>
        public void Pack(BinaryWriter b)
        {
            // SendingUtil decides the layout from the public fields, so adding, removing or
            // reordering a public field changes the wire format.
            SendingUtil su = new SendingUtil(null);
            su.WritePublicFields(this, b);
        }
        /// <summary>
        /// Unpack
        /// </summary>
        /// <param name="b">BinaryReader to unpack from</param>
        public void Unpack(BinaryReader b)
        {
            SendingUtil su = new SendingUtil(null);
            su.ReadPublicFields(this, b);
        }
    }



    /// <summary>
    /// A message to retrieve queue statistics
    /// </summary>
    /// <remarks>CANNOT BE AUTO TESTED--RESPONSE VARIES BASED ON HARDWARE</remarks>
    public class GetQueueStatisticsMessage : Message, IGetMessage, INoAutoTest
    {
        /// <summary>
        /// Label to identify port on which to get queue statistics
        /// </summary>
        public TaggedLabel target;

        /// <summary>
        /// Direction for queues
        /// </summary>
        public Directions dir;
        /// <summary>
        /// Number of queues returned
        /// </summary>
        public byte numQs;

        /// <summary>
        /// Array of queue statistics
        /// </summary>
        public QueueStatistics[] qStats = new QueueStatistics[0];

        /// <summary>
        /// Construct the message with a target and a direction
        /// </summary>
        /// <param name="target">Target from which to get queue statistics</param>
        /// <param name="dir">Direction in which to get queue statistics</param>
        public GetQueueStatisticsMessage(TaggedLabel target, Directions dir)
        {
            this.target = target;
            this.dir = dir;
            this.SetToGetMessage();
        }

        /// <summary>
        /// The response will require unpacking
        /// </summary>
        public GetQueueStatisticsMessage()
            : base()
        {
            this.SetToGetMessage();
        }

        /// <summary>
        /// Pack the request
        /// </summary>
        /// <param name="corrTag">Correlation tag</param>
        /// <returns></returns>
        public override byte[] Pack(ushort corrTag)
        {
            MemoryStream MS = new MemoryStream(); ;
            BigEndianBinaryWriter BW = new BigEndianBinaryWriter(MS);
            // The request body is the tagged label followed by a one-byte direction.
            this.target.Pack(BW);
            BW.Write((byte)this.dir);
            return base.Pack(corrTag, MS.ToArray());
        }

        /// <summary>
        /// Unpack the response
        /// </summary>
        /// <param name="data">Data to unpack</param>
        public override void Unpack(byte[] data)
        {
            BinaryReader BR;
            base.Unpack(data, out BR);

            //check label/direction
            TaggedLabel retTarget = TaggedLabel.GetTaggedLabel(BR);
            // Labels are compared by their string form, so two labels match whenever they print
            // the same.
            if (retTarget.ToString() != this.target.ToString())
                throw new System.Exception("Wrong label returned in get queue statistics");
            if ((byte)this.dir != BR.ReadByte())
                throw new Exception("Wrong direction returned in get queue statistics");

            // The count is one byte, so a reply holds at most 255 queues, and a count of 0 gives
            // an empty array.
            this.numQs = BR.ReadByte();
            this.qStats = new QueueStatistics[this.numQs];

            for (int counter = 0; counter < this.qStats.Length; counter++)
            {
                this.qStats[counter] = new QueueStatistics();
                this.qStats[counter].Unpack(BR);
            }
        }

        /// <summary>
        /// Set the message to be a get message
        /// </summary>
        public void SetToGetMessage()
        {
            // ID 145 is fixed, since this message is only ever a GET.
            this.msgId = 145;
        }
    }
    /// <summary>
    /// Class to hold autonomous alarms sent from OLT
    /// </summary>
    public class AutonomousAlarmMessage : Message, IAutonomousMessage
    {
        /// <summary>
        /// Entity on which the alarm occurred
        /// </summary>
        public TaggedLabel entity;
        /// <summary>
        /// Alarm Code
        /// </summary>
        public AlarmCodes alarmCode;
        /// <summary>
        /// Statistics Alarm
        /// </summary>
        public StatisticsIds statAlarm;
        /// <summary>
        /// Direction, if it was a statistics alarm
        /// </summary>
        public Directions statDir;
        /// <summary>
        /// State
        /// </summary>
        public byte alarmState;
        /// <summary>
        /// Alarm Count
        /// </summary>
        public byte alarmCount;

        private int myTimeout;

        /// <summary>
        /// Construct the class and set the message ID
        /// </summary>
        public AutonomousAlarmMessage()
        {
            this.msgId = 32769;
        }
        /// <summary>
        /// Pack, do nothing
        /// </summary>
        /// <param name="corrTag">discarded</param>
        /// <returns>Nothing</returns>
        public override byte[] Pack(ushort corrTag)
        {
            throw new Exception("You cannot pack an autonomous message");
        }
        /// <summary>
        /// Unpack an autonomous alarm message
        /// </summary>
        /// <param name="data">Data sent from OLT</param>
        public override void Unpack(byte[] data)
        {
            BinaryReader b;
            // Autonomous alarms carry no return code to check.
            base.UnpackWithNoReturnCode(data, out b);

            /// start unpacking
            entity = TaggedLabel.GetTaggedLabel(b);
            alarmCode = (AlarmCodes)b.ReadByte();
            // The statistic ID and direction are present only for statistics alarms, and otherwise
            // those fields are left untouched.
            if (alarmCode == AlarmCodes.StatisticsAlarm)
            {
                statAlarm = (StatisticsIds)b.ReadByte();
                statDir = (Directions)b.ReadByte();
            }
            alarmState = b.ReadByte();
            alarmCount = b.ReadByte();
        }
        /// <summary>
        /// Get/Set the timeout associated with an autonomous message
        /// </summary>
        public int Timeout
        {
            get
            {
                return this.myTimeout;
            }
            set
            {
                this.myTimeout = value;
            }
        }

        /// <summary>
        /// Show message data for logging
        /// </summary>
        /// <returns></returns>
        public override string MessageData()
        {
            return string.Format("alarmCode    {0}" +
                "\r\nalarmCount   {1}" +
                "\r\nalarmState   {2}" +
                "\r\nentity       {3}" +
                "\r\nstatAlarm    {4}" +
                "\r\nstatDir      {5}",
                this.alarmCode, this.alarmCount, this.alarmState,
                this.entity, this.statAlarm, this.statDir);
        }
        /// <summary>
        /// Object equals
        /// </summary>
        /// <param name="obj">Object to compare against</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // An exact type match is required, so an instance of a subclass never equals a base
            // instance.
            if (obj == null || this.GetType() != obj.GetType())
                return false;

            AutonomousAlarmMessage comp = (AutonomousAlarmMessage)obj;
            return (comp.alarmCode == this.alarmCode &&
                comp.alarmCount == this.alarmCount &&
                comp.alarmState == this.alarmState &&
                comp.entity == this.entity &&
                comp.statAlarm == this.statAlarm &&
                comp.statDir == this.statDir);
        }

        /// <summary>
        /// Compare two alarms with operator==
        /// </summary>
        /// <param name="a">this</param>
        /// <param name="b">thisNot</param>
        /// <returns></returns>
        public static bool operator ==(AutonomousAlarmMessage a, AutonomousAlarmMessage b)
        {
            // The static object.Equals treats two nulls as equal and a single null as unequal, and
            // otherwise calls the override.
            return AutonomousAlarmMessage.Equals(a, b);
        }
        /// <summary>
        /// Not equals operator
        /// </summary>
        /// <param name="a">This</param>
        /// <param name="b">Else</param>
        /// <returns></returns>
        public static bool operator !=(AutonomousAlarmMessage a, AutonomousAlarmMessage b)
        {
            return !AutonomousAlarmMessage.Equals(a, b);
        }
        /// <summary>
        /// Hashing required, but pointless
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Clone this message
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // entity is cloned, so it must not be null when Clone is called.
            return new AutonomousAlarmMessage()
            {
                alarmCode = this.alarmCode,
                alarmCount = this.alarmCount,
                alarmState = this.alarmState,
                entity = this.entity.Clone() as TaggedLabel,
                statAlarm = this.statAlarm,
                statDir = this.statDir,
                Timeout = this.Timeout
            };
        }
    }
    /// <summary>
    /// Class to read the TK3721 Ready message
    /// </summary>
    public class Tk3721ReadyMessage : Message, IAutonomousMessage
    {
        private int myTimeout;
        /// <summary>
        /// Default autonomous timeout in milliseconds
        /// </summary>
        public static int DefaultTimeout = 60000;
        /// <summary>
        /// Epon port label, should always be 00-00
        /// </summary>
        public PortLabel oltEponPortLabel;
        /// <summary>
        /// IEEE OUI for the olt
        /// </summary>
        public Byte[] IEEEOui = new byte[0];

        /// <summary>
        /// Product code for the OLT
        /// </summary>
        public ushort productCode;

        /// <summary>
        /// Product version for the OLT
        /// </summary>
        public ushort productVersion;
        /// <summary>
        /// Firmware version for the OLT
        /// </summary>
        public ushort firmwareVersion;

        /// <summary>
        /// Extended vendor info
        /// </summary>
        public Byte[] extendedVendorInfo = new byte[0];

        /// <summary>
        /// Construct and set the message ID
        /// </summary>
        public Tk3721ReadyMessage()
        {
            // The timeout is taken from DefaultTimeout at construction, so changing the static
            // later affects only new instances.
            this.msgId = 32768;
            this.Timeout = DefaultTimeout;
        }

        /// <summary>
        /// Pack, do nothing
        /// </summary>
        /// <param name="corrTag">discarded</param>
        /// <returns></returns>
        public override byte[] Pack(ushort corrTag)
        {
            throw new Exception("You cannot pack an autonomous message");
        }


        /// <summary>
        /// Unpack the autonomous message
        /// </summary>
        /// <param name="data"></param>
        public override void Unpack(byte[] data)
        {
            BinaryReader b;

            /// the OLT spoofs its own return code
            base.UnpackWithNoReturnCode(data, out b);

            // The layout is fixed: a port label, a 3-byte OUI, three ushorts and 64 bytes of
            // vendor info.
            this.oltEponPortLabel = new PortLabel(b);
            debugString("epon port label " + this.oltEponPortLabel);
            this.IEEEOui = b.ReadBytes(3);
            debugString("iee oui " + util.WriteBytes(this.IEEEOui));
            this.productCode = b.ReadUInt16();
            debugString("product code " + this.productCode.ToString("x4"));
            this.productVersion = b.ReadUInt16();
            debugString("Product version " + this.productVersion.ToString("x4"));
            this.firmwareVersion = b.ReadUInt16();
            debugString("Firmware version " + this.firmwareVersion.ToString("x4"));
            // ReadBytes returns fewer than 64 bytes instead of throwing when the reply is short.
            this.extendedVendorInfo = b.ReadBytes(64);
            debugString("Extended vendor info " + util.WriteBytes(this.extendedVendorInfo));
        }


        /// <summary>
        /// IAutonomousMessage timeout
        /// </summary>
        public int Timeout
        {
            set { this.myTimeout = value; }
            get { return this.myTimeout; }
        }
    }

    /// <summary>
    /// A multicast channel and the bandwidth provisioned for it
    /// </summary>
    public class ChannelProv : IPackable
    {
        /// <summary>
        /// Multicast group address
        /// </summary>
        public IpAddress group = (IpAddress)0u;

        /// <summary>
        /// Bandwidth provisioned for the group
        /// </summary>
        public uint bandwidth = 0;

        /// <summary>
        /// Construct an empty channel
        /// </summary>
        public ChannelProv()
        {
        }

        /// <summary>
        /// Construct a channel from a reader
        /// </summary>
        /// <param name="b">BinaryReader to unpack from</param>
        public ChannelProv(BinaryReader b)
        {
            this.Unpack(b);
        }

        /// <summary>
        /// Show the group and bandwidth
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "GRP: " + this.group + " bandwidth " + this.bandwidth;
        }

        /// <summary>
        /// Pack
        /// </summary>
        /// <param name="b">Binary writer to pack to</param>
        public void Pack(BinaryWriter b)
        {
            SendingUtil su = new SendingUtil(null);
            su.WritePublicFields(this, b);
        }

        /// <summary>
        /// Unpack
        /// </summary>
        /// <param name="b">BinaryReader to unpack from</param>
        public void Unpack(BinaryReader b)
        {
            SendingUtil su = new SendingUtil(null);
            su.ReadPublicFields(this, b);
        }
    }

    /// <summary>
    /// Read/write the IGMP channel provisioning
    /// </summary>
    public class ManageIgmpChannelProv : Message, IGetMessage, ISetMessage, INoLabel, ICanUnpackMoreThanOnce
    {
        /// <summary>
        /// Network VID
        /// </summary>
        public ushort NetVid;

        /// <summary>
        /// Sequence number
        /// </summary>
        public ushort SeqNumber;

        /// <summary>
        /// Number of channels
        /// </summary>
        public ushort Count = 5;

        /// <summary>
        /// Provisioned channels
        /// </summary>
        public ChannelProv[] Channels = new ChannelProv[0];

        private bool isSetMsg = false;

        /// <summary>
        /// Construct the class
        /// </summary>
        public ManageIgmpChannelProv()
        {
            // Five empty channels are created to match the default Count of 5.
            this.SetChanCount(5);
            this.SetToGetMessage();
        }

        /// <summary>
        /// Create a number of empty channels
        /// </summary>
        /// <param name="num">Number of channels, at most 180</param>
        public void SetChanCount(int num)
        {
            // A negative num makes the array allocation throw.
            if (num > 180)
                throw new Exception("Can't set GT 180");

            this.Channels = new ChannelProv[num];
            for (int counter = 0; counter < this.Channels.Length; counter++)
            {
                this.Channels[counter] = new ChannelProv();
            }
        }

        /// <summary>
        /// Pack the message
        /// </summary>
        /// <param name="corrTag">Correlation tag</param>
        /// <returns></returns>
        public override byte[] Pack(ushort corrTag)
        {
            MemoryStream MS = new MemoryStream();
            BigEndianBinaryWriter BW = new BigEndianBinaryWriter(MS);

            if (this.isSetMsg)
            {
                SendingUtil su = new SendingUtil(null);
                // A SET writes the first three public fields and then Count channels, so Channels
                // must hold at least Count entries or the loop throws.
                su.WritePublicFields(this, BW, 3);
                for (int counter = 0; counter < this.Count; counter++)
                {
                    this.Channels[counter].Pack(BW);
                }
            }
            else
            {
                SendingUtil su = new SendingUtil(null);
                // A GET sends only the first public field.
                su.WritePublicFields(this, BW, 1);
            }

            return base.Pack(corrTag, MS.ToArray());
        }

        /// <summary>
        /// Unpack the response
        /// </summary>
        /// <param name="data">Data to unpack</param>
        public override void Unpack(byte[] data)
        {
            BinaryReader BR;
            base.Unpack(data, out BR);

            if (this.isSetMsg)
            {
                SendingUtil su = new SendingUtil(null);
                // A SET reply is read back with only the first public field.
                su.ReadPublicFields(this, BR, 1);
            }
            else
            {
                SendingUtil su = new SendingUtil(null);
                su.ReadPublicFields(this, BR, 3);
                // The Count from the reply sizes the array and replaces any channels already held.
                this.Channels = new ChannelProv[this.Count];
                for (int counter = 0; counter < this.Count; counter++)
                {
                    this.Channels[counter] = new ChannelProv(BR);
                }
            }
        }

        /// <summary>
        /// Set the message to be a get message
        /// </summary>
        public void SetToGetMessage()
        {
            this.msgId = 187;
            this.isSetMsg = false;
        }

        /// <summary>
        /// Set the message to be a set message
        /// </summary>
        public void SetToSetMessage()
        {
            this.msgId = 188;
            this.isSetMsg = true;
        }

        /// <summary>
        /// Unpack a further response and append its channels
        /// </summary>
        /// <param name="data">Data to unpack</param>
        public void UnpackMore(byte[] data)
        {
            BinaryReader BR;
            base.Unpack(data, out BR);

            SendingUtil su = new SendingUtil(null);
            su.ReadPublicFields(this, BR, 3);

            // For example, 5 channels already held plus a Count of 3 in this reply gives 8
            // channels, with the older ones first.
            ChannelProv[] allChannels = new ChannelProv[this.Count + this.Channels.Length];
            Array.Copy(this.Channels, 0, allChannels, 0, this.Channels.Length);
            for (int counter = 0; counter < this.Count; counter++)
            {
                allChannels[this.Channels.Length + counter] = new ChannelProv(BR);
            }
            this.Channels = allChannels;
        }
    }
}
