namespace Utilities
{
	///<summary>
	/// Reprsents a chip flash load id as sent to the USB driver
	///</summary>
	public enum ChipLoadIds : ushort
	{	// 0x3721
		/// <summary>
		/// Values are the hex ids in the comments written in decimal, e.g. 0x3721 = 14113.
		/// </summary>
		Tk3721 = 14113,
		// 0x3713
		Tk3713 = 14099,
		// 0x4D13
		Tk3713Quavatra = 19731,
		// 0x4E13
		Tk3713CALTEVEX= 19987,
		// 0x3711
		Tk3711 = 14097,
		// 0x3701
		Tk3701 = 14081,
		// 0x3714
		Tk3714 = 14100,
		// 0x21C2
		Tk21C2 = 8642,
		// 0x4315
		Tk4315 = 17173,
		// 0x3715
		Tk3715 = 14101,
		// 0x6D15
		Tk6D15 = 27925,
	}
}
