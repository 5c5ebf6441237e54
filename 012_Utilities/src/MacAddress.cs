/*
 * Holds a MAC address as 6 bytes, most significant first, and converts it to and from a long, a
 * string and a binary stream. Comparison, equality and hashing all go through ToLong, so two
 * addresses with the same bytes are equal whatever their array instances.
 */
using System;
using System.Globalization;
using System.IO;

namespace Utilities
{
	/// <summary>
	/// A 6-byte MAC address, most significant byte first; prints as "00:1A:2B:3C:4D:5E", which Parse reads back.
	/// </summary>
	[Serializable]
	public class MacAddress : ICloneable, IComparable<MacAddress>, IEquatable<MacAddress>
	{
		public byte[] addressBytes = new byte[6];

		public static MacAddress Default { get { return new MacAddress(); } }

		public MacAddress() { }
		/// <summary>
		/// Copies the first 6 bytes, so the new address does not share the caller's array.
		/// </summary>
		public MacAddress(byte[] bytes) { Array.Copy(bytes, addressBytes, 6); }
		public MacAddress(BinaryReader br) { addressBytes = br.ReadBytes(6); }
		public MacAddress(long mac)
		{
			for (int i = 0; i < 6; i++)
				addressBytes[i] = (byte)((mac >> ((5 - i) * 8)) & 0xff);
		}
		public MacAddress(string s) : this(Parse(s).addressBytes) { }

		public static MacAddress Parse(string s)
		{
			// Colons, hyphens, dots and spaces are all removed, so forms such as
			// "00-1A-2B-3C-4D-5E" and "001a.2b3c.4d5e" parse the same way.
			string hex = s.Trim().Replace(":", "").Replace("-", "").Replace(".", "").Replace(" ", "");
			if (hex.Length != 12)
				throw new FormatException("A MAC address has 12 hex digits: " + s);
			return new MacAddress(long.Parse(hex, NumberStyles.HexNumber));
		}

		public static explicit operator MacAddress(string s) { return Parse(s); }
		public static implicit operator MacAddress(ulong u) { return new MacAddress((long)u); }

		public long ToLong()
		{
			long ret = 0;
			// Shifts each byte in from the low end, reversing the byte constructor. Six bytes fill
			// only the low 48 bits, so the result is never negative.
			foreach (byte b in addressBytes)
				ret = (ret << 8) | b;
			return ret;
		}

		public void Pack(BinaryWriter bw) { bw.Write(addressBytes, 0, 6); }
		public object Clone() { return new MacAddress(addressBytes); }
		/// <summary>
		/// Numeric order of the 48-bit value, which is the same as byte-by-byte order.
		/// </summary>
		public int CompareTo(MacAddress other) { return ToLong().CompareTo(other.ToLong()); }
		public bool Equals(MacAddress other) { return (object)other != null && ToLong() == other.ToLong(); }
		public override bool Equals(object obj) { return Equals(obj as MacAddress); }
		public override int GetHashCode() { return ToLong().GetHashCode(); }
		public static bool operator ==(MacAddress a, MacAddress b) { return (object)a == null ? (object)b == null : a.Equals(b); }
		public static bool operator !=(MacAddress a, MacAddress b) { return !(a == b); }
		/// <summary>
		/// BitConverter writes uppercase hex pairs joined by hyphens, and these become colons here.
		/// </summary>
		public override string ToString() { return BitConverter.ToString(addressBytes).Replace('-', ':'); }
	}
}
