/*
 * Defines a tagged, get-allowed query for per-queue counters on one ONU port in a given direction.
 * It returns a list of TkQueueStatistics entries, one per queue, and shares classifier 0x91 with
 * TkOnuLinkQueueStatistics, which takes a link label instead.
 */
using MeldeRo;
using Utilities;
using AutoPacker;
using OltMessages;
using OltCommunicationLib;

namespace VelvaLin.Statistics
{
    [Comment("ONU port queue statistics")]
    [TkMessageClassifier(0x91,
        MessageTypes.GetAllowed | MessageTypes.Tagged)]
    public class TkOnuPortQueueStatistics : TkMessage
    {
        [Comment("ONU port to read statistics on")]
        [MessageField((PackAttributes)0xFFFE)]
        public TkTaggedOnuPortLabel onuPort;
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("Direction")]
        public TkDirection dir;
        [MessageField(PackAttributes.NoLibraryPack)]
        [Comment("Statistics body (per Q)")]
        public readonly TkCountListU8<TkQueueStatistics> stats;
    }
}
