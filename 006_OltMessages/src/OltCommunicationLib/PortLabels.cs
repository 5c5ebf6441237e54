/*
 * Identifies ports, queues, logical links and tagged ports on the device, with text and binary
 * round trips and value equality, plus a helper that groups an OLT's links by ONU. PortLabel (a
 * MAC plus a port value) is the building block: QueueLabel adds a queue number, and
 * TaggedPortLabel puts a one-byte type tag in front of it. Each binary constructor reads fields in
 * the same order its Pack writes them, and TaggedLabel.GetTaggedLabel peeks the tag byte to choose
 * the reader. Equality compares fields, while hash codes come from ToString. EponNetworkHolder
 * queries through OLT connection 0 and builds its ONU-to-link map.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using OltMessages;
using AutoPacker;
using Utilities;

/* Contents:
PortLabel, QueueLabel, EponNetworkHolder; 
TaggedLabel, TaggedLogicalLinkLabel, TaggedPortLabel classes.
*/

namespace OltCommunicationLib {
	/// <summary>
	/// A portlabel represents a physical port on the device.
	/// </summary>
	public class PortLabel : ICloneable {
		#region non-serialized
		/// <summary>
		/// Returns a new instance on each read, with port value 0 and MacAddress.Default, so a
		/// caller that changes one default's fields does not affect later defaults.
		/// </summary>
		public static PortLabel Default {
			get {
				return new PortLabel(MacAddress.Default,(PortLabels)0);
			}
		}
		#endregion
		#region Serialized properties
		[MessageField((PackAttributes)32766)]
		public MacAddress	portMac = MacAddress.Default;
		[MessageField((PackAttributes)32766)]
		public PortLabels portLabel;
		#endregion
		#region serialization
		/// <summary>
		/// Splits at the first ':'. The text before it goes to the MacAddress string constructor,
		/// and the rest is parsed by Enum.Parse into PortLabels. If there is no colon, IndexOf
		/// returns -1 and Substring throws ArgumentOutOfRangeException.
		/// </summary>
		public PortLabel(string formatStr) {
			portMac = new MacAddress(
				formatStr.Substring(0,formatStr.IndexOf(":"))
			);
			string numstr = formatStr.Substring(formatStr.IndexOf(":") + 1);
			portLabel = (PortLabels)
				Enum.Parse(typeof(PortLabels),numstr);
		}

		public PortLabel(MacAddress m, PortLabels l) {
			portLabel = l;
			portMac = m;
		}

		/// <summary>
		/// Reads the MAC with MacAddress's own reader and then a 16-bit port value. This order must
		/// stay matched with Pack, or a stream written by one is misread by the other.
		/// </summary>
		public PortLabel(BinaryReader b) {
			portMac = new MacAddress(b);
			portLabel = (PortLabels)b.ReadInt16();
		}

		/// <summary>
		/// Writes the MAC and then the port as an Int16, which is the layout the BinaryReader
		/// constructor expects.
		/// </summary>
		public void Pack(BinaryWriter b) {
			portMac.Pack(b);
			b.Write((Int16)portLabel);
		}

		public override string ToString() {
			// The port value goes out as uppercase hex with no leading zeros, so port value 26
			// gives "<mac>:1A". GetHashCode hashes this string.
			return (this.portMac).ToString() + ":" + ((Int16)portLabel).ToString("X");
        }
		#endregion
		#region comparison
		/// <summary>
		/// The casts to object make the null tests compare references instead of calling this
		/// operator again, which would recurse. Two nulls are equal, one null is unequal, and
		/// otherwise Equals decides.
		/// </summary>
		public static bool operator == (PortLabel a, PortLabel b) {
			if (((object)a == null) && ((object)b == null)) return true;
			if (((object)a == null) || ((object)b == null)) return false;
			return a.Equals(b);
		}
		public static bool operator != (PortLabel a, PortLabel b) {
			if (((object)a == null) && ((object)b == null)) return false;
			if (((object)a == null) || ((object)b == null)) return true;
			return !a.Equals(b);
		}
		/// <summary>
		/// Returns false when obj is not a PortLabel.
		/// </summary>
		public override bool Equals(object obj) {
			if (!(obj is PortLabel)) return false;
			PortLabel p = (PortLabel)obj;
			// The labels are equal only when both the port value and the MAC match.
			return ((this.portLabel == p.portLabel)
					&& (this.portMac == p.portMac));
		}
		public override int GetHashCode() {
			// Equal labels produce the same string and so the same hash, which lets PortLabel work
			// as a hashtable key.
			return (this.ToString().GetHashCode());
		}
		#endregion

