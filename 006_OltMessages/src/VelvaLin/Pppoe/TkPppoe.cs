using System;
using Utilities;
using MeldeRo;
using AutoPacker;

namespace VelvaLin.Pppoe
{
	// --------------------------------------------------------------
	// --------------------- PPPoE                ------- 0x0100 ---
	// --------------------------------------------------------------
	
	// A second TkOltPppoeMode (route-mode bits): the build keeps the one in TkOltPppoeMode.cs,
	// whose values the GUI's PppoeParamsMode matches.
#if TKPPPOE_ROUTE_MODE_BITS
	/// <summary>
	/// PPPoE mode bits
	/// </summary>
	[Flags]
	public enum TkOltPppoeMode : ushort
	{
		/// <summary>
		/// Route mode disabled for Clients (Routers) and Network connections
		/// </summary>
		RouteDisabled				= 0x0000,	
		/// <summary>
		/// Route mode enabled for Client (Router) connections
		/// </summary>
		RouteClientConnections		= 0x0001,	
		/// <summary>
		/// Network connections to process all tag modes (Untagged, C, S, CS)
		/// </summary>
		RouteNetworkConnections		= 0x0002,	

		/// <summary>
		/// PPPoE Auto Timer is enabled
		/// </summary>
		AutoTimerEnabled			= 0x0004,	
		/// <summary>
		/// Command/response messages to NI and relay of NI messages to a targeted ONU
		/// </summary>
		CommandToNi					= 0x0008,	

		/// <summary>
		/// Verification is performed for PPPoE Discovery frame source MAC address
		/// </summary>
		LearningVerification		= 0x0010,	
		/// <summary>
		/// Check that at least one PVID VLAN is included in the PPPoE client tag (PVID Enforcement)
		/// </summary>
		PvidEnforcement				= 0x0020,	
		/// <summary>
		/// PPPoE PADI reflector is enabled (PADI floods are searched by DA in the NI port)
		/// </summary>
		ReflectorEnabled			= 0x0040,		
	}
#endif
	
	/// <summary>
	/// OLT PPPoE Set/Get
	/// </summary>
	[TkMessageClassifier(0xFE, MessageTypes.Get)]
	[TkMessageClassifier(0xFF, MessageTypes.Set)]
	[Comment("OLT PPPoE Parameters")]
	public class TkOltPppoeParams : TkMessage
	{
		/// <summary>
		/// PPPoE mode bits (0 = all features disabled)
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("PPPoE mode bits (0 = all features disabled)")]
		public TkOltPppoeMode mode;					
		
		/// <summary>
		/// Maximum number of learned PPPoE client MAC addresses
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Maximum number of learned PPPoE client MAC addresses")]
		public ushort maxLearnedMacs;				
		
		/// <summary>
		/// Minimum guaranteed number of PPPoE client MAC addresses
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Minimum guaranteed number of PPPoE client MAC addresses")]
		public ushort minGuaranteedMacs;			
		
		/// <summary>
		/// Maximum number of PPPoE sessions per client
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Maximum number of PPPoE sessions per client")]
		public ushort maxSessionsPerClient;				
		
		/// <summary>
		/// PPPoE timer interval
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("PPPoE timer interval")]
		public ushort timerInterval;				
		
		/// <summary>
		/// PPPoE response timer ticks (in PPPoE timer intervals)
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("PPPoE response timer ticks (in PPPoE timer intervals)")]
		public ushort respTimerTicks;				
		
		/// <summary>
		/// PPPoE session timeout (0 = no timeout)
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("PPPoE session timeout (0 = no timeout)")]
		public uint sessionTimeout;

		/// <summary>
		/// <i>Reserved for future changes</i>
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Reserved -- do not use")]
		public uint reserved;
	}
	
	/// <summary>
	/// Single PPPoE entry
	/// </summary>
	[Comment("Single PPPoE entry")]
	public class TkOltPppoeEntry : TkAutoConstruct
	{
		/// <summary>
		/// PPPoE client MAC address
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("PPPoE client MAC address")]
		public TkMacAddr clientMac;					
		
		/// <summary>
		/// PPPoE session ID
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("PPPoE session ID")]
		public ushort sessionId;					
		
		/// <summary>
		/// Network VLAN ID
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("Network VLAN ID")]
		public ushort vid;
	}
	
	/// <summary>
	/// Get OLT PPPoE entries
	/// </summary>
	[TkMessageClassifier(0x0100, MessageTypes.Get)]
	[Comment("Get OLT PPPoE entries")]
	public class TkOltGetPppoeEntries : TkMessage
	{
		/// <summary>
		/// Target OLT link (null/0 for all entries)
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Target OLT link (null/0 for all entries)")]
		public TkLogLink oltLink;					
		
		/// <summary>
		/// PPPoE entries
		/// </summary>
		[MessageField(PackAttributes.LittleEndian)]
		[Comment("PPPoE entries")]
		public readonly TkContinuousList<TkOltPppoeEntry> entries;
	}

	/// <summary>
	/// Clear OLT PPPoE entries
	/// </summary>
	[TkMessageClassifier(0x0101, MessageTypes.SetNoAck)]
	[Comment("Clear OLT PPPoE entries")]
	public class TkOltClearPppoeEntries : TkMessage
	{
		/// <summary>
		/// Target OLT link (null/0 for all entries)
		/// </summary>
		[MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
		[Comment("Target OLT link (null/0 for all entries)")]
		public TkLogLink oltLink;					
	}
}
