/*
 * Defines the exceptions raised by message exchange code, each holding the message IDs, return
 * codes or bytes involved and formatting them into text, plus two packed VLAN tag types.
 * VLANStruct keeps one 16-bit tag and exposes its low 12 bits as the VLAN ID and its top 3 bits as
 * the class of service. VLANTag pairs an original tag with a translated one. Several exceptions
 * override only ToString, so their details show up there and not in Message.
 */
using System;
using AutoPacker;

namespace OltMessages
{
	public class NotAutonomousMessageWhenExpectingAutonomousMessageException : System.Exception
	{
		public MessageIds autoMsgExpected;

		public MessageIds idReceivedInstead;

		public NotAutonomousMessageWhenExpectingAutonomousMessageException(MessageIds autoMsgExpected, MessageIds idReceivedInstead)
		{
			this.autoMsgExpected=autoMsgExpected;
			this.idReceivedInstead=idReceivedInstead;
		}
		public override string ToString()
		{
			// The base Message stays the default text; the two IDs appear only through this
			// override.
			return "Got unautonomous message " + idReceivedInstead + " when expecting " + autoMsgExpected;
		}
	}
	public class UnexpectedNonAutonomousMessageException : System.Exception
	{
		public MessageIds unexpected;
		public UnexpectedNonAutonomousMessageException(MessageIds unexpected)
		{
			this.unexpected=unexpected;
		}

		public override string ToString()
		{
			return "Unexpected non autonomous message " + unexpected;
		}
	}
	public class UnexpecetedAutonomousMessageException : System.Exception
	{
		public MessageIds expectedMessage;
		public MessageIds unexpectedMessage;

		/// <summary>
		/// The raw IDs are cast to MessageIds without range checks, and the unexpected ID comes
		/// first, the reverse of the field order.
		/// </summary>
		public UnexpecetedAutonomousMessageException(UInt16 unexpectedMessage, UInt16 expectedMessage)
		{
			this.unexpectedMessage = (MessageIds) unexpectedMessage;
			this.expectedMessage = (MessageIds) expectedMessage;
		}
		public override string ToString()
		{
            return "Unexpected autonomous message, expected " + expectedMessage + " but got " + unexpectedMessage;
		}

	}
	public class InvalidMessageHeaderRecievedException : System.ApplicationException
	{
		public InvalidMessageHeaderRecievedException(string s) : base(s)
		{}
	}
	public class AutonomousTimeoutExpiredException : Exception
	{
		public Message messageThatTimedOut;

		public IAutonomousMessage MsgAsIAutonomousMessage
		{
			get
			{
				// ToString reads Timeout through this property, so it throws as well when the
				// stored message is not an IAutonomousMessage.
				IAutonomousMessage im = messageThatTimedOut as IAutonomousMessage;
				if(im != null) return im;
				else throw new Exception("Expected stored message to be an IAutonomousMesasge");
			}
		}
				
		public AutonomousTimeoutExpiredException(Message msgThatTimedOut)
		{
			this.messageThatTimedOut = msgThatTimedOut;
		}

		public override string ToString()
		{
			return "Timed out after "+MsgAsIAutonomousMessage.Timeout + " when sending "+messageThatTimedOut;
		}
	}

	public class UnknownOrUnavailableStatException : Exception
	{
		private OltCommunicationLib.StatisticsIds unknownStat;
		
		public UnknownOrUnavailableStatException(OltCommunicationLib.StatisticsIds unknownStat)
		{
			this.unknownStat = unknownStat;
		}

		public override string ToString()
		{
			return "Statistic "+unknownStat+" is unavaiable or unsupported somewhere.";
		}
	}
	public class VLANStruct : PackedClass
	{
		/// <summary>
		/// Raw tag: bits 0 to 11 hold the ID and bits 13 to 15 the class of service; bit 12 is only
		/// changed by writing the whole tag.
		/// </summary>
		public UInt16 id;
		
		public VLANStruct(int id, int cos)
		{
			// The ID is written first, then Cos, which keeps the low 12 bits, so the two values
			// end up combined in one tag.
			this.ID = (UInt16) id;
			this.Cos = (Byte) cos;
		}
		public VLANStruct()
		{}

