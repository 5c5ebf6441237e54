/*
 * Declares the port counter block returned as the body of both TkOltPortStatistics and
 * TkOnuPortStatistics: twenty-four 64-bit counters, 192 bytes at eight bytes each, with no logic
 * of its own. Its layout resembles the link block but differs from it, so a port body cannot be
 * read as a TkLinkStatisticsParams body, or the reverse.
 */
using Utilities;
using AutoPacker;
using OltCommunicationLib;
using OltMessages;

namespace VelvaLin.Statistics
{
    [Comment("Port statistics information")]
    public class TkPortStatisticsParams : TkAutoConstruct
    {
        /// <summary>
        /// Offsets follow declaration order. The first eight counters, octetsTransferred through
        /// oversizeFrames, sit at offsets 0 to 56, exactly as in the link block.
        /// </summary>
        [Comment("Octets Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong octetsTransferred;
        [Comment("Total Frames Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong totalFramesTransferred;
        [Comment("Unicast Frames Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong unicastFramesTransferred;
        [Comment("Broadcast Frames Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong broadcastFramesTransferred;
        [Comment("Multicast Frames Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong multicastFramesTransferred;
        [Comment("CRC32 Errors"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong crc32Errors;
        [Comment("Undersize Frames"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong undersizeFrames;
        [Comment("Oversize Frames"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong oversizeFrames;
        /// <summary>
        /// collisions, at offset 64, has no link-block counterpart. Inserting it puts each
        /// following shared counter, from b64OctetFrames to octetsGrantedButUnused, 8 bytes later
        /// than in the link block. Adding or reordering a field here shifts everything after it.
        /// </summary>
        [Comment("Collisions"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong collisions;
        [Comment("64 Octet Frames Received"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong b64OctetFrames;
        [Comment("65-127 Octet Frames Received"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong b65to127OctetFrames;
        [Comment("128-255 Octet Frames Received"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong b128to255OctetFrames;
        [Comment("256-511 Octet Frames Received"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong b256to511OctetFrames;
        [Comment("512-1023 Octet Frames Received"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong b512to1023OctetFrames;
        [Comment("1024-1518 Octet Frames Received"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong b1024to1518OctetFrames;
        [Comment("1519+ Octet Frames Received"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong b1519orMoreOctetFrames;
        [Comment("Frames Dropped"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong framesDropped;
        [Comment("Octets Dropped"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong octetsDropped;
        [Comment("Octets Delayed"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong octetsDelayed;
        [Comment("Octets Granted"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong octetsGranted;
        [Comment("Octets Granted But Unused"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong octetsGrantedButUnused;
        /// <summary>
        /// crc8errors and pauseFrames, at offsets 168 and 176, exist only in this block.
        /// </summary>
        [Comment("CRC8 Errors"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong crc8errors;
        [Comment("Pause Frames"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong pauseFrames;
        /// <summary>
        /// The last counter, at offset 184, ends the 192-byte block. The link block places its line
        /// code count at 168 and continues with errored-frame counters.
        /// </summary>
        [Comment("Line Code Violations"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong lineCodeViolations;
    }
}
