/*
 * Declares the logical link counter block that both TkOltLinkStatistics and TkOnuLinkStatistics
 * use as their statistics body, so OLT-side and ONU-side link queries decode into the same type.
 * Every counter is a ulong carrying a display Comment and the same MessageFieldAttribute value.
 * The class holds no logic, only attributed fields, so its declaration order is the layout.
 */
using Utilities;
using AutoPacker;
using OltCommunicationLib;
using OltMessages;

namespace VelvaLin.Statistics
{
    /// <summary>
    /// Wire layout of the logical link counter block: twenty-five 64-bit counters, 200 bytes. The
    /// order differs from the port block, so the two blocks are not interchangeable.
    /// </summary>
    [Comment("Logical link statistics information")]
    public class TkLinkStatisticsParams : TkAutoConstruct
    {
        /// <summary>
        /// Offsets follow declaration order at 8 bytes per counter: octetsTransferred sits at 0,
        /// multicastFramesTransferred at 32, and errFrameSecSummary at 192.
        /// </summary>
        [Comment("Octets Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong octetsTransferred;
        [Comment("Total Frames Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong totalFramesTransferred;
        [Comment("Unicast Frames Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong unicastFramesTransferred;
        [Comment("Broadcast Frames Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong broadcastFramesTransferred;
        [Comment("Mulitcast Frames Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong multicastFramesTransferred;
        /// <summary>
        /// crc32Errors through oversizeFrames (offsets 40 to 56) match the port block. After them
        /// the port block inserts collisions, so each later shared counter up to
        /// octetsGrantedButUnused sits 8 bytes later there than here.
        /// </summary>
        [Comment("CRC32 Errors"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong crc32Errors;
        [Comment("Undersize Frames"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong undersizeFrames;
        [Comment("Oversize Frames"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong oversizeFrames;
        /// <summary>
        /// The six frame-size buckets occupy offsets 64 to 112 here but 72 to 120 in the port
        /// block.
        /// </summary>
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
        /// maxDelay exists only in this block and states no unit. The queue block's maximum delay
        /// is declared in 100 microsecond steps, so do not assume the two scale alike.
        /// </summary>
        [Comment("Maximum Delay"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong maxDelay;
        /// <summary>
        /// lineCodeViolations is at offset 168 here, while in the port block it is the final
        /// counter at 184.
        /// </summary>
        [Comment("Line Code Violations"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong lineCodeViolations;
        /// <summary>
        /// errFrameSecs, errFramePeriod and errFrameSecSummary close the block and have no
        /// port-block counterpart.
        /// </summary>
        [Comment("Errored Frame Seconds"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong errFrameSecs;
        [Comment("Errored Frame Period"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong errFramePeriod;
        /// <summary>
        /// Last field in the block. Anything appended here lengthens the body past 200 bytes.
        /// </summary>
        [Comment("Errored Frame Seconds Summary"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong errFrameSecSummary;
    }
}
