using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Utilities;



namespace OltMessages
{
    /// <summary>
    /// Base for all binary messages. The header is big-endian: msgId, corrTag and len, each 16
    /// bits. The version-two format adds a 0xF1 marker byte and a channel byte in front.
    /// </summary>
    [Serializable]
    public abstract class Message
    {
        #region debug messages
        /// <summary>
        /// A first header byte equal to this value marks the version-two format. A version-one
        /// message whose msgId high byte is 0xF1 would be misread as version two.
        /// </summary>
        public const byte VersionTwoNumber = 0xF1;

        /// <summary>
        /// Only the synchronized add and remove below write this handler list, which keeps
        /// concurrent subscriptions from being lost.
        /// </summary>
        private static StringSender h;
        /// <summary>
        /// The event that is triggered when a message is created and needs to be debugged.
        /// </summary>
        public static event StringSender debugMessages
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine returns a new delegate, so the field has to be reassigned.
                h = (StringSender)Delegate.Combine(h, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                h = (StringSender)Delegate.Remove(h, value);
            }
        }
        /// <summary>
        /// Sends a string to the debug message handlers.
        /// </summary>
        protected static void debugString(String s)
        {
            // The field is read without locking, so a subscriber removed concurrently may still
            // receive one more string.
            if (h != null) h(s);
        }
        #endregion

        /// <summary>
        /// NotAField keeps this out of the auto-packed body. The version only decides the header
        /// layout.
        /// </summary>
        [MessageField(PackAttributes.NotAField)]
        public OltCommunicationLib.MessageVersion FormatVersion = OltCommunicationLib.MessageVersion.One;

        /// <summary>
        /// Sent only in the version-two header. The receive paths set it to 0 for version-one data.
        /// </summary>
        [MessageField(PackAttributes.NotAField)]
        public byte ChannelId = 1;

        /// <summary>
        /// Messages that can be sent as a get pick their get type and id when constructed. Until
        /// another SetTo call changes them, a new instance packs as a get.
        /// </summary>
        public Message()
        {
            if (this is IGetMessage)
            {
                ((IGetMessage)this).SetToGetMessage();
            }
        }

        /// <summary>
        /// The msg id of the message.
        /// </summary>
        protected internal ushort msgId = 0xFFFF;

        /// <summary>
        /// The correlation tag of the message.
        /// </summary>
        protected internal ushort corrTag;

        /// <summary>
        /// The length of the message, in bytes.
        /// </summary>
        protected internal ushort msgLength;

        /// <summary>
        /// Parses a received reply in place and replaces the header fields of this instance.
        /// </summary>
        public abstract void Unpack(byte[] data);

        public MessageIds MessageId { get { return (MessageIds)msgId; } }

        /// <summary>
        /// Packs this message into an array of bytes using the given correlation tag.
        /// </summary>
        /// <param name="corrTag">The correlation tag to use.</param>
        /// <returns>This message as an array of bytes, correlated with the correlation tag.</returns>
        public virtual byte[] Pack(ushort corrTag)
        {
            // Sends the header only, with len equal to 0 unless the message fakes its length.
            return Pack(corrTag, new byte[0]);
        }

        /// <summary>
        /// Decodes a packet body's header and saves information related but not
        /// neccecarily unique to any message, such as the message id and corr. tag.
        /// </summary>
        /// <param name="data">Byte array that the message was sent in, or a header thereof.</param>
        /// <param name="id">Filled with id of message encoded in bytes.</param>
        /// <param name="corrTag">Filled with the correlation tag of the message encoded by the bytes.</param>
        /// <param name="len">Length of message by the package.</param>
        /// <param name="rc">Return code of the message.</param>
        /// <param name="channelId">Filled with the channel id of the message.</param>
        /// <param name="format">The type of message format used.</param>
        /// <param name="sequenceNum">
        /// The multipart sequence number of the message, if it is a multipart message.  0 otherwise.
        /// </param>
        public static void UnpackHeader(byte[] data, out MessageIds id, out ushort corrTag, out ushort len,
            out ReturnCodes rc, out byte channelId, out OltCommunicationLib.MessageVersion format,
            out ushort sequenceNum)
        {
            BinaryReader b;
            // Note the argument order: sequenceNum comes before channelId in the overload called
            // here.
            UnpackHeader(data, out id, out corrTag, out len, out rc, out sequenceNum, out channelId, out format, out b);
        }

