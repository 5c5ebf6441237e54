/*
 * Defines the get-allowed query for one OLT port's counters in a given direction, returning a
 * TkPortStatisticsParams body. The port queries are flagged Fixed and take untagged port labels,
 * while the link queries are Tagged and take tagged labels. Classifier 0x3A is shared with
 * TkOnuPortStatistics.
 */
using MeldeRo;
using Utilities;
using AutoPacker;
using OltMessages;
using OltCommunicationLib;

namespace VelvaLin.Statistics
{
    /// <summary>
    /// Message to get OLT port statistics
    /// </summary>
    [Comment("Get OLT port statistics")]
    [TkMessageClassifier(0x3A,
        MessageTypes.GetAllowed | MessageTypes.Fixed)]
    public class TkOltPortStatistics : TkMessage
    {
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("OLT port to manage")]
        public TkOltPortLabel oltPort;
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("Direction")]
        public TkDirection dir;
        [MessageField(PackAttributes.NoLibraryPack)]
        [Comment("Statistics body")]
        public TkPortStatisticsParams stats;
    }
}
