using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PcHostGui.Tests
{
	/// <summary>
	/// The stand-in OLT (stubs/OltStandIn) as a process listening on a free 127.0.0.1 port, describing
	/// olt-standin.txt or the given data file; Lines keeps what it prints.
	/// </summary>
	public sealed class StandInOlt : IDisposable
	{
		public readonly int Port = FreeUdpPort();
		public readonly List<string> Lines = new List<string>();
		readonly Process process;

		public static int FreeUdpPort()
		{
			using (UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
				return ((IPEndPoint)u.Client.LocalEndPoint).Port;
		}

		public static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(StandInOlt).Assembly.CodeBase).LocalPath);

		public StandInOlt(string dataFile = null)
		{
			ProcessStartInfo psi = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
				string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(Bin, "OltStandIn.exe"), Port, dataFile ?? Path.Combine(Bin, "olt-standin.txt")));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			process = Process.Start(psi);
			process.StandardOutput.ReadLine();	// "Stand-in OLT on udp ..." once it listens
			new Thread(delegate()
			{
				for (string l; (l = process.StandardOutput.ReadLine()) != null; )
					lock (Lines)
						Lines.Add(l);
			}) { IsBackground = true }.Start();
		}

		/// <summary>Ends the process (a test may end it early, so a second call does nothing).</summary>
		public void Dispose()
		{
			try
			{
				if (!process.HasExited)
				{
					process.Kill();
					process.WaitForExit();
				}
			}
			catch (InvalidOperationException) { }
			process.Dispose();
		}
	}
}
