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
		Count = CountField
	}
}
