/*
 * Declares the MPCP counter block used as the body of both TkOltLinkMpcpStatistics and
 * TkOnuLinkMpcpStatistics: eight counters with no logic of their own.
 */
using Utilities;
using AutoPacker;
using OltCommunicationLib;
using OltMessages;

namespace VelvaLin.Statistics
{
    [Comment("MPCP statistics information")]
    public class TkMpcpStatistics : TkAutoConstruct
    {
        /// <summary>
        /// Unlike the other statistics blocks, these counters are 32-bit uint fields. No value
        /// above 4,294,967,295 fits, and at four bytes each the block spans 32 bytes.
        /// </summary>
        [Comment("MPCP Frames"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public uint mpcpFrames;
        [Comment("MPCP Discovery Gates Sent"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public uint discGates;
        [Comment("MPCP Discovery Timeout"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public uint discTimeout;
        [Comment("MPCP Register Requests"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public uint regReq;
        [Comment("MPCP Register Acks"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public uint regAck;
        [Comment("MPCP Register Reports"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public uint regReport;
        [Comment("MPCP Gates"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public uint gates;
        [Comment("MPCP Registers"), MessageFieldAttribute(PackAttributes.NoLibraryPack)]
        public uint registers;
    }
}
