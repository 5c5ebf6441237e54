/*
 * Base for packed types: printing goes through ClassPrinter, and equality compares the big-endian
 * packed bytes of two objects. The == and != operators deal with null references themselves and
 * then defer to Equals, so two nulls are equal and exactly one null is unequal. GetHashCode hashes
 * the printed text, not the packed bytes.
 */
using System;
using System.IO;
using Utilities;

namespace AutoPacker
{ 
	public class PackedBase
	{
		#region Printer
		public override string ToString()
		{      
			return Utilities.ClassPrinter.WriteObject(this);
		}
		public string ToString(string indent, int startCount)
		{
			return Utilities.ClassPrinter.WriteObject(this, indent, startCount);
		}       
		#endregion

		#region Boolean Operators
		public static bool operator ==(PackedBase a, PackedBase b)
		{
			// Casting to object keeps these null checks from calling this operator again
			// recursively.
			if ((object)a == null && (object)b == null) return true;
			if ((object)a == null || (object)b == null)	return false;			
			return a.Equals(b);
		}
		public static bool operator !=(PackedBase a, PackedBase b)
		{
			if ((object)a == null && (object)b == null) return false;
			if ((object)a == null || (object)b == null) return true;
			return !a.Equals(b);
		}
		/// <summary>
		/// Packs both objects big-endian. PackedClass uses Pack(bw), AutoPackable packs as
		/// SetMessage; any other type of this object throws, and any other obj is unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BigEndianBinaryWriter(ms);

			if (this is PackedClass) ((PackedClass)this).Pack(bw);
			else if (this is AutoPackable) ((AutoPackable)this).Pack(bw, MessageTypes.SetMessage);
			else throw new Exception("Unknown class type");
			
			byte[] bthis = ms.ToArray();
			
			// A new stream and writer are needed for the second object, or its bytes would be
			// appended after the first object's.
			ms = new MemoryStream();
			bw = new Utilities.BigEndianBinaryWriter(ms);

			if (obj is PackedClass) ((PackedClass)obj).Pack(bw);
			else if (obj is AutoPackable) ((AutoPackable)obj).Pack(bw, MessageTypes.SetMessage);
			else return false;
			
			byte[] bobj = ms.ToArray();

			// A length mismatch means unequal, and it also keeps the loop below from indexing past
			// the shorter array.
			if (bthis.Length != bobj.Length) return false;

			for (int i = 0; i < bthis.Length; i++)
			{
				if (bthis[i] != bobj[i])
				{
					return false;
				}
			}
			return true;
		}
		public override int GetHashCode()
		{			
			return ToString().GetHashCode();			
		}
		#endregion
	}
}
