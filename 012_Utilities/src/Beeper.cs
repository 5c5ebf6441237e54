/*
 * Wraps the kernel32 Beep call, which plays a tone of freq hertz for duration milliseconds.
 */
using System.Runtime.InteropServices;

namespace Utilities
{
	public static class Beeper
	{
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern bool Beep(int freq, int duration);
	}
}
