/*
 * Gets or sets the OAM rate limits for one logical link. Every message body starts with the link
 * label; a set then adds MaxRate and MinRate, one byte each, in that order. On Unpack a set reply
 * stops after the header, while a get reply must echo the same link label before the two rates are
 * read. The SetTo methods always switch setMsg and msgId together.
 */
using System;
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	using OltCommunicationLib;
	/// <summary>
	/// This message puts a maxOam rate per link.
	/// </summary>
	public class ManageOamRatePerLinkMessage : Message, ISetMessage, IGetMessage, ILinkLabel
	{
		
		//
		// messages
		//
		public byte				MaxRate;	
		public byte				MinRate;
		/// <summary>
		/// Starts from MacAddress.Default so Pack has a label to write before one is assigned.
		/// </summary>
		public LogicalLinkLabel 	Link = new LogicalLinkLabel(MacAddress.Default);
        
        #region
        public ManageOamRatePerLinkMessage()
		{
			this.SetToGetMessage();
		}
		#endregion
		//
		// methods
		//
		#region IGetMessage Members

		/// <summary>
		/// sets messageId to be a get
		/// </summary>
		public void SetToGetMessage()
        {
			setMsg = false;
			this.msgId = (ushort)MessageIds.GetLinkOamRateControl;
		}

		#endregion

		#region ISetMessage Members

		/// <summary>
		/// sets message id to be a set
		/// </summary>
		public void SetToSetMessage()
		{
			setMsg = true;
			this.msgId = (ushort)MessageIds.SetLinkOamRateControl;
		}

		#endregion

		public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
            MemoryStream strm = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(strm);
            this.Link.Pack(b);
            if (this.setMsg) {
				b.Write(MaxRate);
				b.Write(MinRate);
			}
			return base.Pack(corrTag, strm.ToArray());
        }
        
        public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
			if (this.setMsg) return;
			LogicalLinkLabel l = new LogicalLinkLabel(b);
			// A reply whose label differs from the one sent throws before any rate is read.
			if (l != this.Link) {
				throw new Exception("incorrect link label returned");
			}
			this.Link = l;
			MaxRate = b.ReadByte();
			MinRate = b.ReadByte();
        }

        #region private members
		private bool setMsg = false;
        #endregion
		#region ILinkLabel Members

        public MacAddress LinkLabel
        {
            get
            {
                return this.Link.linkMac;
            }
            set
            {
				Link = (LogicalLinkLabel)value;
            }
        }

		#endregion
    }
}