        /// <summary>
        /// Parses the common header and leaves b just past it. Version one: id, tag, len, then a
        /// return code unless the id is an indication. Version two: 0xF1 and the channel come
        /// first.
        /// </summary>
        public static void UnpackHeader(byte[] data, out MessageIds id, out ushort corrTag, out ushort len,
            out ReturnCodes rc, out ushort sequenceNum,
            out byte channelId, out OltCommunicationLib.MessageVersion format, out BinaryReader b)
        {
            // Six bytes is the shortest version-one header without a return code. A version-two
            // header is two bytes longer, but only this six-byte minimum is checked.
            if (data.Length < 6)
            {
                throw new InvalidMessageHeaderRecievedException("Invalid header recieved -- expected length at least 6."
                    + "  Data: " + util.WriteBytes(data));
            }
            MemoryStream m = new MemoryStream(data);
            b = new BigEndianBinaryReader(m);

            byte firstByte = b.ReadByte();
            if ((int)firstByte == OltMessages.Message.VersionTwoNumber)
            {
                format = OltCommunicationLib.MessageVersion.Two;
                channelId = b.ReadByte();
            }
            else
            {
                format = OltCommunicationLib.MessageVersion.One;
                channelId = 0;
                // Version one has no marker, so the first byte belongs to msgId and is read again.
                m.Seek(0, SeekOrigin.Begin);
            }

            id = (MessageIds)b.ReadUInt16();

            corrTag = b.ReadUInt16();

            len = b.ReadUInt16();

            // Indication ids carry no return code and no sequence number.
            sequenceNum = 0;
            //Unless this message is an indication
            if (id < (MessageIds)0x8000 || id >= (MessageIds)0x8010)
            {
                // The eight-byte check counts from the start of the buffer, so a version-two
                // header can pass it with the return code only partly present.
                if (data.Length < 8)
                {
                    throw new InvalidMessageHeaderRecievedException("Invalid header recieved "
                        +"-- expected length at least 8. Data: " + util.WriteBytes(data));
                }
                rc = (ReturnCodes)b.ReadUInt16();
                if (rc == ReturnCodes.MultiPart || rc == ReturnCodes.MultiPartLast)
                {
                    // Only multipart replies carry a sequence number after the return code, so a
                    // non-multipart body starts two bytes earlier.
                    sequenceNum = b.ReadUInt16();
                }
                else
                {
                    sequenceNum = 0;
                }
            }
            else
            {
                rc = ReturnCodes.Undefined;
            }
        }
        /// <summary>
        /// Packs this message into an array of bytes.
        /// </summary>
        /// <param name="corrTag">The correlation tag to use for this message.</param>
        /// <param name="data">The extra data to add to the end of the packing.</param>
        /// <returns>The byte array representation of this message.</returns>
        protected virtual byte[] Pack(ushort corrTag, byte[] data)
        {
            // The global driver setting overrides whatever version and channel the caller set, and
            // it changes this instance permanently.
            if (OltCommunicationLib.OltMessaging.DriverSettings.ForceVersionTwoFormatAndChannel)
            {
                FormatVersion = OltCommunicationLib.MessageVersion.Two;
                ChannelId = OltCommunicationLib.OltMessaging.DriverSettings.ChannelToForce;
            }

            if (FormatVersion == OltCommunicationLib.MessageVersion.One)
            {
                return PackAsVersionOneFormat(corrTag, data);
            }
            else if (FormatVersion == OltCommunicationLib.MessageVersion.Two)
            {
                return PackAsVersionTwoFormat(corrTag, data);
            }
            else
            {
                // Only reached if FormatVersion holds a value other than One or Two.
                throw new Exception("Unknown message version " + FormatVersion);
            }

        }
        protected byte[] PackAsVersionTwoFormat(ushort corrTag, byte[] data)
        {
            this.corrTag = corrTag;
            MemoryStream m = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(m);
            // The message length is the data length minus the header
            ushort len = (ushort)data.Length;
            // A message implementing IFakeLength can send a length that does not match the body.
            if (this is IFakeLength)
            {
                len = ((IFakeLength)this).GetLength();
            }
            // 0xFFFF is the initial msgId and means SetType was never called.
            if (msgId == 0xFFFF)
            {
                throw new UnsetMessageTypeWhenPackingException("When packing " + this + " message id was unset!");
            }
            // Version two writes 0xF1, then the channel, then the same six-byte header as version
            // one, then the body.
            b.Write(VersionTwoNumber);
            b.Write(ChannelId);
            b.Write(msgId);
            b.Write(corrTag);
            b.Write(len);
            b.Write(data);
            return m.ToArray();
        }
        protected byte[] PackAsVersionOneFormat(ushort corrTag, byte[] data)
        {
            this.corrTag = corrTag;
            MemoryStream m = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(m);
            // The message length is the data length minus the header
            ushort len = (ushort)data.Length;
            if (this is IFakeLength)
            {
                len = ((IFakeLength)this).GetLength();
            }
            if (msgId == 0xFFFF)
            {
                throw new UnsetMessageTypeWhenPackingException("When packing " + this + " message id was unset!");
            }
            // Version one is msgId, corrTag and len, each 16-bit big-endian, then the body. For
            // example, an empty body gives 6 bytes.
            b.Write(msgId);
            b.Write(corrTag);
            b.Write(len);
            b.Write(data);
            return m.ToArray();
        }

