using System;
using System.IO;
using AutoPacker;

namespace OltMessages
{
    /// <summary>
    /// Unknown autonomous message
    /// </summary>
    public class UnknownAutonomousMessage : Message, IAutonomousMessage
    {
        private int timeout;

        /// <summary>
        /// The correlation tag for this message--ignored for autonomous
        /// </summary>
        public ushort CorrTag
        {
            get { return corrTag; }
        }

        /// <summary>
        /// Timeout in milliseconds
        /// </summary>
        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }

        /// <summary>
        /// Raw bytes received
        /// </summary>
        public Byte[] RawBytes = new byte[0];

        /// <summary>
        /// Construct the autonomousMessage class. Sets the message ID and timeout
        /// </summary>
        public UnknownAutonomousMessage()
        {
            // ID 32771 is also used by AutonomousEapFrame. The timeout defaults to 10000 ms.
            this.msgId = 32771;
            this.Timeout = 10000;
        }

        /// <summary>
        /// Doesn't really do anything unless overridden
        /// </summary>
        /// <param name="corrTag">Ignored for autonomous messages</param>
        /// <returns></returns>
        public override byte[] Pack(ushort corrTag)
        {
            // Returns the buffer kept by the last Unpack, header included, so packing echoes what
            // was received. It is empty until Unpack runs.
            return RawBytes;
        }


        /// <summary>
        /// When an autonomous message comes back from the OLT, this function is called
        /// </summary>
        /// <param name="data">Raw message</param>
        /// <remarks>DOES NOT CHECK THE RETURN CODE</remarks>
        public override void Unpack(byte[] data)
        {
            BinaryReader b;
            // No return code is checked here, and the whole raw buffer is kept rather than just
            // the payload.
            base.UnpackWithNoReturnCode(data, out b);
            RawBytes = data;
        }
    }
}
