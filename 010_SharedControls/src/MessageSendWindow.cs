using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AutoPacker;
using Ixnedex.Host.MessageFramework;
using MeldeRo;
using OltMessages;
using OltCommunicationLib;
using SharedControls.MessageEditor;
using VelvaLin;

namespace SharedControls
{
	/// <summary>What the program adds to the message windows: the way a request is sent.</summary>
	public interface IMessageEditorHooks
	{
		/// <summary>Sends the request and fills it with the response; throws when the OLT does not answer Ok.</summary>
		void Send(MessageTypes verb, TkMessage msg);
	}

	/// <summary>
	/// Send any message to the OLT and view the response: a message picked on the left fills the request with its id
	/// (for the operation picked) and an empty body; the request's bytes (header and body, as the message log shows
	/// them) are edited and decoded as they are typed, sent with the operation their id stands for, and the response's
	/// fields are shown below.
	/// </summary>
	public class MessageSendWindow : Form
	{
		readonly OltMessaging comm;
		protected readonly MessageEditorWithBytes Editor = new MessageEditorWithBytes { Dock = DockStyle.Fill };
		readonly TreeView treeResponse = new TreeView { Dock = DockStyle.Fill };
		readonly Button btnSend = new Button { Text = "&Send" };
		readonly Label lblStatus = new Label { AutoSize = true, Margin = new Padding(6, 8, 0, 0) };
		readonly VelvaLinelector Picker = new VelvaLinelector { Dock = DockStyle.Left, ShowSeparateSubTypes = true };

		public MessageSendWindow(OltMessaging comm)
		{
			this.comm = comm;
			Text = "Send Message";
			ClientSize = new Size(640, 480);
			Editor.MessageManagement = comm;
			Editor.SetMessageBytes(null, true); // typed bytes are a request
			Picker.HostMessageIDs = Enumerable.Range(0, 0x8000).ToList();
			Picker.HostMessageNameGetter = id => Enum.GetName(typeof(MessageIds), id) + ": " + String.Join(", ", TkMessageClassifierAttribute.GetTypesClassifiedByMsgId(id).Select(c => c.t.Name));
			Picker.SelectionChanged += (s, e) =>
			{
				if (Picker.SelectedType != null)
					SetRequestBytes(TkMessagePacker.Frame(TkMessagePacker.GetMessageId(Picker.SelectedType, Picker.SelectedSubType), 0, new byte[0]));
			};
			var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 260 };
			split.Panel1.Controls.Add(Editor);
			split.Panel2.Controls.Add(treeResponse);
			var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, WrapContents = false };
			bottom.Controls.AddRange(new Control[] { btnSend, lblStatus });
			Controls.Add(split);
			Controls.Add(bottom);
			Controls.Add(Picker);
			btnSend.Click += (s, e) => Send();
		}

		public IMessageEditorHooks Hooks { get; set; }

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>The request, as bytes.</summary>
		public void SetRequestBytes(byte[] bytes)
		{
			Editor.SetMessageBytes(bytes, true);
			Editor.Repopulate();
		}

		/// <summary>Sends the request in the editor; the response (or why it failed) shows below. Returns the response.</summary>
		public TkMessage Send()
		{
			treeResponse.Nodes.Clear();
			try
			{
				if (Editor.MessageBytes == null)
					throw new InvalidOperationException("Enter the request's bytes.");
				// A fresh decode: the response is written into the object sent.
				IMessagePart req = MessagePart.Decode(comm, Editor.MessageBytes, true);
				TkMessage msg = req.Body as TkMessage;
				if (msg == null)
					throw new InvalidOperationException("The bytes are no request.");
				MessageTypes verb = MessagePart.GetVerb(msg.GetType(), MessageHeader.UnpackTx(Editor.MessageBytes).MessageID);
				if (Hooks != null)
					Hooks.Send(verb, msg);
				else
					comm.SendTkMessage(verb, msg);
				MessageEditorWithBytes.AddValue(treeResponse.Nodes, msg.GetType().Name, msg, 0);
				treeResponse.ExpandAll();
				lblStatus.Text = "Response: Ok";
				return msg;
			}
			catch (Exception e)
			{
				lblStatus.Text = e.Message.Split('\n')[0]; // the packer's messages go on with their stack trace
				return null;
			}
		}
	}
}
