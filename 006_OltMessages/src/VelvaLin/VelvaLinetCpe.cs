/*
 * Defines the value types carried in OLT messages: MAC addresses, OUIs, OLT port labels, tagged
 * labels, VLAN tags and IPv4 addresses. Most derive from TkAutoConstruct. Nothing here assigns the
 * readonly u8 lists or the label fields, so constructors and conversions that call SetRange on
 * them depend on the base constructor having filled them first. Classifier attributes tie each
 * tagged-label subclass to a TkTaggedLabel value, which TkTaggedLabelBase copies into tag at
 * construction. The MAC, OUI, tagged-label and VLAN types give value equality: a static
 * ObjectFieldsEqual compares the fields, and Equals and the null-safe ==/!= operators all route
 * through it.
 */
using System;
using System.Globalization;
using AutoPacker;
using FrameParsing;
using Utilities;

namespace VelvaLin
{    
	//Represents a 6-byte MAC address
	[Comment("A unique 6-byte MAC address")]
	public class TkMacAddr : TkAutoConstruct, IComparable<TkMacAddr>, IEquatable<TkMacAddr>
	{
		public static implicit operator TkMacAddr(MacAddress m)
		{
			return new TkMacAddr(m);
		}

		/// <summary>
		/// Converts via MacAddress's own string cast rather than Parse, so it accepts whatever text
		/// that cast accepts.
		/// </summary>
		public static implicit operator TkMacAddr(string s)
		{
			return new TkMacAddr((MacAddress)s);
		}

		/// <summary>
		/// Unpacks the low 48 bits big-endian: u8[0] gets bits 40–47 and u8[5] gets bits 0–7, so
		/// 0x001122334455 gives 00 11 22 33 44 55.
		/// </summary>
		private void FromLong(long u)
		{
			// 281474976710655 is 2^48−1 (0xFFFFFFFFFFFF), the largest value six bytes can hold;
			// both range errors throw a plain Exception.
			if(u > 281474976710655)
				throw new Exception("Can't construct/convert long to macaddress, long too big!");
			if (u < 0)
				throw new Exception("Can't construct/convert long to macaddress, long is negative");

			//Do it this way because casting from a long goes backwards on PPC targets (little endian fix)
			for(int i = 0; i < 6; i++)
			{
				u8[i] = (byte)((u >> (5 - i) * 8) & 0xff);
			}
		}

		/// <summary>
		/// Goes through FromLong, so any value outside 0..2^48−1 throws during the conversion
		/// itself.
		/// </summary>
		public static implicit operator TkMacAddr(long u)
		{
			TkMacAddr ret = new TkMacAddr();
			ret.FromLong(u);
			return ret;
		}

		/// <summary>
		/// Orders by the 48-bit big-endian value, so u8[0] is the most significant byte;
		/// other.ToLong() is called unguarded, so a null other throws.
		/// </summary>
		public int CompareTo(TkMacAddr other)
		{
			return ToLong().CompareTo(other.ToLong());
		}

		/// <summary>
		/// Never assigned in this class; Parse and the MacAddress constructor call SetRange on it,
		/// so it must already exist once the base constructor returns.
		/// </summary>
		[Utilities.MessageField(PackAttributes.Normal)]
		[Comment("The 6 byte mac address bytes")]
		[TkFixedLength(6)]
		[DisplayInfo(DisplayModeInfo.AsHex)]
		public readonly TkFixedList<byte> u8;		

		/// <summary>
		/// Strips ':', '-' and spaces wherever they appear, then needs exactly len*2 hex digits;
		/// for len 6, "00:11:22:33:44:55" and "0011-2233-4455" both give 00 11 22 33 44 55.
		/// </summary>
		public static byte[] ParseByteArray(string s, int len)
		{
			var hexDigits = s.Replace(":", "").Replace("-", "").Replace(" ", "");
			if (hexDigits.Length != len * 2)
			{
				throw new Exception("Must have " + (len * 2) + " hex characters!\n");
			}

			byte[] ret = new byte[len];
			for (int i = 0; i < ret.Length; ++i)
			{
				string pair = hexDigits.Substring(0, 2);
				hexDigits = hexDigits.Substring(2);
				// byte.Parse throws FormatException on a non-hex pair, even though the length
				// check has already passed.
				ret[i] = byte.Parse(pair, NumberStyles.HexNumber);
			}
			return ret;
		}