        /// <summary>
        /// Does the vast majority of the unpacking work that every message needs.
        /// </summary>
        /// <param name="data">Bytes of the message incoming.</param>
        /// <param name="b">Binary reader that is at the end of the common header after this function is done running.</param>
        protected virtual void Unpack(byte[] data, out System.IO.BinaryReader b)
        {
            MessageIds id;
            ushort corrTag;
            ReturnCodes rc;
            ushort sequenceNum;
            byte channelId;
            OltCommunicationLib.MessageVersion format;
            UnpackHeader(data, out id, out corrTag, out msgLength, out rc, out sequenceNum, out channelId, out format, out b);
            // The instance must already hold the expected id, because this replies-to-request
            // check compares against it.
            if (id != MessageId) throw new Exception("Message id was " + id + " should have been " + msgId);
            // The stream wraps data directly, so its length always equals data.Length, and this
            // check never compares the header len field with anything.
            if (b.BaseStream.Length != data.Length)
            {
                throw new BadReturnLengthException("Message " + MessageId + " claimed to have return length " + msgLength
                    + " but really had length" + (data.Length - 6), data);
            }
            // Ok and both multipart codes are accepted. Any other return code throws, with the raw
            // data attached.
            if (rc != ReturnCodes.Ok
                && rc != ReturnCodes.MultiPart
                && rc != ReturnCodes.MultiPartLast)
                throw new BadReturnCodeException(rc, this, data);

            
        }

