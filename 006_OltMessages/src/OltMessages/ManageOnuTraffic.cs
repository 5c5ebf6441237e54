using System;
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using Utilities;
	/// <summary>
	/// One class serves both directions, and the message id alone decides whether the unit is
	/// enabled or disabled.
	/// </summary>
	public class ManageOnuTraffic : Message, IEnableMessage, IDisableMessage
	{

		//
		// messages
		//
		public MacAddress targetOnu = MacAddress.Default;
		//
		// constructors
		//
		public ManageOnuTraffic(MacAddress targetOnu)
		{
			// The constructor always yields an enable message, so call SetToDisableMessage
			// afterwards to disable.
			this.targetOnu = targetOnu;
			SetToEnableMessage();
		}
		public ManageOnuTraffic()
		{
		}

		//
		// methods
		//
		public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
            MemoryStream strm = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(strm);
            targetOnu.Pack(b);
            return base.Pack(corrTag, strm.ToArray());
        }
        
        
		/// <summary>
		/// The reply must echo the MAC that was sent, so unpacking needs targetOnu set to the value
		/// used in Pack.
		/// </summary>
		public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
			MacAddress target = new MacAddress(b);
			// A mismatched echo means the reply belongs to another request, so it throws rather
			// than accepting it.
			if (target != targetOnu) 
				throw new Exception("Wrong label returned in manage onu traffic");
		}
	

		/// <summary>
		/// Sets the message to be an enable message. This means that its MID 
		/// is set to MIDEnableOnuTraffic
		/// </summary>
		public void SetToEnableMessage()
		{
			this.msgId = (ushort)MessageIds.EnableONUUserTraffic;
		}
		/// <summary>
		/// Sets the message to be a disable message. This means its MID is 
		/// set to MIDDisableOnuTraffic
		/// </summary>
		public void SetToDisableMessage()
		{
			this.msgId = (ushort)MessageIds.DisableONUUserTraffic;
		}
	}
}
