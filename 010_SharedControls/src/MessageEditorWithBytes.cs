using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AutoPacker;
using Ixnedex.Host.MessageFramework;
using OltCommunicationLib;
using VelvaLin;

namespace Ixnedex.Host.MessageFramework
{
	/// <summary>A decoded host message: the Tk message object (Body) and the bytes it came from.</summary>
	public interface IMessagePart
	{
		object Body { get; }
		byte[] Bytes { get; }
	}

	/// <summary>A decoded message that was sent to the OLT, so it can be sent again.</summary>
	public interface IMessageRequest : IMessagePart
	{
	}

	public class MessagePart : IMessagePart
	{
		public object Body { get; private set; }
		public byte[] Bytes { get; private set; }

		public MessagePart(object body, byte[] bytes)
		{
			Body = body;
			Bytes = bytes;
		}

		/// <summary>Decodes a logged message (OltCommunicationLib.MessagePacker); a sent one becomes an IMessageRequest.</summary>
		public static IMessagePart Decode(OltMessaging messaging, byte[] bytes, bool sent)
		{
			object body = MessagePacker.Unpack(messaging, bytes, sent);
			return sent ? new MessageRequest(body, bytes) : new MessagePart(body, bytes);
		}

		/// <summary>The operation (Get, Set, ...) a request of this type is sent with under this id.</summary>
		public static MessageTypes GetVerb(Type msgType, ushort msgId)
		{
			foreach (MessageTypes verb in new[] { MessageTypes.GetMessage, MessageTypes.SetMessage, MessageTypes.AddMessage,
				MessageTypes.DeleteMessage, MessageTypes.EnableMessage, MessageTypes.DisableMessage, MessageTypes.ActMessage })
			{
				foreach (MeldeRo.TkMessageClassifierAttribute a in msgType.GetCustomAttributes(typeof(MeldeRo.TkMessageClassifierAttribute), false))
					if (a.msgId == msgId && (a.assocType & verb) != 0 && TkMessagePacker.GetMessageId(msgType, verb) == msgId)
						return verb;
			}
			throw new InvalidOperationException(msgType.Name + " is not sent with id 0x" + msgId.ToString("X4"));
		}
	}

	class MessageRequest : MessagePart, IMessageRequest
	{
		public MessageRequest(object body, byte[] bytes) : base(body, bytes)
		{
		}
	}
}

namespace SharedControls.MessageEditor
{
	/// <summary>
	/// Shows one host message: its header and fields as a tree and its bytes in hex. Unless ReadOnly, the bytes
	/// can be edited and the tree follows them.
	/// </summary>
	public class MessageEditorWithBytes : UserControl
	{
		readonly TreeView tree = new TreeView { Dock = DockStyle.Fill };
		readonly ByteStringBox txtBytes = new ByteStringBox { Dock = DockStyle.Bottom, Multiline = true, Height = 70, ScrollBars = ScrollBars.Vertical, Font = new Font(FontFamily.GenericMonospace, 9F) };
		bool sent;
		bool settingBytes;

		public MessageEditorWithBytes()
		{
			Controls.Add(tree);
			Controls.Add(txtBytes);
			txtBytes.TextChanged += (s, e) =>
			{
				if (!settingBytes && !ReadOnly && txtBytes.Value != null)
				{
					Decode(txtBytes.Value);
					Repopulate();
				}
			};
		}

		/// <summary>The driver whose classification decodes the bytes.</summary>
		public OltMessaging MessageManagement { get; set; }

		public bool ReadOnly
		{
			get { return txtBytes.ReadOnly; }
			set { txtBytes.ReadOnly = value; }
		}

		public IMessagePart Message { get; private set; }
		public MessageHeader MessageHeader { get; private set; }
		public byte[] MessageBytes { get; private set; }
		/// <summary>Why the bytes did not decode; null when they did.</summary>
		public Exception DecodeError { get; private set; }

		public void SetMessageBytes(byte[] bytes, bool sent)
		{
			this.sent = sent;
			Decode(bytes);
		}

		public void SetMessage(IMessagePart message, MessageHeader header)
		{
			Message = message;
			MessageHeader = header;
			MessageBytes = message.Bytes;
			sent = message is IMessageRequest;
			DecodeError = null;
		}

		void Decode(byte[] bytes)
		{
			MessageBytes = bytes;
			Message = null;
			MessageHeader = null;
			DecodeError = null;
			try
			{
				MessageHeader = MessageHeader.Unpack(bytes, sent);
				Message = MessagePart.Decode(MessageManagement, bytes, sent);
			}
			catch (Exception e)
			{
				DecodeError = e;
			}
		}

		public void Repopulate()
		{
			if (MessageBytes != null && !txtBytes.Focused)
			{
				settingBytes = true;
				txtBytes.Value = MessageBytes;
				settingBytes = false;
			}
			tree.BeginUpdate();
			tree.Nodes.Clear();
			if (MessageHeader != null)
			{
				TreeNode h = tree.Nodes.Add("Header");
				h.Nodes.Add(String.Format("Message ID = 0x{0:X4}{1}", MessageHeader.MessageID, sent ? " (sent)" : " (received)"));
				h.Nodes.Add(String.Format("Correlation Tag = 0x{0:X4}", MessageHeader.CorrelationTag));
				h.Nodes.Add("Length = " + MessageHeader.MessageLength);
				if (MessageHeader.HasReturnCode)
					h.Nodes.Add("Return Code = " + MessageHeader.ReturnCode);
				if (MessageHeader.HasSequenceNumber)
					h.Nodes.Add("Sequence Number = " + MessageHeader.SequenceNumber);
			}
			if (Message != null)
				AddValue(tree.Nodes, Message.Body.GetType().Name, Message.Body, 0);
			else if (DecodeError != null)
				tree.Nodes.Add("Can't parse: " + DecodeError.Message);
			tree.ExpandAll();
			tree.EndUpdate();
		}

		/// <summary>Adds a node for a value: leaves for simple values, children for the public fields of others.</summary>
		public static void AddValue(TreeNodeCollection nodes, string name, object value, int depth)
		{
			if (value == null)
			{
				nodes.Add(name + " = null");
				return;
			}
			Type t = value.GetType();
			if (value is string || t.IsPrimitive || t.IsEnum || depth > 8
				|| t.GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object))
			{
				nodes.Add(name + " = " + (value is byte[] ? BitConverter.ToString((byte[])value) : value.ToString()));
				return;
			}
			TreeNode node = nodes.Add(name);
			if (value is IEnumerable)
			{
				int i = 0;
				foreach (object item in (IEnumerable)value)
					AddValue(node.Nodes, "[" + i++ + "]", item, depth + 1);
				node.Text += " (" + i + ")";
				return;
			}
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
				AddValue(node.Nodes, f.Name, f.GetValue(value), depth + 1);
		}
	}
}
