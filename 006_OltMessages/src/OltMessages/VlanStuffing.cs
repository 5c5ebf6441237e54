/*
 * Gets or sets the VLAN stuffing option. Pack writes the same three bytes for either id:
 * InsertTags, then a reserved 16-bit value. Unpack parses the reply only for the get id.
 */
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;
using AutoPacker;

namespace OltMessages
{
    public class VlanStuffing : Message, IGetMessage, ISetMessage
    {
        public byte InsertTags = 0;
        private ushort reserved = 0;

        public VlanStuffing(){}

        #region ISetMessage Members

        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetVlanStuffingOption;
        }

        public void SetToSetMessage()
        {
            msgId = (ushort)MessageIds.SetVlanStuffingOption;
        }

        #endregion

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);

            bw.Write(InsertTags);
            // reserved is private and starts at 0. A get reply overwrites it, so a set sent
            // afterwards with the same object writes whatever value that reply held.
            bw.Write(reserved);
            return base.Pack(corrTag, ms.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            base.Unpack(data, out br);

            if (msgId == (ushort)MessageIds.GetVlanStuffingOption)
            {
                InsertTags = br.ReadByte();
                reserved = br.ReadUInt16();
            }
        }

    }
}
