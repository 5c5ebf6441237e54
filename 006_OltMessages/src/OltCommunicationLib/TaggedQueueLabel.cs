/*
 * Models a queue on an OLT or ONU port and converts it between a colon-separated text form, a
 * binary stream form and objects. Parse and GetTaggedQueueLabel pick the concrete subclass from
 * the label type. Pack writes the binary fields in the order GetTaggedQueueLabel reads them.
 * Equality and hashing both depend on the label type, port label and queue number.
 */
using System;
using System.IO;
using Utilities;


namespace OltCommunicationLib
{
    /// <summary>
    /// Tracking and forwarding of a service to a queue now potentially involves labels
    /// </summary>
    public class TaggedQueueLabel : TaggedLabel
    {
        public PortLabel PortLbl;
        public ushort QueueNumber;

        /// <summary>
        /// Rebuilds the same concrete subclass from the port label and queue number; any other
        /// subclass throws.
        /// </summary>
        public override object Clone()
        {
            if (this is OnuTaggedQueueLabel)
                return new OnuTaggedQueueLabel(PortLbl, QueueNumber);
            else
                if (this is OltTaggedQueueLabel)
                    return new OltTaggedQueueLabel(PortLbl, QueueNumber);
                else
                    throw new Exception("Logic error!");
        }

        /// <summary>
        /// Protected, so only subclasses build instances, each passing its own label type.
        /// </summary>
        protected TaggedQueueLabel(PortLabel port, ushort queueNum, LabelTypes labelType)
        {
            this.labelType = labelType;
            this.PortLbl = port;
            this.QueueNumber = queueNum;
        }

        /// <summary>
        /// Parses a Tagged Queue or Port Label of format OltEPONQueueLabel:H:uplink0:queue
        /// </summary>
        public static TaggedQueueLabel Parse(string s)
        {
            // Expects at least four parts: label type, MAC, port label name and queue number;
            // fewer parts throw when indexed.
            string[] s_parts = s.Split(new char[] { ':' });
            
            // Matching ignores case, so "olteponqueuelabel" is accepted; other valid label types
            // parse here but reach the default branch below.
            LabelTypes LabelType = (LabelTypes)Enum.Parse(typeof(LabelTypes), s_parts[0], true);

            MacAddress mac = new MacAddress(s_parts[1]); // Extract its label
            PortLabels labelRef = (PortLabels)Enum.Parse(typeof(PortLabels), s_parts[2], true);
            // Throws on text outside 0 to 65535, such as "-1" or "70000".
            ushort qnum = ushort.Parse(s_parts[3]);

            switch (LabelType)
            {
                // Handle port labels
                case LabelTypes.OltEPONQueueLabel:
                    return new OltTaggedQueueLabel(new PortLabel(mac, labelRef), qnum);
                case LabelTypes.OnuEPONQueueLabel:
                    return new OnuTaggedQueueLabel(new PortLabel(mac, labelRef), qnum);

                default:
                    throw new ApplicationException("TaggedQueueLabel was asked to parse a " + LabelType + "!");
            }
        }

        public static TaggedQueueLabel GetTaggedQueueLabel(BinaryReader b)
        {
            // The leading byte is cast to LabelTypes without a range check, so an unknown value
            // reaches the default branch.
            Byte read = b.ReadByte();
            LabelTypes LabelType = (LabelTypes)read;

            switch (LabelType)
            {
                // Handle port labels
                case LabelTypes.OnuEPONQueueLabel:
                    // The port label and then the 16-bit queue number must be read in the order
                    // Pack writes them after base.Pack.
                    PortLabel OnuPortLabel = new PortLabel(b);
                    ushort OnuQueueNum = b.ReadUInt16();
                    return new OnuTaggedQueueLabel(OnuPortLabel, OnuQueueNum);

                case LabelTypes.OltEPONQueueLabel:
                    PortLabel OltPortLabel = new PortLabel(b);
                    ushort OltQueueNum = b.ReadUInt16();
                    return new OltTaggedQueueLabel(OltPortLabel, OltQueueNum);

                default:
                    throw new ApplicationException("Expected OLT or ONU Queue label, instead got " + LabelType);
            }
        }

        public override void Pack(BinaryWriter b)
        {
            // Changing this order breaks reading by GetTaggedQueueLabel.
            base.Pack(b);
            this.PortLbl.Pack(b);
            b.Write(this.QueueNumber);
        }

        public override bool Equals(object obj)
        {
            // An object that is not a TaggedQueueLabel compares unequal.
            if (!(obj is TaggedQueueLabel))
                return false;
            TaggedQueueLabel rhs = (TaggedQueueLabel) obj;
            return
                this.labelType == rhs.labelType &&
                this.PortLbl == rhs.PortLbl &&
                this.QueueNumber == rhs.QueueNumber;
        }

        public override string ToString()
        {
            return this.labelType + ":" + this.PortLbl + ":" + this.QueueNumber;
        }

        public static bool operator ==(TaggedQueueLabel a, TaggedQueueLabel b)
        {
            // Calls Equals on a, so a must not be null.
            return a.Equals(b);
        }

        public static bool operator !=(TaggedQueueLabel a, TaggedQueueLabel b)
        {
            return !a.Equals(b);
        }

        public override int GetHashCode()
        {
            // Hashes the ToString text, built from the same three fields that Equals compares.
            return this.ToString().GetHashCode();
        }
    }
}