		public VLANStruct(UInt16 vlanTag)
		{
			id = vlanTag;
		}

		public UInt16 ID
		{
			get
			{
				// Example: tag 0xA064 gives ID 0x064, which is 100.
				return (UInt16)(id & 0x0FFF);
				
			}
			set
			{
				// The new value is ORed in without a mask and the old low 12 bits are not cleared,
				// so the caller must pass a value below 0x1000 into an ID that is still 0.
				id = (UInt16)((id & 0xF000) | value);
			}
		}

		public byte Cos
		{
			get
			{
				// Example: tag 0xA064 shifted right by 13 gives 5, so Cos is 5.
				return (Byte)((id >> 13) & 0x07);
			}
			set
			{
				// Keeping only the low 12 bits also clears bit 12. Example: Cos 3 on tag 0x1064
				// gives 0x0064 | 0x6000 = 0x6064.
				id = (UInt16)((id & 0x0fff) | (value << 13));
			}
		}

		public UInt16 EntireTag
		{
			get {
                
                return id;
                
            }
			set {
                
                id = value;
                
            }
		}
	}

	/// <summary>
	/// This is used in AddMacEntries to set the optional translated VLAN
	/// </summary>
	public class VLANTag : PackedClass
	{
		public VLANStruct idTag;
		public VLANStruct transTag;
		public VLANTag(UInt16 id, UInt16 translatedId)
		{
			// Both arguments are raw 16-bit tags, not bare IDs, so the class of service bits pass
			// through unchanged.
			this.idTag = new VLANStruct(id);
			this.transTag = new VLANStruct(translatedId);
		}
		public VLANTag(UInt16 id)
		{
			this.idTag = new VLANStruct(id);
			// Without a translated ID, a zero tag is packed in its place.
			this.transTag = new VLANStruct((UInt16)0);
		}
		public VLANTag()
		{}
	}
	public class UnsetMessageTypeWhenPackingException : System.ApplicationException
	{
		public UnsetMessageTypeWhenPackingException(string s) : base(s){}
	}
	public class BadReturnLengthException : Exception
	{
		/// <summary>
		/// The received bytes are appended to the text as written by util.WriteBytes, so the raw
		/// data stays visible in the exception message.
		/// </summary>
		public BadReturnLengthException(string s, byte[] bytes) : base(s+"\nData: "+Utilities.util.WriteBytes(bytes))
		{}
	}
	public class BadReturnCodeException : Exception
	{
		public ReturnCodes returnCode;
		public byte[] recvBytes;
        public Message message = null;

		/// <summary>
		/// The message is packed again here to show the sent bytes, so m must not be null and
		/// packing runs while the exception is built.
		/// </summary>
		public BadReturnCodeException(ReturnCodes badReturnCode, Message m, byte[] recvBytes) : base("Bad return code: "+badReturnCode+" when sending "+m.ToString()+"\nSent bytes:"+Utilities.util.WriteBytes(m.Pack(238))+"\nReceiveBytes= "+Utilities.util.WriteBytes(recvBytes) )
        {
            message = m;
            returnCode = badReturnCode;
            this.recvBytes = recvBytes;
        }

        /// <summary>
        /// Takes the bytes that were actually sent, so nothing is packed again.
        /// </summary>
        public BadReturnCodeException(ReturnCodes badReturnCode, byte[] sendBytes, byte[] recvBytes, Message m)
            : base("Bad return code: " + badReturnCode + " when sending " + m.ToString() + "\nSent bytes:" + Utilities.util.WriteBytes(sendBytes) + "\nReceiveBytes= " + Utilities.util.WriteBytes(recvBytes))
        {
            message = m;
            returnCode = badReturnCode;
            this.recvBytes = recvBytes;
        }

		/// <summary>
		/// Only the code is kept; message and recvBytes stay null.
		/// </summary>
		public BadReturnCodeException(ReturnCodes badReturnCode) : base("Bad return code: "+badReturnCode)
		{
			returnCode = badReturnCode;
		}
	}

	public class MessageFormatException : System.ApplicationException
	{
		public MessageFormatException()
		{}
		public MessageFormatException(string s) : base(s)
		{}
	}
}
