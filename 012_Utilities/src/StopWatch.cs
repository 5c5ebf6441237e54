using System.Diagnostics;

namespace Utilities
{
	/// <summary>
	/// Microsecond timer running from construction or the last Reset.
	/// </summary>
	public class StopWatch
	{
		private readonly Stopwatch sw = Stopwatch.StartNew();

		public long Ticks_us { get { return sw.ElapsedTicks * 1000000L / Stopwatch.Frequency; } }
		public double Timer_us { get { return sw.ElapsedTicks * 1000000.0 / Stopwatch.Frequency; } }
		public void Reset() { sw.Reset(); sw.Start(); }
		public string Trace() { return Timer_us.ToString("0") + " us"; }
	}
}
