/*
 * Message types for ONU traffic handling: priority-to-queue enqueuing maps, 802.1p CoS translation
 * tables, egress shaping and ingress policing. Each is a get/set message with a count field and a
 * ListOfElements array of packable entries. The entry classes pack through SendingUtil over their
 * public fields. PriorityMappingTable and EgressShaper unpack by hand, reading their own inner
 * count byte and sizing their array from it. No message here calls SetType in a constructor, so
 * callers pick the type with SetToGetMessage or SetToSetMessage before sending.
 */
using System;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
	#region Request messages
	public class ManageOnuPortTrafficEnqueuingMap : AutoPackMessage, IGetMessage,ISetMessage
	{
        [MessageField(PackAttributes.IA_5_ENCODED_PORT_LABEL)]
		public PortLabel OnuPort = PortLabel.Default;
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public byte Port802_1pDefaultPriority;
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public byte InputPriorityOptions;
		/// <summary>
		/// Count field for MappingTables; both start at zero, so a new message holds no tables
		/// until the count and the array are set.
		/// </summary>
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.CountForArray | PackAttributes.SetOnCreation)]
		public byte NumberOfPriorityMappingTables;
		[MessageField(PackAttributes.SetOnCreation | PackAttributes.ListOfElements)]
		public PriorityMappingTable[] MappingTables = new PriorityMappingTable[0];
		
		public void SetToGetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetOnuTrafficEnqMap);
		}

		public void SetToSetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.SetParameter, OltMessages.MessageIds.SetOnuTrafficEnqMap);
		}

	
	#region Constructors
	/// <summary>
	/// Chains to the base constructor and resets OnuPort to the default label. No SetType call is
	/// made, so the caller must choose get or set.
	/// </summary>
	public ManageOnuPortTrafficEnqueuingMap():base()
		{
		OnuPort = PortLabel.Default;
		}
		#endregion Constructors
	}
	/// <summary>
	/// One mapping table: an input priority type byte, a count byte, and that many two-byte
	/// value-to-queue entries.
	/// </summary>
	public class PriorityMappingTable:IPackable
	{
		#region parameters
		public byte InputPriorityType = 0;
		public byte NumberOfPriorityValuesToMap =0;
		/// <summary>
		/// No initializer, so PriorityValues is null until Unpack fills it or the caller assigns
		/// it.
		/// </summary>
		public PriorityMappingTableEntry[] PriorityValues;
		#endregion parameters
		#region methods
		#region IPackable Members

		public void Pack(System.IO.BinaryWriter b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).WritePublicFields(this, b);
		}
		
		#region unpacking
		/// <summary>
		/// Reads the type and count bytes, then builds a fresh array of that many entries, each
		/// read by the entry's BinaryReader constructor. A count of 3 consumes 2 + 3 × 2 = 8 bytes;
		/// a count of 0 leaves an empty array.
		/// </summary>
		public void Unpack(System.IO.BinaryReader b)
		{
			InputPriorityType = b.ReadByte();
			NumberOfPriorityValuesToMap = b.ReadByte();
			PriorityValues = new PriorityMappingTableEntry[NumberOfPriorityValuesToMap];
			for (int i= 0; i<NumberOfPriorityValuesToMap; i++)
			{
				PriorityValues[i] = new PriorityMappingTableEntry(b);
			}
		
		}
		#endregion unpacking
		#endregion
		#endregion methods
		#region Constructors
		public PriorityMappingTable()
		{
		}
		#endregion Constructors
	}
	public class PriorityMappingTableEntry:IPackable
	{
		#region parameters
		public byte PriorityValue;
		public byte OutputQueueMember;
		#endregion parameters
		#region Constructors
		public PriorityMappingTableEntry()
		{
		}
		#endregion Constructors
		#region methods
		#region IPackable Members

		public void Pack(System.IO.BinaryWriter b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).WritePublicFields(this, b);
		}
		
		#region unpacking
		public void Unpack(System.IO.BinaryReader b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).ReadPublicFields(this, b);
		}

		/// <summary>
		/// Reads PriorityValue then OutputQueueMember, one byte each, in the order the fields are
		/// declared; PriorityMappingTable.Unpack uses this path instead of Unpack.
		/// </summary>
		public PriorityMappingTableEntry(System.IO.BinaryReader b)
		{
			this.PriorityValue = b.ReadByte();
			this.OutputQueueMember = b.ReadByte();
		}
		#endregion unpacking
		#endregion

		#endregion methods
	}
	public class ManagePort802_1pCosTranslation: AutoPackMessage ,IGetMessage, ISetMessage
	{
        /// <summary>
        /// Unlike the enqueuing map's port label, this one also carries TypeIsAutoPack.
        /// </summary>
        [MessageField(PackAttributes.TypeIsAutoPack | PackAttributes.IA_5_ENCODED_PORT_LABEL)]
		public PortLabel OnuPort = PortLabel.Default;
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public byte InputPriorityOptions;
		/// <summary>
		/// Count field for MappingTables, zero with an empty array on a new message.
		/// </summary>
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.CountForArray | PackAttributes.SetOnCreation)]
		public byte NumMappingTables = 0;
	    [MessageField(PackAttributes.SetOnCreation | PackAttributes.ListOfElements)]
        public ValueMappingTables[] MappingTables = new ValueMappingTables[0];
		
		public void SetToGetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetOnuCosTranslation);
		}

		public void SetToSetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.SetParameter, OltMessages.MessageIds.SetOnuCosTranslation);
		}
		
	
	}
	
	/// <summary>
	/// One CoS translation table: an input priority type followed by minimum and maximum priorities
	/// for output values 0 to 7, 17 byte fields in all.
	/// </summary>
	public class ValueMappingTables:IPackable
	{
		#region parameters
		public byte InputPriorityType=0;
		public byte MinimumPriorityForValue0 = 0;
		public byte MaximumPriorityForValue0 = 0; 
		public byte MinimumPriorityForValue1 = 0;
		public byte MaximumPriorityForValue1 = 0;
		public byte MinimumPriorityForValue2 = 0;
		public byte MaximumPriorityForValue2 = 0;
		public byte MinimumPriorityForValue3 = 0;
		public byte MaximumPriorityForValue3 = 0;
		public byte MinimumPriorityForValue4 = 0;
		public byte MaximumPriorityForValue4 = 0;
		public byte MinimumPriorityForValue5 = 0;
		public byte MaximumPriorityForValue5 = 0;
		public byte MinimumPriorityForValue6 = 0;
		public byte MaximumPriorityForValue6 = 0;
		public byte MinimumPriorityForValue7 = 0;
		public byte MaximumPriorityForValue7 = 0;
		#endregion parameters
		#region methods
		#region IPackable Members

		public void Pack(System.IO.BinaryWriter b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).WritePublicFields(this, b);
		}

		public void Unpack(System.IO.BinaryReader b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).ReadPublicFields(this, b);
		}

		#endregion
		#endregion methods
	}
	#endregion Request messages

	#region egressShaping
	/// <summary>
	/// Egress shaping for an ONU link or port. Implementing ICanSetCountAndArrayLength lets
	/// ICanGetSetLengthHelper act on the shaper count and its array through the two SetLength
	/// overloads.
	/// </summary>
	public class ManageOnuPortEgressRateControl:
        AutoPackMessage, IGetMessage, ISetMessage, ICanSetCountAndArrayLength
	{
		#region members
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public TrafficToControlType TypeOfTrafficToControl;
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public byte RateUnits = 0;
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.CountForArray | PackAttributes.SetOnCreation)]
		public byte NumberOfShapers =0;
        /// <summary>
        /// Declared as TaggedLabel with an ONU tagged logical-link label as default, so any
        /// TaggedLabel, such as the one given to the constructor, can be stored.
        /// </summary>
        [MessageField(PackAttributes.TypeIsAutoPack | PackAttributes.IA_5_ENCODED_PORT_LABEL | PackAttributes.SetOnCreation)]
		public TaggedLabel OnuLinkOrPortLabel = OnuTaggedLogicalLinkLabel.Default;
		
		[MessageField( PackAttributes.SetOnCreation | PackAttributes.ListOfElements )]
		public EgressShaper[] EgressShapers = new EgressShaper[0];
		#endregion
		#region constructors
		/// <summary>
		/// Stores the label only; no SetType call is made here.
		/// </summary>
		public ManageOnuPortEgressRateControl(TaggedLabel tl)
		{
            OnuLinkOrPortLabel = tl;
		}
		public ManageOnuPortEgressRateControl()
		{
		}


		
		#endregion constructors
		#region methods

		public void SetToGetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetOnuEgressShaping);
		}
		
		public void SetToSetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.SetParameter, OltMessages.MessageIds.SetOnuEgressShaping);
		}

        /// <summary>
        /// Both overloads hand the work to ICanGetSetLengthHelper, one by FieldInfo and one by
        /// count field name.
        /// </summary>
        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(String countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }
		#endregion
	}

	/// <summary>
	/// One shaper: queue bitmap, 32-bit maximum rate, 16-bit burst size, scheduling algorithm,
	/// weight count and weights. Pack writes the public fields through SendingUtil, while Unpack
	/// reads them by hand.
	/// </summary>
	public class EgressShaper : IPackable
	{
		#region members
		public byte QueueBitmap=0;
		public UInt32 MaximumRate=0;
		public UInt16 BurstSize=0;
		public byte SchedulingAlgorithm=0;
		public byte NumberOfWeigths =0;
		public byte[] Weights=new byte[4];
		#endregion
		#region methods
		#region IPackable Members
		public void Pack(System.IO.BinaryWriter b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).WritePublicFields(this, b);
		}

		/// <summary>
		/// Reads 1 + 4 + 2 + 1 + 1 = 9 fixed bytes, then NumberOfWeigths weight bytes, so four
		/// weights consume 13 bytes. Weights is replaced by an array sized from the count, which
		/// drops the default four-element array.
		/// </summary>
		public void Unpack(System.IO.BinaryReader b)
		{
			QueueBitmap = b.ReadByte();
			MaximumRate = b.ReadUInt32();
			BurstSize = b.ReadUInt16();
			SchedulingAlgorithm = b.ReadByte();
			NumberOfWeigths = b.ReadByte();
			Weights = new byte[NumberOfWeigths];
			for (int i=0; i<NumberOfWeigths;i++)
			{
				Weights[i]= 0;
				Weights[i]=b.ReadByte();
			}
		}
		#endregion
		#endregion
		#region constructor
		public EgressShaper()
		{
		}
		/// <summary>
		/// Builds a shaper straight from the stream by running Unpack.
		/// </summary>
		public EgressShaper(System.IO.BinaryReader b)
		{
			Unpack(b);
		}
		#endregion
	}
	
	#endregion egressShaping
	
	#region ingressShaping
	/// <summary>
	/// Ingress policing for one ONU port: a rate-unit byte, a count, the port label and the
	/// RateLevels list. It defines no constructor, so the type must be chosen with SetToGetMessage
	/// or SetToSetMessage.
	/// </summary>
	public class ManageOnuPortIngressRateControl:
        AutoPackMessage, IGetMessage, ISetMessage, ICanSetCountAndArrayLength
	{
		#region members
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public byte RateUnits = 0;
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.CountForArray | PackAttributes.SetOnCreation)]
		public byte NumberOfRateLevels = 0;
        [MessageField(PackAttributes.TypeIsAutoPack | PackAttributes.IA_5_ENCODED_PORT_LABEL | PackAttributes.SetOnCreation)]
		public PortLabel OnuPort = PortLabel.Default;
		
		[MessageField( PackAttributes.SetOnCreation | PackAttributes.ListOfElements)]
		public RateLevel[] RateLevels = new RateLevel[0];
		#endregion
		#region methods

		public void SetToGetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetOnuIngressPolicing);
		}

		public void SetToSetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.SetParameter, OltMessages.MessageIds.SetOnuIngressPolicing);
		}

        /// <summary>
        /// Convenience wrapper that passes the name "RateLevels" to SetLength.
        /// </summary>
        public void SetRateLevelsLength(int n)
        {
            SetLength("RateLevels", n);
        }

        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(String countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

		#endregion
	}
	
	/// <summary>
	/// One policing level: a traffic type byte and a 32-bit maximum rate, both handled by
	/// SendingUtil.
	/// </summary>
	public class RateLevel : IPackable
	{
		#region members
		public byte TrafficType=0;
		public UInt32 MaximumRate=0;
		#endregion
		#region methods
		#region IPackable Members
		public void Pack(System.IO.BinaryWriter b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).WritePublicFields(this, b);
		}

		public void Unpack(System.IO.BinaryReader b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).ReadPublicFields(this, b);		}
		#endregion
		#endregion
	}
	#endregion ingressShaping
}
