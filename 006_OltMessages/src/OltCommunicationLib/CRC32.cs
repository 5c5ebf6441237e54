using System.IO;

namespace OltCommunicationLib
{
    /// <summary>
    /// Table-driven CRC-32 (reflected polynomial, initial value and final XOR 0xFFFFFFFF), used on
    /// the serial host link.
    /// </summary>
    public class CRC32
    {
        public const uint MagicIxnedexCrcPoly = 0xEDB88320;

        private readonly uint[] table = new uint[256];

        public CRC32(uint poly)
        {
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? (c >> 1) ^ poly : c >> 1;
                table[i] = c;
            }
        }

        public uint ComputeHashAsInt(Stream s)
        {
            uint crc = 0xFFFFFFFF;
            int b;
            while ((b = s.ReadByte()) != -1)
                crc = table[(crc ^ (uint)b) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }
    }
}
