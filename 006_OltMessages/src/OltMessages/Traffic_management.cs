using System;
using System.IO;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// Used to manage the OLT's max bandwidth
    /// </summary>
    public class ManageAggregateBandwidthMessage : Message, ISetMessage, IGetMessage, INoLabel
    {
        /// <summary>
        /// Aggregate bandwidth in bits per second
        /// </summary>
        public uint aggregateBandwidth;

        /// <summary>
        /// Max burst size in Kbytes
        /// </summary>
        public ushort maxBurstSize;

        /// <summary>
        /// The direction in the PON to set this for
        /// </summary>
        public Directions direction;

        /// <summary>
        /// Set by the constructors to true, so a new message packs its values unless
        /// SetToGetMessage is called.
        /// </summary>
        bool setMsg = false;
        public ManageAggregateBandwidthMessage()
        {
            direction = Directions.Downstream;
            // Assume always Set msg cause set msg is the most useful for this
            SetToSetMessage();
        }
        /// <summary>
        /// Create a new message for the desired direction in the pon
        /// </summary>
        public ManageAggregateBandwidthMessage(Directions dir)
        {
            direction = dir;
            SetToSetMessage();
        }

        public void SetToSetMessage()
        {
            msgId = (ushort)MessageIds.SetAggregateBandwidth;
            setMsg = true;
        }
        public void SetToGetMessage()
        {
            setMsg = false;
            msgId = (ushort)MessageIds.GetAggregateBandwidth;
        }

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Utilities.BigEndianBinaryWriter b = new BigEndianBinaryWriter(st);

            // The direction byte always goes first, in both get and set, so the device knows which
            // side of the PON is meant.
            b.Write((byte)direction);
            if (setMsg)
            {
                // Set body is 1 + 4 + 2 = 7 bytes: direction, bandwidth, burst size.
                b.Write(aggregateBandwidth);
                b.Write(maxBurstSize);
            }
            return Pack(corrTag, st.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            System.IO.BinaryReader br;
            Unpack(data, out br);
            // The reply must echo the direction sent; any other value throws before the fields are
            // read.
            if (direction != (Directions)br.ReadByte())
            {
                throw new Exception("direction was wrong");
            }
            // A set reply stops after the direction byte.
            if (setMsg) return;
            aggregateBandwidth = br.ReadUInt32();
            maxBurstSize = br.ReadUInt16();
        }
    }

    /// <summary>
    /// Carries only a queue label and a direction; the message id is chosen by SetToEnableMessage,
    /// SetToDisableMessage or SetToDeleteMessage.
    /// </summary>
    public class SlaAddDeleteMessage : Message, IEnableMessage,IDisableMessage,IDeleteMessage,ILinkLabel
    {
        /// <summary>
        /// Create a new message for enabling, disabling or deleting the sla of a queue
        /// </summary>
        /// <param name="queueToGetSet">The queue to enable, disable or delete the sla on</param>
        /// <param name="dir">The direction of the queue</param>
        public SlaAddDeleteMessage(QueueLabel queueToGetSet, Directions dir)
        {
            this.queueToGetSet = queueToGetSet;
            direction = dir;
        }
        /// <summary>
        /// Create a new message for enabling, disabling or deleting the sla of a Logical Link
        /// </summary>
        /// <param name="llToGetSet">The LogicalLink to enable, disable or delete the sla on</param>
        /// <param name="dir">The direction of the link</param>
        public SlaAddDeleteMessage(LogicalLinkLabel llToGetSet, Directions dir)
        {
            direction = dir;
            // Goes through the LinkLabel setter, which builds a link-layer queue label with queue
            // 0.
            LinkLabel = llToGetSet.linkMac;
        }
        public SlaAddDeleteMessage()
        {
            direction = Directions.Downstream;
            LinkLabel = MacAddress.Default;
        }



        public void SetToEnableMessage()
        {
            msgId = (ushort)MessageIds.EnableSlaDepericated;
        }

        public void SetToDisableMessage()
        {
            msgId = (ushort)MessageIds.DisableSlaDepericated;
        }


        /// <summary>
        /// The direction this queue link is representing
        /// </summary>
        public Directions direction;

        /// <summary>
        /// The queue to turn on \ off!!!
        /// </summary>
        public QueueLabel queueToGetSet;
      
        /// <summary>
        /// Pack the message into a byte array
        /// </summary>
        /// <param name="corrTag"></param>
        /// <returns></returns>
        public override byte[] Pack(UInt16 corrTag)
        {
            this.corrTag = corrTag;
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Utilities.BigEndianBinaryWriter b = new BigEndianBinaryWriter(st);
            // The queue label comes before the direction byte; the reply is checked against the
            // same label.
            queueToGetSet.Pack(b);
            b.Write((byte)direction);
            

            return Pack(corrTag, st.ToArray());
        }
        public override void Unpack(byte[] data)
        {
            System.IO.BinaryReader br;
            Unpack(data, out br);
            QueueLabel ql = new QueueLabel(br);
            // Only the echoed queue label is checked; the rest of the reply is ignored.
            if (ql != queueToGetSet)
                throw new Exception("Returned port label was not the same as the one we sent");
            
        }

        public void SetToDeleteMessage()
        {
            msgId = (ushort)MessageIds.DeleteSlaDepericated;
        }
       

        #region ILinkLabel Members

        public MacAddress LinkLabel
        {
            get
            {
                return queueToGetSet.QueueMac;
            }
            set
            {
                // Replaces the whole queue label, so any queue number set earlier is reset to 0.
                queueToGetSet = new QueueLabel(new PortLabel(value,PortLabels.LinkLayer),0);
            }
        }

        #endregion
    }
    [Serializable]
    public class SlaManagementMessage : Message,ICloneable, ISetMessage,IGetMessage,ILinkLabel
    {
        public SlaManagementMessage()
        {
            direction = Directions.Downstream;
            SetToGetMessage();
        }
        public SlaManagementMessage(LogicalLinkLabel llToGetSet, Directions dir)
        {
            direction = dir;
            // A logical link is addressed as queue 0 of its link-layer port.
            queueToGetSet = new QueueLabel(new PortLabel(llToGetSet.linkMac, PortLabels.LinkLayer), 0);
            SetToGetMessage();
        }
        public SlaManagementMessage(QueueLabel queueLabel, Directions dir)
        {
            direction = dir;
            queueToGetSet = queueLabel;
            SetToGetMessage();
        }
        /// <summary>
        /// Sla state enabled = 1, disabled = 0
        /// </summary>
        public Byte slaState;
        /// <summary>
        /// The direction this queue link is representing
        /// </summary>
        public Directions direction;
        /// <summary>
        /// The Minimum bandwidth that is guaranteed for this queue
        /// </summary>
        public UInt32 minBandwidth;
        /// <summary>
        /// The Maximum bandwidth that will be allotted to this queue
        /// </summary>
        public UInt32 maxBandwidth;
        /// <summary>
        /// Is this queue (and thus the device connected to the port representing this queue) 
        /// going to be delay sensitive
        /// </summary>
        public UInt16 delaySensitive;
        /// <summary>
        /// The Maximum Burst Size that a queue will be allowed to spike up to if it did not have any
        /// traffic for a while
        /// </summary>
        public UInt16 maxBurstSize;
        /// <summary>
        /// The guaranteed tdm raw class Rate
        /// </summary>
        public UInt32 tdmRate;
        /// <summary>
        /// the guaranteed tdm Grant length
        /// </summary>
        public UInt32 tdmGrantLength;
        /// <summary>
        /// The queue to get \ set management stuff on
        /// </summary>
        public QueueLabel queueToGetSet = QueueLabel.Default;

        bool setMsg = false;
      

        public void SetToGetMessage()
        {
            setMsg = false;
            msgId = (ushort)MessageIds.GetSLADepericated;
        }
        public void SetToSetMessage()
        {
            setMsg = true;
            msgId = (ushort)MessageIds.SetSLADepericated;
        }
        /// <summary>
        /// Pack the message into a byte array
        /// </summary>
        /// <param name="corrTag"></param>
        /// <returns></returns>
        public override byte[] Pack(UInt16 corrTag)
        {
            this.corrTag = corrTag;
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Utilities.BigEndianBinaryWriter b = new BigEndianBinaryWriter(st);
            queueToGetSet.Pack(b);
            b.Write((byte)direction);
            // Set body after the label and direction: 4+4+2+2+4+4 value bytes plus a 2-byte zero
            // filler, 22 bytes.
            if (setMsg)
            {
                UInt16 filler = 0;
                b.Write(minBandwidth);
                b.Write(maxBandwidth);
                b.Write(delaySensitive);
                b.Write(maxBurstSize);
                b.Write(tdmRate);
                b.Write(tdmGrantLength);
                b.Write(filler);
            }
            return Pack(corrTag, st.ToArray());
        }
        public override void Unpack(byte[] data)
        {
            System.IO.BinaryReader br;
            Unpack(data, out br);
            QueueLabel ql = new QueueLabel(br);
            // The reply must echo the queue label sent, or it throws.
            if (ql != queueToGetSet)
                throw new Exception("Returned queue label was not the same as the one we sent");
          
            if (setMsg) return;
            // Unlike the other fields, the direction is taken from the reply rather than checked
            // against the one sent.
            direction = (Directions)br.ReadByte();
            debugString("direction " + direction);
            minBandwidth = br.ReadUInt32();
            debugString("min bandwidth " + minBandwidth);
            maxBandwidth = br.ReadUInt32();
            debugString("max bandwidth " + maxBandwidth);
            delaySensitive = br.ReadUInt16();
            debugString("Delay sensitive " + delaySensitive);
            maxBurstSize = br.ReadUInt16();
            debugString("max burst rate " + maxBurstSize);
            tdmRate = br.ReadUInt32();
            debugString("TDM rate " + tdmRate);
            tdmGrantLength = br.ReadUInt32();
            debugString("TDM grant length " + tdmGrantLength);

            // The filler is read only to keep the stream aligned; the state byte follows it and
            // appears only in get replies.
            UInt16 filler = br.ReadUInt16();
            slaState = br.ReadByte();
            debugString("Sla state " + slaState);
        }  
        #region ICloneable Members

        public object Clone()
        {
            // slaState is not copied, and the clone starts as a get message.
            return new SlaManagementMessage((QueueLabel)queueToGetSet.Clone(), direction)
            {
                minBandwidth = this.minBandwidth,
                maxBandwidth = this.maxBandwidth,
                delaySensitive = this.delaySensitive,
                maxBurstSize = this.maxBurstSize,
                tdmRate = this.tdmRate,
                tdmGrantLength = this.tdmGrantLength
            };
        }

        #endregion

        #region ILinkLabel Members

        public MacAddress LinkLabel
        {
            get
            {
                return queueToGetSet.QueueMac;
            }
            set
            {
                // Changes the MAC inside the existing label in place, keeping its queue number.
                queueToGetSet.QueueMac = value;
            }
        }

        #endregion
    }
    /// <summary>
    /// Field layout comes from the MessageField attributes, so their declaration order is the wire
    /// order.
    /// </summary>
    public class ManageMulticastSla : AutoPackMessage, IGetMessage, ISetMessage, IDeleteMessage,INoAutoTest,ILinkLabel
    {

        #region ISetMessage Members

        [MessageField()]
        public uint Min;

        [MessageField()]
        public uint Max;

        [MessageField()]
        public UInt16 delaySensitive;

        [MessageField()]
        public UInt16 MaxBurstSize;

        [MessageField()]
        public UInt32 TdmRate;

        [MessageField()]
        public UInt32 TdmGrantLength;

        /// <summary>
        /// Sent as written; no code here sets it.
        /// </summary>
        [MessageField()]
        public UInt16 Reserved;

        #endregion

        #region IGetMessage Members
        /// <summary>
        /// Read from replies only, never packed.
        /// </summary>
        [MessageField(Pack = false)]
        public byte SlaState;
        #endregion


        /// <summary>
        /// Marked as the search field, which identifies the queue the request is about.
        /// </summary>
        [MessageField(Search = true)]
        public QueueLabel queueLbl=QueueLabel.Default;
        public override int GetHashCode()
        {
            // Hashes only the queue label while Equals ignores it and compares the SLA values, so
            // equal objects may hash differently.
            return queueLbl.GetHashCode();
        }
        public static bool operator ==(ManageMulticastSla a, ManageMulticastSla b)
        {
            object o1 = a as object;
            object o2 = b as object;

            if (o1 == null && o2 == null) return true;
            if (o1 == null || o2 == null) return false;
            return a.Equals(b);
        }
        public static bool operator !=(ManageMulticastSla a, ManageMulticastSla b)
        {
            object o1 = a as object;
            object o2 = b as object;

            if (o1 == null && o2 == null) return false;
            if (o1 == null || o2 == null) return true;
            return !a.Equals(b);
        }
        public override bool Equals(object obj)
        {
            // An object of another type is unequal.
            if (!(obj is ManageMulticastSla)) return false;
            ManageMulticastSla x = (ManageMulticastSla)obj;
            ManageMulticastSla t = this;
            if (t.Min != x.Min || t.Max != x.Max
                || t.delaySensitive != x.delaySensitive
                || t.MaxBurstSize != x.MaxBurstSize
                || t.TdmRate != x.TdmRate || t.TdmGrantLength != x.TdmGrantLength) return false;
            return true;
        }

        public static ManageMulticastSla Default
        {
            get
            {
                ManageMulticastSla x = new ManageMulticastSla();
                // One million for both min and max, with a burst size of 100.
                x.Min =x.Max = 1000000;
                x.delaySensitive = 0; x.MaxBurstSize = 100; x.TdmRate = 0; x.TdmGrantLength = 0;
                return x;
            }
        }

        public void SetToGetMessage()
        {
            SetType(AutoPacker.MessageTypes.GET,MessageIds.GetMulticastSla);
        }

        public void SetToSetMessage()
        {
            SetType(AutoPacker.MessageTypes.SET,MessageIds.SetMulticastSla);
        }

        public void SetToDeleteMessage()
        {
            SetType(AutoPacker.MessageTypes.DEL,MessageIds.DeleteMulticastSla);
        }

        #region ILinkLabel Members

        public MacAddress LinkLabel
        {
            get
            {
                return queueLbl.portLabel.portMac;
            }
            set
            {
                // Writes into the existing port label, so every holder of that label sees the
                // change.
                queueLbl.portLabel.portMac = value;
            }
        }

        #endregion
    }
}
