using System;

namespace AutoPacker {
	[Flags]
	public enum MessageTypes{
		/// <summary>
		/// Each operation uses two bits: the low one is in OnlyPack and the high one is in
		/// OnlyUnpack, e.g. Get is bit 1 for packing and bit 7 for unpacking.
		/// </summary>
		GetMessage = 1<<1 | 1<<7,		
		SetMessage = 1<<2 | 1<<8,		
		ActMessage = 1<<13 | 1<<14,		
		AddMessage = 1<<3 | 1<<9,
		DeleteMessage = 1<<4 | 1<<10,
		EnableMessage = 1<<5 | 1<<11,
		DisableMessage = 1<<6 | 1<<12,
		DefaultAction = GetMessage | SetMessage | ActMessage | AddMessage | DeleteMessage | EnableMessage | DisableMessage,
		OnlyUnpack  = 1<<28 | 1<<7 | 1<<8 | 1<<9 | 1<<10 | 1<<11 | 1<<12 | 1<<14,
		OnlyPack = 1<<28 | 1<<1 | 1<<2 | 1<<3 | 1<<4 | 1<<5 | 1<<6 | 1<<13,
		AutoMessage = 1<<28 | 1<<7,
        /// <summary>
        /// Equals 1&lt;&lt;28 alone, the bit shared by OnlyPack, OnlyUnpack and AutoMessage.
        /// </summary>
        AutonomousFlag = AutoMessage - (1<<7),

		// Names the old OltMessages family uses; the operation is the one its MessageIds name shows
		// (e.g. RequestParameter with GetOnuPortVlan, MessageResponse with GetIGMPParameters).
		Get = GetMessage, GET = GetMessage, PS_GET_ONU = GetMessage, TelbezoOamGetMessage = GetMessage,
		RequestParameter = GetMessage, corrTagNoTestNoCount = GetMessage, GetResponse = GetMessage,
		MessageResponse = GetMessage, REQUEST = GetMessage,
		Set = SetMessage, SET = SetMessage, PS_SET_ONU = SetMessage, TelbezoOamSetMessage = SetMessage,
		SetParameter = SetMessage, Parameter = SetMessage, MessageRequest = SetMessage, RESPONSE = SetMessage,
		Add = AddMessage, ADD = AddMessage, PS_ADD = AddMessage, AddItem = AddMessage,
		Delete = DeleteMessage, DELETE = DeleteMessage, DEL = DeleteMessage, PS_DEL = DeleteMessage, ClearMessage = DeleteMessage,
		ENABLE = EnableMessage, PS_ENABLE = EnableMessage,
		DISABLE = DisableMessage, PS_DISABLE = DisableMessage,
		Act = ActMessage,
		/// <summary>Size hints of the multicast group messages; no bit of their own.</summary>
		FourByteMessage = 0, TwoByteMessage = 0,
		/// <summary>The seven unpack bits: as a mask it keeps what any reply may carry.</summary>
		Response = OnlyUnpack & ~AutonomousFlag,
		AnyDataAndTag = OnlyUnpack,
		/// <summary>Every unpack bit plus AutonomousFlag, so an indication is read whatever type the instance holds.</summary>
		AnyReceive = OnlyUnpack,

		// Names in the VelvaLin classifiers; the operation is the one the MessageIds name of the id
		// shows (e.g. AckResponse with GetONUIGMPGroup, Notify with SetBridgingMode). Tagged and Fixed
		// only describe the label of the statistics messages.
		Request = GetMessage, AckResponse = GetMessage, AckRequest = GetMessage, GetAllowed = GetMessage,
		Notify = SetMessage, ForceRequest = SetMessage,
		Allocate = AddMessage,
		Deallocate = DeleteMessage, DeleteRequest = DeleteMessage, SetNoAck = DeleteMessage, ForceResponse = DeleteMessage,
		Action = ActMessage, Command = ActMessage, Clear = ActMessage, PCClear = ActMessage, QuickCommand = ActMessage,
		InternalCommand = ActMessage,
		Autonomous = AutoMessage, AutonomousMessage = AutoMessage, Event = AutoMessage, DebugNotification = AutoMessage,
		Tagged = 0, Fixed = 0,
    }		

}
