using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	using OltCommunicationLib;
	/// <summary>
	/// A get request sends only the alarm id, while a set sends the full record.
	/// </summary>
	public class ManageAlarmSoakTimeMessage : Message, IGetMessage, ISetMessage, INoAutoTest
	{
		
		public ManageAlarmSoakTimeMessage()
		{			
			SetToGetMessage();
		}
		
		


		//
		// messages
		//
		public AlarmCodes	alarmId; 
		public byte			alarmControl;
		public ushort		soakTimeUntilSet;
		public ushort		soakTimeBeforeClear;
		
		//
		// methods
		//
		public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
			
			MemoryStream strm = new MemoryStream();
			BigEndianBinaryWriter b = new BigEndianBinaryWriter(strm);
			//the same format is used in both messages, so we can cheat here and 
			//have a lot of redundancy
			b.Write((byte)this.alarmId);
			// The order alarm, control, soak-until-set, soak-before-clear fixes the byte layout.
			if (setMsg) {
				b.Write(alarmControl);
				b.Write(this.soakTimeUntilSet);
				b.Write(this.soakTimeBeforeClear);
			}
			return base.Pack(corrTag, strm.ToArray());
		}
		
		public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
			// A set reply carries nothing to read, so only a get response is parsed.
			if (setMsg) return;
			//the same format is used in both messages, so cheat a little here too
			this.alarmId = (AlarmCodes)b.ReadByte();
			this.alarmControl = b.ReadByte();
			this.soakTimeUntilSet = b.ReadUInt16();
			this.soakTimeBeforeClear = b.ReadUInt16();
		}
			#region IGetMessage Members

		/// <summary>
		/// sets messageId to be a get
		/// </summary>
		public void SetToGetMessage()
		{
			setMsg = false;
			this.msgId = (ushort)MessageIds.GetAlarmSoakTimes; //see msg document
		}

		#endregion

		#region ISetMessage Members

		/// <summary>
		/// sets message id to be a set
		/// </summary>
		public void SetToSetMessage()
		{
			setMsg = true;
			this.msgId = (ushort)MessageIds.SetAlarmSoakTimes; //see msg document
		}

		#endregion
		
		#region private
		/// <summary>
		/// This flag must stay in step with msgId, so change it only through the two setters.
		/// </summary>
		private bool setMsg = false;
		#endregion

	}
}
