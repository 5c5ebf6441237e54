/*
 * Declares one queue's counter entry: six 64-bit counters, or 48 bytes. The ONU link and port
 * queue statistics messages repeat this entry once per queue in their list bodies.
 */
using Utilities;
using AutoPacker;
using OltCommunicationLib;
using OltMessages;

namespace VelvaLin.Statistics
{
    [Comment("FIFO queue statistics information")]
    public class TkQueueStatistics : TkAutoConstruct
    {
        [Comment("Octets Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong octetsTransferred;
        [Comment("Frames Transferred"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong framesTransferred;
        [Comment("Frames Dropped"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong framesDropped;
        [Comment("Octets Dropped"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong octetsDropped;
        [Comment("Octets Delayed"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong octetsDelayed;
        /// <summary>
        /// The raw value counts 100 microsecond steps, so 25 means 2.5 ms; divide by 10 to get
        /// milliseconds.
        /// </summary>
        [Comment("Maximum Delay (in Units of 100 us)"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public ulong maxDelay100usIncs;
    }
}
