using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using Utilities;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// Utilities > Upgrade Firmware: UpgradeEngine (009) on the OLT/ONU templates, whose TkFirmwareUpgrader sends
	/// the TFTP "app" transfer as upgrade packets to the stand-in OLT on 127.0.0.1, which prints each image it keeps.
	/// </summary>
	public class FirmwareUpgradeTests : IDisposable
	{
		readonly StandInOlt standIn = new StandInOlt();
		readonly TkOltConnection conn = new TkOltConnection();
		readonly OltTemplate olt = new OltTemplate();
		readonly string file = Path.GetTempFileName();

		public FirmwareUpgradeTests()
		{
			// Settings is process-wide and is initialised only once.
			if (Settings.Current == null)
				Settings.Init();
			// A static driver setting, so it applies to every test in the process.
			OltCommunicationLib.OltMessaging.DriverSettings.responseTimeoutMs = 2000;
			conn.Info = ConnectionInfo.Parse(string.Format("127.0.0.1:{0}:127.0.0.1:{1}", StandInOlt.FreeUdpPort(), standIn.Port));
			conn.Connect();
			olt.SetComm(conn);
		}

		public void Dispose()
		{
			conn.Dispose();
			standIn.Dispose();
			File.Delete(file);
		}

		OnuTemplate Onu(string mac)
		{
			OnuTemplate onu = new OnuTemplate(olt);
			onu.SetMac(MacAddress.Parse(mac));
			return onu;
		}

		byte[] WriteImage(int length)
		{
			byte[] image = new byte[length];
			// Seeded with the length, so the same length gives the same bytes each run.
			new Random(length).NextBytes(image);
			File.WriteAllBytes(file, image);
			return image;
		}

		// The stand-in's line for the image it kept, e.g. "image for 02:00:...: 1300 bytes, md5 ..."
		bool StandInKept(string target, byte[] image)
		{
			// The hash is written as uppercase hex without dashes, as BitConverter gives it once
			// the dashes are removed.
			string line = string.Format("{0} bytes, md5 {1}", image.Length, BitConverter.ToString(MD5.Create().ComputeHash(image)).Replace("-", ""));
			// Polls 40 times, 50 ms apart (about 2 s). Lines is filled on StandInOlt's side, so it
			// is read under its lock.
			for (int i = 0; i < 40; i++, Thread.Sleep(50))
				lock (standIn.Lines)
					if (standIn.Lines.Any(l => l.StartsWith("image for ") && l.Contains(target) && l.EndsWith(line)))
						return true;
			return false;
		}

		[Fact]
		public void OltImageIsTransferredCompletely()
		{
			byte[] image = WriteImage(1300);
			UpgradeEngine engine = new UpgradeEngine(olt, file);
			Assert.Null(engine.Run());
			Assert.Null(engine.LastResult);
			// An empty target is contained in every line, so any kept image with these bytes
			// matches.
			Assert.True(StandInKept("", image));
		}

		[Fact]
		public void OnuImageOfWholeBlocksEndsWithEmptyBlock()
		{
			// 1024 bytes is exactly two 512-byte TFTP blocks. The transfer must then end with an
			// empty block.
			byte[] image = WriteImage(1024);
			Assert.Null(new UpgradeEngine(Onu("02:00:00:37:14:01"), file).Run());
			Assert.True(StandInKept(new VelvaLin.TkMacAddr(MacAddress.Parse("02:00:00:37:14:01")).ToString(), image));
		}

		[Fact]
		public void TftpErrorForUnknownOnuFailsTheUpgrade()
		{
			WriteImage(700);
			UpgradeEngine engine = new UpgradeEngine(Onu("02:00:00:37:99:01"), file);
			// The exact message Run returns when the expected ACK does not come.
			Assert.Equal("Error during upgrade! Expected ACK message", engine.Run());
			Assert.False(engine.Running);
		}
	}
}