		/// <summary>
		/// Byte i is shifted left (5−i)*8 bits, so u8[0] lands in bits 40–47; the result always
		/// lies in 0..2^48−1, the same value LongMac returns.
		/// </summary>
		public long ToLong()
		{
			long ret = 0;
			for (int i = 5; i >= 0; --i)
				ret |= (((long)u8[i] << ((5 - i) * 8)));
			return ret;
		}

		/// <summary>
		/// Fills a fresh address from separator-tolerant hex text; length and digit errors
		/// propagate from ParseByteArray.
		/// </summary>
		public static TkMacAddr Parse(string s)
		{
			var ret = new TkMacAddr();
			ret.u8.SetRange(ParseByteArray(s, 6));
			return ret;
		}

		/// <summary>
		/// Yields colon-separated uppercase pairs, e.g. 00:11:22:33:44:55; the first flag
		/// suppresses the colon before the first byte.
		/// </summary>
		public override string ToString()
		{
			string ret = "";
			bool first = true;
			foreach (var c in u8)
			{
				if (!first)
					ret += ":";
				else
					first = false;
				ret += c.ToString("X2");
			}
			return ret;
		}

		/// <summary>
		/// Compares a.u8.Count bytes by index; both arguments must be non-null.
		/// </summary>
		private static bool ObjectFieldsEqual(TkMacAddr a, TkMacAddr b)
		{
			for (int i = 0; i < a.u8.Count; ++i)
			{
				if (a.u8[i] != b.u8[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false for null or for any object that is not a TkMacAddr, before any byte is
		/// compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as TkMacAddr;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		/// <summary>
		/// Ignores this instance and defers entirely to the static == operator on a and b.
		/// </summary>
		public bool Equals(TkMacAddr a, TkMacAddr b)
		{
			return a == b;
		}

		public bool Equals(TkMacAddr b)
		{
			return ObjectFieldsEqual(this, b);
		}

		/// <summary>
		/// Folds each byte in with shift-by-5 then XOR; bytes 01 02 give (1&lt;&lt;5)^2 = 34.
		/// Byte-equal addresses hash alike, matching ObjectFieldsEqual.
		/// </summary>
		public override int GetHashCode()
		{
            int ret = 0;
            foreach (var c in u8)
                ret = (ret << 5) ^ c;
			return ret;
		}

		public static bool operator ==(TkMacAddr a, TkMacAddr b)
		{
			// ReferenceEquals covers both-null and same-instance; the object casts below keep the
			// null checks from recursing into this operator.
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkMacAddr a, TkMacAddr b)
		{
			return !(a == b);
		}

        /// <summary>
        /// Shifts then ORs u8[0] through u8[5] in order, giving the same big-endian value as
        /// ToLong.
        /// </summary>
        public long LongMac
        {
            get
            {
                long ret = 0;
                for (int i = 0; i < 6; ++i)
                {
                    ret <<= 8;                    
                    ret |= u8[i];
                }
                return ret;
            }
            set
            {
                // The setter does no range check: bits above 47 are dropped and only the low 48
                // bits are stored, whereas the implicit long conversion throws on out-of-range
                // input.
                for (int i = 0; i < 6; ++i)
                    u8[i] = (byte)(((value >> (8 * (5 - i))) & 0xff));            
            }
        }

        public TkMacAddr() { }
		/// <summary>
		/// Copies MacAddress.addressBytes into the u8 list that already exists after construction.
		/// </summary>
		public TkMacAddr(MacAddress inMac) : this() { u8.SetRange(inMac.addressBytes); }
    }

	//Represents a 3-byte IEEE OUI
	[Comment("3 byte IEEE OUI")]
	public class TkOui : TkAutoConstruct
	{
		/// <summary>
		/// Filled by SetRange in the Oui constructor; like TkMacAddr.u8 it is never assigned in
		/// this class.
		/// </summary>
		[Utilities.MessageField(PackAttributes.Normal)]
		[Comment("The 3 byte mac address bytes")]
		[TkFixedLength(3)]
		[DisplayInfo(DisplayModeInfo.AsHex)]
		public readonly TkFixedList<byte> u8;

		/// <summary>
		/// Plain uppercase hex with no separators, so bytes 00 11 22 print as "001122".
		/// </summary>
		public override string ToString()
		{
			string ret = "";
			foreach (var c in u8)
				ret += c.ToString("X2");
			return ret;
		}

		private static bool ObjectFieldsEqual(TkOui a, TkOui b)
		{
			for (int i = 0; i < a.u8.Count; ++i)
			{
				if (a.u8[i] != b.u8[i])
					return false;
			}
			return true;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TkOui;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		public bool Equals(TkOui b)
		{
			return ObjectFieldsEqual(this, b);
		}
		
		public override int GetHashCode()
		{
            // Packs the three bytes little-endian into an int: 00 11 22 hashes to 0x221100, so
            // distinct OUIs never share a hash.
            return ((int)u8[0] | ((int)u8[1] << 8) | ((int)u8[2] << 16));
		}

		public static bool operator ==(TkOui a, TkOui b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkOui a, TkOui b)
		{
			return !(a == b);
		}

        public TkOui() { }
		public TkOui(Oui inOui) : this() { u8.SetRange(inOui.ouiBytes); }
    }

    //Used to classify TkOltPortLabel derived types
    [AttributeUsage(AttributeTargets.Class)]
    public class TkOltPortClassifierAttribute : ObjectClassifierAttribute,IDeferredMatch
    {
        public TkOltPortClassifierAttribute(object classifier) : base(classifier) { }
        public TkOltPortClassifierAttribute() : base() { }
    }

	//Represents an OLT port label that we pack/unpack with field tools that lives on an OLT_TO_LNP message. In the unpacked state, it has a mac address and a port number relative to the LNPs mac address. In the packed state, it has the LNPs mac address and the OLT port number of the remote port depending on the number of EPON ports
	[Comment("An OLT port label")]
	[TkOltPortClassifier(0)]
	public class TkOltLnpPortLabel : TkOltPortLabel,TkPackOverride
    {
		public TkOltLnpPortLabel() : base() { }
		public TkOltLnpPortLabel(MacAddress mac, ushort portNum) : base(mac, portNum) { }
		/// <summary>
		/// Exposes the base label's mac.u8 under the same name the address types use.
		/// </summary>
		public TkFixedList<byte> u8 { get { return mac.u8; } }

		/// <summary>
		/// Shares classifier 0 with TkOltEponPortLabel; this test accepts raw ports in
		/// [NumOltEponPorts, NumOltEponPorts+NumOltLnpPorts). With 8 EPON and 4 LNP ports, values
		/// 8..11 match. The upper bound is cast to ushort, so it wraps past 65535.
		/// </summary>
		public static bool DeferredMatch(object valueType, ClassificationContext context)
		{
			return (ushort)valueType >= context.NumOltEponPorts && (ushort)valueType < (ushort)(context.NumOltEponPorts + context.NumOltLnpPorts);
		}

		/// <summary>
		/// Turns an absolute port into one relative to the LNP range: absolute 9 with 8 EPON ports
		/// becomes 1. Pack adds the count back, so both must see the same NumOltEponPorts.
		/// </summary>
		public void DoSubtract(ClassificationContext cx)
		{
			port -= cx.NumOltEponPorts;
		}

		/// <summary>
		/// Writes the six MAC bytes first, then the port rebased onto the absolute range using the
		/// sender's ClassificationContext.
		/// </summary>
		public void Pack(SendingUtil sender, System.IO.BinaryWriter b, MessageTypes t)
		{
			b.Write(mac.u8.ToArray());
			// The ushort cast fixes the port field at two bytes on the wire; relative 1 with 8
			// EPON ports is written as 9.
			b.Write((ushort)(port + sender.ClassificationContext.NumOltEponPorts));
		}
    }

    //Represents an unspecified OLT port label. In cases where we don't know the OLT port type in advance, we resort to this.  This type cannot exist in the packed state - we resolve it to an actual (and previously mentioned) type when the message containing it is transmitted
	[TkOltPortClassifier]
	public class TkOltUnknownPortLabel : TkOltPortLabel
	{
        public TkOltUnknownPortLabel() : base() { }
	}

    //Represents an OLT port label on an EPON port. Uses a mac for a label, and a port number representing a port on said Mac address
	[Comment("An OLT port label")]
	[TkOltPortClassifier(0)]
    public class TkOltEponPortLabel : TkOltPortLabel
    {
		/// <summary>
		/// Matches raw ports 0..NumOltEponPorts−1; the LNP test starts at NumOltEponPorts, so no
		/// value matches both.
		/// </summary>
		public static bool DeferredMatch(object valueType, ClassificationContext context)
		{
			return (ushort)valueType < context.NumOltEponPorts;
		}
        public TkOltEponPortLabel() : base() { }
    }

    //Used to classify tagged labels
    [AttributeUsage(AttributeTargets.Class)]
    public class TkTaggedLabelClassifierAttribute : ObjectClassifierAttribute
    {
        public TkTaggedLabelClassifierAttribute(object classifier) : base(classifier) { }
        public TkTaggedLabelClassifierAttribute() : base() { }
    }

    //Base type for tagged labels that can be set on Olt's. This type is inherited by all tagged labels types
	[Comment("Base structure for all tagged labels")]
	public class TkTaggedLabelBase : TkAutoConstruct
    {
	    /// <summary>
	    /// Filled from the subclass's TkTaggedLabelClassifierAttribute during construction, so each
	    /// subclass instance starts with its own tag value.
	    /// </summary>
	    [Comment("Key to indicate what type of label this is")]
		[Utilities.MessageField(PackAttributes.Normal)]
		[ClassifiedBy(typeof(TkTaggedLabelClassifierAttribute))]
        public TkTaggedLabel tag;

		public override string ToString()
		{
			return tag.ToString();
		}

		/// <summary>
		/// The base class itself is left untagged. Any subclass must carry a
		/// TkTaggedLabelClassifierAttribute, inherited ones counting since inherit is true, or
		/// construction throws. The first attribute returned supplies the classifier, cast to
		/// TkTaggedLabel.
		/// </summary>
		public TkTaggedLabelBase() : base()
        {
            if (GetType() == typeof(TkTaggedLabelBase))
                return;
                
            var t = GetType().GetCustomAttributes(typeof(TkTaggedLabelClassifierAttribute), true);
            if (t.Length != 0)
                tag = (TkTaggedLabel)((TkTaggedLabelClassifierAttribute)t[0]).classifier;        
            else
                throw new Exception("Need to be classified to construct this\n");
        }

		/// <summary>
		/// Only tag is compared, so comparing through this type's Equals or == looks at the label
		/// kind alone.
		/// </summary>
		private static bool ObjectFieldsEqual(TkTaggedLabelBase a, TkTaggedLabelBase b)
		{
			return a.tag == b.tag;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TkTaggedLabelBase;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		public bool Equals(TkTaggedLabelBase b)
		{
			return ObjectFieldsEqual(this, b);
		}
		
		public override int GetHashCode()
		{
            return base.GetHashCode() ^ tag.GetHashCode();
		}

		public static bool operator ==(TkTaggedLabelBase a, TkTaggedLabelBase b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkTaggedLabelBase a, TkTaggedLabelBase b)
		{
			return !(a == b);
		}
    }

	//Unknown (and therefore unclassified) tagged label
	[TkTaggedLabelClassifier]
	public class TkTaggedLabelUnknown : TkTaggedLabelBase { }

	//Olt tagged label
	[TkTaggedLabelClassifier(TkTaggedLabel.Olt)]
	[Comment("A tagged OLT label")]
	public class TkTaggedOltLabel : TkTaggedLabelBase
	{
		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// Carries no fields beyond tag, so any two non-null instances compare equal.
		/// </summary>
		private static bool ObjectFieldsEqual(TkTaggedOltLabel a, TkTaggedOltLabel b)
		{
			return true;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TkTaggedOltLabel;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		public bool Equals(TkTaggedOltLabel b)
		{
			return ObjectFieldsEqual(this, b);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(TkTaggedOltLabel a, TkTaggedOltLabel b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkTaggedOltLabel a, TkTaggedOltLabel b)
		{
			return !(a == b);
		}
    }

	//Onu tagged label
	[Comment("A tagged ONU label")]
	[TkTaggedLabelClassifier(TkTaggedLabel.Onu)]
	public class TkTaggedOnuLabel : TkTaggedLabelBase
    {
		[Utilities.MessageField(PackAttributes.Normal)]
		[Comment("ONU")]
		public TkMacAddr label;

		public override string ToString()
		{
			return base.ToString();
		}

		private static bool ObjectFieldsEqual(TkTaggedOnuLabel a, TkTaggedOnuLabel b)
		{
			// label goes through TkMacAddr's null-safe ==, so byte-equal MACs match even when they
			// are distinct instances.
			return a.tag == b.tag && a.label == b.label;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TkTaggedOnuLabel;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		public bool Equals(TkTaggedOnuLabel b)
		{
			return ObjectFieldsEqual(this, b);
		}

		public override int GetHashCode()
		{
            return base.GetHashCode() ^ label.GetHashCode();
		}

		public static bool operator ==(TkTaggedOnuLabel a, TkTaggedOnuLabel b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkTaggedOnuLabel a, TkTaggedOnuLabel b)
		{
			return !(a == b);
		}

        public TkTaggedOnuLabel() { }
        /// <summary>
        /// Builds a new TkMacAddr from macIn; tag is still set by the implicit base constructor
        /// from the Onu classifier.
        /// </summary>
        public TkTaggedOnuLabel(MacAddress macIn) { label = new TkMacAddr(macIn); }
    }

    //Label that can be set on both OLT and ONU ports, and uses port numbers to address those ports
	[TkTaggedLabelClassifier(TkTaggedLabel.OltPort)]
	[Comment("An OLT tagged port label")]
	public class TkTaggedOltPortLabel : TkTaggedLabelBase
    {
		[Utilities.MessageField(PackAttributes.Normal)]
		[Comment("The OLT port in question")]
		public TkOltPortLabel label;

		public override string ToString()
		{
			// Renders as tag:label, using each part's own ToString.
			return base.ToString() + ":" + label;
		}

		private static bool ObjectFieldsEqual(TkTaggedOltPortLabel a, TkTaggedOltPortLabel b)
		{
			return a.tag == b.tag && a.label == b.label;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TkTaggedOltPortLabel;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		public bool Equals(TkTaggedOltPortLabel b)
		{
			return ObjectFieldsEqual(this, b);
		}

		public override int GetHashCode()
		{
            return base.GetHashCode() ^ label.GetHashCode();
		}

		public static bool operator ==(TkTaggedOltPortLabel a, TkTaggedOltPortLabel b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkTaggedOltPortLabel a, TkTaggedOltPortLabel b)
		{
			return !(a == b);
		}
        public TkTaggedOltPortLabel() : base() { }
        /// <summary>
        /// Builds a plain TkOltPortLabel from the MAC and absolute port, not the LNP or EPON
        /// subtype.
        /// </summary>
        public TkTaggedOltPortLabel(MacAddress mac, ushort absolutePortNum) : this() { label = new TkOltPortLabel(mac, absolutePortNum); }
    }
    
    //Label that can be set on both OLT and ONU ports, and uses port numbers to address those ports
    [TkTaggedLabelClassifier(TkTaggedLabel.OnuPort)]
    [Comment("An ONU tagged port label")]
    public class TkTaggedOnuPortLabel : TkTaggedLabelBase
    {
		[Utilities.MessageField(PackAttributes.Normal)]
		[Comment("The ONU port in question")]
		public TkOnuPortLabel label;

		public override string ToString()
		{
			return base.ToString() + ":" + label;
		}

		private static bool ObjectFieldsEqual(TkTaggedOnuPortLabel a, TkTaggedOnuPortLabel b)
		{
			return a.tag == b.tag && a.label == b.label;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TkTaggedOnuPortLabel;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		public bool Equals(TkTaggedOnuPortLabel b)
		{
			return ObjectFieldsEqual(this, b);
		}

		public override int GetHashCode()
		{
            return base.GetHashCode() ^ label.GetHashCode();
		}

		public static bool operator ==(TkTaggedOnuPortLabel a, TkTaggedOnuPortLabel b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkTaggedOnuPortLabel a, TkTaggedOnuPortLabel b)
		{
			return !(a == b);
		}

        public TkTaggedOnuPortLabel() : base() { }
        /// <summary>
        /// Wraps macIn and portNum in a new TkOnuPortLabel after base() has set tag from the
        /// OnuPort classifier.
        /// </summary>
        public TkTaggedOnuPortLabel(MacAddress macIn, int portNum) : base() { label = new TkOnuPortLabel(macIn, portNum); }
    }

    //Label that can be set on both OLT and ONU links, and uses logical link numbers to address those links
	[TkTaggedLabelClassifier(TkTaggedLabel.OltLink)]
	[Comment("An OLT tagged link label")]
	public class TkTaggedOltLinkLabel : TkTaggedLabelBase
    {
		[Utilities.MessageField(PackAttributes.Normal)]
		[Comment("The OLT link in question")]
		public TkLogLink label;

		public override string ToString()
		{
			return base.ToString() + ":" + label;
		}

		private static bool ObjectFieldsEqual(TkTaggedOltLinkLabel a, TkTaggedOltLinkLabel b)
		{
			return a.tag == b.tag && a.label == b.label;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TkTaggedOltLinkLabel;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		public bool Equals(TkTaggedOltLinkLabel b)
		{
			return ObjectFieldsEqual(this, b);
		}

		public override int GetHashCode()
		{
            return base.GetHashCode() ^ label.GetHashCode();
		}

		public static bool operator ==(TkTaggedOltLinkLabel a, TkTaggedOltLinkLabel b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkTaggedOltLinkLabel a, TkTaggedOltLinkLabel b)
		{
			return !(a == b);
		}

        public TkTaggedOltLinkLabel() { }
        /// <summary>
        /// Replaces label with a TkLogLink built from macIn; tag comes from the OltLink classifier.
        /// </summary>
        public TkTaggedOltLinkLabel(MacAddress macIn) { label = new TkLogLink(macIn); }
    }

	//Label that can be set on both OLT and ONU links, and uses logical link numbers to address those links
	[Comment("An ONU tagged link label")]
    [TkTaggedLabelClassifier(TkTaggedLabel.OnuLink)]
    public class TkTaggedOnuLinkLabel : TkTaggedLabelBase
    {
		[Utilities.MessageField(PackAttributes.Normal)]
		[Comment("The ONU link in question")]
		public TkLogLink label;

		public override string ToString()
		{
			return base.ToString() + ":" + label;
		}

		/// <summary>
		/// Uses TkLogLink's own conversion from MacAddress; the parameterless constructor has
		/// already set tag to OnuLink.
		/// </summary>
		public static implicit operator TkTaggedOnuLinkLabel(MacAddress m)
		{
			return new TkTaggedOnuLinkLabel() { label = (TkLogLink)m };
		}

		/// <summary>
		/// Unlike the MacAddress conversion, this keeps the label instance made during construction
		/// and copies m's bytes into its u8, so label must already exist.
		/// </summary>
		public static implicit operator TkTaggedOnuLinkLabel(TkMacAddr m)
		{
            var ret = new TkTaggedOnuLinkLabel();
			ret.label.u8.SetRange(m.u8);
			return ret;
		}

		private static bool ObjectFieldsEqual(TkTaggedOnuLinkLabel a, TkTaggedOnuLinkLabel b)
		{
			return a.tag == b.tag && a.label == b.label;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TkTaggedOnuLinkLabel;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		public bool Equals(TkTaggedOnuLinkLabel b)
		{
			return ObjectFieldsEqual(this, b);
		}

		public override int GetHashCode()
		{
            return base.GetHashCode() ^ label.GetHashCode();
		}

		public static bool operator ==(TkTaggedOnuLinkLabel a, TkTaggedOnuLinkLabel b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkTaggedOnuLinkLabel a, TkTaggedOnuLinkLabel b)
		{
			return !(a == b);
		}

        public TkTaggedOnuLinkLabel() { }
        public TkTaggedOnuLinkLabel(MacAddress macIn) { label = new TkLogLink(macIn); }
    }

    //Represents a VLAN tag (CoS/CFI/VID)
	[Comment("A 2-byte VLAN tag (CoS/CFI/VID)")]
	public class TkVlanTag : TkAutoConstruct
	{
		/// <summary>
		/// Raw 16-bit value; equality compares the whole ushort, so tags that differ in any CoS,
		/// CFI or VID bit are unequal.
		/// </summary>
		[Utilities.MessageField(PackAttributes.Normal)]
		[Comment("CoS/CFI/VID")]
		public ushort tag;

		private static bool ObjectFieldsEqual(TkVlanTag a, TkVlanTag b)
		{
			return a.tag == b.tag;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TkVlanTag;
			if ((object)other == null)
				return false;
			return ObjectFieldsEqual(this, other);
		}

		public bool Equals(TkVlanTag b)
		{
			return ObjectFieldsEqual(this, b);
		}
		
		public override int GetHashCode()
		{
            return base.GetHashCode() ^ tag.GetHashCode();
		}

		public static bool operator ==(TkVlanTag a, TkVlanTag b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (((object)a == null) || ((object)b == null))
				return false;

			return ObjectFieldsEqual(a, b);
		}

		public static bool operator !=(TkVlanTag a, TkVlanTag b)
		{
			return !(a == b);
		}

        public TkVlanTag() : base() { }
        /// <summary>
        /// Stores tagValue unchanged, with no masking or range check.
        /// </summary>
        public TkVlanTag(ushort tagValue) : base() { tag = tagValue; }
    }

    //Represents an IPv4 address
	[Comment("A 4-byte IPv4 address")]
	public class TkIpV4Addr : TkAutoConstruct
    {
		[Utilities.MessageField(PackAttributes.Normal)]
		[Comment("The 4 byte IPv4 address bytes")]
		[DisplayInfo(DisplayModeInfo.DottedDecimal)]
        public uint ip;

		/// <summary>
		/// Splits ip most-significant byte first, so 0xC0A80001 gives 192, 168, 0, 1.
		/// </summary>
		public byte[] ToBytes()
		{
			return new byte[]{
                (byte)((ip >> 24) & 0xff),
				(byte)((ip >> 16) & 0xff),
				(byte)((ip >> 8) & 0xff),
				(byte)((ip >> 0) & 0xff)

			};
		}

        public override string ToString()
        {
	        byte[] bytes = ToBytes() ;

            return string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2],bytes[3]);
        }

		/// <summary>
		/// Reads bytes[0..3] in order, first byte highest; any extra bytes are ignored, and fewer
		/// than four throw IndexOutOfRangeException.
		/// </summary>
		public static TkIpV4Addr FromBytes(byte[] bytes)
		{
			var ret = new TkIpV4Addr();
			ret.ip = 0;
			for(int ipByteCounter = 0;ipByteCounter < 4;++ipByteCounter)
			{
				 ret.ip <<= 8;
				 ret.ip |= bytes[ipByteCounter];
			}

			return ret;
		}

        static public TkIpV4Addr Parse(string dottedDecimal)
        {
			// Needs exactly four dot-separated parts, or the FormatException below is thrown; each
			// part goes through byte.Parse, so "256" throws OverflowException and non-digits throw
			// FormatException.
			var items = dottedDecimal.Split(new[] { '.' });
            if (items.Length == 4)
            {
				var bytes = new byte[4];
				for (int inByteCounter = 0; inByteCounter < 4; inByteCounter++)
				{
					bytes[inByteCounter] = byte.Parse(items[inByteCounter]);
				}

				return FromBytes(bytes);
            }
			throw new System.FormatException("Input was not in proper dotted-decimal format!");
        }


        public TkIpV4Addr() : base() { }
	    public TkIpV4Addr(Utilities.IpAddress ipIn) : this() { ip = ipIn.Address; }

    }
}
