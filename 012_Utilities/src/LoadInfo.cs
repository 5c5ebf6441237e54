namespace Utilities
{
	/// <summary>
	/// Summary description for LoadInfo.
	/// </summary>
	public enum LoadInfo : byte
	{
		/// <summary>
		/// Stored as one byte; names give the flash part and its size.
		/// </summary>
		Legacy		= 0,
		OltSt16_16Mb	= 1,
		OltAmd16_16Mb	= 2,
		OltSt16_32Mb	= 3,
		OltAmd16_32Mb	= 4,
		OnuAmd8_2Mb = 5,
		OnuAmd16_2Mb = 6,
		OnuSpi_4Mb = 7,
		OnuSpi_8Mb = 8,
	}
}
