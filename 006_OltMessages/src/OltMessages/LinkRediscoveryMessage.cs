using System;
using System.IO;
using Utilities;


namespace OltMessages
{
    /// <summary>
    /// Request rediscovery of a link
    /// </summary>
    public class LinkRediscoveryMessage : Message
    {
        /// <summary>
        /// MAC address of link to request rediscovery of
        /// </summary>
        public MacAddress linkMac;


        /// <summary>
        /// Construct the LinkRediscoveryMessage class
        /// </summary>
        /// <param name="linkMac">MAC address of link to rediscover</param>
        public LinkRediscoveryMessage(MacAddress linkMac)
        {
            this.linkMac = linkMac;
            // Both constructors use ID 18, and the default one targets MacAddress.Default.
            this.msgId = 18;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public LinkRediscoveryMessage()
        {
            this.linkMac = MacAddress.Default;
            this.msgId = 18;
        }

        /// <summary>
        /// Packs the message 
        /// </summary>
        /// <param name="corrTag">Correlation tag</param>
        /// <returns>Packed message</returns>
        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream MS = new MemoryStream(); ;
            BigEndianBinaryWriter BW = new BigEndianBinaryWriter(MS);
            // The request body is only the link MAC, and the reply must return the same MAC or
            // Unpack throws.
            this.linkMac.Pack(BW);

            return base.Pack(corrTag, MS.ToArray());
        }

        /// <summary>
        /// Unpack the raw bytes returned from the OLT
        /// </summary>
        /// <param name="data">Bytes to unpack</param>
        public override void Unpack(byte[] data)
        {
            BinaryReader BR;

            base.Unpack(data, out BR);

            /// check to be sure we got the response we expected
            if (this.linkMac != new MacAddress(BR))
                throw new Exception("Expected the same label to be returned");
        }
    }
}
