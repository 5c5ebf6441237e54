using System;
using System.IO;
using System.Reflection;
using AutoPacker;
using OltMessages;
using Utilities;
using MeldeRo;
using VelvaLin;

namespace OltCommunicationLib
{
	/// <summary>Decodes a whole host message (header and body, as logged) into the Tk message classified for its id.</summary>
	public static class MessagePacker
	{
		static readonly MessageTypes[] verbs = { MessageTypes.GetMessage, MessageTypes.SetMessage, MessageTypes.AddMessage,
			MessageTypes.DeleteMessage, MessageTypes.EnableMessage, MessageTypes.DisableMessage, MessageTypes.ActMessage };

		/// <summary>
		/// The first classified type (and operation) whose fields take up exactly the body, each tagged label with its own
		/// tag: the request's fields for a sent message, the response's for a received one; autonomous ids go through
		/// TkMessagePacker.UnpackAutonomous.
		/// Throws when no type fits.
		/// </summary>
		public static object Unpack(OltMessaging messaging, byte[] data, bool sent)
		{
			MessageHeader header = MessageHeader.Unpack(data, sent);
			if (!sent && header.IsMessageIDAutonomous)
				return TkMessagePacker.UnpackAutonomous(data, messaging);
			int bodyStart = header.HeaderLength + (header.HasReturnCode ? 2 : 0) + (header.HasSequenceNumber ? 2 : 0);
			Exception last = new CannotPackUnpackException("No Tk message for id 0x" + header.MessageID.ToString("X4"));
			foreach (TypeAndTkMessageClassifier c in TkMessageClassifierAttribute.GetTypesClassifiedByMsgId(header.MessageID))
			{
				if (!typeof(TkMessage).IsAssignableFrom(c.t) || typeof(TkAutonomousMessage).IsAssignableFrom(c.t))
					continue;
				foreach (MessageTypes verb in verbs)
				{
					if ((c.c.assocType & verb) == 0)
						continue;
					try
					{
						var b = new BigEndianBinaryReader(new MemoryStream(data));
						b.BaseStream.Position = bodyStart;
						TkMessage msg = (TkMessage)Activator.CreateInstance(c.t);
						new SendingUtil(messaging.ClassificatonContext).AutoUnpack(msg, b, verb | MessageTypes.AutonomousFlag, sent ? MessageTypes.OnlyPack : MessageTypes.OnlyUnpack); // AutonomousFlag: a fresh instance has no label to check against
						if (!TagsFit(msg))
							throw new CannotPackUnpackException("The label tag of the frame is not the one of " + c.t.Name);
						if (b.BaseStream.Position == b.BaseStream.Length)
							return msg;
						last = new BadReturnLengthException(c.t.Name + " left " + (b.BaseStream.Length - b.BaseStream.Position) + " bytes", data);
					}
					catch (Exception e)
					{
						last = e;
					}
				}
			}
			throw last;
		}

		// Ids shared by OLT and ONU classes are told apart by the tag of their tagged label; the unpack
		// overwrites the tag, so a label read with another tag (an OLT port into an ONU port's label) does not fit.
		static bool TagsFit(TkMessage msg)
		{
			foreach (FieldInfo f in msg.GetType().GetFields())
			{
				TkTaggedLabelBase l = f.GetValue(msg) as TkTaggedLabelBase;
				object[] a = l == null ? new object[0] : l.GetType().GetCustomAttributes(typeof(TkTaggedLabelClassifierAttribute), true);
				if (a.Length != 0 && (TkTaggedLabel)((TkTaggedLabelClassifierAttribute)a[0]).classifier != l.tag)
					return false;
			}
			return true;
		}
	}
}
