/*
 * Describes the RSTP status reply for one ONU: bridge-wide timers and counters, then a list of
 * per-port entries. Both constructors make it a get request addressed by the ONU MAC. The reply
 * fills the fields, and MessageData renders them as multi-line text.
 * PortRapidSpanningTreeInformation packs and unpacks its own public fields through SendingUtil,
 * which is how the entries in the ListOfElements array are handled.
 */
using System;
using Utilities;

namespace OltMessages
{

	#region response messages
	
	public class GetOnuRapidSpanningTreeStatus :
		AutoPackMessage,
		IGetMessage

	{
		#region members
		[MessageField( PackAttributes.IA_5_ENCODED_PORT_LABEL)]
		public Utilities.MacAddress OnuMac;
		[MessageField( PackAttributes.UnsignedInt)]
		public UInt32 TimeSinceTopologyChange = 0;		// in 10 millisecond periods
		[MessageField( PackAttributes.UnsignedInt)]
		public UInt32 TopologyChangesSinceLastReset = 0;
		[MessageField( PackAttributes.UnsignedLong)]
		public UInt64 DesignatedRootId = 0;
		[MessageField( PackAttributes.UnsignedShort)]
		public UInt16 RootCost = 0;
		[MessageField( PackAttributes.UnsignedShort)]
		public UInt16 RootPortNumber = 0;
		[MessageField( PackAttributes.UnsignedShort)]
		public UInt16 MaximumAge = 0;
		[MessageField( PackAttributes.UnsignedShort)]
		public UInt16 HelloTime = 0;
		[MessageField( PackAttributes.UnsignedShort)]
		public UInt16 ForwardDelay = 0;
		[MessageField( PackAttributes.UnsignedShort)]
		public UInt16 HoldTime = 0;
		/// <summary>
		/// Count field for PortInformation; both start at 5, and MessageData walks NumberOfPorts
		/// entries, so the count must not exceed the array length.
		/// </summary>
		[MessageField( PackAttributes.UnsignedByte |  PackAttributes.CountForArray)]
		public byte NumberOfPorts = 5;
		[MessageField( PackAttributes.ListOfElements)]
		public PortRapidSpanningTreeInformation[] PortInformation = new PortRapidSpanningTreeInformation[5];
		#endregion
		#region constructors
		public GetOnuRapidSpanningTreeStatus()
		{
			this.SetToGetMessage();
			OnuMac = Utilities.MacAddress.Default;
			// Every slot gets an entry because MessageData dereferences each one up to
			// NumberOfPorts.
			for (int i = 0; i < PortInformation.Length; i++)
				PortInformation[i] = new PortRapidSpanningTreeInformation();
			
		}
		public GetOnuRapidSpanningTreeStatus(Utilities.MacAddress mac)
		{
			this.SetToGetMessage();
			OnuMac = mac;
			for (int i = 0; i < PortInformation.Length; i++)
				PortInformation[i] = new PortRapidSpanningTreeInformation();
			
		}
		
		#endregion constructors
		/// <summary>
		/// Prints raw field values, one per line, starting with the MAC. TimeSinceTopologyChange is
		/// shown in 10 ms units, so 250 means 2.5 seconds. Ports are numbered from 1 in the text
		/// but indexed from 0.
		/// </summary>
		public override string MessageData()
		{
			string s = "";
			s+= OnuMac.ToString();
			s+=("\nTime since topology change (10ms) " + TimeSinceTopologyChange.ToString());
			s+=("\nTopology changes since last reset " +TopologyChangesSinceLastReset.ToString());
			s+=("\nDesignated root id "+DesignatedRootId);
			s+=("\nRoot Cost "+RootCost.ToString());
			s+=("\nRoot port number "+RootPortNumber.ToString());
			s+=("\nMaximum age "+MaximumAge.ToString());
			s+=("\nHello Time "+ HelloTime.ToString());
			s+=("\nForward delay "+ForwardDelay.ToString());
			s+=("\nHold Time "+ HoldTime.ToString());
			s+=("\nPort count "+ NumberOfPorts.ToString());
			for(int i =0; i<NumberOfPorts;i++)
			{
				s+=("\nPort "+(i+1).ToString());
				s+=("\n\tPort State "+ PortInformation[i].PortCurrentState.ToString());
				s+=("\n\tDesignated root ID "+PortInformation[i].DesignatedRootId.ToString());
				s+=("\n\tDesignated cost "+PortInformation[i].DesignatedCost.ToString());
				s+=("\n\tDesignated bridge ID "+PortInformation[i].DesignatedBridgeId.ToString());
				s+=("\n\tDesignated port "+PortInformation[i].DesignatedPort.ToString());
				s+=("\n\tForward transitions "+PortInformation[i].ForwardTransitions.ToString());
			}
			return s;
		}
		#region methods
		
		public void SetToGetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetOnuRstpStatus);
		}

		
		#endregion
	}
	
	/// <summary>
	/// One port's RSTP state: a byte state, 64-bit root and bridge ids, and 16-bit cost, port and
	/// transition counter. Its fields carry no MessageField attributes; SendingUtil reads and
	/// writes them as public fields.
	/// </summary>
	public class PortRapidSpanningTreeInformation: IPackable
	{
		#region members
		public byte PortCurrentState = 0;
		public UInt64 DesignatedRootId = 0;
		public UInt16 DesignatedCost = 0;
		public UInt64 DesignatedBridgeId = 0;
		public UInt16 DesignatedPort = 0;
		public UInt16 ForwardTransitions = 0;
		#endregion

		#region methods
		#region IPackable Members
		public void Pack(System.IO.BinaryWriter b)
		{
			// A new SendingUtil with ClassificationContext(1,1) is built on each call, so nothing
			// carries over between ports. Unpack uses the same setup, so both directions work from
			// the same field list.
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).WritePublicFields(this, b);
		}

		public void Unpack(System.IO.BinaryReader b)
		{
			new AutoPacker.SendingUtil(new AutoPacker.ClassificationContext(1,1)).ReadPublicFields(this, b);
		}
		#endregion
		#endregion	

	}
	#endregion response messages
}
