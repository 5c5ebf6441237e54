/*
 * Defines port/queue and logical-link label types for the OLT library, centring on
 * LogicalLinkLabel, which identifies a logical link by its MAC address alone. LogicalLinkLabel
 * reads and writes a fixed layout of the MAC followed by two zero 16-bit words, and its equality,
 * hashing and cloning all go through that MAC.
 */
using System;
using Utilities;
using System.IO;

namespace OltCommunicationLib
{
    /// <summary>
    /// Passes its port, queue number and the ONU queue label type to TaggedQueueLabel; the Olt
    /// variant below differs only in the label type.
    /// </summary>
    public class OnuTaggedQueueLabel : TaggedQueueLabel
    {
        public OnuTaggedQueueLabel(PortLabel port, ushort queueNum) :
            base(port, queueNum, LabelTypes.OnuEPONQueueLabel) { }
    }

    public class OltTaggedQueueLabel : TaggedQueueLabel
    {
        public OltTaggedQueueLabel(PortLabel port, ushort queueNum) :
            base(port, queueNum, LabelTypes.OltEPONQueueLabel) { }
    }

    public class OnuTaggedLogicalLinkLabel : TaggedLogicalLinkLabel
    {
        public static OnuTaggedLogicalLinkLabel Default
        {
            get { return new OnuTaggedLogicalLinkLabel(MacAddress.Default); }
        }

        public OnuTaggedLogicalLinkLabel(MacAddress llMac) :
            base(llMac, LabelTypes.OnuTaggedLogicalLinkLabel) { }
    }

    public class OltTaggedLogicalLinkLabel : TaggedLogicalLinkLabel
    {
        public OltTaggedLogicalLinkLabel(MacAddress llMac) :
            base(llMac, LabelTypes.OltTaggedLogicalLinkLabel) { }
    }

	[Serializable]
	public class LogicalLinkLabel : ICloneable
	{
        public MacAddress linkMac;

        /// <summary>
        /// Returns a new label object on each read, built from MacAddress.Default.
        /// </summary>
        public static LogicalLinkLabel Default
        {
            get { return new LogicalLinkLabel(MacAddress.Default); }
        }
        
        public override string ToString()
        {
            return "LogicalLink: " + linkMac;
        }
        
        public LogicalLinkLabel(MacAddress linkMac)
        {
            this.linkMac = linkMac;
        }

        /// <summary>
        /// Reads the MAC, then reads and discards two 16-bit words so the reader ends where the
        /// layout written by Pack ends.
        /// </summary>
        public LogicalLinkLabel(BinaryReader b)
        {
            linkMac = new MacAddress(b);
            b.ReadInt16(); b.ReadInt16();
        }

        public void Pack(BinaryWriter b)
        {
            linkMac.Pack(b);
            b.Write(((ushort)0));
            b.Write(((ushort)0));
        }
        
        /// <summary>
        /// Casting to object makes the null checks compare references instead of calling this
        /// operator again; two nulls are equal, one null against a label is not.
        /// </summary>
        public static bool operator ==(LogicalLinkLabel a, LogicalLinkLabel b)
        { 
            object aObj = a, bObj = b;
            if (aObj == null && bObj == null) return true;
            if (aObj == null || bObj == null) return false;
            return (a.Equals(b));
        }
        
        public static bool operator !=(LogicalLinkLabel a, LogicalLinkLabel b)
        { 
            object aObj = a, bObj = b;
            if (aObj == null && bObj == null) return false;
            if (aObj == null || bObj == null) return true;
            return (!a.Equals(b));
        }   
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // A non-null object of another type yields null here and compares unequal.
            LogicalLinkLabel ll = obj as LogicalLinkLabel;
            // The object cast keeps this check from re-entering the overloaded ==.
            if ((object)ll == null) return false;
            return linkMac == ll.linkMac;
        }
        
        public static implicit operator LogicalLinkLabel(MacAddress m)
        {
            return new LogicalLinkLabel(m);
        }

        /// <summary>
        /// Hashes only linkMac, matching Equals, so labels with equal MACs hash alike; a label
        /// whose linkMac changes after it is stored as a hash key won't be found under its new
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return linkMac.GetHashCode();
        }

        public object Clone()
        {
            return new LogicalLinkLabel((MacAddress)linkMac.Clone());
        }
	}
}
