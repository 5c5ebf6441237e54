/*
 * Holds an IPv4 address as one uint with the first octet in the top byte. The conversions (to and
 * from octets, strings, binary streams and ints) all go through that number. Equality and hashing
 * compare only the number, and the == operator also treats two nulls as equal.
 */
using System;
using System.IO;

namespace Utilities
{
	/// <summary>
	/// An IPv4 address; Address holds the first octet in its top byte. Prints dotted, which Parse reads back.
	/// </summary>
	[Serializable]
	public class IpAddress : IEquatable<IpAddress>
	{
		public uint Address;

		public static IpAddress Default { get { return new IpAddress(); } }

		public IpAddress() { }
		public IpAddress(uint address) { Address = address; }
		public IpAddress(int address) { Address = (uint)address; }
		public IpAddress(byte[] octets) { Address = (uint)(octets[0] << 24 | octets[1] << 16 | octets[2] << 8 | octets[3]); }
		public IpAddress(BinaryReader br) : this(br.ReadBytes(4)) { }
		public IpAddress(string s) { Address = Parse(s).Address; }

		public static IpAddress Parse(string s)
		{
			// Surrounding whitespace is trimmed, and the text must split on dots into exactly four
			// parts.
			string[] parts = s.Trim().Split('.');
			if (parts.Length != 4)
				throw new FormatException("An IP address has four dotted octets: " + s);
			byte[] octets = new byte[4];
			for (int i = 0; i < 4; i++)
				octets[i] = byte.Parse(parts[i]);
			return new IpAddress(octets);
		}

		public static explicit operator IpAddress(uint u) { return new IpAddress(u); }
		/// <summary>
		/// Implicit from int: the int's bits are taken as the address, so -1 becomes
		/// 255.255.255.255.
		/// </summary>
		public static implicit operator IpAddress(int i) { return new IpAddress(i); }

		public byte[] GetBytes() { return new byte[] { (byte)(Address >> 24), (byte)(Address >> 16), (byte)(Address >> 8), (byte)Address }; }
		public void Pack(BinaryWriter bw) { bw.Write(GetBytes()); }
		public bool Equals(IpAddress other) { return (object)other != null && Address == other.Address; }
		public override bool Equals(object obj) { return Equals(obj as IpAddress); }
		public override int GetHashCode() { return Address.GetHashCode(); }
		public static bool operator ==(IpAddress a, IpAddress b) { return (object)a == null ? (object)b == null : a.Equals(b); }
		public static bool operator !=(IpAddress a, IpAddress b) { return !(a == b); }
		public override string ToString() { return string.Join(".", Array.ConvertAll(GetBytes(), b => b.ToString())); }
	}
}
