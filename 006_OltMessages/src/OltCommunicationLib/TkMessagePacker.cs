using System;
using System.IO;
using AutoPacker;
using MeldeRo;
using OltMessages;
using Utilities;
using VelvaLin;

namespace OltCommunicationLib
{
    /// <summary>
    /// Tk messages on the wire: the header of OltMessages.Message (msgId, corrTag, len; rc and, for
    /// multi-part, seq on responses), the id from the class's [TkMessageClassifier], the body
    /// packed by the AutoPacker SendingUtil.
    /// </summary>
    public static class TkMessagePacker
    {
        private static readonly MessageTypes[] verbs = { MessageTypes.GetMessage, MessageTypes.SetMessage, MessageTypes.AddMessage,
            MessageTypes.DeleteMessage, MessageTypes.EnableMessage, MessageTypes.DisableMessage, MessageTypes.ActMessage };
        private static readonly string[] verbNames = { "Get", "Set", "Add", "Delete", "Enable", "Disable", "Act" };

        /// <summary>
        /// The id a message type is sent with for an operation. Of several classifiers the one
        /// whose MessageIds name carries the verb wins, then the one whose assocType shares its bits.
        /// </summary>
        public static ushort GetMessageId(Type msgType, MessageTypes type)
        {
            object[] attrs = msgType.GetCustomAttributes(typeof(TkMessageClassifierAttribute), false);
            if (attrs.Length == 0)
                throw new CannotPackUnpackException(msgType.Name + " has no TkMessageClassifier");
            int verb = Array.IndexOf(verbs, type & MessageTypes.DefaultAction);
            TkMessageClassifierAttribute best = null;
            int bestScore = -1;
            foreach (TkMessageClassifierAttribute a in attrs)
            {
                string name = Enum.GetName(typeof(MessageIds), a.msgId);
                int score = (verb >= 0 && name != null && name.Contains(verbNames[verb]) ? 2 : 0)
                    + ((a.assocType & type & MessageTypes.DefaultAction) != 0 ? 1 : 0);
                if (score > bestScore || (score == bestScore && a.msgId < best.msgId))
                {
                    best = a;
                    bestScore = score;
                }
            }
            return best.msgId;
        }

        /// <summary>
        /// Header (version two when the driver settings force it) and body. For a response the
        /// body starts with the return code.
        /// </summary>
        public static byte[] Frame(ushort msgId, ushort corrTag, byte[] body)
        {
            MemoryStream m = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(m);
            if (OltMessaging.DriverSettings.ForceVersionTwoFormatAndChannel)
            {
                b.Write(OltMessages.Message.VersionTwoNumber);
                b.Write(OltMessaging.DriverSettings.ChannelToForce);
            }
            b.Write(msgId);
            b.Write(corrTag);
            b.Write((ushort)body.Length);
            b.Write(body);
            return m.ToArray();
        }

        public static byte[] PackTkMessage(ushort corrTag, TkMessage msg, MessageTypes type, OltMessaging messaging)
        {
            MemoryStream body = new MemoryStream();
            new SendingUtil(messaging.ClassificatonContext).AutoPack(msg, new BigEndianBinaryWriter(body), type);
            return Frame(GetMessageId(msg.GetType(), type), corrTag, body.ToArray());
        }

        /// <summary>
        /// Fills msg from a response; a return code other than Ok (or the multi-part codes of a
        /// joined response) throws BadReturnCodeException.
        /// </summary>
        public static void UnpackTkMessage(byte[] data, TkMessage msg, MessageTypes type, OltMessaging messaging)
        {
            if (data.Length == 0)
                return; // a reset is not answered
            MessageIds id;
            ushort corrTag, len, seq;
            ReturnCodes rc;
            byte channel;
            MessageVersion format;
            BinaryReader b;
            OltMessages.Message.UnpackHeader(data, out id, out corrTag, out len, out rc, out seq, out channel, out format, out b);
            if (rc != ReturnCodes.Ok && rc != ReturnCodes.MultiPart && rc != ReturnCodes.MultiPartLast)
                throw new BadReturnCodeException(rc) { recvBytes = data };
            new SendingUtil(messaging.ClassificatonContext).AutoUnpack(msg, b, type, MessageTypes.OnlyUnpack);
        }

        /// <summary>
        /// Builds the Tk autonomous message of the id in the header: the first classified type
        /// whose fields take up the whole body.
        /// </summary>
        public static TkAutonomousMessage UnpackAutonomous(byte[] data, OltMessaging messaging)
        {
            MessageIds id;
            ushort corrTag, len, seq;
            ReturnCodes rc;
            byte channel;
            MessageVersion format;
            BinaryReader b;
            OltMessages.Message.UnpackHeader(data, out id, out corrTag, out len, out rc, out seq, out channel, out format, out b);
            if ((ushort)id < 0x8010)
                b.BaseStream.Position = format == MessageVersion.Two ? 8 : 6; // no return code below 0x8010
            long bodyStart = b.BaseStream.Position;
            Exception last = new CannotPackUnpackException("No Tk autonomous message for id 0x" + ((ushort)id).ToString("X4"));
            foreach (TypeAndTkMessageClassifier c in TkMessageClassifierAttribute.GetTypesClassifiedByMsgId((ushort)id))
            {
                if (!typeof(TkAutonomousMessage).IsAssignableFrom(c.t))
                    continue;
                try
                {
                    b.BaseStream.Position = bodyStart;
                    TkAutonomousMessage msg = (TkAutonomousMessage)Activator.CreateInstance(c.t);
                    new SendingUtil(messaging.ClassificatonContext).AutoUnpack(msg, b, MessageTypes.AutoMessage, MessageTypes.OnlyUnpack);
                    if (b.BaseStream.Position == b.BaseStream.Length)
                        return msg;
                    last = new BadReturnLengthException(c.t.Name + " left " + (b.BaseStream.Length - b.BaseStream.Position) + " bytes", data);
                }
                catch (Exception e)
                {
                    last = e;
                }
            }
            throw last;
        }
    }
}
