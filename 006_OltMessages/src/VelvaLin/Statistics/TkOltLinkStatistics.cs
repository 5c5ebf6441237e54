/*
 * Defines the tagged, get-allowed query for one OLT logical link's counters in a given direction,
 * answered with a TkLinkStatisticsParams body. It shares classifier 0x3B and its flags with
 * TkOnuLinkStatistics; only the label type of the first field differs.
 */
using MeldeRo;
using Utilities;
using AutoPacker;
using OltMessages;
using OltCommunicationLib;

namespace VelvaLin.Statistics
{
    /// <summary>
    /// Message to get OLT logical link statistics
    /// </summary>
    [Comment("Get OLT link statistics")]
    [TkMessageClassifier(0x3B,
        MessageTypes.GetAllowed | MessageTypes.Tagged)]
    public class TkOltLinkStatistics : TkMessage
    {
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("OLT link to manage")]
        public TkTaggedOltLinkLabel oltLink;
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("Direction")]
        public TkDirection dir;
        [MessageField(PackAttributes.NoLibraryPack)]
        [Comment("Statistics body")]
        public TkLinkStatisticsParams stats;
    }
}
