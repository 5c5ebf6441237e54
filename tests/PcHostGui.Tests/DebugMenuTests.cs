using AutoPacker;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OltCommunicationLib;
using PcHostGui.CustomStats;
using PcHostGui.Templates;
using Utilities;
using Utilities.CollapsableLog;
using VelvaLin;
using VelvaLin.OltLowLevel;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// The message log and parse error log, the message windows of a connection, the Debug menu, Host OAM debug,
	/// user-defined statistics and the windows of other tools, each from its menu against the stand-in OLT.
	/// </summary>
	public class DebugMenuTests : ProgramFixture
	{
		/// <summary>
		/// Reads a FormMain field by name through reflection, so tests can reach menu items, status
		/// labels and state that the form does not expose.
		/// </summary>
		object Field(string name) { return typeof(FormMain).GetField(name, Any).GetValue(form); }

		/// <summary>
		/// Invokes an event handler by name with a null sender and empty EventArgs, which stands in
		/// for a click without needing the menu item; it returns 0 only because OnUi takes a
		/// function.
		/// </summary>
		void Handler(string name) { OnUi(() => { typeof(FormMain).GetMethod(name, Any).Invoke(form, new object[] { null, EventArgs.Empty }); return 0; }); }

		/// <summary>
		/// Looks the property up on the runtime type, so it works for log entries and list items
		/// whose concrete types are not referenced here.
		/// </summary>
		static object Prop(object o, string name) { return o.GetType().GetProperty(name, Any).GetValue(o); }

		/// <summary>The item of the first connection's menu (or its Debug submenu) with this text.</summary>
		ToolStripMenuItem ConnectionItem(string text)
		{
			return OnUi(() =>
			{
				// The connection's menu is the first item under the Host menu whose Tag is a
				// Session.
				var conn = ((ToolStripMenuItem)Field("_tsMnuHost")).DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Tag is Session);
				var items = conn.DropDownItems.OfType<ToolStripMenuItem>().ToList();
				// The items of a Debug submenu are appended to the connection's own items, so one
				// search covers both levels; First throws and fails the test when no item has the
				// text.
				items.AddRange(items.Where(i => i.Text == "&Debug").SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).ToList());
				return items.First(i => i.Text == text);
			});
		}

		/// <summary>
		/// Title is matched against the window text; Box selects message boxes (by a type name
		/// containing "MessageBox") rather than dialogs; Act is run on the matched window.
		/// </summary>
		class Answer
		{
			public string Title;
			public bool Box;
			public Action<Form> Act;
		}

		/// <summary>Runs the click; while it runs, each modal window (or message box) with the title gets its answer, once.</summary>
		void ClickAnswering(Action click, params Answer[] answers)
		{
			// A copy, so that each answer is removed once used and is used at most once.
			var pending = answers.ToList();
			EventHandler idle = null;
			// Idle keeps firing inside the modal loop that the click starts, so the handler sees a
			// dialog after it is shown and before the click returns.
			idle = (s, e) =>
			{
				// A snapshot, because an answer may close forms while the loop runs.
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					// Requiring Box to match lets a dialog and the message box it raises share a
					// title, as in TheFrameDialogRefusesTextThatIsNotHexBytes, and still get
					// separate answers.
					var a = pending.FirstOrDefault(p => f.Visible && f.Text == p.Title && f.GetType().Name.Contains("MessageBox") == p.Box);
					if (a == null)
						continue;
					pending.Remove(a);
					a.Act(f);
				}
			};
			// The handler is removed in finally, so it does not outlive the click even when the
			// click throws.
			OnUi(() => { Application.Idle += idle; try { click(); } finally { Application.Idle -= idle; } return 0; });
			// Any answer whose window never appeared fails the test.
			Assert.Empty(pending);
		}

		static Answer EnterFrame(string title, byte[] frame)
		{
			return new Answer { Title = title, Act = f =>
			{
				// The frame is typed as space-separated hex pairs, e.g. { 0x80, 0x0F } becomes "80
				// 0F", before OK is pressed.
				All(f).OfType<TextBox>().First().Text = BitConverter.ToString(frame).Replace("-", " ");
				All(f).OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
			} };
		}

		/// <summary>Closes the message box, keeping its title and text (Mono's message box draws its text: it keeps it in a field).</summary>
		static Answer CloseBox(string title, List<string> said)
		{
			return new Answer { Title = title, Box = true, Act = f =>
			{
				// When the field is absent, only the texts of the box's controls are kept.
				FieldInfo text = f.GetType().GetField("msgbox_text", Any);
				said.Add(string.Join(" ", Texts(f)) + (text == null ? "" : " " + text.GetValue(f)));
				f.Close();
			} };
		}

		/// <summary>
		/// Yields every descendant depth-first, each parent before its children.
		/// </summary>
		static IEnumerable<Control> All(Control c)
		{
			foreach (Control child in c.Controls)
			{
				yield return child;
				foreach (Control d in All(child))
					yield return d;
			}
		}

		IEnumerable<ICollapsableLogEntry> LogEntries()
		{
			// Returns a list copied on the UI thread, so callers can query it from the test
			// thread.
			return OnUi(() => ((CollapsableLog)typeof(MessageLogControl).GetField("collapsableLog", Any).GetValue(Field("msgLog"))).Entries.ToList());
		}

		bool Logged(ushort corrTag, MessageTransactionType type)
		{
			// An entry counts only when both the correlation tag and the exchange type match.
			return LogEntries().Any(e => (ushort)Prop(e, "CorrTag") == corrTag && (MessageTransactionType)Prop(e, "ExchangeType") == type);
		}

		byte[] GetRequest(ushort corrTag)
		{
			// A Get of the GPIO state with purpose UserOutput3, packed with the given correlation
			// tag so a test can find its own exchanges in the log.
			return TkMessagePacker.PackTkMessage(corrTag, new TkOltGpioState { purpose = TkOltGpioPurpose.UserOutput3 }, MessageTypes.GetMessage, FirstSession().Olt.Comm.Comm);
		}

		[Fact]
		public void TheMessageLogShowsTheExchangesAndOpensTheParsedViewOfOne()
		{
			StartProgram();
			WaitForNetwork();

			// Waits until the log holds at least one transmitted and one received exchange.
			Assert.True(WaitFor(() => LogEntries().Any(e => (MessageTransactionType)Prop(e, "ExchangeType") == MessageTransactionType.Transmit)
				&& LogEntries().Any(e => (MessageTransactionType)Prop(e, "ExchangeType") == MessageTransactionType.Receive), 10000));

			// The log's context menu offers the parsed view of the selected request.
			MessageParseForm parsed = OnUi(() =>
			{
				var log = (CollapsableLog)typeof(MessageLogControl).GetField("collapsableLog", Any).GetValue(Field("msgLog"));
				// The ListBox is taken as the first field of CollapsableLog holding one, without
				// using the field's name.
				var list = (ListBox)typeof(CollapsableLog).GetFields(Any).Select(f => f.GetValue(log)).First(v => v is ListBox);
				// List items wrap their entry in a public field named Entry; the first Transmit
				// entry is selected.
				list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(i => (MessageTransactionType)Prop(i.GetType().GetField("Entry").GetValue(i), "ExchangeType") == MessageTransactionType.Transmit);
				var menu = (List<ToolStripMenuItem>)typeof(MessageLogControl).GetMethod("GetExtraItems", Any).Invoke(Field("msgLog"), null);
				// The selection gives exactly one extra menu item.
				Assert.Equal("Parsed Message Data...", Assert.Single(menu).Text);
				menu[0].PerformClick();
				return Application.OpenForms.OfType<MessageParseForm>().Single();
			});
			Assert.True(OnUi(() => parsed.Visible));
		}

		[Fact]
		public void ASpoofedFrameThatDoesNotParseGoesToTheParseErrorLog()
		{
			StartProgram();
			WaitForNetwork();
			// Deleted so that the Contains check further down sees only what this run writes.
			File.Delete(FormMain.DebugMessagesPath);
			// An indication of an id no message has.
			byte[] frame = { 0x80, 0x0F, 0x12, 0x34, 0x00, 0x02, 0xAB, 0xCD };

			// A frame too short for a header first: the log goes on with the frames after it.
			ClickAnswering(() => ConnectionItem("Spoof &Received Frame...").PerformClick(), EnterFrame("Enter Spoof Frame", new byte[] { 0x80, 0x0F }));
			ClickAnswering(() => ConnectionItem("Spoof &Received Frame...").PerformClick(), EnterFrame("Enter Spoof Frame", frame));

			Assert.True(WaitFor(() => OnUi(() => ((ToolStripStatusLabel)Field("statusLabelError")).Visible), 10000), "the PARSE ERROR link did not show");
			Assert.Contains("80 0F 12 34 00 02 AB CD", File.ReadAllText(FormMain.DebugMessagesPath));
			// The tag 0x1234 matches the third and fourth bytes of the frame, so this is the
			// spoofed frame, logged as Autonomous.
			Assert.True(WaitFor(() => Logged(0x1234, MessageTransactionType.Autonomous), 5000));

			// The link opens the log watcher on debug.log and hides itself.
			Handler("statusLabelError_Click");
			// Exactly one log watcher must be open.
			FormLogWatcher watcher = OnUi(() => Application.OpenForms.OfType<FormLogWatcher>().Single());
			Assert.True(WaitFor(() => OnUi(() => Texts(watcher).Any(t => t.Contains("Autonomous failed to parse!"))), 5000));
			Assert.False(OnUi(() => ((ToolStripStatusLabel)Field("statusLabelError")).Visible));
		}

		[Fact]
		public void AnArbitraryFrameIsSentToTheOltAndItsAnswerLogged()
		{
			StartProgram();
			WaitForNetwork();

			ClickAnswering(() => ConnectionItem("Send &Arbitrary Frame...").PerformClick(), EnterFrame("Enter Arbitrary Frame", GetRequest(0x7A01)));

			Assert.True(WaitFor(() => Logged(0x7A01, MessageTransactionType.Transmit) && Logged(0x7A01, MessageTransactionType.Receive), 10000));
			// The frame is offered again the next time.
			Assert.Equal(GetRequest(0x7A01), (byte[])Field("_arbitraryFrame"));
		}

		[Fact]
		public void TheFrameDialogRefusesTextThatIsNotHexBytes()
		{
			StartProgram();
			WaitForNetwork();
			var said = new List<string>();

			ClickAnswering(() => ConnectionItem("Send &Arbitrary Frame...").PerformClick(),
				new Answer { Title = "Enter Arbitrary Frame", Act = f =>
				{
					// "12 3" ends in a single digit, so it is not whole bytes; after OK the dialog
					// must stay open, and Cancel closes it.
					All(f).OfType<TextBox>().First().Text = "12 3";
					All(f).OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
					Assert.True(f.Visible);
					All(f).OfType<Button>().First(b => b.DialogResult == DialogResult.Cancel).PerformClick();
				} },
				CloseBox("Enter Arbitrary Frame", said));
			Assert.Contains(said, s => s.Contains("hexadecimal"));
			// After Cancel no frame is kept for next time.
			Assert.Null(Field("_arbitraryFrame"));
		}

		[Fact]
		public void TheMessageBufferSendsEachLineInOrder()
		{
			StartProgram();
			WaitForNetwork();

			OnUi(() => { ConnectionItem("Message &Buffer...").PerformClick(); return 0; });
			MessageBufferForm buffer = OnUi(() => form.MdiChildren.OfType<MessageBufferForm>().Single());
			OnUi(() =>
			{
				// Lines use the hyphen-separated form that BitConverter gives; the blank line
				// between them must not count, since "Sent 2 message(s)." is expected.
				All(buffer).OfType<TextBox>().First().Text = BitConverter.ToString(GetRequest(0x7B01)) + Environment.NewLine + Environment.NewLine + BitConverter.ToString(GetRequest(0x7B02));
				All(buffer).OfType<Button>().First().PerformClick();
				return 0;
			});

			Assert.True(WaitFor(() => OnUi(() => Texts(buffer).Contains("Sent 2 message(s).")), 10000));
			Assert.True(WaitFor(() => Logged(0x7B01, MessageTransactionType.Receive) && Logged(0x7B02, MessageTransactionType.Receive), 10000));
		}

		[Fact]
		public void TheMessageBufferNamesALineThatIsNotHexAndSendsNothing()
		{
			StartProgram();
			WaitForNetwork();
			var said = new List<string>();

			OnUi(() => { ConnectionItem("Message &Buffer...").PerformClick(); return 0; });
			MessageBufferForm buffer = OnUi(() => form.MdiChildren.OfType<MessageBufferForm>().Single());
			ClickAnswering(() =>
			{
				All(buffer).OfType<TextBox>().First().Text = BitConverter.ToString(GetRequest(0x7C01)) + Environment.NewLine + "zz";
				All(buffer).OfType<Button>().First().PerformClick();
			}, CloseBox("Message Buffer -- " + FirstSession().Olt.GetLabelString(), said));

			Assert.Contains(said, s => s.Contains("Line 2"));
			// Gives any send time to reach the log before its absence is asserted.
			System.Threading.Thread.Sleep(1500);
			Assert.False(Logged(0x7C01, MessageTransactionType.Transmit));
		}

		[Fact]
		public void SendMessageSendsTheRequestThroughTheOltAndShowsTheAnswer()
		{
			StartProgram();
			WaitForNetwork();

			OnUi(() => { ConnectionItem("Send &Message...").PerformClick(); return 0; });
			SharedControls.MessageSendWindow win = OnUi(() => Application.OpenForms.OfType<SharedControls.MessageSendWindow>().Single());
			Assert.Contains(FirstSession().Olt.GetLabelString(), OnUi(() => win.Title));
			// Send returns the parsed answer; the request bytes are set first and both calls run
			// through OnUi.
			TkMessage answer = OnUi(() => { win.SetRequestBytes(GetRequest(0x0001)); return win.Send(); });

			Assert.IsType<TkOltGpioState>(answer);
			Assert.True(OnUi(() => Texts(win).Contains("Response: Ok")));
		}

		[Fact]
		public void TheResponseTimeIsSavedAndGivenToTheDriver()
		{
			StartProgram();
			WaitForNetwork();

			// Index 2 is expected to be 5000 ms, both in the driver settings and in the ini file.
			OnUi(() => { ((ToolStripComboBox)Field("_tsComboRespTime")).SelectedIndex = 2; return 0; });

			Assert.Equal(5000, OltMessaging.DriverSettings.responseTimeoutMs);
			// The ini file must have exactly one line with the key.
			Assert.Contains("5000", File.ReadAllLines(ini).Where(l => l.Contains("OltResponseTimeout")).Single());
			// Opening the menu again selects the saved value.
			OnUi(() => { ((ToolStripComboBox)Field("_tsComboRespTime")).SelectedIndex = 0; Settings.Current.OltResponseTimeout = 5000; Handler("_tsMnuSetRespTime_DropDownOpening"); return 0; });
			Assert.StartsWith("5000", OnUi(() => ((ToolStripComboBox)Field("_tsComboRespTime")).Text));
		}

		[Fact]
		public void ForcingAnOamCapabilityIsSavedAndAppliedToTheTemplates()
		{
			StartProgram();
			WaitForNetwork();
			// The setting is static, so finally clears it to keep it from leaking into other
			// tests.
			try
			{
				Handler("_tsMnuForceKtOnu_Click");
				Assert.True(TemplateSettings.ForceKtModeOnu);
				Assert.True(OnUi(() => ((ToolStripMenuItem)Field("_tsMnuForceKtOnu")).Checked));
				Assert.Contains("True", File.ReadAllLines(ini).Single(l => l.StartsWith("ForceKtOnu")));

				// A second click turns the capability off again.
				Handler("_tsMnuForceKtOnu_Click");
				Assert.False(TemplateSettings.ForceKtModeOnu);
			}
			finally
			{
				TemplateSettings.ForceKtModeOnu = false;
			}
		}

		[Fact]
		public void TheReportModeSaysThisVersionHasNoMessageForIt()
		{
			StartProgram();
			WaitForNetwork();
			var said = new List<string>();

			// The message box for this item is titled NotSupportedException.
			ClickAnswering(() => Handler("_tsMnuReportModeIxnedex_Click"), CloseBox("NotSupportedException", said));

			Assert.Contains(said, s => s.Contains("report mode"));
		}

		[Fact]
		public void SendVendorOamSendsThePayloadToTheChosenLink()
		{
			StartProgram();
			WaitForNetwork();

			Handler("_tsMnuSendVendorOam_Click");
			SendVendorOamDialog dlg = OnUi(() => form.MdiChildren.OfType<SendVendorOamDialog>().Single());
			OnUi(() =>
			{
				// The link chooser must offer at least three entries.
				Assert.True(All(dlg).OfType<ComboBox>().First().Items.Count >= 3);
				All(dlg).OfType<TextBox>().First().Text = "03 00 10 00";
				All(dlg).OfType<Button>().First().PerformClick();
				return 0;
			});

			Assert.Contains("Result: OK", OnUi(() => Texts(dlg).ToList()));
		}

		[Fact]
		public void HostOamDebugShowsTheOamDebugFramesOfTheChosenLinksOlt()
		{
			StartProgram();
			WaitForNetwork();

			Handler("tsMnuHostOamDebug_Click");
			Form win = OnUi(() => Application.OpenForms.Cast<Form>().Single(f => f.Text == "Host OAM Debug"));
			OnUi(() =>
			{
				ListBox links = All(win).OfType<ListBox>().Single();
				Assert.Contains(links.Items.Cast<object>(), i => i.ToString().Contains("02:00:00:37:14:01"));
				links.SelectedIndex = 0;
				return 0;
			});
			// Passed to SpoofMessage as if received; the window should then show these bytes in
			// the same hex form.
			FirstSession().Olt.Comm.SpoofMessage(new byte[] { 0x80, 0x13, 0x00, 0x05, 0x00, 0x04, 0x00, 0x00, 0x00, 0x01, 0xDE, 0xAD });

			Assert.True(WaitFor(() => OnUi(() => Texts(win).Any(t => t.Contains("80 13 00 05 00 04 00 00 00 01 DE AD"))), 10000));
		}

		[Fact]
		public void UserDefinedStatisticsReadsTheChosenCounterFromTheOlt()
		{
			StartProgram();
			WaitForNetwork();

			Handler("tsMnuCustomStats_Click");
			CustomStatsForm win = OnUi(() => form.MdiChildren.OfType<CustomStatsForm>().Single());
			OnUi(() =>
			{
				All(win).OfType<ComboBox>().First().SelectedIndex = 0;
				All(win).OfType<Button>().First(b => b.Text == "&Add").PerformClick();
				return 0;
			});

			// Waits until the value column of the first counter is filled in.
			Assert.True(WaitFor(() => OnUi(() => All(win).OfType<ListView>().Single().Items[0].SubItems[1].Text.Length > 0), 15000));
			string value = OnUi(() => All(win).OfType<ListView>().Single().Items[0].SubItems[1].Text);
			// The value must parse as an unsigned number.
			Assert.True(ulong.TryParse(value, out _), value);
			lock (standIn.Lines)
				Assert.Contains(standIn.Lines, l => l.Contains("Get TkOltPortStatistics"));
		}

		[Fact]
		public void ProtectionSwitchingAndThePlaybackEditorSayTheyNeedWpf()
		{
			StartProgram();
			WaitForNetwork();
			var said = new List<string>();

			ClickAnswering(() => Handler("tsMnuProtectionSwitching_Click"), CloseBox("Setup Protection Switching", said));
			ClickAnswering(() => Handler("mnuPlaybackEditor_Click"), CloseBox("Launch Playback Editor", said));

			// Each of the two message boxes must mention WPF.
			Assert.Equal(2, said.Count(s => s.Contains("WPF")));
		}

		[Fact]
		public void ThePersonalityEditorShowsTheConnectionItIsGiven()
		{
			StartProgram();
			WaitForNetwork();

			Handler("mnuPersEditor_Click");
			Form win = OnUi(() => Application.OpenForms.OfType<PersonalityEditor.FormPrimary>().Single());
			int port = FirstSession().Olt.Comm.Comm.OltPort;
			Assert.Contains(OnUi(() => Texts(win).ToList()), t => t.Contains("OLT 127.0.0.1:" + port));
		}
	}
}
