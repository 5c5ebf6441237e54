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
    }		

}
