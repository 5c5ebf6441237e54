using OltMessages;
using Utilities;

namespace MeldeRo
{
    /// <summary>
    /// Default message body (raw bytes)
    /// </summary>
    public class AutoPackMsgDefault : AutoPackMessage
    {
        /// <summary>
        /// Raw body bytes
        /// </summary>
        [MessageField((PackAttributes)139452)]
        public byte[] val = new byte[0];
    }
}
