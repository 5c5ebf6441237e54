/*
 * Defines the get-allowed query for one ONU port's counters in a given direction, returning a
 * TkPortStatisticsParams body. Like the OLT port query it is flagged Fixed and takes an untagged
 * port label, and it shares classifier 0x3A with TkOltPortStatistics.
 */
using MeldeRo;
using Utilities;
using AutoPacker;
using OltMessages;
using OltCommunicationLib;

namespace VelvaLin.Statistics
{
    /// <summary>
    /// Message to get ONU port statistics
    /// </summary>
    [Comment("Get ONU port statistics")]
    [TkMessageClassifier(0x3A,
        MessageTypes.GetAllowed | MessageTypes.Fixed)]
    public class TkOnuPortStatistics : TkMessage
    {
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("ONU port to manage")]
        public TkOnuPortLabel onuPort;
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("Direction")]
        public TkDirection dir;
        [MessageField(PackAttributes.NoLibraryPack)]
        [Comment("Statistics body")]
        public TkPortStatisticsParams stats;
    }
}
