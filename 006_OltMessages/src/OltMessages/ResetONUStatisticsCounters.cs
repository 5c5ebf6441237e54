/*
 * Resets the statistics counters of one ONU. The constructor fixes the id and Pack sends only the
 * ONU label. Unpack reads back the echoed label and throws if it differs from the one sent.
 */
using System;
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;

namespace OltMessages
{
    public class ResetONUStatisticsCounters: Message
    {
        public MacAddress OnuLabel;

        public ResetONUStatisticsCounters()
        {
            OnuLabel = MacAddress.Default;
            msgId = (ushort)MessageIds.ResetONUStatisticCounters;
        }


        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);

            OnuLabel.Pack(bw);

            return base.Pack(corrTag, ms.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            base.Unpack(data, out br);

            // The reply carries nothing but the label.
            if (OnuLabel != new MacAddress(br))
                throw new Exception("Expected the same label to be returned");
        }
    }
}
