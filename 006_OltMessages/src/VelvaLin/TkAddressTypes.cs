using System;
using Metaforms.Extensions;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    /// <summary>
    /// a logical link label
    /// </summary>
    [Comment("A Logical Link address")]
    public class TkLogLink : TkMacAddr
    {
        /// <summary>
        /// 4 bytes of 0
        /// </summary>
        [MessageField(PackAttributes.SetHere)]
        [Comment("4 bytes of 0")]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public UInt32 reserved;

        public static implicit operator TkLogLink(MacAddress m)
        {
            // Built through the default constructor, so reserved stays 0 and only the address
            // bytes are copied in.
            TkLogLink ret = new TkLogLink();
            ret.u8.SetRange(m.addressBytes);
            return ret;
        }

        public override string ToString()
        {
            // reserved prints in decimal regardless of its hex display mode, so a freshly built
            // link ends in ":0".
            return base.ToString() + ":" + reserved;
        }


        #region EqualityTest

        /// <summary>
        /// a static method for comparing objects field by field
        /// </summary>
        private static bool ObjectFieldsEqual(TkLogLink a, TkLogLink b)
        {
            // Both sides are cast to TkMacAddr so the base class comparison is chosen. Comparing
            // them as TkLogLink would pick this class's operator, which calls back into this
            // method without end.
            return (TkMacAddr)a == (TkMacAddr)b && a.reserved == b.reserved;
        }

        // bool type to object--needed so we can compare types
        public override bool Equals(object obj)
        {
            TkLogLink o = obj as TkLogLink;
            // This uses the overloaded ==, which settles a null o by reference and never reaches
            // the field comparison.
            if (o == null)
            {
                return false;
            }
            return ObjectFieldsEqual(this, o);
        }

        // fastest answer, with type info
        public bool Equals(TkLogLink b)
        {
            return ObjectFieldsEqual(this, b);
        }

        /// <summary>
        /// necessary for comparison operators.  Basically puts all hash codes of fields with XOR between them
        /// </summary>
        public override int GetHashCode()
        {
            // With reserved at 0 the XOR leaves the base hash unchanged, so the result equals the
            // hash of the address alone.
            return base.GetHashCode() ^ reserved.GetHashCode();
        }


        public static bool operator ==(TkLogLink a, TkLogLink b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            return ObjectFieldsEqual(a, b);
        }

        public static bool operator !=(TkLogLink a, TkLogLink b)
        {
            // Defined through == so the null cases are handled in one place; C# requires == and !=
            // to be overloaded together.
            return !(a == b);
        }
        #endregion

        public TkLogLink(TkMacAddr mac)
        {
            // Only the address bytes are copied; reserved stays 0.
            u8.SetRange(mac.u8);
        }

        public TkLogLink() : base() { }
        public TkLogLink(MacAddress inMac) : base(inMac) { }
    }

    /// <summary>
    /// an ONU port label
    /// </summary>
    [Comment("An ONU port label")]
    public class TkOnuPortLabel : TkMacAddr
    {
        [MessageField(PackAttributes.SetHere)]
        [Comment("The ONU port in question")]
        public TkOnuPort port;

        public override string ToString()
        {
            return base.ToString() + ":" + port;
        }


        #region EqualityTest

        /// <summary>
        /// a static method for comparing objects field by field
        /// </summary>
        private static bool ObjectFieldsEqual(TkOnuPortLabel a, TkOnuPortLabel b)
        {
            // Casting one side to TkMacAddr takes this class's operator out of overload
            // resolution. That operator would call back into this method and never return.
            return a == (TkMacAddr)b && a.port == b.port;
        }

        // bool type to object--needed so we can compare types
        public override bool Equals(object obj)
        {
            TkOnuPortLabel o = obj as TkOnuPortLabel;
            if (o == null)
            {
                return false;
            }
            return ObjectFieldsEqual(this, o);
        }
        // fastest answer, with type info
        public bool Equals(TkOnuPortLabel b)
        {
            return ObjectFieldsEqual(this, b);
        }

        /// <summary>
        /// necessary for comparison operators.  Basically puts all hash codes of fields with XOR between them
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ port.GetHashCode();
        }


        public static bool operator ==(TkOnuPortLabel a, TkOnuPortLabel b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            return ObjectFieldsEqual(a, b);
        }

        public static bool operator !=(TkOnuPortLabel a, TkOnuPortLabel b)
        {
            return !(a == b);
        }

        #endregion

        public TkOnuPortLabel() : base() { }
        public TkOnuPortLabel(MacAddress macIn, int portNum)
            : base(macIn)
        {
            // The int is narrowed to 16 bits before conversion. Outside a checked context, 65537
            // becomes 1 and -1 becomes 65535.
            port = (TkOnuPort)(UInt16)portNum;
        }
    }

    /// <summary>
    /// Unlike the other labels, this one holds the address in the mac field instead of inheriting
    /// it, so equality compares mac and port.
    /// </summary>
    [Comment("An OLT port label")]
    public class TkOltPortLabel : TkAutoConstruct, IUsesClassifier
    {
        [MessageField(PackAttributes.SetHere)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        [Comment("The 6 byte mac address bytes")]
        public TkMacAddr mac;

        [MessageField(PackAttributes.SetHere)]
        [ClassifiedBy(typeof(TkOltPortClassifierAttribute))]
        [Comment("The OLT port in question")]
        public UInt16 port;

        public TkOltPortLabel()
        {
        }
        public TkOltPortLabel(MacAddress mac)
        {
            this.mac = (TkMacAddr)mac;
        }
        /// <summary>
        /// Chains to the single-address constructor, so mac is set before port.
        /// </summary>
        public TkOltPortLabel(MacAddress mac, UInt16 port) : this(mac)
        {
            this.port = port;
        }

        public string ToMacString()
        {
            return Convert.ToString(mac);
        }

        public override string ToString()
        {
            return ToMacString() + ":" + port;
        }

        #region EqualityTest

        /// <summary>
        /// a static method for comparing objects field by field
        /// </summary>
        private static bool ObjectFieldsEqual(TkOltPortLabel a, TkOltPortLabel b)
        {
            // The type check makes a derived label unequal to a plain TkOltPortLabel even when mac
            // and port match.
            return (a.mac == b.mac && a.port == b.port && a.GetType() == b.GetType());
        }

        // bool type to object--needed so we can compare types
        public override bool Equals(object obj)
        {
            TkOltPortLabel o = obj as TkOltPortLabel;
            if (o == null)
            {
                return false;
            }
            return ObjectFieldsEqual(this, o);
        }
        // fastest answer, with type info
        public bool Equals(TkOltPortLabel b)
        {
            return ObjectFieldsEqual(this, b);
        }

        /// <summary>
        /// necessary for comparison operators.  Basically puts all hash codes of fields with XOR between them
        /// </summary>
        public override int GetHashCode()
        {
            return (ReferenceEquals(mac, null) ? 0 : mac.GetHashCode()) ^ port.GetHashCode();
        }


        public static bool operator ==(TkOltPortLabel a, TkOltPortLabel b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            return ObjectFieldsEqual(a, b);
        }

        public static bool operator !=(TkOltPortLabel a, TkOltPortLabel b)
        {
            return !(a == b);
        }

        #endregion

    }

    /// <summary>
    /// An OLT queue label
    /// </summary>
    [Comment("An OLT queue (logical link) label")]
    public class TkOltQueueLabel : TkMacAddr
    {
        [MessageField(PackAttributes.SetHere)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        [Comment("4 bytes of 0")]
        public UInt32 reserved;


        #region EqualityTest

        /// <summary>
        /// a static method for comparing objects field by field
        /// </summary>
        private static bool ObjectFieldsEqual(TkOltQueueLabel a, TkOltQueueLabel b)
        {
            // The cast on one side keeps the comparison off this class's operator, which would
            // recurse into this method.
            return (a == (TkMacAddr)b && a.reserved == b.reserved);
        }

        // bool type to object--needed so we can compare types
        public override bool Equals(object obj)
        {
            TkOltQueueLabel o = obj as TkOltQueueLabel;
            if (o == null)
            {
                return false;
            }
            return ObjectFieldsEqual(this, o);
        }
        // fastest answer, with type info
        public bool Equals(TkOltQueueLabel b)
        {
            return ObjectFieldsEqual(this, b);
        }

        /// <summary>
        /// necessary for comparison operators.  Basically puts all hash codes of fields with XOR between them
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ reserved.GetHashCode();
        }


        public static bool operator ==(TkOltQueueLabel a, TkOltQueueLabel b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            return ObjectFieldsEqual(a, b);
        }

        public static bool operator !=(TkOltQueueLabel a, TkOltQueueLabel b)
        {
            return !(a == b);
        }

        #endregion   
     

        public TkOltQueueLabel() : base() { }
        /// <summary>
        /// reserved is left at 0 here.
        /// </summary>
        public TkOltQueueLabel(MacAddress macIn) : base(macIn) { }
    }
}
