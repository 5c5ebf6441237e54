/*
 * Gets or sets the two autonomous-report control bytes, alarm then discovery. The private setMsg
 * flag, written together with msgId by the SetTo methods, chooses the body. A set packs both bytes
 * and a get packs none. Unpack reads both bytes from a get reply and nothing past the header from
 * a set reply. A new instance starts as get.
 */
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	public class ManageAutonomousReportingMessage : Message, ISetMessage, IGetMessage, INoLabel
	{
		
		//
		// messages
		//
		public byte		AlarmReport;
		public byte		DiscoveryReport;
		
		#region constructors
		public ManageAutonomousReportingMessage()
		{
			this.SetToGetMessage();
		}
		#endregion
		
		#region methods
		#region IGetMessage Members

		/// <summary>
		/// sets messageId to be a get
		/// </summary>
		public void SetToGetMessage()
		{
			this.setMsg = false;
			this.msgId = (ushort)MessageIds.GetAutonomousMessageControl; //see msg document
		}

		#endregion

		#region ISetMessage Members

		/// <summary>
		/// sets message id to be a set
		/// </summary>
		public void SetToSetMessage()
		{
			this.setMsg = true;
			this.msgId = (ushort)MessageIds.SetAutonomousMessageControl; //see msg document
		}

        #endregion
				
		public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
			MemoryStream strm = new MemoryStream();
			BigEndianBinaryWriter b = new BigEndianBinaryWriter(strm);
			if (this.setMsg) {
				b.Write(this.AlarmReport);
				b.Write(this.DiscoveryReport);
			}
			return base.Pack(corrTag, strm.ToArray());
		}
		
		public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
			// A set reply is not read further, so the fields keep the values that were sent.
			if (this.setMsg) return;
			this.AlarmReport = b.ReadByte();	
			this.DiscoveryReport = b.ReadByte();	
		}

		#endregion

       
		private bool setMsg = false;
		
	}
}
