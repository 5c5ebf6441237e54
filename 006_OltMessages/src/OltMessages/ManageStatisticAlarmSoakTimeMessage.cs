using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	using OltCommunicationLib;

	/// <summary>
	/// The get request packs the entity, direction and stat id, while a set adds both 32-bit
	/// thresholds.
	/// </summary>
	public class ManageStatisticAlarmSoakTimeMessage : Message, IGetMessage,ISetMessage, INoAutoTest
	{
		
		public ManageStatisticAlarmSoakTimeMessage()
		{
			SetToGetMessage();
		}
		//
		// messages
		//

		// also can be an onu id
		public TaggedLabel entity;
		public Directions  direction;
		public StatisticsIds statID;
		public uint risingThreshold;
		public uint fallingThreshold;
		
		//
		// methods
		//
		public override byte[] Pack(ushort corrTag)
		{
            this.corrTag = corrTag;
            MemoryStream strm = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(strm);
            entity.Pack(b);
            // A set packs the label followed by 1+1+4+4 = 10 bytes.
            if (setMsg) {
				b.Write((byte)direction);
				b.Write((byte)statID);
				b.Write(risingThreshold);
				b.Write(fallingThreshold);
			} else {
				// This is always true when setMsg is false, because SetToGetMessage is the only
				// place that clears setMsg and it also sets 0x40.
				if (msgId == (ushort)MessageIds.GetStatisticThreshold) {
					b.Write((byte)direction);
					b.Write((byte)statID);
				}
			}
			return base.Pack(corrTag, strm.ToArray());
		}
		
		public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
			// A set reply has no body to read. A get response carries the full label and threshold
			// record.
			if (setMsg) return;
			entity = TaggedLabel.GetTaggedLabel(b);
			direction = (Directions)b.ReadByte();
			statID = (StatisticsIds)b.ReadByte();
			risingThreshold = b.ReadUInt32();
			fallingThreshold = b.ReadUInt32();
        }
        #region IGetMessage Members

        /// <summary>
        /// sets messageId to be a get
        /// </summary>
        public void SetToGetMessage()
        {
			setMsg = false;
			this.msgId = (ushort)MessageIds.GetStatisticThreshold; //see msg document
		}

        #endregion

        #region ISetMessage Members

		/// <summary>
		/// sets message id to be a set
		/// </summary>
		public void SetToSetMessage()
        {
			setMsg = true;
			this.msgId = (ushort)MessageIds.SetStatisticThreshold; //see msg document
		}

        #endregion

        #region private
		/// <summary>
		/// Kept in step with msgId by the two setters. The wire layout depends on both.
		/// </summary>
		private bool setMsg = false; //if false then its a get message
		#endregion

    }
}
