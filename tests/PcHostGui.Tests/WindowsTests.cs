using AutoPacker;
using Ixnedex.Host.MessageFramework;
using OltCommunicationLib;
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
}
