using System;
using System.IO;
using OltMessages;
using Utilities;

namespace OltCommunicationLib
{
	/// <summary>Which way a message went: a request sent, its response, or an autonomous message from the OLT.</summary>
	public enum MessageTransactionType
	{
		Transmit,
		Receive,
		Autonomous,
	}

	/// <summary>
	/// The header of one host message as it is on the wire (see Message.UnpackHeader): an optional 0xF1/channel
	/// prefix, msgId, corrTag, len (the bytes after it), then for responses a return code, and a sequence number
	/// when the return code is MultiPart/MultiPartLast. Requests and autonomous ids 0x8000-0x800F carry no return code.
	/// </summary>
	public class MessageHeader
	{
		public MessageVersion Format { get; set; }
		public byte ChannelId { get; set; }
		public ushort MessageID { get; set; }
		public ushort CorrelationTag { get; set; }
		public ushort MessageLength { get; set; }
		public bool HasReturnCode { get; set; }
		public ReturnCodes ReturnCode { get; set; }
		public bool HasSequenceNumber { get; set; }
		public ushort SequenceNumber { get; set; }

		public bool IsMessageIDAutonomous
		{
			get { return MessageID >= 0x8000; }
		}

		/// <summary>Ok and the multi-part codes are success; anything else (or no code at all) is not.</summary>
		public bool IsReturnCodeValid
		{
			get { return ReturnCode == ReturnCodes.Ok || ReturnCode == ReturnCodes.MultiPart || ReturnCode == ReturnCodes.MultiPartLast; }
		}

		public int HeaderLength
		{
			get { return (Format == MessageVersion.Two ? 8 : 6); }
		}

		public int GetMessageLengthWithHeader()
		{
			return HeaderLength + MessageLength;
		}

		public static MessageHeader UnpackTx(byte[] data)
		{
			return Unpack(data, true);
		}

		public static MessageHeader UnpackRx(byte[] data)
		{
			return Unpack(data, false);
		}

		public static MessageHeader Unpack(byte[] data, bool sent)
		{
			if (data == null || data.Length < 6)
				throw new InvalidMessageHeaderRecievedException("Invalid header recieved -- expected length at least 6.");
			var h = new MessageHeader();
			var b = new BigEndianBinaryReader(new MemoryStream(data));
			if (data[0] == OltMessages.Message.VersionTwoNumber)
			{
				b.ReadByte();
				h.Format = MessageVersion.Two;
				h.ChannelId = b.ReadByte();
			}
			else
				h.Format = MessageVersion.One;
			h.MessageID = b.ReadUInt16();
			h.CorrelationTag = b.ReadUInt16();
			h.MessageLength = b.ReadUInt16();
			h.ReturnCode = ReturnCodes.Undefined;
			// Autonomous ids from 0x8010 on are multi-part and carry a return code and sequence number.
			if (!sent && (h.MessageID < 0x8000 || h.MessageID >= 0x8010))
			{
				if (data.Length < h.HeaderLength + 2)
					throw new InvalidMessageHeaderRecievedException("Invalid header recieved -- expected a return code.");
				h.HasReturnCode = true;
				h.ReturnCode = (ReturnCodes)b.ReadUInt16();
				if (h.ReturnCode == ReturnCodes.MultiPart || h.ReturnCode == ReturnCodes.MultiPartLast)
				{
					h.HasSequenceNumber = true;
					h.SequenceNumber = b.ReadUInt16();
				}
			}
			return h;
		}
	}
}
