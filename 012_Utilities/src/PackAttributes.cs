using System;

namespace Utilities
{
	/// <summary>
	/// Summary description for PackAttributes.
	/// </summary>
	[Flags]
	public enum PackAttributes
	{
		Never   		 	= (0x00000000),
		/// <summary>
		/// Members may refer to ones declared below them. PackAlways is the OR of the seven PackOn
		/// bits.
		/// </summary>
		PackAlways 	     	= (PackOnGet | PackOnSet | PackOnAdd | PackOnDelete | PackOnEnable | PackOnDisable | PackOnAct),
		UnpackAlways     = (UnpackOnGet | UnpackOnSet | UnpackOnAdd | UnpackOnDelete | UnpackOnEnable | UnpackOnDisable | UnpackOnAct),
		AlwaysPackAndUnpack = PackAlways | UnpackAlways,
		PackOnGet     		= (0x00000002),
		PackOnSet     		= (0x00000004),
		PackOnAdd     		= (0x00000008),
		PackOnDelete  		= (0x00000010),
		PackOnEnable  		= (0x00000020),
		PackOnDisable 		= (0x00000040),
		UnpackOnGet   		= (0x00000080),
		UnpackOnSet   		= (0x00000100),
		UnpackOnAdd   		= (0x00000200),
		UnpackOnDelete 		= (0x00000400),
		UnpackOnEnable		= (0x00000800), 
		UnpackOnDisable 	= (0x00001000), 
		PackOnAct		 	= (0x00002000), 
		UnpackOnAct			= (0x00004000),
		Id 			  		= (0x00008000),
		CountField        	= (0x00010000),
		ContinuousStream 	= (0x00020000),
		CountFieldU8      	= (0x00040000),
		CountFieldU16     	= (0x00080000),
		CountFieldU32		= (0x00100000),

		/// <summary>
		/// 0xFFFE covers bits 1 to 15: every PackOn and UnpackOn bit plus Id.
		/// </summary>
		IdField = (0x0000FFFE), 
		/// <summary>
		/// 0x20BC = PackOnSet|PackOnAdd|PackOnDelete|PackOnEnable|UnpackOnGet|PackOnAct.
		/// </summary>
		Param = (0x000020BC),
		/// <summary>
		/// Param plus the count width bit, e.g. 0x20BC|0x40000 = 0x420BC.
		/// </summary>
		ParamCountU8 = (0x000420BC),
		ParamCountU16 = (0x000820BC),
		ParamCountU32 = (0x001020BC),

		AutonomousFlag   	= 0x10000000,

		// Names under which SendingUtil reads the same bits.
		Uint8CountPrior = CountFieldU8,
		Uint16CountPrior = CountFieldU16,
		Uint32CountPrior = CountFieldU32,
		IsCountField = CountField,
		UnpackIdEveryTime = Id,
		ContinuedArray = ContinuousStream,
		TkPackMask = PackAlways,
		TkUnpackMask = UnpackAlways,

		// Names the OAM layouts (003) use: a wire field on every operation; takes every remaining byte;
		// elements read until the frame ends; count of the next array.
		Network = AlwaysPackAndUnpack,
		Unknown = AlwaysPackAndUnpack | ContinuousStream,
		DynamicCount = ContinuousStream,
		Count = CountField,

