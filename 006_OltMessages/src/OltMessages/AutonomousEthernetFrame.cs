using System;
using System.IO;
using AutoPacker;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// Transmit an ethernet frame on a given logical link within an OLT
    /// </summary>
    public class AutonomousEthernetFrame : Message, IAutonomousMessage
    {
        /// <summary>
        /// Logical Link Label to send the frame bytes on
        /// </summary>
        public LogicalLinkLabel llidToSendOn = LogicalLinkLabel.Default;

        /// <summary>
        /// Bytes of the ethernet frame to send
        /// </summary>
        public Byte[] frameBytes = new byte[0];

        /// <summary>
        /// Construct the autonomousMessage class. Sets the message ID and timeout
        /// </summary>
        public AutonomousEthernetFrame()
        {
            // The ID 32773 identifies the received autonomous frame, but Pack switches it to 108,
            // and it stays 108 afterwards.
            this.msgId = 32773;
            this.Timeout = 10000;
        }

        /// <summary>
        /// Packs a TransmitEthernetFrameToLogicalLink message
        /// </summary>
        /// <param name="corrTag">Correlation tag</param>
        /// <returns></returns>
        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;
            this.msgId = 108;
            MemoryStream MS = new MemoryStream(); ;
            BigEndianBinaryWriter BW = new BigEndianBinaryWriter(MS);
            this.llidToSendOn.Pack(BW);
            BW.Write(this.frameBytes);
            return base.Pack(corrTag, MS.ToArray());
        }

        /// <summary>
        /// Unpacks the link label and the frame bytes
        /// </summary>
        /// <param name="data">Return data from OLT</param>
        public override void Unpack(byte[] data)
        {
            BinaryReader BR;
            base.UnpackWithNoReturnCode(data, out BR);

            this.llidToSendOn = new LogicalLinkLabel(BR);
            // The frame is every byte after the link label, so it may be empty.
            this.frameBytes = BR.ReadBytes((int)(BR.BaseStream.Length - BR.BaseStream.Position));
        }

        private int timeout;

        /// <summary>
        /// Timeout in milliseconds
        /// </summary>
        public int Timeout
        {
            get
            {
                return this.timeout;
            }
            set
            {
                this.timeout = value;
            }
        }
    }
}
