using OltCommunicationLib;
using Utilities;
using System.IO;

namespace OltMessages
{
    /// <summary>
    /// Packs and unpacks by hand instead of through field attributes, so the byte order in Pack and
    /// Unpack is the wire layout.
    /// </summary>
    public class WorkaroundOltMpcpStatisticsMessage : Message, IGetMessage
    {
        /// <summary>
        /// Direction for the counter (upstream or downstream)
        /// </summary>
        public Directions direction;

        /// <summary>
        /// MPCP transmit frame count
        /// </summary>
        public uint Frames;

        /// <summary>
        /// Discovery windows count
        /// </summary>
        public uint DiscoveryWindows;

        /// <summary>
        /// Discovery timeout count
        /// </summary>
        public uint DiscoveryTimeout;

        /// <summary>
        /// Register request count
        /// </summary>
        public uint RegisterRequests;

        /// <summary>
        /// Register ACK count
        /// </summary>
        public uint RegisterAcks;

        /// <summary>
        /// Register report count
        /// </summary>
        public uint RegisterReports;

        /// <summary>
        /// Gate message count
        /// </summary>
        public uint Gates;

        /// <summary>
        /// Register message count
        /// </summary>
        public uint Registers;

        /// <summary>
        /// OLT or ONU we are interested in.
        /// </summary>
        /// <remarks>This member is of type <see cref="TaggedLabel"/> to accept labels from both the OLTLib and ONTLib labeling system</remarks>
        public TaggedLabel target = new OltTaggedLogicalLinkLabel(MacAddress.Default);

        /// <summary>
        /// Initializes a new instance set up as a get MPCP statistics message
        /// </summary>
        public WorkaroundOltMpcpStatisticsMessage()
        {
            SetToGetMessage();
        }

        /// <summary>
        /// Sets the message type to a get MPCP statistics message
        /// </summary>
        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetMpcpStatistics;
        }

        /// <summary>
        /// Packs the specified corrTag.
        /// </summary>
        /// <param name="corrTag">The corr tag.</param>
        /// <returns></returns>
        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();

            BigEndianBinaryWriter bew = new BigEndianBinaryWriter(ms);

            // The target label goes first, then the direction as a single byte; the unit expects
            // this order.
            target.Pack(bew);

            bew.Write((byte)direction);

            return Pack(corrTag, ms.ToArray());
        }

        /// <summary>
        /// The response body is twelve bytes that are skipped, then eight 32-bit counters in the
        /// fixed order below.
        /// </summary>
        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            Unpack(data, out br);

            //read off unneeded data
            for (int i = 0; i < 12; i++)
                br.ReadSByte();

            // Counters are read in sequence with no length check, so a body shorter than 44 bytes
            // makes the reader throw.
            Frames = br.ReadUInt32();
            DiscoveryWindows = br.ReadUInt32();
            DiscoveryTimeout = br.ReadUInt32();
            RegisterRequests = br.ReadUInt32();
            RegisterAcks = br.ReadUInt32();
            RegisterReports = br.ReadUInt32();
            Gates = br.ReadUInt32();
            Registers = br.ReadUInt32();
        }
    }
}