		/// <summary>
		/// Clones the MAC so the copy does not share the MacAddress object with the original. The
		/// enum is a value and is copied directly.
		/// </summary>
		public object Clone() {
			return new PortLabel(
				(MacAddress)this.portMac.Clone(),
				this.portLabel);
		}
	}

	/// <summary>
	/// A QueueLabel represents a physical queue on the device.
	/// </summary>
	public class QueueLabel : ICloneable {
		#region non-serialized properties
		/// <summary>
		/// Builds a new instance on each read: queue 0 on a fresh PortLabel.Default.
		/// </summary>
		public static QueueLabel Default {
			get {
				return new QueueLabel(PortLabel.Default,0);
			}
		}
		/// <summary>
		/// Reads and writes through to the held PortLabel. The constructor stores the reference it
		/// is given, so setting this changes that PortLabel object for every holder that shares it.
		/// </summary>
		public MacAddress QueueMac {
			get {
				return this.portLabel.portMac;
			}
			set {
				this.portLabel.portMac = value;
			}
		}
		#endregion
		#region Serialized properties
		public PortLabel portLabel;
		public ushort queueNumber;
		#endregion
		#region Serialization
		/// <summary>
		/// Splits at the last ':'. Everything before it goes to PortLabel's string constructor,
		/// which splits again at its first colon, and the tail is a decimal queue number. For
		/// example, "&lt;mac&gt;:&lt;port&gt;:7" gives queue 7, which matches the decimal queue
		/// number that ToString writes.
		/// </summary>
		public QueueLabel(string formatStr) {
			portLabel = new PortLabel(
				formatStr.Substring(0,formatStr.LastIndexOf(":")));
			string numstr = formatStr.Substring(
				formatStr.LastIndexOf(":") + 1);
			queueNumber = ushort.Parse(numstr);
		}

		public QueueLabel(PortLabel portLabel, ushort queueNumber) {
			this.portLabel = portLabel;
			this.queueNumber = queueNumber;
		}

		/// <summary>
		/// Reads in the same order as Pack: the PortLabel layout (MAC, 16-bit port), then an
		/// unsigned 16-bit queue number.
		/// </summary>
		public QueueLabel(BinaryReader b) {
			portLabel	 = new PortLabel(b);
			queueNumber	 = b.ReadUInt16();
		}

		public void Pack(BinaryWriter b) {
			portLabel.Pack(b);
			b.Write(queueNumber);
		}

		public override string ToString() {
			return this.portLabel.ToString() + ":" + this.queueNumber;
        }
		#endregion
		#region comparison
		public static bool operator == (QueueLabel a, QueueLabel b) {
			if (((object)a == null) && ((object)b == null)) return true;
			if (((object)a == null) || ((object)b == null)) return false;
			return a.Equals(b);
		}
		public static bool operator != (QueueLabel a, QueueLabel b) {
			if (((object)a == null) && ((object)b == null)) return false;
			if (((object)a == null) || ((object)b == null)) return true;
			return !a.Equals(b);
		}
		public override bool Equals(object obj) {
			if (!(obj is QueueLabel)) return false;
			QueueLabel p = (QueueLabel)obj;
			return ((this.queueNumber == p.queueNumber)
					&& (this.portLabel == p.portLabel));
		}
		public override int GetHashCode () {
			return (this.ToString().GetHashCode());
        }
		#endregion

		/// <summary>
		/// Makes a deep copy: the PortLabel is cloned, and that clone copies its MAC, so setting
		/// QueueMac on the copy leaves the original unchanged.
		/// </summary>
		public object Clone() {
			return new QueueLabel(
				(PortLabel)this.portLabel.Clone(),
				this.queueNumber);
		}
	}

    /// <summary>
    /// Maps each ONU of one OLT to its logical link MACs by querying the device. The constructor
    /// only stores the OLT information, so BuildNetworkHolder must run before Onus or DisplayString
    /// hold anything.
    /// </summary>
    public class EponNetworkHolder
    {
        /// <summary>
        /// This static delegate is shared by all instances. The add and remove accessors are marked
        /// Synchronized, which for static members locks on the type, so subscribe and unsubscribe
        /// calls from different threads run one at a time.
        /// </summary>
        private static StringSender debugSender;
        public static event StringSender debugMessages
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { debugSender += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { debugSender -= value; }
        }
        private void debug(string s)
        {
            if (debugSender != null) debugSender(s);
        }

