/*
 * Gets or sets the loopback timeout as a single ushort. The SetTo methods choose setMsg and msgId
 * together, and a new instance starts as get. Only a set carries the timeout on Pack, and only a
 * get reply has it read on Unpack.
 */
using System;
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	
	public class ManageLoopbackTimeout : Message, ICloneable, ISetMessage, IGetMessage, INoLabel
	{
		public ushort timeout;

		#region constructors
		public ManageLoopbackTimeout()
		{
			SetToGetMessage();
		}
		#endregion

		private bool setMsg = false;
		#region IGetMessage Members

		public void SetToGetMessage()
        {
			setMsg = false;
			this.msgId = (ushort)MessageIds.GetLoopbackTimeout;
		}

		#endregion

		#region ISetMessage Members

		public void SetToSetMessage()
        {
            setMsg = true;
			this.msgId = (ushort)MessageIds.SetLoopbackTimeout;
		}

        #endregion

		public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
            MemoryStream strm = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(strm);
			if (setMsg) {
				// The ushort is written as two bytes through the big-endian writer.
				b.Write(timeout);
			}
			return base.Pack(corrTag, strm.ToArray());
        }
        
        public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
			if (setMsg) return;
			timeout = b.ReadUInt16();
        }

        public override string MessageData()
        {
			return String.Format("Timeout {0}", this.timeout);
        }
		#region object stuff
		public override bool Equals(object obj)
		{
		  // Only timeout is compared, so a get and a set with the same timeout count as equal.
		  if (obj == null || GetType() != obj.GetType()) return false; 
      		ManageLoopbackTimeout m = (ManageLoopbackTimeout)obj;
      		return this.timeout == m.timeout;			
		}
		public static bool operator==(ManageLoopbackTimeout a, ManageLoopbackTimeout b)
		{
			return object.Equals(a,b);
		}
		public static bool operator!=(ManageLoopbackTimeout a, ManageLoopbackTimeout b)
		{
			return !object.Equals(a,b);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
		#region ICloneable Members

		public object Clone()
		{
			// The clone is always a get, since the constructor sets that and only timeout is
			// copied.
			return new ManageLoopbackTimeout()
			{
				timeout = this.timeout,
			};
		}

		#endregion
    }
}
