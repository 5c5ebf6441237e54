/*
 * Resets the OLT with a message that has no body; the constructor fixes msgId, and Pack and Unpack
 * leave framing to the base Message.
 */
using System;
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	public class ResetOltMessage : Message
	{
		
		public ResetOltMessage()
		{
			this.msgId = (ushort)MessageIds.ResetOlt; //see oam messages for document source
		}
		
		public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
            MemoryStream strm = new MemoryStream();
            return base.Pack(corrTag, strm.ToArray());
        }
        
        public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
		}

        public override string MessageData()
        {
			return "No data for " + this.ToString();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region ICloneable Members

        public object Clone()
        {
			// The clone is a fresh instance; corrTag is not copied, and Pack sets it again anyway.
			return new ResetOltMessage();
        }

        #endregion
    }
}
