using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AutoPacker;
using Ixnedex.Host.MessageFramework;
using OltCommunicationLib;
using SharedControls;
using SharedControls.MessageEditor;
using VelvaLin.OltLowLevel;
using Xunit;

namespace PcHostGui.Tests
{
	public class WindowsTests
	{
		// The message log's "Parsed Message Data" window (MessageParseForm) shows a logged frame through this editor.
		[Fact]
		public void MessageEditorDecodesALoggedRequestFrame()
		{
			var messaging = new OltMessaging("127.0.0.1", 14114, "127.0.0.1", 14113);
			var sent = new TkOltGpioState { purpose = TkOltGpioPurpose.UserOutput3, state = true };
			byte[] frame = TkMessagePacker.PackTkMessage(0x1234, sent, MessageTypes.SetMessage, messaging);

			var editor = new MessageEditorWithBytes { MessageManagement = messaging, ReadOnly = true };
			editor.SetMessageBytes(frame, true);

			Assert.Null(editor.DecodeError);
			Assert.IsAssignableFrom<IMessageRequest>(editor.Message);
			var msg = Assert.IsType<TkOltGpioState>(editor.Message.Body);
			Assert.Equal(TkOltGpioPurpose.UserOutput3, msg.purpose);
			Assert.True(msg.state);
			Assert.Equal((ushort)0x1234, editor.MessageHeader.CorrelationTag);
			Assert.Equal(MessageTypes.SetMessage, MessagePart.GetVerb(msg.GetType(), editor.MessageHeader.MessageID));

			// A key released in the bytes leaves them read-only: a later change of the bytes is not decoded.
			ByteStringBox bytes = editor.Controls.OfType<ByteStringBox>().Single();
			typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(bytes, new object[] { new KeyEventArgs(Keys.Right) });
			bytes.Text = "01 02";
			Assert.Null(editor.DecodeError);
			Assert.Same(msg, editor.Message.Body);
		}

		[Fact]
		public void MessageEditorReportsBytesThatAreNoMessage()
		{
			var editor = new MessageEditorWithBytes { MessageManagement = new OltMessaging("127.0.0.1", 14114, "127.0.0.1", 14113) };
			editor.SetMessageBytes(new byte[] { 0x01, 0x02 }, false);

			Assert.Null(editor.Message);
			Assert.IsType<OltMessages.InvalidMessageHeaderRecievedException>(editor.DecodeError);
		}
	}

	/// <summary>Connection > Send Message... against the stand-in OLT: a message picked, its request edited, sent and answered.</summary>
	public class SendMessageWindowTests : ProgramFixture
	{
		static IEnumerable<Control> All(Control c)
		{
			return c.Controls.Cast<Control>().SelectMany(d => new[] { d }.Concat(All(d)));
		}

		[Fact]
		public void APickedMessageIsSentAsItsRequestAndItsResponseShown()
		{
			StartProgram();
			WaitForNetwork();
			OnUi(() => { ((ToolStripMenuItem)typeof(FormMain).GetField("_tsMnuHost", Any).GetValue(form)).DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Tag is Session)
				.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "Send &Message...").PerformClick(); return 0; });
			MessageSendWindow win = OnUi(() => Application.OpenForms.OfType<MessageSendWindow>().Single());
			Action<string> pick = name => OnUi(() => { win.Controls.Find("_txtSearch", true)[0].Text = name; ((TreeBox)win.Controls.Find("_treeBoxMain", true)[0]).SelectedIndex = 0; return 0; });
			Func<string> send = () => OnUi(() => { All(win).OfType<Button>().Single(b => b.Text == "&Send").PerformClick(); return string.Join("|", Texts(win)); });
			Action<string> type = text => OnUi(() => { ByteStringBox bytes = All(win).OfType<ByteStringBox>().Single(); bytes.Text = text.Replace("+", bytes.Text); return 0; });
			Action<int> hover = y => OnUi(() => { Control list = win.Controls.Find("_treeBoxMain", true)[0]; typeof(Control).GetMethod("OnMouseMove", Any).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.None, 0, 4, y, 0) }); return 0; });

			type("00 13 00 06 00 06 02 00 00 37 13 02");	// typed before any pick: a request
			Assert.Contains("Message ID = 0x0013 (sent)", OnUi(() => string.Join("|", Texts(win))));
			hover(5 * 16 + 8);	// the pointer rests on the sixth row of the whole list while the search narrows it
			pick("TkOltInformation");
			hover(5 * 16 + 8);	// and then moves below the rows left
			Assert.Contains("productCode = 14115", send());	// 0x3723
			pick("TkOnuInformation");
			Assert.Contains("When unpacking field linkMac", send());	// no link MAC yet: not sent
			// Why, in one line that stays in sight beside Send.
			Assert.True(OnUi(() => All(win).OfType<Label>().Any(l => l.Text.StartsWith("When unpacking field linkMac") && !l.Text.Contains("\n") && l.Bottom <= l.Parent.ClientSize.Height)));
			type("+ 02 00 00 37 13 01");
			string shown = send();
			Assert.Contains("productCode = 14099", shown);	// 0x3713
			Assert.Contains("Response: Ok", shown);
		}
	}
}
