/*
 * Defines a tagged, get-allowed query for the MPCP counters of one ONU logical link in a given
 * direction. It uses the same classifier 0xA5, flags and TkMpcpStatistics body as
 * TkOltLinkMpcpStatistics, with an ONU link label in place of the OLT one.
 */
using MeldeRo;
using Utilities;
using AutoPacker;
using OltMessages;
using OltCommunicationLib;

namespace VelvaLin.Statistics
{
    [Comment("ONU MPCP statistics")]
    [TkMessageClassifier(0xA5,
        MessageTypes.GetAllowed | MessageTypes.Tagged)]
    public class TkOnuLinkMpcpStatistics : TkMessage
    {
        [Comment("OLT link to get stats for")]
        [MessageField((PackAttributes)0xFFFE)]
        public TkTaggedOnuLinkLabel onuLink;
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("Direction")]
        public TkDirection dir;
        [Comment("Statistics body")]
        [MessageField(PackAttributes.NoLibraryPack)]
        public TkMpcpStatistics stats;
    }
}
