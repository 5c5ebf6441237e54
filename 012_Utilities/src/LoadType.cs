namespace Utilities
{
	/// <summary>
	/// Summary description for LoadType.
	/// </summary>
	public enum LoadType : byte
	{
		/// <summary>
		/// Stored as one byte; zero means the type is not known.
		/// </summary>
		Unknown			= 0,
		Boot  			= 1,
		App				= 2,
		Personality		= 3
	}
}
