/*
 * Unit tests for the shared building blocks the GUI relies on: the attribute-driven message packer
 * and its big-endian streams, the INI file, the MAC and IP address types, both list-backed hash
 * tables, the GPIO change log and the collapsible message log. Each test builds its object
 * directly, runs it and checks the resulting bytes or state. Only the last test shows a form, and
 * it reaches into private fields by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutoPacker;
using IniFormat;
using Utilities;
using Utilities.CollapsableLog;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// Exercises each packing flag the packer test checks. The values array is preceded by a
	/// one-byte count, count is written ahead of data and gives its length, and onlyInResponse is
	/// left out of a SetMessage.
	/// </summary>
	public class PackedSample : AutoPackable
	{
		[MessageField(PackAttributes.AlwaysPackAndUnpack)] public ushort id;
		[MessageField(PackAttributes.AlwaysPackAndUnpack | PackAttributes.CountFieldU8)] public ushort[] values;
		[MessageField(PackAttributes.AlwaysPackAndUnpack | PackAttributes.CountField)] public byte count;
		[MessageField(PackAttributes.AlwaysPackAndUnpack)] public byte[] data;
		[MessageField(PackAttributes.UnpackOnGet)] public uint onlyInResponse;
	}

	/// <summary>
	/// A signed field followed by another field, to show that a negative int goes out as four
	/// two's-complement bytes and that the next field still lines up.
	/// </summary>
	public class PackedIntSample : AutoPackable
	{
		[MessageField(PackAttributes.AlwaysPackAndUnpack)] public int value;
		[MessageField(PackAttributes.AlwaysPackAndUnpack)] public ushort after;
	}

	public class BaseTests
	{
		[Fact]
		public void AutoPackerPacksBigEndianWithCountsAndUnpacksBack()
		{
			var msg = new PackedSample { id = 0x1234, values = new ushort[] { 1, 0xABCD }, count = 3, data = new byte[] { 7, 8, 9 }, onlyInResponse = 5 };
			var ms = new MemoryStream();
			new SendingUtil(new ClassificationContext(1, 1)).AutoPack(msg, new BigEndianBinaryWriter(ms), MessageTypes.SetMessage);
			// Traced: id 0x1234 gives 12 34, values gives its count 2 as one byte and then 00 01
			// AB CD, count gives 03, data gives 07 08 09, and onlyInResponse adds nothing.
			Assert.Equal(new byte[] { 0x12, 0x34, 2, 0, 1, 0xAB, 0xCD, 3, 7, 8, 9 }, ms.ToArray());

			var back = new PackedSample();
			new SendingUtil(new ClassificationContext(1, 1)).AutoUnpack(back, new BigEndianBinaryReader(new MemoryStream(ms.ToArray())), MessageTypes.SetMessage, MessageTypes.OnlyUnpack);
			Assert.Equal(new ushort[] { 1, 0xABCD }, back.values);
			Assert.Equal(new byte[] { 7, 8, 9 }, back.data);
			// When read back as a SetMessage, the UnpackOnGet field is not filled and keeps its
			// default 0, even though 5 was set on the object that was sent.
			Assert.Equal(0u, back.onlyInResponse);

			var withInt = new PackedIntSample { value = -2, after = 0x0102 };
			ms = new MemoryStream();
			new SendingUtil(new ClassificationContext(1, 1)).AutoPack(withInt, new BigEndianBinaryWriter(ms), MessageTypes.SetMessage);
			// -2 is 0xFFFFFFFE as a 32-bit two's-complement value, written most significant byte
			// first, and 0x0102 follows as 01 02.
			Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE, 1, 2 }, ms.ToArray());
			var intBack = new PackedIntSample();
			new SendingUtil(new ClassificationContext(1, 1)).AutoUnpack(intBack, new BigEndianBinaryReader(new MemoryStream(ms.ToArray())), MessageTypes.SetMessage, MessageTypes.OnlyUnpack);
			Assert.Equal(-2, intBack.value);
			Assert.Equal(0x0102, intBack.after);
		}

		[Fact]
		public void AutoPackerRefusesACountThatDoesNotMatchItsArray()
		{
			// count says 2 while data holds one byte, so packing must throw rather than write a
			// length that the array does not have.
			var msg = new PackedSample { values = new ushort[0], count = 2, data = new byte[] { 1 } };
			Assert.ThrowsAny<Exception>(() => new SendingUtil(new ClassificationContext(1, 1)).AutoPack(msg, new BigEndianBinaryWriter(new MemoryStream()), MessageTypes.SetMessage));
		}

		[Fact]
		public void IniFileReadsChangesAndWritesAFile()
		{
			// GetTempFileName creates the file, and the next line fills it with two sections; the
			// Settings key is read back, and a new section with a tab in its value is added.
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "[Settings]\r\nINI Version=1\r\n[Connections]\r\nConnections=[127.0.0.1:14113:127.0.0.1:14114]\r\n");
			var ini = new IniFile(path);
			ini.Load();
			Assert.Equal("1", ini["Settings", "INI Version"]);
			ini["Generic Parameters", "note"] = "two\tparts";
			ini.Save();

			// A fresh IniFile reads the saved file: the tab survives the round trip, and the
			// untouched Connections value comes back unchanged.
			var again = new IniFile(path);
			again.Load();
			Assert.Equal("two\tparts", again["Generic Parameters", "note"]);
			Assert.Equal("[127.0.0.1:14113:127.0.0.1:14114]", again["Connections", "Connections"]);
			File.Delete(path);
		}

		[Fact]
		public void AddressesParsePrintAndRejectMalformedValues()
		{
			// Separators may be mixed and the hex may be lower case; the printed form is upper
			// case with colons and parses back to an equal address.
			MacAddress mac = MacAddress.Parse("00-0d-b6-01:02:03");
			Assert.Equal("00:0D:B6:01:02:03", mac.ToString());
			Assert.Equal(mac, MacAddress.Parse(mac.ToString()));
			// The six bytes read as one 48-bit number, so 00 0D B6 01 02 03 becomes
			// 0x000DB6010203.
			Assert.Equal(0x000DB6010203L, mac.ToLong());
			// Five bytes are too few and must be refused.
			Assert.Throws<FormatException>(() => MacAddress.Parse("00:0D:B6:01:02"));

			IpAddress ip = IpAddress.Parse("127.0.0.1");
			Assert.Equal(0x7F000001u, ip.Address);
			Assert.Equal("127.0.0.1", ip.ToString());
			Assert.Throws<FormatException>(() => IpAddress.Parse("127.0.1"));
			// An octet above 255 must throw, whatever the exception type.
			Assert.ThrowsAny<Exception>(() => IpAddress.Parse("127.0.0.300"));
		}

		[Fact]
		public void ListHashTablesKeepUnequalKeysWithOneHashCodeApart()
		{
			// The int 1 and the long 1 have the same hash code but are different keys.
			ListHashTable untyped = new ListHashTable();
			untyped[1] = "int";
			untyped[1L] = "long";
			// Both keys land on one hash code, yet the lookup for the int finds its own entry and
			// both entries are counted.
			Assert.Equal("int", untyped[1]);
			Assert.Equal(2, untyped.Count);
			ListHashTable<object, string> typed = new ListHashTable<object, string>();
			typed[1] = "int";
			typed[1L] = "long";
			Assert.Equal("int", typed[1]);
			Assert.Equal(2, typed.Count);
		}

		[Fact]
		public void APausedGpioChangeLogKeepsNoEntries()
		{
			GpioChangeLog log = new GpioChangeLog();
			// While the log is paused, Add drops the entry instead of storing it.
			log.Pause();
			log.Add(new GpioChangeLog.Entry(1, true));
			Assert.Equal(0, log.Count);
		}

		[Fact]
		public void AMessageLogRowGrowsToItsBytesWhenExpandedAndShrinksBack()
		{
			const BindingFlags any = BindingFlags.NonPublic | BindingFlags.Instance;
			Settings.Init();
			using (var form = new Form())
			{
				// The main window's message log: a request and its response.
				var msgLog = new MessageLogControl { Dock = DockStyle.Fill };
				form.Controls.Add(msgLog);
				// The form is shown so the list box has a window and GetItemRectangle measures
				// real item heights.
				form.Show();
				// One request and its response, so the list holds two rows.
				msgLog.AddMessageRequest(null, new byte[] { 0, 1, 0, 7, 0, 2, 0xAA, 0xBB }, 0);
				msgLog.AddMessageResponse(null, new byte[] { 0, 1, 0, 7, 0, 4, 0, 0, 0xAA, 0xBB }, 0);
				// The row list is reached by reflection: first the private collapsableLog field of
				// the control, then the one field of CollapsableLog that holds a ListBox.
				var log = (CollapsableLog)typeof(MessageLogControl).GetField("collapsableLog", any).GetValue(msgLog);
				var list = (ListBox)typeof(CollapsableLog).GetFields(any).Select(f => f.GetValue(log)).First(v => v is ListBox);
				Assert.Equal(2, list.Items.Count);
				for (int i = 0; i < 2; i++)
				{
					int collapsed = list.GetItemRectangle(i).Height;
					// Only row i is selected when the double-click arrives, so the toggle applies
					// to that row alone.
					list.ClearSelected();
					list.SelectedIndex = i;
					// OnDoubleClick is protected on Control, so it is called by reflection. The
					// first call must make the row taller, and the second must bring it back to
					// its collapsed height.
					typeof(Control).GetMethod("OnDoubleClick", any).Invoke(list, new object[] { EventArgs.Empty });
					Assert.True(list.GetItemRectangle(i).Height > collapsed);
					typeof(Control).GetMethod("OnDoubleClick", any).Invoke(list, new object[] { EventArgs.Empty });
					Assert.Equal(collapsed, list.GetItemRectangle(i).Height);
				}
			}
		}
	}
}
