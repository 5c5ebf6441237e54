/*
 * Carries per-link DBA settings for get and set operations. The outer message names a link by MAC
 * address and holds a list of queue sets. Each queue set pairs a one-byte bitmap with eight fixed
 * reporting thresholds.
 */
using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Get/set link DBA parameters
        [Comment("Get/set TELBEZO DBA parameters per link")]
        [TkMessageClassifier(226, MessageTypes.Get)]
        [TkMessageClassifier(227, MessageTypes.Set)]
        public class TkTelbezoLinkDba : TkMessage
        {
            [Comment("Target link MAC address")]
            [MessageField(PackAttributes.Big)]
            public TkMacAddr targetMac;

            [Comment("DBA queue sets")]
            [MessageField(PackAttributes.Normal)]
            public readonly TkCountListU8<TkTelbezoDbaQueueSet> qSets;
        }

        // Single queue set for the get/set link DBA request
        [Comment("Single queue set for the get/set link TELBEZO DBA parameters message")]
        public class TkTelbezoDbaQueueSet : TkAutoConstruct
        {
            /// <summary>
            /// A byte has exactly eight bits, matching the eight thresholds below. Thresholds not
            /// selected here still occupy their slots, because that list's length is fixed.
            /// </summary>
            [Comment("Bitmap of which of the following thresholds are to be used")]
            [MessageField(PackAttributes.Normal)]
            public byte reported;

            /// <summary>
            /// Fixed at eight 16-bit entries, so each threshold ranges from 0 to 65535 and the list
            /// cannot grow or shrink.
            /// </summary>
            [Comment("Reporting thresholds 0-7")]
            [TkFixedLength(8)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkFixedList<UInt16> thresholds;
        }
    }
}
