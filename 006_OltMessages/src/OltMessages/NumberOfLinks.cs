using System;
using Utilities;
using AutoPacker;
using System.IO;
using FrameParsing;

namespace OltMessages
{
    /// <summary>
    /// Message to set the maximum number of links OLT will allow
    /// </summary>
    public class NumberOfLinks : Message, IGetMessage, ISetMessage
    {
        /// <summary>
        /// Real meat of the message; max number of OLT links
        /// </summary>
        public UInt16 NumLinks = 0;

        /// <summary>
        /// Sets the message type to a get message
        /// </summary>
        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetNumLinks;
        }

        /// <summary>
        /// Sets the message type to a set message
        /// </summary>
        public void SetToSetMessage()
        {
            msgId = (ushort)MessageIds.SetNumLinks;
        }

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();

            BigEndianBinaryWriter bew = new BigEndianBinaryWriter(ms);

            // Written as a single 16-bit value through the big-endian writer.
            bew.Write(NumLinks);

            return Pack(this.corrTag, ms.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            Unpack(data, out br);

            // Only the get reply carries the link count; after a set reply NumLinks keeps the
            // value that was sent.
            if (msgId == (ushort)MessageIds.GetNumLinks)
            {
                NumLinks = br.ReadUInt16();
            }
        }
    }

}
