/*
 * Holds an ONU label that carries one link MAC. It is built either from a binary stream (a type
 * byte, then the MAC) or from "type:mac" text, and Pack writes it back. Equality and hashing go by
 * label type and MAC, as with the OLT label.
 */
using System.IO;
using Utilities;

namespace OltCommunicationLib
{
    public class TaggedOnuLabel : TaggedLabel
    {
        public MacAddress linkMac;
        public static TaggedOnuLabel getTaggedOnuLabel(BinaryReader b)
        {
            var typeAsByte = b.ReadByte();
            var labelType = (LabelTypes)typeAsByte;
            switch (labelType)
            {
                case LabelTypes.OnuLabel:
                    return new TaggedOnuLabel(new MacAddress(b));
            }
            throw new System.Exception("Expected tagged onu label got " + labelType);
        }
        public static TaggedOnuLabel Parse(string s)
        {
            // The text before the first colon names the type and is matched case-insensitively, so
            // "onulabel:..." is accepted. An unknown name makes Enum.Parse throw, and text with no
            // colon fails on split[1].
            var split = s.Split(':');
            var type = (LabelTypes) System.Enum.Parse(typeof (LabelTypes), split[0], true);
            // Text naming OltLabel is a valid enum name but is still rejected here.
            if (type != LabelTypes.OnuLabel)
            {
                throw new System.Exception("Could not parse using OnuLabel because type was " + type);
            }
            var onuMac = new MacAddress(split[1]);
            return new TaggedOnuLabel(onuMac);
        }
        public TaggedOnuLabel(MacAddress onuMac)
        {
            linkMac =  onuMac ;
            labelType = TaggedLabel.LabelTypes.OnuLabel;
        }
       
        public override void Pack(BinaryWriter b)
        {
            base.Pack(b);
            linkMac.Pack(b);
        }

        public override bool Equals(object obj)
        {
            var o = obj as TaggedOnuLabel;
            if (ReferenceEquals(o, null))
            {
                return false;
            }
            return labelType == o.labelType && linkMac == o.linkMac;
        }

        public override string ToString()
        {
            return labelType + ":" + linkMac;
        }

        public override object Clone()
        {
            return new TaggedOnuLabel(linkMac);
        }
        /// <summary>
        /// A null left side equals only a null right side. A non-null left side compared with null
        /// goes through Equals, where the as-cast yields null and the result is false.
        /// </summary>
        public static bool operator ==(TaggedOnuLabel a, TaggedOnuLabel b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }
        public static bool operator !=(TaggedOnuLabel a, TaggedOnuLabel b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
