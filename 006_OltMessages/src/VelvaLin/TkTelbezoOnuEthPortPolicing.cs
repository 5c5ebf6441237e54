/*
 * Describes get and set operations on an ONU port's policing policy. After the port label come an
 * enable flag and three rate or bucket values, each held as exactly three raw bytes.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get/set ONU Ethernet port policing request
        [Comment("Manage the policing policy of an ONU ethernet port")]
        [TkMessageClassifier(271, MessageTypes.Set)]
        [TkMessageClassifier(270, MessageTypes.Get)]
        public class TkTelbezoOnuEthPortPolicing : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;

            [Comment("Port policing enabled")]
            [MessageField(PackAttributes.Normal)]
            public bool policingEnabled;

            /// <summary>
            /// Three bytes give at most 24 bits of value, so the largest rate expressible is
            /// 16,777,215 Kbps. The class does no integer-to-byte conversion, so callers split and
            /// join the value themselves.
            /// </summary>
            [Comment("Committed information rate in Kbps")]
            [TkFixedLength(3)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkFixedList<byte> cir;

            /// <summary>
            /// Uses the same three-byte layout and 24-bit limit as cir; extraBucket below follows
            /// the same pattern.
            /// </summary>
            [Comment("Depth of this token bucket")]
            [TkFixedLength(3)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkFixedList<byte> policeBucket;

            [Comment("Extra burst size")]
            [TkFixedLength(3)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkFixedList<byte> extraBucket;
        }
    }
}
