namespace Utilities
{
	/// <summary>
	/// Summary description for MMTimerMode.
	/// </summary>
	public enum MMTimerMode
	{
		/// <summary>
		/// Chooses between a single timer event and a repeating one.
		/// </summary>
		OneShot		= 0x00000,
		Periodic   	= 0x00001
	}
}