        /// <summary>
        /// Sends through OLT connection 0 from OltCommAccessPoint and passes its reply back.
        /// </summary>
        private Message sendMessage(Message toSend)
        {
            return OltCommAccessPoint.GetOltConnection(0).SendMessage(toSend);
        }

        
        public GetOltInformationMessage olt;
        public Hashtable Onus = new Hashtable(); //contains mac of onus and all their link macs.
        public EponNetworkHolder(GetOltInformationMessage olt) {this.olt = olt;}

        /// <summary>
        /// Clears the map first, so repeated calls rebuild it instead of appending. One
        /// GetLLIDSMessage lists the links, then one GetOnuInformationMessage per link decides the
        /// link's group. Results are read from the sent message objects themselves, and the
        /// returned Message is not used. Example: links A and B whose replies carry unit MAC M,
        /// plus link C without the TLV, give Onus[M] = [A, B] and Onus[C] = [C].
        /// </summary>
        public void BuildNetworkHolder()
        {
            Onus.Clear();
            debug("Attempting to find links associated with " + this.olt);
            GetLLIDSMessage getLLIDS = new GetLLIDSMessage();
            this.sendMessage(getLLIDS);
            debug("We now have " + getLLIDS.LLIDS.Length +
                " llids to get information on");
            foreach (MacAddress llidMac in getLLIDS.LLIDS)
            {
                GetOnuInformationMessage toc = new GetOnuInformationMessage(llidMac);
                this.sendMessage(toc);
                MacAddress iKey;
                // Links whose reply has the Beltara TLV are grouped under their unit MAC; the rest
                // stand alone, keyed by their own link MAC.
                if (toc.HasBeltaraTlv())
                {
                    iKey = toc.onuMac;
                }
                else
                {
                    iKey = toc.linkMac;
                }
                // Key matching uses MacAddress's Equals and GetHashCode.
                if (Onus.ContainsKey(iKey))
                {
                    ArrayList entry = (ArrayList)Onus[iKey];
                    entry.Add(toc.linkMac);

                    // Re-sorts after every insert so each link list stays ordered. ArrayList.Sort
                    // needs comparable elements and throws InvalidOperationException otherwise. A
                    // new list holds a single MAC and needs no sort.
                    entry.Sort();
                }
                else
                {
                    this.Onus[iKey] = new System.Collections.ArrayList();
                    ArrayList entry = (ArrayList)Onus[iKey];
                    entry.Add(toc.linkMac);
                }
            }
        }

        /// <summary>
        /// Hashtable enumeration order is not defined, so ONUs may print in any order, while links
        /// print in their list order. Each ONU gets a tab-indented "Onu:" line, followed by one
        /// "LinkMac:" line per link indented by two tabs.
        /// </summary>
        public string DisplayString()
        {
            string temp = "";
            temp += "Olt " + olt.oltMac + "\n";
            foreach (MacAddress onuMac in Onus.Keys)
            {
                temp += "\tOnu: " + onuMac + "\n";
                ArrayList al = (ArrayList)Onus[onuMac];
                foreach (MacAddress lnk in al)
                {
                    temp += "\t\tLinkMac: " + lnk + "\n";
                }
            }
            return temp;
        }
    }


    /// <summary>
    /// Base class of the tagged labels. On the wire each label begins with one LabelTypes byte, and
    /// in text each begins with the LabelTypes name; Parse and GetTaggedLabel use these to choose
    /// the concrete class.
    /// </summary>
    public abstract class TaggedLabel : ICloneable
    {
        #region nonserialized
        /// <summary>
        /// Pack writes these byte values and GetTaggedLabel reads them, so changing a value changes
        /// the wire format.
        /// </summary>
        protected enum LabelTypes : byte
        {
            OltLabel = 0,
            OnuLabel = 1,
            OnuUserPortLabel = 2,
            OnuTaggedLogicalLinkLabel = 3,
            OnuEPONQueueLabel = 4,
            OltPortLabel = 5,
            OltEPONQueueLabel = 6,
            OltTaggedLogicalLinkLabel = 7,
        }
        #endregion
        #region serialized properties
        protected LabelTypes labelType;
        #endregion
        #region comparison -- needed for stored object key.  Subclasses will need to define this (also operators == and != )
        public abstract object Clone();
        public override bool  Equals(object obj)
        {
            throw new Exception("Should not be called!");
        }

