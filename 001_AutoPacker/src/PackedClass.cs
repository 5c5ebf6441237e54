/*
 * Implements IPackable by giving this object to a new SendingUtil, which writes or reads its
 * public fields on the stream.
 */
using System.IO;

namespace AutoPacker
{
	public class PackedClass : PackedBase, Utilities.IPackable
	{
		#region IPackable Members
		public virtual void Pack(BinaryWriter b)
		{
			SendingUtil su = new SendingUtil(null);
			su.WritePublicFields(this, b);
		}
		public virtual void Unpack(BinaryReader b)
		{
			SendingUtil su = new SendingUtil(null);
			su.ReadPublicFields(this, b);
		}
		#endregion
	}
}