        /// <summary>
        /// Used for indication ids, which have no return code. Unlike UnpackHeader, this also
        /// overwrites the format, channel, id and tag of this instance.
        /// </summary>
        internal protected virtual void UnpackWithNoReturnCode(byte[] data, out System.IO.BinaryReader b)
        {
            MemoryStream m = new MemoryStream(data);
            b = new BigEndianBinaryReader(m);
            byte firstByte = b.ReadByte();
            if ((int)firstByte == VersionTwoNumber)
            {
                FormatVersion = OltCommunicationLib.MessageVersion.Two;
                ChannelId = b.ReadByte();
            }
            else
            {
                FormatVersion = OltCommunicationLib.MessageVersion.One;
                ChannelId = 0;
                m.Seek(0, SeekOrigin.Begin);
            }
            msgId = b.ReadUInt16();
            corrTag = b.ReadUInt16();
            msgLength = b.ReadUInt16();
            // For indications, the header len field must equal exactly the bytes remaining after
            // the header.
            Int32 numRemaining = (int)(m.Length - m.Position);
            if (msgLength != numRemaining)
            {
                throw new BadReturnLengthException("Message " + MessageId + " claimed to have return length " + msgLength
                    + " but really had length" + numRemaining, data);
            }
        }

        public override string ToString()
        {
            return MessageData();
        }

