/*
 * Defines a tagged, get-allowed query for per-queue counters on one ONU logical link in a given
 * direction. Its body is a list of TkQueueStatistics entries, one per queue. It shares classifier
 * 0x91 and its flags with TkOnuPortQueueStatistics; the two differ only in the label type.
 */
using MeldeRo;
using Utilities;
using AutoPacker;
using OltMessages;
using OltCommunicationLib;

namespace VelvaLin.Statistics
{
    [Comment("ONU logical link queue statistics")]
    [TkMessageClassifier(0x91,
        MessageTypes.GetAllowed | MessageTypes.Tagged)]
    public class TkOnuLinkQueueStatistics : TkMessage
    {
        [Comment("ONU link to read statistics on")]
        [MessageField((PackAttributes)0xFFFE)]
        public TkTaggedOnuLinkLabel onuPort;
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("Direction")]
        public TkDirection dir;
        [MessageField(PackAttributes.NoLibraryPack)]
        [Comment("Statistics body (per Q)")]
        public readonly TkCountListU8<TkQueueStatistics> stats;
    }
}
