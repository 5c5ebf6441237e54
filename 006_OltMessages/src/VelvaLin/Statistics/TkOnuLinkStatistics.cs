/*
 * Defines the tagged, get-allowed query for one ONU logical link's counters in a given direction,
 * answered with the same TkLinkStatisticsParams body as the OLT link query. Classifier 0x3B is
 * shared with TkOltLinkStatistics; only the label type of the first field differs.
 */
using MeldeRo;
using Utilities;
using AutoPacker;
using OltMessages;
using OltCommunicationLib;

namespace VelvaLin.Statistics
{
    /// <summary>
    /// Message to get ONU logical link statistics
    /// </summary>
    [Comment("Get ONU link statistics")]
    [TkMessageClassifier(0x3B,
        MessageTypes.GetAllowed | MessageTypes.Tagged)]
    public class TkOnuLinkStatistics : TkMessage
    {
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("ONU link to manage")]
        public TkTaggedOnuLinkLabel onuLink;
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("Direction")]
        public TkDirection dir;
        [MessageField(PackAttributes.NoLibraryPack)]
        [Comment("Statistics body")]
        public TkLinkStatisticsParams stats;
    }
}
