/*
 * Gives subclasses virtual Pack and Unpack methods that each create a fresh SendingUtil and hand
 * it this object, the stream and the message type.
 */
using System.IO;

namespace AutoPacker
{
	public class AutoPackable : PackedBase, IAutoPackable
	{
		#region IAutoPackable Members
		public virtual void Pack(System.IO.BinaryWriter b, MessageTypes type)
		{
			SendingUtil su = new SendingUtil(null);
			su.AutoPack(this, b, type);
		}
		public virtual void Unpack(System.IO.BinaryReader b, MessageTypes type, MessageTypes mask)
		{
			SendingUtil su = new SendingUtil(null);
			su.AutoUnpack(this, b, type, mask);
		}
		#endregion
	}
}
