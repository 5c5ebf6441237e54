using System;
using System.IO;
using Utilities;

namespace OltMessages
{
    /// <summary>
    /// Disable/Enable a device
    /// </summary>
    public class BlockUnblockMessage : Message, IAddMessage, IDeleteMessage
    {
        /// <summary>
        /// Mac address of link to act upon
        /// </summary>
        public MacAddress onuMac;


        /// <summary>
        /// Construct the BlockUnblockMessage class
        /// </summary>
        /// <param name="onuMac">MAC address of ONU to disable/enable</param>
        public BlockUnblockMessage(MacAddress onuMac)
        {
            this.onuMac = onuMac;
            this.SetToBlock();
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public BlockUnblockMessage()
        {
            this.onuMac = MacAddress.Default;
            this.SetToBlock();
        }

        /// <summary>
        /// Set to a block message
        /// </summary>
        public void SetToAddMessage()
        {
            // Add maps to block (ID 16) and delete maps to unblock (ID 17), so callers using the
            // generic interfaces get those operations.
            this.SetToBlock();
        }

        /// <summary>
        /// Set to an unblock message
        /// </summary>
        public void SetToDeleteMessage()
        {
            this.SetToUnblock();
        }

        /// <summary>
        /// Set to a blocking type message
        /// </summary>
        public void SetToBlock()
        {
            // Both constructors leave the message set to block.
            this.msgId = 16;
        }

        /// <summary>
        /// Set the opCode to unblock
        /// </summary>
        public void SetToUnblock()
        {
            this.msgId = 17;
        }

        /// <summary>
        /// Pack the class
        /// </summary>
        /// <param name="corrTag">Correlation tag</param>
        /// <returns>Packed message</returns>
        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream MS = new MemoryStream(); ;
            BigEndianBinaryWriter BW = new BigEndianBinaryWriter(MS);
            // The request body is only the MAC, and the reply must echo it.
            this.onuMac.Pack(BW);

            return base.Pack(corrTag, MS.ToArray());
        }

        /// <summary>
        /// Unpack the returned message
        /// </summary>
        /// <param name="data">Raw bytes returned from the OLT</param>
        public override void Unpack(byte[] data)
        {
            BinaryReader BR;

            base.Unpack(data, out BR);

            /// check to be sure we got the response we expected
            if (this.onuMac != new MacAddress(BR))
                throw new Exception("Expected the same label to be returned");
        }
    }
}
