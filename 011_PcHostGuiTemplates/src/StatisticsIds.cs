/*
 * Numeric IDs for runtime statistics: byte and frame counts, error counts, frame-size buckets,
 * queue and grant counters, and MPCP counters. Values run from 1 through 36 with no gaps or
 * repeats. There is no zero member, so default(StatisticsIds) names no statistic.
 */
namespace PcHostGui.Templates
{
    /// <summary>
    /// Runtime Statistics Ids
    /// </summary>
    public enum StatisticsIds : int
    {
        OctetsTransferred                    = 1,
        TotalframesTransferred               = 2,
        UnicastframesTransferred             = 3,
        BroadcastframesTransferred           = 4,
        MulticastframesTransferred           = 5,
        Crc32Errors                          = 6,
        UndersizeFrames                      = 7,
        OversizeFrames                       = 8,
        Collisions                           = 9,
        /// <summary>
        /// IDs 10 to 16 are frame-length buckets: 64, 65–127, 128–255, 256–511, 512–1023, 1024–1518
        /// and 1519 or more. The ranges adjoin without overlap.
        /// </summary>
        B64OctetFrames                       = 10,
        B65_127OctetFrames                   = 11,
        B128_255OctetFrames                  = 12,
        B256_511OctetFrames                  = 13,
        B512_1023OctetFrames                 = 14,
        B1024_1518OctetFrames                = 15,
        B1519PlusOctetFrames                 = 16,
        FramesDroppedQueueOverflow           = 17,
        OctetsDroppedQueueOverflow           = 18,
        OctetsDelayed                        = 19,
        OctetsGranted                        = 20,
        OctetsGrantedButUnused               = 21,
        MaximumDelayUnitsOf100Usec           = 22,
        Crc8preambleErrors                   = 23,
        LineCodeErrors                       = 24,
        PauseFrames                          = 25,
        ErroredFrameSeconds                  = 26,
        ErroredFramePeriod                   = 27,
        ErroredFrameSecondsSummary           = 28,
        /// <summary>
        /// IDs 29 to 36 count MPCP control exchanges, from frames and discovery windows through
        /// registers.
        /// </summary>
        MpcpFrames                           = 29,
        MpcpDiscoveryWindows                 = 30,
        MpcpDiscoveryTimeout                 = 31,
        MpcpRegisterRequests                 = 32,
        MpcpRegisterAcks                     = 33,
        MpcpRegisterReports                  = 34,
        MpcpGates                            = 35,
        MpcpRegisters                        = 36
    }
}
