/*
 * Computes the IPv4 header checksum: sums big-endian 16-bit words, folds the carries back into the
 * low 16 bits, and returns the one's complement.
 */
namespace Utilities
{
	/// <summary>
	/// Summary description for IPV4HeaderCheckSum.
	/// </summary>
	public static class IPV4HeaderCheckSum
	{
		public static ushort CalculateIpV4HeaderChecksum(byte[] buff)
		{
			uint cksum = 0;
			for (int i = 0; i < buff.Length; i += 2)
			{
				cksum += (uint)buff[i] << 8 | buff[i + 1];
			}

			while (cksum >> 16 != 0)
				cksum = (cksum & 0xFFFF) + (cksum >> 16);

			cksum = ~cksum;
			return (ushort)cksum;
		}
	}
}
