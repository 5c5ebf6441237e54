/*
 * Describes the ONU RSTP control message, which reads or writes bridge priority, mode, root timers
 * and five per-port option entries for the ONU named by OnuLabel. The constructors make it a get
 * request and fill every port slot; SetToSetMessage switches it to a set. The message and
 * PortRapidSpanningTreeOptions both implement IPackable by handing their public fields to
 * SendingUtil. MessageData renders the settings as text.
 */
using System;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{

	#region request messages
	
	public class ManageOnuRapidSpanningTreeControl :
		AutoPackMessage,
		IGetMessage,ISetMessage,IPackable

	{
		#region members
		[MessageField( PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 BridgePriority = 0;
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public byte RapidSpanningTreeMode=0;
		[MessageField( PackAttributes.UnsignedByte | PackAttributes.SetOnCreation)]
		public byte RapidSpanningTreeProtocalOptionsBitmap=0;
		[MessageField( PackAttributes.IA_5_ENCODED_PORT_LABEL | PackAttributes.SetOnCreation)]
		public Utilities.MacAddress OnuLabel = Utilities.MacAddress.Default;
		/// <summary>
		/// The three root timers count hundredths of a second: 600 is 6 s, 100 is 1 s and 400 is 4
		/// s.
		/// </summary>
		[MessageField( PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 MaximumAgeWhenRoot = 600;	// 6 seconds
		[MessageField( PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 HelloTimeWhenRoot = 100;	// 1 second
		[MessageField( PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 ForwardDelayWhenRoot = 400;	// 4 seconds
		/// <summary>
		/// Count field for PortOptions; keep it no larger than the array, since MessageData indexes
		/// PortOptions up to this value.
		/// </summary>
		[MessageField( PackAttributes.UnsignedByte |  PackAttributes.CountForArray | PackAttributes.SetOnCreation)]
		public byte NumberOfPorts = 5;
		[MessageField( PackAttributes.SetOnCreation | PackAttributes.ListOfElements)]
		public PortRapidSpanningTreeOptions[] PortOptions = new PortRapidSpanningTreeOptions[5];
		#endregion
		#region constructors
		/// <summary>
		/// Makes this a get request and fills all five port slots, so the option entries are not
		/// null when read or printed.
		/// </summary>
		public ManageOnuRapidSpanningTreeControl()
		{
			this.SetToGetMessage();
			for (int i = 0; i < PortOptions.Length; i++)
			{
				PortOptions[i] = new PortRapidSpanningTreeOptions();
			}
		}
		/// <summary>
		/// Same as the default constructor, but addresses the ONU given by mac.
		/// </summary>
		public ManageOnuRapidSpanningTreeControl(Utilities.MacAddress mac)
		{
			this.SetToGetMessage();
			OnuLabel = mac;
			for (int i = 0; i < PortOptions.Length; i++)
			{
				PortOptions[i] = new PortRapidSpanningTreeOptions();
			}
		}

		
		#endregion constructors
		#region methods

		public void SetToGetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetOnuRstpControl);
		}
		
		public void SetToSetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.SetParameter, OltMessages.MessageIds.SetOnuRstpControl);
		}
		#region IPackable Members




		/// <summary>
		/// Lets the message itself be written as a nested IPackable, using the same SendingUtil
		/// over public fields as the port entries.
		/// </summary>
		public void Pack(System.IO.BinaryWriter b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).WritePublicFields(this, b);
			
		}

		public void Unpack(System.IO.BinaryReader b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).ReadPublicFields(this, b);
		}

		#endregion
		/// <summary>
		/// Prints the label first and the mode before the priority, so the text order differs from
		/// the field order. Values are raw numbers, and the timers are in hundredths of a second.
		/// </summary>
		public override string MessageData()
		{
			string s = "";
			s+=("\n"+OnuLabel.ToString());
			s+=("\nSTP Mode: "+ RapidSpanningTreeMode.ToString());
			s+=("\nBridge priority "+ BridgePriority.ToString());
			s+=("\nRSTP Options (reserved) "+ RapidSpanningTreeProtocalOptionsBitmap.ToString());
			s+=("\nMaximum age when root "+ MaximumAgeWhenRoot.ToString());
			s+=("\nHello Time when root "+ HelloTimeWhenRoot.ToString());
			s+=("\nForward delay when root "+ ForwardDelayWhenRoot.ToString());
			s+=("\nNumber of ports "+ NumberOfPorts.ToString());
			for(int i =0;i<NumberOfPorts;i++)
			{
				s+=("\nPort "+(i+1).ToString());
				s+=("\n\tPort Mode "+ PortOptions[i].PortEnableState.ToString());
				s+=("\n\tPort Priority "+ PortOptions[i].PortPriority.ToString());
				s+=("\n\tPath Cost "+ PortOptions[i].PathCost.ToString());
			}
			return s;
		}
		#endregion
	}
	
	/// <summary>
	/// One port's settings: enable state and priority as bytes and path cost as a 32-bit value, all
	/// handled by SendingUtil.
	/// </summary>
	public class PortRapidSpanningTreeOptions: IPackable
	{
		#region members
		public byte PortEnableState = 0;
		public byte PortPriority = 0;
		public UInt32 PathCost = 0;
		#endregion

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
		#endregion	

	}
	#endregion request messages
}
