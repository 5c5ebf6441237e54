/*
 * Sends an enable or a disable command to the OLT with no body. Which one is sent depends only on
 * msgId, which SetToEnableMessage or SetToDisableMessage writes, and a new instance starts as
 * enable. Pack and Unpack leave all header handling to the base Message.
 */
using System;
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	public class EnableDisableOltMessage: Message, ICloneable, IEnableMessage, IDisableMessage
	{
		
		public EnableDisableOltMessage()
		{
			this.SetToEnableMessage();
		}

		#region IEnableMessage Members

		public void SetToEnableMessage()
		{
			this.msgId = (ushort)MessageIds.EnableOlt; //see msg document for details
		}

		#endregion

		#region IDisableMessage Members

		public void SetToDisableMessage()
		{
			this.msgId = (ushort)MessageIds.DisableOlt; //see msg document for details
		}

		#endregion

		public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
            MemoryStream strm = new MemoryStream();
            // Nothing is written to the stream, so the base gets a zero-length payload.
            return base.Pack(corrTag, strm.ToArray());
        }
        
        public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
        }

        public override string MessageData()
        {
            return "Currently " + (MessageIds)this.msgId;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region ICloneable Members

        /// <summary>
        /// Clone returns a message in the same enable or disable state as the source.
        /// </summary>
        public object Clone()
        {
            EnableDisableOltMessage clone = new EnableDisableOltMessage();
            // Copying msgId keeps the enable or disable choice, which the constructor has just
            // reset to enable.
            clone.msgId = this.msgId;
            return clone;
        }

        #endregion
    }
}
