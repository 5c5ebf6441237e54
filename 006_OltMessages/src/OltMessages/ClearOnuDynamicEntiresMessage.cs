using System.IO;
using AutoPacker;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// Clears all of the entries on an onu 
    /// </summary>
    public class ClearOnuDynamicEntiresMessage : Message
    {
        /// <summary>
        /// Port on which to clear all entries
        /// </summary>
        public PortLabel portToClear;

        /// <summary>
        /// Construct the ClearOnuDynamicEntiresMessage class
        /// </summary>
        /// <param name="portToClear">Port on which to clear all entries</param>
        public ClearOnuDynamicEntiresMessage(PortLabel portToClear)
        {
            this.portToClear = portToClear;
            // Both constructors use ID 54, and the default one targets PortLabel.Default.
            this.msgId = 54;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ClearOnuDynamicEntiresMessage()
        {
            this.portToClear = PortLabel.Default;
            this.msgId = 54;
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
            // The port label is the only argument in the request.
            this.portToClear.Pack(BW);

            return base.Pack(corrTag, MS.ToArray());
        }

        /// <summary>
        /// Unpack the returned message
        /// </summary>
        /// <param name="data">Raw bytes returned from the OLT</param>
        public override void Unpack(byte[] data)
        {
            BinaryReader BR;

            // Only the return code is checked, and the rest of the reply is not read.
            base.Unpack(data, out BR);
        }
    }
}
