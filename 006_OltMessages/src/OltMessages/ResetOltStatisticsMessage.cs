/*
 * Resets the OLT statistics counters with a bodiless message: the constructor fixes msgId, Pack
 * sends an empty payload through the base, and Unpack reads only the base header.
 */
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	public class ResetOltStatisticsMessage : Message, INoLabel
	{
		
		public ResetOltStatisticsMessage()
		{
			this.msgId = (ushort)MessageIds.ResetOLTStatisticCounters; //see oam messages for document source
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