        /// <summary>
        /// Converts the information in fields in this message to a printable string.
        /// </summary>
        /// <returns>The string of the fields' values in this message.</returns>
        public virtual string MessageData()
        {
            return ClassPrinter.WriteObject(this);
        }

    }

    /// <summary>
    /// Message whose body is written and read by AutoPacker, using the current MessageTypes to
    /// choose which fields take part.
    /// </summary>
    public class AutoPackMessage : Message, AutoPacker.IAutoPackable
    {
        [MessageField(PackAttributes.NotAField)]
        protected AutoPacker.MessageTypes myType;
        /// <summary>
        /// This type decides which fields are packed, through masks such as DontPackUnpackForGets.
        /// </summary>
        public AutoPacker.MessageTypes CurrentPackType { get { return myType; } }

        #region IAutoPackable Members

        public void Pack(System.IO.BinaryWriter b, AutoPacker.MessageTypes t)
        {
            new AutoPacker.SendingUtil(null).AutoPack(this, b, t);
        }

        public void Unpack(System.IO.BinaryReader b, AutoPacker.MessageTypes t, AutoPacker.MessageTypes mask)
        {
            new AutoPacker.SendingUtil(null).AutoUnpack(this, b, t, mask);
        }

        /// <summary>
        /// Sets the pack mask and the id together, so that a message never packs with a mismatched
        /// pair.
        /// </summary>
        protected void SetType(AutoPacker.MessageTypes myType, MessageIds myId)
        {
            this.myType = myType;
            this.msgId = (ushort)myId;
        }

        public override byte[] Pack(ushort corrTag)
        {
            // The body is packed first, and the header is built around it by base.Pack.
            this.corrTag = corrTag;
            System.IO.MemoryStream m = new System.IO.MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(m);
            new AutoPacker.SendingUtil(null).AutoPack(this, b, myType);
            return base.Pack(corrTag, m.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader b;
            // Indication ids, 0x8000 to 0x800F, go through the path without a return code. This
            // range includes 0x8000, as UnpackHeader also treats 0x8000 as carrying no return code.
            if (MessageId >= (MessageIds)0x8000 && MessageId < (MessageIds)0x8010)
            {
                base.UnpackWithNoReturnCode(data, out b);
            }
            else
            {
                base.Unpack(data, out b);
            }
            // Ids of 0x8000 and above are unpacked as any-receive rather than by the current type,
            // because an instance receiving them may not hold the matching type.
            if (MessageId >= (MessageIds)0x8000)
            {
                new AutoPacker.SendingUtil(null).AutoUnpack(this, b,
                    AutoPacker.MessageTypes.AnyReceive, AutoPacker.MessageTypes.AnyDataAndTag);
            }
            else
            {
                new AutoPacker.SendingUtil(null).AutoUnpack(this, b,
                    myType, AutoPacker.MessageTypes.AnyDataAndTag);
            }
        }

        public static bool operator ==(AutoPackMessage a, AutoPackMessage b)
        {
            // The casts to object prevent these operators from calling themselves recursively.
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null || (object)b == null) return false;
            return a.Equals(b);
        }

        public static bool operator !=(AutoPackMessage a, AutoPackMessage b)
        {
            if ((object)a == null && (object)b == null) return false;
            if ((object)a == null || (object)b == null) return true;
            return !a.Equals(b);
        }

        /// <summary>
        /// Equality compares the packed bytes, so two messages are equal only if their current
        /// types and field values serialize the same way. An object that is not an AutoPackMessage
        /// is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is AutoPackMessage)) return false;
            AutoPackMessage o = (AutoPackMessage)obj;
            // Packing runs the forced-version setting, which can change FormatVersion and
            // ChannelId on both objects.
            byte[] a = this.Pack(0);
            byte[] b = o.Pack(0);
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // The hash is based on reference identity while Equals compares bytes, so equal
            // messages can hash differently in dictionaries.
            return base.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// Message to clear the filter list.
    /// </summary>
    public class ClearAllowedOnuList : AutoPackMessage
    {
        public ClearAllowedOnuList()
        {
            // Set is the only type this message ever takes.
            SetType((AutoPacker.MessageTypes)0x0104, MessageIds.HxCmdClearAllowedOnuList);
        }
    }

    /// <summary>
    /// Message to manage the allowed ONU list.
    /// </summary>
    public class ManageAllowedOnuList : AutoPackMessage, IGetMessage, IAddMessage, IDeleteMessage
    {
        #region IGetMessage Members

        public void SetToGetMessage()
        {
            // For a get, the MAC list is skipped because of DontPackUnpackForGets.
            SetType((AutoPacker.MessageTypes)0x0082, MessageIds.HxCmdGetAllowedOnuList);
        }

        #endregion

        #region IAddMessage Members

        public void SetToAddMessage()
        {
            SetType((AutoPacker.MessageTypes)0x0208, MessageIds.HxCmdAddToAllowedOnuList);
        }

        #endregion

        /// <summary>
        /// The array count is written as 32 bits. An empty array packs as a zero count, not as
        /// null.
        /// </summary>
        [MessageField(PackAttributes.DontPackUnpackForGets | PackAttributes.ArrayCount32Bit )]
        public Utilities.MacAddress[] macs = new Utilities.MacAddress[0];

        #region IDeleteMessage Members

        public void SetToDeleteMessage()
        {
            SetType((AutoPacker.MessageTypes)0x0410, MessageIds.HxCmdRemoveFromAllowedOnuList);
        }

        #endregion
    }

    /// <summary>
    /// Message to set the ONU's TELBEZO group num max
    /// </summary>
    public class TelbezoGroupMaxMessage : AutoPackMessage, IGetMessage, ISetMessage
    {
        /// <summary>
        /// The port label is packed for every type, while max is left out for gets.
        /// </summary>
        [MessageField((PackAttributes)0xFFFE)]
        public OltCommunicationLib.PortLabel onuPort;
        [MessageField(PackAttributes.DontPackUnpackForGets)]
        public byte max;

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            SetType((AutoPacker.MessageTypes)0x0082, MessageIds.HxTelbezoCmdGetGroupNumMax);
        }


        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            SetType((AutoPacker.MessageTypes)0x0104, MessageIds.HxTelbezoCmdSetGroupNumMax);
        }

        #endregion
    }

    public class TelbezoManagementMessage : AutoPackMessage, IGetMessage, ISetMessage
    {
        /// <summary>
        /// All three fields are left out for gets, so a get request has an empty body.
        /// </summary>
        [MessageField(PackAttributes.DontPackUnpackForGets)]
        public Utilities.Oui telbezoOui = Oui.Default;
        [MessageField(PackAttributes.DontPackUnpackForGets)]
        public byte enabled;
        [MessageField(PackAttributes.DontPackUnpackForGets)]
        public byte simultainiousDiscovery;

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            SetType((AutoPacker.MessageTypes)0x0082, MessageIds.HxTelbezoCmdGetConfig);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            SetType((AutoPacker.MessageTypes)0x0104, MessageIds.HxTelbezoCmdSetConfig);
        }

        #endregion
    }
}
