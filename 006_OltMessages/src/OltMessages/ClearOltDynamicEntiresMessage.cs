using System.IO;
using AutoPacker;


namespace OltMessages
{
    /// <summary>
    /// Clear all dynamic entries on the OLT
    /// </summary>
    public class ClearOltDynamicEntiresMessage : Message
    {
        /// <summary>
        /// Construct the class
        /// </summary>
        public ClearOltDynamicEntiresMessage()
            : base()
        {
            // The request carries no arguments, only the header with ID 41.
            this.msgId = 41;
            /// empty message
        }

        /// <summary>
        /// Pack the message
        /// </summary>
        /// <param name="corrTag">Correlation tag</param>
        /// <returns>the packed message</returns>
        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            // No argument bytes are passed, since the message body is empty.
            return base.Pack(corrTag);
        }

        /// <summary>
        /// Unpack the return value
        /// </summary>
        /// <param name="data">The raw bytes returned from the OLT</param>
        public override void Unpack(byte[] data)
        {
            BinaryReader BR;
            base.Unpack(data, out BR);
        }
    }
}
