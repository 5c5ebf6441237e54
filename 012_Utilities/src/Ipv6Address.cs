using System;
using System.Net;

namespace Utilities
{
	/// <summary>
	/// A 16-byte IPv6 address in network order; prints in the usual colon form, which Parse reads back.
	/// </summary>
	[Serializable]
	public class Ipv6Address
	{
		public byte[] addressBytes = new byte[16];

		public static Ipv6Address Parse(string s)
		{
			return new Ipv6Address { addressBytes = IPAddress.Parse(s.Trim()).GetAddressBytes() };
		}

		public override string ToString() { return new IPAddress(addressBytes).ToString(); }
	}
}