        public static bool operator ==(TaggedLabel a, TaggedLabel b)
        {
            if (((object)a == null) && ((object)b == null)) return true;
            if (((object)a == null) || ((object)b == null)) return false;
            return a.Equals(b);
        }
        public static bool operator !=(TaggedLabel a, TaggedLabel b)
        {
            if (((object)a == null) && ((object)b == null)) return false;
            if (((object)a == null) || ((object)b == null)) return true;
            return !a.Equals(b);
        }

        /// <summary>
        /// Hashes the ToString text. In the subclasses that text includes the type name and the
        /// payload, so labels of different types with the same MAC hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return(this.ToString().GetHashCode());
        }
        #endregion
        #region serialization

        /// <summary>
        /// Splits on ':' and parses the first part as a LabelTypes name, ignoring case, then passes
        /// the whole original string to the matching subclass parser. The two queue types fall to
        /// the default branch and throw, and an unrecognized first part makes Enum.Parse throw
        /// ArgumentException.
        /// </summary>
        public static TaggedLabel Parse(string s)
        {
            string[] parts = s.Split(':');
            LabelTypes lt = (LabelTypes)
                Enum.Parse(typeof(LabelTypes), parts[0], true);
            switch (lt)
            {
                case LabelTypes.OnuLabel:
                    return TaggedOnuLabel.Parse(s);
                case LabelTypes.OltLabel:
                    return TaggedOltLabel.Parse(s);
                case LabelTypes.OltTaggedLogicalLinkLabel:
                    return TaggedLogicalLinkLabel.Parse(s);
                case LabelTypes.OnuTaggedLogicalLinkLabel:
                    return TaggedLogicalLinkLabel.Parse(s);
                case LabelTypes.OltPortLabel:
                    return TaggedPortLabel.Parse(s);
                case LabelTypes.OnuUserPortLabel:
                    return TaggedPortLabel.Parse(s);
                default: 
                    throw new Exception("no parse method for " + lt);
            }
        }

        public override string ToString()
        {
            return this.labelType.ToString();
        }
        /// <summary>
        /// Writes only the one-byte type tag. Overrides call this first and then append their
        /// payload.
        /// </summary>
        public virtual void Pack(BinaryWriter b) {
			b.Write((byte)this.labelType);
		}

		/// <summary>
		/// Reads the tag byte and seeks back one byte, so the chosen reader finds the stream at the
		/// tag and reads it itself. The underlying stream must support seeking, or Seek throws
		/// NotSupportedException.
		/// </summary>
		public static TaggedLabel GetTaggedLabel(BinaryReader b) {
			byte theType = b.ReadByte();
			b.BaseStream.Seek(-1,SeekOrigin.Current);
			switch((LabelTypes)theType) {
				case LabelTypes.OltLabel:
					return TaggedOltLabel.getTaggedOltLabel(b);
				case LabelTypes.OltTaggedLogicalLinkLabel:
					return TaggedLogicalLinkLabel.getTaggedLogicalLinkLabel(b);
				case LabelTypes.OnuTaggedLogicalLinkLabel:
					return TaggedLogicalLinkLabel.getTaggedLogicalLinkLabel(b);
				case LabelTypes.OltPortLabel:
				case LabelTypes.OnuUserPortLabel:
					return TaggedPortLabel.GetTaggedPortLabel(b);
				case LabelTypes.OnuLabel:
					return TaggedOnuLabel.getTaggedOnuLabel(b);
				case LabelTypes.OltEPONQueueLabel:
				case LabelTypes.OnuEPONQueueLabel:
					return TaggedQueueLabel.GetTaggedQueueLabel(b);
				default:
					throw new Exception("Unimplemented don't know how to unpack "+(LabelTypes)theType);
			}
		}

