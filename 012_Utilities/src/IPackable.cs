using System.IO;

namespace Utilities
{
	/// <summary>
	/// Summary description for IPackable.
	/// </summary>
	public interface IPackable
	{
		/// <summary>
		/// Pack and Unpack must read and write the same fields in the same order.
		/// </summary>
		void Pack(BinaryWriter b);
		void Unpack(BinaryReader b);
	}
}
