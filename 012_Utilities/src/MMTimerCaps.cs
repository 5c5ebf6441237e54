using System.Runtime.InteropServices;

namespace Utilities
{
	/// <summary>
	/// Summary description for MMTimerCaps.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MMTimerCaps
	{
		/// <summary>
		/// Sequential layout keeps the field order, so the struct maps onto native timer caps.
		/// </summary>
		public int periodMin;
		public int periodMax;
	}
}
