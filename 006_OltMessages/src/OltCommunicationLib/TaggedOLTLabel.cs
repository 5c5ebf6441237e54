/*
 * Represents a label tagged as an OLT label that carries one MAC address. A static factory reads
 * it from a binary stream, and Pack writes it back in the same order. Equals, the operators and
 * GetHashCode all go by the label type and the MAC.
 */
using System.IO;
using Utilities;

namespace OltCommunicationLib
{
    public class TaggedOltLabel : TaggedLabel
    {
        public MacAddress oltMac;
        public static TaggedOltLabel getTaggedOltLabel(BinaryReader b)
        {
            // Only one type byte is read first. Any value other than OltLabel, including values
            // outside the enum, reaches the exception below after consuming just that byte.
            var typeAsByte = b.ReadByte();
            var labelType = (LabelTypes)typeAsByte;
            switch (labelType)
            {
                case LabelTypes.OltLabel:
                    return new TaggedOltLabel(new MacAddress(b));
            }
            throw new System.Exception("Expected tagged OLT label got " + labelType);
        }
        public TaggedOltLabel(MacAddress onuMac)
        {
            oltMac =  onuMac ;
            labelType = TaggedLabel.LabelTypes.OltLabel;
        }
       
        public override void Pack(BinaryWriter b)
        {
            // The base part is written before the MAC, mirroring getTaggedOltLabel, which reads
            // the type byte before the MAC.
            base.Pack(b);
            oltMac.Pack(b);
        }

        public override bool Equals(object obj)
        {
            var o = obj as TaggedOltLabel;
            if (ReferenceEquals(o, null))
            {
                return false;
            }
            return labelType == o.labelType && oltMac == o.oltMac;
        }

        public override string ToString()
        {
            return labelType + ":" + oltMac;
        }

        public override object Clone()
        {
            return new TaggedOltLabel(oltMac);
        }
        public static bool operator ==(TaggedOltLabel a, TaggedOltLabel b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator !=(TaggedOltLabel a, TaggedOltLabel b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
