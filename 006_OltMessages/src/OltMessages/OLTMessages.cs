/*
 * Defines the request and reply messages for VLAN tags, cross-connects, queue layouts, priority
 * mapping, bridging, DBA tokens and flow control, each choosing its operation by setting a message
 * type and id. Classes derived from AutoPackMessage only declare fields marked with
 * MessageFieldAttribute, whose flags give each field's width and link count fields to arrays, and
 * leave packing to the AutoPacker base. Classes derived from Message override Pack and Unpack and
 * write or read a big-endian body by hand. In those hand-written classes the chosen operation is
 * stored state, so the SetTo... method has to run before Pack and Unpack, because both branch on
 * it. Many classes also implement ILinkLabel so callers can address them by MAC address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AutoPacker;
using OltCommunicationLib;
using FrameParsing;

using Utilities;
namespace OltMessages {
    #region Vlan Cross Connect Messages
    /// <summary>
    /// Input: VLANTAG
    /// Output: List of MacAddresses
    /// </summary>
    public class GetLogicalLinksForVlanTag : Message {
        /// <summary>
        /// Filled by Unpack with one MAC per logical link in the reply; it stays null until a reply
        /// has been unpacked.
        /// </summary>
        public MacAddress[] linksForTag;
        /// <summary>
        /// Sent as a two-byte big-endian value and expected back unchanged at the start of the
        /// reply.
        /// </summary>
        public ushort vlanIdToGet;
        public GetLogicalLinksForVlanTag(ushort vlanIdToGet) {
            this.vlanIdToGet = vlanIdToGet;
            msgId = (ushort)MessageIds.GetLogicalLinksforVLANTag;
        }

        /// <summary>
        /// Leaves vlanIdToGet at 0, so the reply must then echo 0 or Unpack throws.
        /// </summary>
        public GetLogicalLinksForVlanTag() {
            vlanIdToGet = 0;
            msgId = (ushort)MessageIds.GetLogicalLinksforVLANTag;
        }
        /// <summary>
        /// The body is only the two-byte VLAN id, handed to the base Pack overload together with
        /// corrTag.
        /// </summary>
        public override byte[] Pack(ushort corrTag) {
            this.corrTag = corrTag;
            MemoryStream msg1 = new MemoryStream();
            BigEndianBinaryWriter writer1 = new BigEndianBinaryWriter(msg1);
            writer1.Write(vlanIdToGet);
            return Pack(corrTag, msg1.ToArray());
        }

        /// <summary>
        /// Reply layout: echoed VLAN id (2 bytes), link count (2 bytes), then that many
        /// LogicalLinkLabel records back to back. For example, a count of 3 yields a three-element
        /// linksForTag built from three consecutive labels.
        /// </summary>
        public override void Unpack(byte[] data) {
            BinaryReader reader1;
            base.Unpack(data, out reader1);
            ushort gotVlan = reader1.ReadUInt16();
            // A reply for a different VLAN id aborts the parse before any link is stored.
            if (gotVlan != vlanIdToGet) throw new Exception("vlan id to get was not returned!");
            ushort count = reader1.ReadUInt16();
            // The VLAN id is logged in hex, so VLAN 100 appears as 64.
            debugString(String.Format("There are {0} Logical Links for {1}", count, gotVlan.ToString("x")));
            linksForTag = new MacAddress[count];
            for (int i=0; i<count ; i++) {
                // Each label constructor consumes its own bytes from the shared reader, so the
                // loop order follows the wire order.
                LogicalLinkLabel label1 = new LogicalLinkLabel(reader1);
                linksForTag[i] = label1.linkMac;
                debugString("Got " + label1.linkMac + " is assoicated with" + gotVlan.ToString("x"));
            }
        }
    }
    /// <summary>
    /// Input: Logical Link
    /// Ouput: Count plus list of VLAN tags
    /// </summary>
    public class GetVLANTagsforLLMessage : AutoPackMessage, IGetMessage, ILinkLabel {
        /// <summary>
        /// The parameterless constructor leaves this null, so LinkLabel must be set before it is
        /// read.
        /// </summary>
        [MessageFieldAttribute(PackAttributes.InField)]
        public LogicalLinkLabel linkToGet;
        [MessageFieldAttribute(PackAttributes.TwoBytes | PackAttributes.UnsignedInt)]
        public ushort count;
        /// <summary>
        /// LinkedCount ties this array to the count field above, so count holds the number of
        /// VLANTag entries; both start empty.
        /// </summary>
        [MessageFieldAttribute(PackAttributes.Length | PackAttributes.TwoBytes | PackAttributes.UnsignedInt, LinkedCount="count")]
        public VLANTag[] VLANTags = new VLANTag[0];
        /// <summary>
        /// No constructor sets the message type; SetToGetMessage assigns Get with
        /// GetVLANTagsforLogicalLink.
        /// </summary>
        public GetVLANTagsforLLMessage(MacAddress linkToGet) {
            this.linkToGet = new LogicalLinkLabel(linkToGet);
        }
        public GetVLANTagsforLLMessage() {
        }

        #region IGetMessage Members

        public void SetToGetMessage() {
            SetType(MessageTypes.Get, MessageIds.GetVLANTagsforLogicalLink);
        }

        #endregion
        #region ILinkLabel Members

        public MacAddress LinkLabel {
            get {
                return linkToGet.linkMac;
            }
            // Wraps the MAC in a new LogicalLinkLabel instead of changing the existing one.
            set {
                linkToGet = new LogicalLinkLabel(value);
            }
        }

        #endregion
    }
    #endregion
    #region OnuQueueConfig
    /// <summary>
    /// Queue layout for one link or port: a one-byte queue count followed by that many one-byte
    /// queue sizes, with count and array changed together through the shared length helper.
    /// </summary>
    public class QueueConfiguration : AutoPackable, ICloneable, ICanSetCountAndArrayLength {
        /// <summary>
        /// Change this through numQueues, whose setter goes through SetLength, rather than
        /// assigning it directly.
        /// </summary>
        [MessageFieldAttribute(PackAttributes.SingleByte | PackAttributes.UnsignedInt)]
        public byte _numQueues = 0;
        [MessageFieldAttribute(PackAttributes.Length | PackAttributes.SingleByte | PackAttributes.UnsignedInt)]
        public byte[] queueSizes = new byte[0];
        /// <summary>
        /// Both overloads forward to ICanGetSetLengthHelper; the string form takes the count
        /// field's name, as the numQueues setter does.
        /// </summary>
        public void SetLength(FieldInfo fiToSet, int newLength) {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }
	    public void SetLength(string countFieldName, int newLength) {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }
        public override int GetHashCode() {
            int ret = 0;
            for (int i=0; i<numQueues;i++)
                ret *= queueSizes[i];
                return ret;
        }

        /// <summary>
        /// Casting to object makes the null checks compare references instead of calling this
        /// operator again, which would recurse. Two nulls are equal, one null is unequal, otherwise
        /// Equals decides.
        /// </summary>
        public static bool operator ==(QueueConfiguration a, QueueConfiguration b) {
            if (((object)a) == null && ((object)b) == null) return true;
            else if (((object)a) == null || ((object)b) == null) return false;
            return a.Equals(b);
        }
        /// <summary>
        /// Exact negation of ==, with the same object casts for the null checks.
        /// </summary>
        public static bool operator !=(QueueConfiguration a, QueueConfiguration b) {
            if (((object)a) == null && ((object)b)==null) return false;
            else if (((object)a) == null || ((object)b)==null) return true;
            return !a.Equals(b);
        }

        /// <summary>
        /// Equal when the counts match and each of the first numQueues sizes match; anything that
        /// is not a QueueConfiguration, including null, is unequal. The b == null test uses the
        /// overloaded operator, which handles null through its object casts.
        /// </summary>
        public override bool Equals(object obj) {
            QueueConfiguration b = obj as QueueConfiguration;
            if (b == null) return false;
            if (numQueues != b.numQueues) return false;
            for (int i = 0; i < numQueues; i++)
                if (queueSizes[i] != b.queueSizes[i]) return false;
            return true;
        }
        /// <summary>
        /// Reads the raw count; the setter passes the new value to SetLength under the field name
        /// "_numQueues" instead of storing it.
        /// </summary>
        public byte numQueues {
            get {return _numQueues;}
            set {SetLength("_numQueues", (int)value);}
        }
        /// <summary>
        /// For two queues of sizes 4 and 8 this gives a "Num Qs 2" line, then "Q sizes" followed by
        /// each size after three tabs, then a newline.
        /// </summary>
        public override string ToString() {
            string ret = "";
            ret += "\t\tNum Qs " + numQueues + "\n";
            ret += "\t\tQ sizes";
            for (int i = 0; i < numQueues; i++)
                ret += "\t\t\t" + queueSizes[i];
            ret += "\n";
            return ret;
        }

        #region ICloneable Members

        /// <summary>
        /// numQueues is set before queueSizes, so the array copy assigned last is the one the clone
        /// keeps, and it is a separate array from the source's.
        /// </summary>
        public object Clone() {
            return new QueueConfiguration() {
                numQueues = this.numQueues,
                queueSizes=this.queueSizes.Clone() as byte[]
            };
        }

        #endregion
    }
    /// <summary>
    /// Queue configuration for one ONU: its label, a per-link and a per-port list of
    /// QueueConfiguration entries, and a list of multicast queue sizes, each list preceded by a
    /// one-byte count. One class serves both get and set; SetToGetMessage or SetToSetMessage
    /// selects which.
    /// </summary>
    public class ManageOnuQueuesMessage : AutoPackMessage, IGetMessage, ISetMessage, ICloneable, ILinkLabel, ICanSetCountAndArrayLength {
        [MessageFieldAttribute(PackAttributes.InField)]
        public MacAddress OnuLabel = MacAddress.Default;
        [MessageFieldAttribute(PackAttributes.SingleByte | PackAttributes.UnsignedInt)]
        public byte _linkCount = 0;
        [MessageFieldAttribute(PackAttributes.Length | PackAttributes.SingleByte)]
        public QueueConfiguration[] linkConfig = new QueueConfiguration[0];
        [MessageFieldAttribute(PackAttributes.SingleByte | PackAttributes.UnsignedInt)]
        public byte _portCount = 0;
        [MessageFieldAttribute(PackAttributes.Length | PackAttributes.SingleByte)]
       public QueueConfiguration[] portConfig = new QueueConfiguration[0];
        /// <summary>
        /// Starts at one multicast queue, matched by the one-element array below.
        /// </summary>
        [MessageFieldAttribute(PackAttributes.SingleByte | PackAttributes.UnsignedInt)]
       public byte _multicastQueueCount = 1;
        [MessageFieldAttribute(PackAttributes.Length | PackAttributes.SingleByte)]
        public byte[] multicastQueueSizes = new byte[1];

        public void SetLength(FieldInfo fiToSet, int newLength) {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }
        public void SetLength(string countFieldName, int newLength) {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #region ICloneable Members

        /// <summary>
        /// Rebuilds the message field by field: each count is set first, then the loops index into
        /// cloned.linkConfig and cloned.portConfig, which start as empty arrays, so they rely on
        /// the count setters having resized those arrays through SetLength. Every entry is cloned,
        /// so the copy shares no QueueConfiguration with the source; no message type is assigned
        /// here.
        /// </summary>
        public object Clone() {
            ManageOnuQueuesMessage cloned = new ManageOnuQueuesMessage();
            cloned.OnuLabel = OnuLabel.Clone() as MacAddress;
            cloned.linkCount = linkCount;
            for (int i = 0; i < linkCount; i++) cloned.linkConfig[i] = linkConfig[i].Clone() as QueueConfiguration;
            cloned.portCount = portCount;
            for (int i = 0; i < portCount; i++) cloned.portConfig[i] = portConfig[i].Clone() as QueueConfiguration;
            cloned.multicastQueueCount = multicastQueueCount;
            cloned.multicastQueueSizes= multicastQueueSizes.Clone() as byte[];
            return cloned;
        }

        #endregion

        #region IMyMessage Overrides
        /// <summary>
        /// Text dump: ONU label, each link and port config through QueueConfiguration.ToString,
        /// then the multicast count and its sizes on one tab-separated line.
        /// </summary>
        public override string MessageData() {
            string ret = "";
            ret += "Onu LBL " + OnuLabel + "\n";
            for (int i = 0; i < linkCount; i++) {
                ret += "\tLink " + i + " config:\n";
                ret += (linkConfig[i]).ToString();
            }
            for (int i = 0; i < portCount; i++) {
                ret += "\tPort " + i+ " config:\n";
                ret += (portConfig[i]).ToString();
            }
            ret += "\tMulticast q count " + multicastQueueCount+"\n";
            ret += "\tSizes:";
            for (int i = 0; i < multicastQueueCount; i++) ret += "\t\t"+multicastQueueSizes[i];
            return ret;
        }
        #endregion
        /// <summary>
        /// Compares only link and port queue layouts; the ONU label and multicast settings are
        /// ignored. If other reports two ports and its second has zero queues, other.portCount is
        /// first set to 1, so the call changes other. Example: this has 1 port, other has 2 with
        /// port 1 empty; the counts then match and only port 0 is compared.
        /// </summary>
        public bool SameQConfigAs(ManageOnuQueuesMessage other) {
            if (other.portCount == 2 && other.portConfig[1].numQueues == 0) {
                other.portCount = 1;
            }
            if (linkCount==other.linkCount&&portCount==other.portCount) {
                // The != here is QueueConfiguration's operator, so entries are compared by value
                // and two null entries count as equal.
                for (int i = 0; i < linkCount; i++) if (linkConfig[i] != other.linkConfig[i]) return false;
                for (int i = 0; i < portCount; i++) if (portConfig[i] != other.portConfig[i]) return false;
                return true;
            } else {
                return false;
            }
        }
        /// <summary>
        /// These setters route through SetLength with the backing field's name; change counts only
        /// through these properties.
        /// </summary>
        public byte linkCount {
            get { return _linkCount; }
            set { SetLength("_linkCount", (int)value); }
        }
        public byte portCount {
            get { return _portCount; }
            set { SetLength("_portCount", (int)value); }
        }
        public byte multicastQueueCount {
            get { return _multicastQueueCount; }
            set { SetLength("_multicastQueueCount", (int)value); }
        }

        #region IGetMessage Members

        public void SetToGetMessage() {
            SetType(MessageTypes.Get, MessageIds.GetOnuQueueConfiguration);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage() {
            SetType (MessageTypes.Set, MessageIds.SetOnuQueueConfiguration);
        }

        #endregion
        #region ILinkLabel Members

        /// <summary>
        /// Returns and replaces the OnuLabel instance itself, without wrapping or copying it.
        /// </summary>
        public MacAddress LinkLabel {
            get { 
                return OnuLabel; 
            }
            set{ 
                OnuLabel=value;
            }
        }
        #endregion
    }

    #endregion 
    /// <summary>
    /// Key exchange timer for one logical link: a two-byte TimeoutValue and the link label. Neither
    /// constructor sets a message type; SetToGetMessage and SetToSetMessage choose get or set.
    /// </summary>
    public class ManageKeyExchangeTimer : AutoPackMessage, IGetMessage, ISetMessage, ILinkLabel {
        [MessageFieldAttribute(PackAttributes.TwoBytes | PackAttributes.UnsignedInt)]
        public ushort TimeoutValue;
        [MessageFieldAttribute(PackAttributes.InField)]
        public LogicalLinkLabel lbl = LogicalLinkLabel.Default;
        public ManageKeyExchangeTimer() { }
        /// <summary>
        /// Goes through LinkLabel, so the MAC is wrapped in a new LogicalLinkLabel.
        /// </summary>
        public ManageKeyExchangeTimer(MacAddress m) { LinkLabel = m; }
        #region IGetMessage Members
        public void SetToGetMessage() {
            SetType(MessageTypes.Get, MessageIds.GetKeyExchangeTimer);
        }

        #endregion

        #region ISetMessage Members
        public void SetToSetMessage() {
            SetType(MessageTypes.Set, MessageIds.SetKeyExchangeTimer);
        }
        #endregion


        #region ILinkLabel Members

        public MacAddress LinkLabel {
            get { return lbl.linkMac; }
            set{lbl=new LogicalLinkLabel(value);}
        }

        #endregion
    }
    /// <summary>
    /// Shared get set and delete all use the same message format so use a single class for it.
    /// </summary>
    public class ManagePriorityVlan : AutoPackMessage,IGetMessage, ISetMessage, ILinkLabel, IDeleteMessage {
        [MessageFieldAttribute(PackAttributes.TwoBytes | PackAttributes.UnsignedInt)]
        public ushort vlanID;
        [MessageFieldAttribute(PackAttributes.TwoBytes | PackAttributes.UnsignedInt)]
        public byte upstreamCos;
        [MessageFieldAttribute(PackAttributes.SingleByte | PackAttributes.UnsignedInt)]
        public byte switchOnTosOrCos;
        [MessageFieldAttribute(PackAttributes.SingleByte | PackAttributes.UnsignedInt)]
        public byte minPriDownstream;
        [MessageFieldAttribute(PackAttributes.SingleByte | PackAttributes.UnsignedInt)]
        public byte maxPriDownstream;
        [MessageFieldAttribute(PackAttributes.SingleByte | PackAttributes.UnsignedInt)]
        public byte transmitNonTosFrames;
        /// <summary>
        /// The logical link whose priority VLAN is read, set or deleted; LinkLabel replaces it with
        /// a new label built from a MAC.
        /// </summary>
        [MessageFieldAttribute(PackAttributes.InField)]
        public LogicalLinkLabel link = LogicalLinkLabel.Default;
        /// <summary>
        /// Starts as a get; SetToSetMessage or SetToDeleteMessage switch the same fields to another
        /// operation, since all three share one layout.
        /// </summary>
        public ManagePriorityVlan() {
            SetToGetMessage();
        }
        #region IGetMessage Members
        public void SetToGetMessage() {
            SetType(MessageTypes.Get, MessageIds.GetPriorityVLAN);
        }

        #endregion

        #region ISetMessage Members
        public void SetToSetMessage() {
            SetType(MessageTypes.Set, MessageIds.SetPriorityVLAN);
        }
        #endregion


        #region ILinkLabel Members

        public MacAddress LinkLabel {
            get { return link.linkMac; }
            set{link=new LogicalLinkLabel(value);}
        }

        #endregion

        #region IDeleteMessage Members

        public void SetToDeleteMessage() {
            SetType(MessageTypes.Delete, MessageIds.DeletePriorityVLAN);
        }

        #endregion
    }

    /// <summary>
    /// Priority copy mapping, packed by hand. Every body starts with ten zero bytes; a set then
    /// adds both priority modes (two bytes each), the A/B precedence and default CoS (one byte
    /// each), and the two tables, each as a one-byte length followed by its entries. A get sends
    /// only the ten bytes.
    /// </summary>
    public class PriorityCopyMappingMessage : Message, IGetMessage, ISetMessage, INoLabel {
        /// <summary>
        /// Written and read as two-byte values exactly as they stand.
        /// </summary>
        public enum PriModes:ushort {IP_TOS=5445, COS=5955}
        /// <summary>
        /// Declared as short but packed and parsed as a single byte.
        /// </summary>
        public enum ABPrecedences:short {AOnly=0, Bonly=1, AoverB=2, BoverA=3} ;

        public PriModes vlanPriModeA;
        public PriModes vlanPriModeB;
        public byte defaultCOS;
        public ABPrecedences ABPrecedence;

        /// <summary>
        /// Eight entries by default; Pack writes the current length cast to one byte and then the
        /// entries, and Unpack replaces the array with one sized from the reply.
        /// </summary>
        public byte[] priModeATable = new byte[8];
        public byte[] priModeBTable = new byte[8];

        /// <summary>
        /// Defaults to a get with both modes COS and precedence AOnly.
        /// </summary>
        public PriorityCopyMappingMessage() {
            vlanPriModeA= vlanPriModeB = PriModes.COS;
            ABPrecedence = ABPrecedences.AOnly;
            msgId = (ushort)MessageIds.GetPriorityCopyMapping;
        }
        public void SetToGetMessage() {
            msgId = (ushort)MessageIds.GetPriorityCopyMapping;
        }
        public void SetToSetMessage() {
            msgId = (ushort)MessageIds.SetPriorityCopyMapping;
        }
               
        public override byte[] Pack(ushort corrTag) {
            this.corrTag = corrTag;
            MemoryStream msg1 = new MemoryStream();
            BigEndianBinaryWriter writer1 = new BigEndianBinaryWriter(msg1);
            // Zero-filled leading block that every body carries and Unpack skips.
            Byte[] shortTxt = new Byte[10];
            writer1.Write(shortTxt);

            // Only a set carries the configuration; a get body is the ten zero bytes alone.
            if (msgId == (ushort)MessageIds.SetPriorityCopyMapping) {
                writer1.Write((ushort)vlanPriModeA);
                writer1.Write((ushort)vlanPriModeB);
                writer1.Write((byte)ABPrecedence);
                writer1.Write(defaultCOS);
                writer1.Write((byte)priModeATable.Length);
	            writer1.Write(priModeATable);
                writer1.Write((byte)priModeBTable.Length);
	            writer1.Write(priModeBTable);
            }

            return Pack(corrTag, msg1.ToArray());
        }

        /// <summary>
        /// Skips the same ten-byte block, then returns at once for a set, leaving the fields
        /// untouched; for a get it reads the fields in the order Pack writes them.
        /// </summary>
        public override void Unpack(byte[] data) {
            BinaryReader reader1;
            base.Unpack(data, out reader1);
            reader1.ReadBytes(10);
            if (msgId == (ushort)MessageIds.SetPriorityCopyMapping) return;
            vlanPriModeA = (PriModes)reader1.ReadUInt16();
            vlanPriModeB= (PriModes)reader1.ReadUInt16();
            ABPrecedence = (ABPrecedences)reader1.ReadByte();
            defaultCOS = reader1.ReadByte();
            debugString(String.Format("Pri mode a={0} b={1}",vlanPriModeA,vlanPriModeB));
            debugString("a over b precedence is " + ABPrecedence);
            debugString("Default cos is " + defaultCOS);
            // Each table length comes from the reply, so a length of 4 yields a four-entry table
            // whatever the eight-entry default was.
            byte length =reader1.ReadByte();
            priModeATable = new byte[length];
            debugString("pri mode a table:");
            for (int i = 0; i < length;i++ ) {
                priModeATable[i] = reader1.ReadByte();
                debugString(priModeATable[i].ToString());
            }
            length = reader1.ReadByte();
            priModeBTable = new byte[length];
            debugString("pri mode b table:");
            for (int i = 0; i < length; i++) {
                priModeBTable[i] = reader1.ReadByte();
                debugString(priModeBTable[i].ToString());
            }
        }

    }

    /// <summary>
    /// Bridging configuration, packed by hand. The setMsg flag chosen by SetToGetMessage or
    /// SetToSetMessage steers both directions: a set sends a four-byte age limit followed by twelve
    /// one-byte settings and does not parse the reply body, while a get sends an empty body and
    /// reads the same sixteen bytes back in the same order.
    /// </summary>
    public class BridgingConfigurationMessage : Message, IGetMessage, ISetMessage, INoLabel {
        public UInt32 learnedEntryAgeLimit;

        public byte downstreamFramesResetAge;
        public byte numberOfBridgedVLANS;
        public byte allowSimpleBridging;
        public byte macLearningOverwrite;
        public byte discardUnknownMac;
        public byte allowTaggedFramesOnSimpleBridge;
        public byte doubleVLANDownstreamUntaggedFrame;
        public byte sharedVLANDownstreamUntaggedFrame;
        public byte transparantVLANDownstreamnUntaggedFrame;
        public byte transparantVLANUpstreamUntaggedFrame;
        public byte translatedVLANDownstreamUntaggedFrame;
        public byte translatedVLANUpstreamUnataggedFrame;

        /// <summary>
        /// The constructor leaves this false, so a new instance behaves as a get until
        /// SetToSetMessage runs.
        /// </summary>
        private bool setMsg = false;

        public BridgingConfigurationMessage() {
            msgId = (ushort)MessageIds.GetBridgingConfiguration;
        }
        public void SetToGetMessage() {
            setMsg = false;
            msgId = (ushort)MessageIds.GetBridgingConfiguration;
        }

        #region IGetMessage Members

        /// <summary>
        /// Reflects setMsg, not msgId.
        /// </summary>
        public bool IsGetMessage { get { return !setMsg; } }

        #endregion

        public void SetToSetMessage() {
            setMsg = true;
            msgId = (ushort)MessageIds.SetBridgingConfiguration;
        }

        /// <summary>
        /// The write order here must stay identical to the read order in Unpack, since the body
        /// carries no tags or lengths to tell fields apart.
        /// </summary>
        public override byte[] Pack(ushort corrTag) {
            this.corrTag = corrTag;
            MemoryStream msg1 = new MemoryStream();
            BigEndianBinaryWriter writer1 = new BigEndianBinaryWriter(msg1);

            if (setMsg == true) {
                writer1.Write(learnedEntryAgeLimit);
                writer1.Write(downstreamFramesResetAge);
                writer1.Write(numberOfBridgedVLANS);
                writer1.Write(allowSimpleBridging);
                writer1.Write(macLearningOverwrite);
                writer1.Write(discardUnknownMac);
                writer1.Write(allowTaggedFramesOnSimpleBridge);
                writer1.Write(doubleVLANDownstreamUntaggedFrame);
                writer1.Write(sharedVLANDownstreamUntaggedFrame);
                writer1.Write(transparantVLANDownstreamnUntaggedFrame);
                writer1.Write(transparantVLANUpstreamUntaggedFrame);
                writer1.Write(translatedVLANDownstreamUntaggedFrame);
                writer1.Write(translatedVLANUpstreamUnataggedFrame);
            }
            // Logs the body length: 16 for a set and 0 for a get.
            debugString("Sent data length is " + msg1.ToArray().Length);
            return Pack(corrTag, msg1.ToArray());
        }

        public override void Unpack(byte[] data) {
            BinaryReader reader1;
            base.Unpack(data, out reader1);

            // A set reply is not parsed beyond what base.Unpack reads.
            if (setMsg == true) return;
            learnedEntryAgeLimit = reader1.ReadUInt32();
            debugString("learnedEntryAgeLimit = " + learnedEntryAgeLimit);
            downstreamFramesResetAge = reader1.ReadByte();
            debugString("downstreamFrameResetAge= " + downstreamFramesResetAge);
            numberOfBridgedVLANS = reader1.ReadByte();
            debugString("NumberOfBridgedVLANS = " + numberOfBridgedVLANS);
            allowSimpleBridging = reader1.ReadByte();
            debugString("allowSimpleBridging = " + allowSimpleBridging);
            macLearningOverwrite = reader1.ReadByte();
            debugString("macLearningOverwrite = " + macLearningOverwrite);
            discardUnknownMac = reader1.ReadByte();
            debugString("discardUnknownMac = " + discardUnknownMac);
            allowTaggedFramesOnSimpleBridge = reader1.ReadByte();
            debugString("singleVLANDownstreamUntaggedFrame = " + allowTaggedFramesOnSimpleBridge);
            doubleVLANDownstreamUntaggedFrame = reader1.ReadByte();
            debugString("doubleVLANDownstreamUntaggedFrame = " + doubleVLANDownstreamUntaggedFrame);
            sharedVLANDownstreamUntaggedFrame = reader1.ReadByte();
            debugString("sharedVLANDownstreamUntaggedFrame = " + sharedVLANDownstreamUntaggedFrame);
            transparantVLANDownstreamnUntaggedFrame = reader1.ReadByte();
            debugString("transparantVLANDownstreamUntaggedFrame = " + transparantVLANDownstreamnUntaggedFrame);
            transparantVLANUpstreamUntaggedFrame = reader1.ReadByte();
            debugString("transparantVLANUpstreamUntaggedFrame = " + transparantVLANUpstreamUntaggedFrame);
            translatedVLANDownstreamUntaggedFrame = reader1.ReadByte();
            debugString("translatedVLANDownstreamUntaggedFrame = " + translatedVLANDownstreamUntaggedFrame);
            translatedVLANUpstreamUnataggedFrame = reader1.ReadByte();
            debugString("translatedVLANUpstreamUntaggedFrame = " + translatedVLANUpstreamUnataggedFrame);

        }

    }


    /// <summary>
    /// Deletes one VLAN tag from a logical link; each constructor, and SetToDeleteMessage, sets the
    /// Delete type with DeleteVLANTag.
    /// </summary>
    public class DeleteVLANTagMessage : AutoPackMessage, ILinkLabel, IDeleteMessage {
        [MessageFieldAttribute(PackAttributes.TwoBytes | PackAttributes.UnsignedInt)]
        public ushort vlanIDToDelete;
        [MessageFieldAttribute(PackAttributes.InField)]
        public LogicalLinkLabel linkLabel = LogicalLinkLabel.Default;
        public DeleteVLANTagMessage(MacAddress linkLabel, ushort vlanIDToDelete) {
            SetType(MessageTypes.Delete, MessageIds.DeleteVLANTag);
            this.vlanIDToDelete = vlanIDToDelete;
            this.linkLabel = new LogicalLinkLabel(linkLabel);
        }
        public DeleteVLANTagMessage() {
            SetType(MessageTypes.Delete, MessageIds.DeleteVLANTag);
        }

        #region IDeleteMessage Members

        public void SetToDeleteMessage() {
            SetType (MessageTypes.Delete, MessageIds.DeleteVLANTag);
        }

        #endregion

        #region ILinkLabel Members

        public MacAddress LinkLabel {
            get { return linkLabel.linkMac; }
            // Converts with an explicit cast to LogicalLinkLabel, where most other classes call
            // the LogicalLinkLabel constructor.
            set{linkLabel=(LogicalLinkLabel)value;}
        }

        #endregion
    }

    /// <summary>
    /// Cross connect management using the new message format.
    /// Select the operation by setting the corresponding message (add, delete or get).
    /// </summary>
    public class BetterManageCrossconnect : AutoPackMessage, IAddMessage, IDeleteMessage, IGetMessage {
        #region IAddMessage Members

        public void SetToAddMessage() {
            SetType(MessageTypes.Add, MessageIds.AddLinkCrossconnect);
        }

        #endregion
        #region IDeleteMessage Members
        public void SetToDeleteMessage() {
            SetType(MessageTypes.Delete, MessageIds.DeleteLinkCrossconnect);
        }

        #endregion

        #region IGetMessage Members

        public void SetToGetMessage() {
            SetType(MessageTypes.Get, MessageIds.GetLinkCrossconnect);
        }
        #endregion

        /// <summary>
        /// Both labels are packed whatever operation is chosen; no constructor sets a type, so one
        /// of the SetTo... methods selects add, delete or get.
        /// </summary>
        [MessageFieldAttribute(PackAttributes.InField)]
        public LogicalLinkLabel linkToLinkTo = LogicalLinkLabel.Default;
        [MessageFieldAttribute(PackAttributes.InField)]
        public LogicalLinkLabel linkLabel = LogicalLinkLabel.Default;
    }


    /// <summary>
    /// Cross-connect between two logical links, packed by hand. Add and delete both set
    /// isSetMessage and send both labels; get sends only linkLabel and reads the partner link from
    /// the reply. Both constructors start as an add.
    /// </summary>
    public class ManageCrossconnectMessage : Message, IAddMessage, IDeleteMessage, IGetMessage, INoAutoTest {
        public LogicalLinkLabel linkToLinkTo;
        public LogicalLinkLabel linkLabel;
        /// <summary>
        /// True when the last get reply carried a second label; false otherwise, including when
        /// reading it failed.
        /// </summary>
        public bool responseIncludedSecondLink = false;
        /// <summary>
        /// True for both add and delete; it decides whether the second label is packed.
        /// </summary>
        private bool isSetMessage = false;
        /// <summary>
        /// Read only by Unpack, to decide whether to parse the partner link.
        /// </summary>
        private bool isGetMessage = false;
        public ManageCrossconnectMessage(MacAddress linkLabel, MacAddress linkToLinkTo) {
            this.linkLabel = new LogicalLinkLabel(linkLabel);
            this.linkToLinkTo = new LogicalLinkLabel(linkToLinkTo);
            SetToAddMessage();
        }
        public ManageCrossconnectMessage() {
            linkLabel = LogicalLinkLabel.Default;
            linkToLinkTo = LogicalLinkLabel.Default;
            SetToAddMessage();
           
        }
        public void SetToAddMessage() {
            isSetMessage = true;
            isGetMessage = false;
            msgId = (ushort)MessageIds.AddLinkCrossconnect;
        }

        public void SetToDeleteMessage() {
            isSetMessage = true;
            isGetMessage = false;
            msgId = (ushort)MessageIds.DeleteLinkCrossconnect;
        }

        #region IGetMessage Members

        public void SetToGetMessage() {
            isSetMessage = false;
            isGetMessage = true;
            msgId = (ushort)MessageIds.GetLinkCrossconnect ;
        }

        #endregion

        
        public override byte[] Pack(ushort corrTag) {
            this.corrTag = corrTag;
            MemoryStream msg1 = new MemoryStream();
            BigEndianBinaryWriter writer1 = new BigEndianBinaryWriter(msg1);

            // linkLabel goes first for every operation, and the reply must echo it.
            linkLabel.Pack(writer1);
            if(isSetMessage){
                linkToLinkTo.Pack(writer1);
            }

            return Pack(corrTag, msg1.ToArray());
        }

        public override void Unpack(byte[] data) {
            BinaryReader reader1;
            base.Unpack(data, out reader1);

            // Reads the first label of the reply and compares it with the one sent; a mismatch
            // throws before any field changes.
            LogicalLinkLabel replyLink=new LogicalLinkLabel(reader1);
            if(replyLink!=linkLabel)
                throw new Exception("Returned logical link label was not the same as the one we sent");
            debugString("Returned Logical Link Label was correct");

            // Only a get reply is parsed for the partner label.
            if(isGetMessage){
                try{
                    linkToLinkTo = new LogicalLinkLabel(reader1);
                    responseIncludedSecondLink = true;

                }catch{
                    // Any failure while reading the second label, such as the reply ending early,
                    // leaves linkToLinkTo as a label built from MacAddress.Default.
                    linkToLinkTo = new LogicalLinkLabel(MacAddress.Default);
                    responseIncludedSecondLink = false;
                }
            }


        }


    }



    /// <summary>
    /// Sets a VLAN tag on a logical link; the tag is packed as a two-byte unsigned value alongside
    /// the link label.
    /// </summary>
    public class SetVLANTagMessage : AutoPackMessage, ISetMessage, ILinkLabel {
        [MessageFieldAttribute(PackAttributes.InField)]
        public LogicalLinkLabel linkLabel = LogicalLinkLabel.Default;
        [MessageFieldAttribute(PackAttributes.TwoBytes | PackAttributes.UnsignedInt)]
        public VLANTag tagToAdd;
        /// <summary>
        /// Chains to the parameterless constructor first, which sets the Set type and defaults,
        /// then overwrites the tag and label.
        /// </summary>
        public SetVLANTagMessage(MacAddress linkLabel, VLANTag tagtoadd)
            : this() {
            tagToAdd = tagtoadd;
            this.linkLabel = new LogicalLinkLabel(linkLabel);
        }
        /// <summary>
        /// Builds the VLANTag from a raw ushort through VLANTag's one-argument constructor.
        /// </summary>
        public SetVLANTagMessage(MacAddress linkLabel, ushort tagtoadd)
            : this() {
            tagToAdd = new VLANTag(tagtoadd);
            this.linkLabel = new LogicalLinkLabel(linkLabel);
        }
        public SetVLANTagMessage() {
            // Default tag built from two zero arguments.
            tagToAdd = new VLANTag(0, 0);
            linkLabel = LogicalLinkLabel.Default;
            SetToSetMessage();
        }

        #region ILinkLabel Members

        public void SetToSetMessage() {
            SetType(MessageTypes.Set, MessageIds.SetVLANTag);
        }

        public MacAddress LinkLabel {
            get {
                return linkLabel.linkMac;
            }
            set {
                linkLabel = (LogicalLinkLabel)value;
            }

        }
        #endregion
    }

    /// <summary>
    /// DBA token weights for one link in one direction: the token count plus the scheduler minimum
    /// and maximum, each two bytes. Both constructors start as a get.
    /// </summary>
    public class DBATokensMessage : AutoPackMessage, IGetMessage, ISetMessage, ILinkLabel {
        [MessageFieldAttribute(PackAttributes.InField)]
        public Directions direction;
        [MessageFieldAttribute(PackAttributes.TwoBytes | PackAttributes.UnsignedInt)]
        public UInt16 dbaTokens;
        [MessageFieldAttribute(PackAttributes.TwoBytes | PackAttributes.UnsignedInt)]
        public UInt16 schedulerMinTokens;
        [MessageFieldAttribute(PackAttributes.TwoBytes | PackAttributes.UnsignedInt)]
        public UInt16 schedulerMaxTokens;
        [MessageFieldAttribute(PackAttributes.InField)]
        public LogicalLinkLabel llToGetSet = LogicalLinkLabel.Default;
        
        /// <summary>
        /// Stores the caller's LogicalLinkLabel instance itself, not a copy, so later changes to
        /// that object show up here.
        /// </summary>
        public DBATokensMessage(LogicalLinkLabel llToGetSet, Directions dir) {
            SetToGetMessage();
            this.llToGetSet = llToGetSet;
            direction = dir;
            return;
        }
        public DBATokensMessage() {
            SetToGetMessage();
            // The parameterless constructor defaults to downstream.
            direction = Directions.Downstream;
        }
        
        #region IGetMessage Members

        public void SetToGetMessage() {
            SetType (MessageTypes.Get, MessageIds.GetSLAWeights);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage() {
            SetType (MessageTypes.Set, MessageIds.SetSLAWeights);
        }

        #endregion
    
        #region ILinkLabel Members

        /// <summary>
        /// Explicit interface implementation, so LinkLabel is reachable only through an ILinkLabel
        /// reference.
        /// </summary>
        MacAddress ILinkLabel.LinkLabel {
            get {
                return llToGetSet.linkMac;
            }
            set{llToGetSet=new LogicalLinkLabel(value);}
        }
        #endregion
    }

    /// <summary>
    /// Flow control settings packed by hand: a set sends three two-byte values, queue size then
    /// high and low water marks (six bytes), while a get sends an empty body and reads the same
    /// three values from the reply.
    /// </summary>
    public class FlowControlParameters : Message, IGetMessage, ISetMessage, INoLabel {
        public ushort queueSize;
        public ushort highWaterMark;
        public ushort lowWaterMark;

        /// <summary>
        /// Chosen by SetToGetMessage or SetToSetMessage; Pack and Unpack both branch on it, so set
        /// it before either.
        /// </summary>
        private bool setMsg = false;

        public FlowControlParameters() {
            SetToGetMessage();
        }

        public void SetToGetMessage() {
            setMsg = false;
            msgId = (ushort)MessageIds.GetFlowControlParameters;
        }

        #region ISetMessage Members

        public void SetToSetMessage() {
            setMsg = true;
            msgId = (ushort)MessageIds.SetFlowControlParameters;
        }

        #endregion

        public override byte[] Pack(ushort corrTag) {
            this.corrTag = corrTag;
            MemoryStream msg1 = new MemoryStream();
            BigEndianBinaryWriter writer1 = new BigEndianBinaryWriter(msg1);

            if (setMsg) {
                writer1.Write(queueSize);
                writer1.Write(highWaterMark);
                writer1.Write(lowWaterMark);
            }
            return Pack(corrTag, msg1.ToArray());
        }
        public override void Unpack(byte[] data) {
            BinaryReader reader1;
            base.Unpack(data, out reader1);

            // A set reply is not parsed beyond what base.Unpack reads.
            if (setMsg) return;
            queueSize = reader1.ReadUInt16();
            highWaterMark = reader1.ReadUInt16();
            lowWaterMark = reader1.ReadUInt16();
        }

    }

   
 }