        protected TaggedLabel() {}
        #endregion
    }

	/// <summary>
	/// Labels a logical link by its MAC. The Olt and Onu variants differ only in the tag they
	/// carry.
	/// </summary>
	public class TaggedLogicalLinkLabel : TaggedLabel {

		public MacAddress llMac;

		/// <summary>
		/// Returns an object of the same concrete subclass as this, with a cloned MAC.
		/// </summary>
		public override object Clone() {
			if (this is OnuTaggedLogicalLinkLabel)
				return new OnuTaggedLogicalLinkLabel(
					(MacAddress)llMac.Clone());
			else if (this is OltTaggedLogicalLinkLabel)
				return new OltTaggedLogicalLinkLabel(
					(MacAddress)llMac.Clone());
			else throw new Exception ("Logic error!");
		}

		/// <summary>
		/// After the tag byte the layout is the MAC and then two UInt16 values. Those two values
		/// are read only to move past them and are not stored in the label; Pack writes zeros in
		/// their place.
		/// </summary>
		public static TaggedLogicalLinkLabel getTaggedLogicalLinkLabel(
			BinaryReader b) {
			byte type = b.ReadByte();
			LabelTypes t = (LabelTypes)type;
			MacAddress llMac;
			UInt16 telca;
			UInt16 onuid;
			switch (t) {
				case LabelTypes.OltTaggedLogicalLinkLabel:
					llMac = new MacAddress(b);
					telca = b.ReadUInt16();
					onuid = b.ReadUInt16();
					return new OltTaggedLogicalLinkLabel(llMac);
				case LabelTypes.OnuTaggedLogicalLinkLabel:
					llMac = new MacAddress(b);		
					telca = b.ReadUInt16();
					onuid = b.ReadUInt16();
					return new OnuTaggedLogicalLinkLabel(llMac);
				default:
					throw new Exception("Expected Olt or Onu " +
						"logical link label tag, instead got " + t);
			}
		}

		protected TaggedLogicalLinkLabel (MacAddress llMac,LabelTypes labelType) {
			this.llMac = llMac;
			this.labelType = labelType;
		}
        /// <summary>
        /// Writes the tag byte, the MAC and two zero UInt16 values, matching
        /// getTaggedLogicalLinkLabel.
        /// </summary>
        public override void Pack(BinaryWriter b)
        {
            base.Pack(b);
			llMac.Pack(b);
            b.Write((UInt16)0);
            b.Write((UInt16)0);
		}

		/// <summary>Lexicographic comparison to allow storage as key for hashtable</summary>
		public override bool Equals(object obj) {
			// Another TaggedLabel subclass, or any other object, is unequal.
			if (!(obj is TaggedLogicalLinkLabel)) return false;
			TaggedLogicalLinkLabel ob = (TaggedLogicalLinkLabel) obj;
			// The tag is part of equality, so an Olt and an Onu logical link label with the same
			// MAC are unequal.
			return ((this.labelType == ob.labelType) && (this.llMac == ob.llMac));
		}

		public override string ToString() {
			return this.labelType.ToString() + ":" + this.llMac;
		}		

		/// <summary>
		/// Reads parts[1] as the MAC, so "OltTaggedLogicalLinkLabel:&lt;mac&gt;" yields an
		/// OltTaggedLogicalLinkLabel. Any other type name throws.
		/// </summary>
		public static TaggedLogicalLinkLabel Parse(string s) {
            string[] parts = s.Split(':');
            LabelTypes lt = (LabelTypes)
                Enum.Parse(typeof(LabelTypes), parts[0], true);
			MacAddress llMac = new MacAddress(parts[1]);
			switch (lt) {
				case LabelTypes.OnuTaggedLogicalLinkLabel:
					return new OnuTaggedLogicalLinkLabel(llMac);
				case LabelTypes.OltTaggedLogicalLinkLabel:
					return new OltTaggedLogicalLinkLabel(llMac);
				default:
					throw new Exception("TaggedLogicalLinkLabel was asked to parse a " + lt + "!");
			}
		}

		public static bool operator == (TaggedLogicalLinkLabel a, TaggedLogicalLinkLabel b) {
			if (((object)a == null) && ((object)b == null)) return true;
			if (((object)a == null) || ((object)b == null)) return false;
			return a.Equals(b);
		}
		public static bool operator != (TaggedLogicalLinkLabel a, TaggedLogicalLinkLabel b) {
			if (((object)a == null) && ((object)b == null)) return false;
			if (((object)a == null) || ((object)b == null)) return true;
			return !a.Equals(b);
		}
		public override int GetHashCode() {
			return(this.ToString().GetHashCode());
		}
	}
    
    /// <summary>
    /// Labels a port by wrapping a PortLabel with an Olt or Onu tag.
    /// </summary>
    public class TaggedPortLabel : TaggedLabel
    {
        public PortLabel portLbl;

		/// <summary>
		/// Returns an object of the same concrete subclass as this.
		/// </summary>
		public override object Clone() {
			if (this is OnuTaggedUserPortLabel)
				return new OnuTaggedUserPortLabel(this.portLbl);
			else if (this is OltTaggedPortLabel)
				return new OltTaggedPortLabel(this.portLbl);
			else throw new Exception ("Logic error!");
		}

		/// <summary>
		/// Expects "type:mac:port", the shape ToString produces through PortLabel.ToString.
		/// parts[2] goes through Enum.Parse with case ignored.
		/// </summary>
		public static TaggedPortLabel Parse(string s)
        {
            string[] parts = s.Split(':');
            LabelTypes lt = (LabelTypes)
                Enum.Parse(typeof(LabelTypes), parts[0], true);
            MacAddress mac = new MacAddress(parts[1]);
            PortLabels l = (PortLabels)
                Enum.Parse(typeof(PortLabels), parts[2], true);
            switch (lt)
            {
                case LabelTypes.OltPortLabel:
                    return new OltTaggedPortLabel(new PortLabel(mac, l));
                case LabelTypes.OnuUserPortLabel:
                    return new OnuTaggedUserPortLabel(new PortLabel(mac, l));
                default: 
                    throw new Exception("TaggedLogicalLinkLabel was asked to parse a " + lt + "!");
            }
        }
		/// <summary>
		/// Reads the tag again (GetTaggedLabel seeks back before calling this), then a full
		/// PortLabel: MAC and 16-bit port.
		/// </summary>
		public static TaggedPortLabel GetTaggedPortLabel(
			BinaryReader b) {
			byte type = b.ReadByte();
			LabelTypes t = (LabelTypes)type;
            PortLabel portLbl;
			switch (t) {
				case LabelTypes.OnuUserPortLabel:
                    portLbl = new PortLabel(b);
					return new OnuTaggedUserPortLabel(portLbl);
				case LabelTypes.OltPortLabel:
                    portLbl = new PortLabel(b);
					return new OltTaggedPortLabel(portLbl);
				default:
					throw new Exception("Expected Olt or Onu " +
						"port label, instead got " + t);
			}
		}

		protected TaggedPortLabel (PortLabel p,LabelTypes labelType) {			
			this.labelType = labelType;
			this.portLbl= p;
		}
        /// <summary>
        /// Writes the tag byte followed by PortLabel.Pack's MAC and port.
        /// </summary>
        public override void Pack(BinaryWriter b)
        {
            base.Pack(b);
			portLbl.Pack(b);
		}

		/// <summary>Lexicographic comparison to allow storage as key for hashtable</summary>
		public override bool Equals(object obj) {
			if (!(obj is TaggedPortLabel)) return false;
			TaggedPortLabel ob = (TaggedPortLabel) obj;
			// The tags must match, and the ports are compared with PortLabel's null-aware ==
			// operator.
			return ((this.labelType == ob.labelType) && (this.portLbl == ob.portLbl));
		}

		public override string ToString() {
			return this.labelType.ToString() + ":" + this.portLbl;
		}		

		public static bool operator == (TaggedPortLabel a, TaggedPortLabel b) {
			if (((object)a == null) && ((object)b == null)) return true;
			if (((object)a == null) || ((object)b == null)) return false;
			return a.Equals(b);
		}
		public static bool operator != (TaggedPortLabel a, TaggedPortLabel b) {
			if (((object)a == null) && ((object)b == null)) return false;
			if (((object)a == null) || ((object)b == null)) return true;
			return !a.Equals(b);
		}
		public override int GetHashCode() {
			return(this.ToString().GetHashCode());
		}
    }
	/// <summary>
	/// Fixes the tag to OnuUserPortLabel, as OltTaggedPortLabel below fixes it to OltPortLabel.
	/// </summary>
	public class OnuTaggedUserPortLabel : TaggedPortLabel {
		public OnuTaggedUserPortLabel(PortLabel p) : base(p,LabelTypes.OnuUserPortLabel) {}
	}
	public class OltTaggedPortLabel : TaggedPortLabel {
		public OltTaggedPortLabel(PortLabel p) : base(p, LabelTypes.OltPortLabel) { }
	}
}
