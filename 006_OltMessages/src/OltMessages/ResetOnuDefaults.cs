/*
 * Asks for one ONU link to be restored to defaults. The body is just the link MacAddress, which
 * stays MacAddress.Default until the constructor or LinkLabel sets it. Unpack checks that the
 * reply echoes the same address.
 */
using System;
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	/// <summary>
	/// Volume 4. Section 5.20, Table 172
	/// </summary>
	public class ResetOnuDefaults : Message, ILinkLabel
	{		
		public ResetOnuDefaults()
		{
			this.msgId = (ushort)MessageIds.RestoreONUDefaults; 
		}
		
		public ResetOnuDefaults(MacAddress whichLink)
		{
			this.msgId = (ushort)MessageIds.RestoreONUDefaults;
			// The given address is stored without cloning.
			this.link = whichLink;
		}
		
		public MacAddress link = MacAddress.Default;

        #region ILinkLabel Members

        public MacAddress LinkLabel
        {
            get
            {
                return this.link;
            }
            set
            {
                this.link = value;
            }
        }

        #endregion

        public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
            MemoryStream strm = new MemoryStream();
			BigEndianBinaryWriter b = new BigEndianBinaryWriter(strm);
			link.Pack(b);
            return base.Pack(corrTag, strm.ToArray());
        }
        
        public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
			MacAddress l = new MacAddress(b);
			// A reply whose echoed address differs from link throws.
			if (l != this.link) throw new Exception("Wrong label returned in onu nvs reset.");
		}

    }
}
