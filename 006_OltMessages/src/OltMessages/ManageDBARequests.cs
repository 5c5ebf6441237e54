/*
 * Three get/set parameter messages for scheduler tuning: shaper drop-down weights with a
 * direction, DBA polling rates, and SLA priority block sizes. Each class marks its wire fields
 * with MessageField attributes. Each becomes a RequestParameter message in its constructor.
 * SetToSetMessage must be called before an instance can carry values to be applied.
 */
using System;
using Utilities;
using AutoPacker;

namespace OltMessages
{
	/// <summary>
	/// Seven 16-bit weights for drop-down levels 1 to 7, then a one-byte direction that defaults to
	/// Downstream.
	/// </summary>
	public class ManageShaperDropDownWeights : AutoPackMessage, IGetMessage, ISetMessage, INoLabel
	{				
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 DropDownLevel1 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 DropDownLevel2 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 DropDownLevel3 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 DropDownLevel4 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 DropDownLevel5 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 DropDownLevel6 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 DropDownLevel7 = 0;
		[MessageField(PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public Directions d = Directions.Downstream;		
		
		/// <summary>
		/// A new instance is a get request, so sending it unchanged asks for the current weights
		/// rather than writing zeros over them.
		/// </summary>
		public ManageShaperDropDownWeights()
		{
			SetToGetMessage();
		}

		public void SetToGetMessage()
		{
			this.SetType( AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetShaperDropDownWeights );
		}
		
		/// <summary>
		/// Switches message type and id together; calling SetToGetMessage afterwards restores the
		/// request form.
		/// </summary>
		public void SetToSetMessage()
		{
			this.SetType( AutoPacker.MessageTypes.SetParameter, OltMessages.MessageIds.SetShaperDropDownWeights );
		}
	}
	
	/// <summary>
	/// Eight 16-bit polling rates numbered from level 0, unlike the drop-down weights above, which
	/// start at level 1.
	/// </summary>
	public class ManageDbaPollingRates : AutoPackMessage, IGetMessage, ISetMessage, INoLabel
	{
			
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 PollingRateAtLevel0 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 PollingRateAtLevel1 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 PollingRateAtLevel2 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 PollingRateAtLevel3 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 PollingRateAtLevel4 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 PollingRateAtLevel5 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 PollingRateAtLevel6 = 0;
		[MessageField(PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 PollingRateAtLevel7 = 0;
			
		public ManageDbaPollingRates()
		{
			SetToGetMessage();
		}

		public void SetToGetMessage()
		{
			this.SetType( AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetDBAPollingRates );
		}
		
		public void SetToSetMessage()
		{
			this.SetType( AutoPacker.MessageTypes.SetParameter, OltMessages.MessageIds.SetDBAPollingRates );
		}
	}	
	
	
	public class ManagePriRangeMessage : AutoPackMessage, ISetMessage, IGetMessage, INoLabel
	{
		/// <summary>
		/// numTdm is a plain byte field without the CountForArray flag that the other messages put
		/// on their list counts.
		/// </summary>
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public byte numTdm = 0;
		/// <summary>
		/// Packed as a list of unsigned bytes; a new message holds eight zero entries.
		/// </summary>
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation | PackAttributes.ListOfElements)]
		public byte[] priCounts = new byte[8];
		
		public ManagePriRangeMessage()
		{
			SetToGetMessage();
		}

		public void SetToGetMessage()
		{
			this.SetType( AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetSLAPriorityBlockSize );
		}
		
		public void SetToSetMessage()
		{
			this.SetType( AutoPacker.MessageTypes.SetParameter, OltMessages.MessageIds.SetSLAPriorityBlockSize );
		}	
	}	
}