		// Names the old OltMessages family uses. Roles follow that family's numeric casts: label and
		// comparison fields 0xFFFE (IdField), data fields 8380 (Param), arrays to the end 139452
		// (Param|ContinuousStream). Width, endianness and layout hints carry no bit of their own.
		NotAField = Never,
		READ = UnpackAlways,
		WRITE = PackAlways,
		FILL = ContinuousStream,
		ARRAY = Never,
		UNTIL_END = ContinuousStream,
		NO_COUNT = Never,
		CAN_SIZE = Never,
		CAN_SIZE_VALUE = Never,
		CAN_UNPACK_SCALAR_FROM_CONNECTED_HIGHER_BITS = Never,
		CAN_ALWAYS_FIT = Never,
		CAN_ALWAYS_FIT_MINUS_CONSTANT = Never,
		ALWAYS_IN_HEADER = PackAlways,
		SET_ON_UNPACK_IF_DATA = UnpackAlways,
		HAS_SCALAR_VALUE = Param,
		PA_AddressTypeNone = Param,
		PA_AddressTypeAll = IdField,
		PA_Repeatable_Mandatory = Param,
		PA_Repeatable_Optional = Param,
		PA_VariableLength = Never,
		PA_64bits = Never,
		PA_Fillable = Never,
		PA_AutoTest_Requires8bits = Never,
		PA_Dynamic_1ByteSize = CountFieldU8,
		PA_Dynamic_2ByteSize = CountFieldU16,
		PA_Dynamic_4ByteSize = CountFieldU32,
		SetOnCreation = Param,
		UnsignedByte = Param,
		UnsignedShort = Param,
		UnsignedInt = Param,
		UnsignedLong = Param,
		SingleByte = Never,
		TwoBytes = Never,
		Bytes = Never,
		BaseOne = IdField,
		Length = Param,
		HostOrderMessageField = Param,
		LittleEndian = Param,
		LittleEndianAndArray = Param,
		LittleEndianAndCount = Param | CountField,
		LittleEndianArrayToEnd = Param | ContinuousStream,
		BigEndianAndFieldRequiresComparison = IdField,
		/// <summary>Request|Response is Param: sent with every operation but Get, read from a Get reply.</summary>
		Request = PackOnSet | PackOnAdd | PackOnDelete | PackOnEnable | PackOnAct,
		Response = UnpackOnGet,
		Get = PackOnGet | UnpackOnGet,
		GetRequest = PackOnGet,
		GetResponse = UnpackOnGet,
		InField = IdField,
		Framing = CountField,
		MultipleFraming = Param | ContinuousStream,
		Tagged = IdField,
		LabelMessageField = IdField,
		MessageHeader = IdField,
		ForToOltMessageTypes = IdField,
		IA_5_ENCODED_PORT_LABEL = IdField,
		PersonalitySpecific = Never,
		NoChildren = Never,
		TypeIsAutoPack = Never,
		CountForArray = Never,
		ListOfElements = Param,
		Count16 = ParamCountU16,
		CountOnly = CountField,
		All = AlwaysPackAndUnpack,
		AllFields = AlwaysPackAndUnpack,
		NoAutoData = Never,
		/// <summary>Every operation but Set.</summary>
		NoSetMessageSpecific = AlwaysPackAndUnpack & ~(PackOnSet | UnpackOnSet),
		MessageSpecific = Param,
		/// <summary>Every operation but Get: a get leaves the field out of request and reply.</summary>
		DontPackUnpackForGets = AlwaysPackAndUnpack & ~(PackOnGet | UnpackOnGet),
		ArrayCount32Bit = CountFieldU32,
		SingleThreaded = Param,
		Default = AlwaysPackAndUnpack,
		DEFAULT = IdField,
		AUTO = Param,
		ReadOnly = UnpackAlways,
		WriteOnly = PackAlways,
		ContinueIfDataLeft = ContinuousStream,
		StaticArray = Param,
		UseFieldIndex = Never,
		UseByteCountForFieldLength = Never,
		/// <summary>Used as ~ExcludeFromSwitching, which is Param.</summary>
		ExcludeFromSwitching = ~Param,

		// Names the VelvaLin (Tk) files use, by the role the fields play in each file group: labels
		// and keys IdField; data Param; reply-only UnpackOnGet; fields of the shared wire types
		// (TkMacAddr, labels) every operation, as they sit in requests and replies alike.
		Normal = AlwaysPackAndUnpack,
		Autonomous = Id,
		Big = IdField,
		OnuIdFieldType = IdField,
		DefaultDataType = Param,
		NoPadding = IdField,
		AutoPadding = Param,
		NoLibraryPack = Param,
		PackWithPostFix = IdField,
		AsPayloadField = Param,
		AsOneContinuedField = UnpackOnGet,
		DescribesPostfix = UnpackOnGet,
		SetOnly = PackOnSet | PackOnAdd | PackOnDelete | PackOnEnable | PackOnAct,
		GetOpt = UnpackOnGet,
		OutputOnly = AlwaysPackAndUnpack,
		DefaultHeaderType = AlwaysPackAndUnpack,
		SetHere = AlwaysPackAndUnpack,
		BigEndian = AlwaysPackAndUnpack,
		LittleEndianAndFieldRequiresComparison = IdField,
		FieldRequiresClassification = Id,
		Fixed = IdField,
		Bit0 = AlwaysPackAndUnpack,
		Chained = Param,
		Not16bitAligned = Param,
		MaxCount = IdField,
		ReceiveOnly = UnpackAlways,
		Both = AlwaysPackAndUnpack,
		LastInPdu = AlwaysPackAndUnpack,
		DataGram = Param,
		Single = Param,
		IsCollection = Param,
		KeepInMind = SetOnly,
		RecordInMind = UnpackOnGet
	}
}
