/*
 * Restore-defaults command for the OLT with no body: the constructor fixes msgId, Pack gives the
 * base an empty payload, and Unpack reads only the base header.
 */
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	
	public class ResetOltDefaults : Message
	{
		
		public ResetOltDefaults()
		{
			this.msgId = (ushort)MessageIds.RestoreOltDefaults; //see oam messages for document source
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
    }
}
