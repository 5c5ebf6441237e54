/*
 * BinaryWriter and BinaryReader subclasses that move 16-, 32- and 64-bit integers in network
 * (big-endian) order. Each override passes the value through IPAddress.HostToNetworkOrder or
 * NetworkToHostOrder and lets the base class do the byte I/O. Other overloads, such as float,
 * double and string, are not overridden and keep BinaryWriter's own layout.
 */
using System.IO;
using System.Text;
using System.Net;

namespace Utilities {
public class BigEndianBinaryWriter : BinaryWriter {
	public BigEndianBinaryWriter(Stream s) : base(s) {}
	public BigEndianBinaryWriter(Stream s, Encoding enc) : base (s, enc) {}

	#region Signed values
	public override void Write(short arg) {
		base.Write(IPAddress.HostToNetworkOrder(arg));
	}
	public override void Write(long arg) {
		base.Write(IPAddress.HostToNetworkOrder(arg));
	}
	public override void Write(int arg) {
		base.Write(IPAddress.HostToNetworkOrder(arg));
	}
		
	#endregion

	#region Unsigned values
	/// <summary>
	/// Unsigned values are cast to the signed type of the same width, which keeps the bit pattern,
	/// because HostToNetworkOrder has only signed overloads; 0x1234 is written as bytes 12 34.
	/// </summary>
	public override void Write(ushort arg) {
		base.Write(IPAddress.HostToNetworkOrder((short)arg));
	}
	public override void Write(ulong arg) {
		base.Write(IPAddress.HostToNetworkOrder((long)arg));
	}
	public override void Write(uint arg) {
		base.Write(IPAddress.HostToNetworkOrder((int)arg));
	}
	#endregion
}

public class BigEndianBinaryReader : BinaryReader {
	public BigEndianBinaryReader(Stream s) : base(s) {}
	public BigEndianBinaryReader(Stream s, Encoding enc) : base(s, enc) {}

	#region Signed values
	public override int ReadInt32() {
		return IPAddress.NetworkToHostOrder(base.ReadInt32());
	}
	public override short ReadInt16() {
		return IPAddress.NetworkToHostOrder(base.ReadInt16());
	}
	public override long ReadInt64() {
		return IPAddress.NetworkToHostOrder(base.ReadInt64());
	}
	#endregion

	#region Unsigned values
	public override uint ReadUInt32() {
		// Reads the signed type and casts back, so bytes 80 00 00 00 give 0x80000000 rather than a
		// negative number.
		return (uint) IPAddress.NetworkToHostOrder(base.ReadInt32());
	}
	public override ushort ReadUInt16() {
		return (ushort) IPAddress.NetworkToHostOrder(base.ReadInt16());
	}
	public override ulong ReadUInt64() {
		return (ulong) IPAddress.NetworkToHostOrder(base.ReadInt64());
	}
	#endregion

}

}
