/*
 * Defines a tagged, get-allowed query for the MPCP counters of one OLT logical link in a given
 * direction. It shares classifier 0xA5 and its flags with TkOnuLinkMpcpStatistics and differs only
 * in taking an OLT link label.
 */
using MeldeRo;
using Utilities;
using AutoPacker;
using OltMessages;
using OltCommunicationLib;

namespace VelvaLin.Statistics
{
    [Comment("OLT MPCP statistics")]
    [TkMessageClassifier(0xA5,
        MessageTypes.GetAllowed | MessageTypes.Tagged)]
    public class TkOltLinkMpcpStatistics : TkMessage
    {
        [Comment("ONU link to get stats for")]
        [MessageField((PackAttributes)0xFFFE)]
        public TkTaggedOltLinkLabel oltLink;
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("Direction")]
        public TkDirection dir;
        [MessageField(PackAttributes.NoLibraryPack)]
        [Comment("Statistics body")]
        public TkMpcpStatistics stats;
    }
}
