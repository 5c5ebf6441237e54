/*
 * Gets or sets seven 16-bit DBA dropdown weight levels. Pack writes the object's public fields by
 * reflection through SendingUtil, which here means the level array. Unpack reads seven values back
 * from any reply whose id is not the set id.
 */
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;
using AutoPacker;

namespace OltMessages
{
    public class ManageDBADropdownWeights : Message, IGetMessage, ISetMessage
    {
        public ushort[] level = new ushort[7];
        public ManageDBADropdownWeights() { }

        #region ISetMessage Members

        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetDBADropdownWeights;
        }

        public void SetToSetMessage()
        {
            msgId = (ushort)MessageIds.SetDBADropdownWeights;
        }

        #endregion

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);

            new SendingUtil(new ClassificationContext(1,1)).WritePublicFields(this, bw);

            return base.Pack(corrTag, ms.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            base.Unpack(data, out br);

            // A set reply is not parsed, so level keeps what was sent. A get reply must carry all
            // seven values, or the reader reaches the end of its data.
            if (msgId != (ushort)MessageIds.SetDBADropdownWeights)
            {
                for (int i = 0; i < 7; i++)
                {
                    level[i] = br.ReadUInt16();
                }
            }
        }
    }
}
