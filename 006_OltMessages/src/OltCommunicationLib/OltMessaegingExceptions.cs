/*
 * Exceptions for OLT messaging failures: a correlation tag already in use, a reply whose
 * correlation tag differs from the one sent, multi-part responses arriving out of sequence, and no
 * response within the wait time. The tag-mismatch and no-response exceptions keep their details in
 * fields and build their text only when it is read, formatting the raw bytes through OltMessaging
 * helpers.
 */
using System;
using System.Linq;
using OltMessages;

namespace OltCommunicationLib
{
  public class CorellationTagAlreadyInUseException : System.ApplicationException
  {
    public CorellationTagAlreadyInUseException(string s):base(s)
    {
    }
  }

  public class WrongCorrelationTagException : Exception
  {
    public Message SentMessage;
    public byte[] RxBytes;
    public ushort ExpectedTag;
    public ushort RecievedTag;

    /// <summary>
    /// Built on every read from the current field values; the received bytes are rendered by
    /// WriteRecievedBytes.
    /// </summary>
    public override string Message
    {
      get
      {
        return "Sent " + SentMessage.MessageId + " with tag " + ExpectedTag + 
          " but recieved tag " + RecievedTag + " in message: " +
          OltMessaging.WriteRecievedBytes( RxBytes );
      }
    }

    public WrongCorrelationTagException( Message SentMessage, byte[] RxBytes, ushort ExpectedTag, ushort RecievedTag )
    {
      this.SentMessage = SentMessage;
      this.RxBytes = RxBytes;
      this.ExpectedTag = ExpectedTag;
      this.RecievedTag = RecievedTag;
    }
  }

  public class MultiResponseOutOfSequenceException : System.ApplicationException
  {
    public MultiResponseOutOfSequenceException( string s ) : base( s ) { }
  }


  public class NoOltResponseException : Exception
  {
    private string extraInfo = "";
    /// <summary>
    /// Delegates to ToString, so Message and ToString always return identical text.
    /// </summary>
    public override string Message
    {
      get
      {
        return ToString();
      }
    }

    private int waitTime;
    private Object msgSent;
    private byte[] msgData;

    /// <summary>
    /// extraInfo keeps its empty default here, so the text ends right after the sent bytes.
    /// </summary>
    public NoOltResponseException( int waitTime, Object msgSent, byte[] msgData )
    {
      this.msgData = msgData;
      this.msgSent = msgSent;
      this.waitTime = waitTime;
    }

    public NoOltResponseException( int waitTime, Object msgSent, byte[] msgData, string extraInfo )
    {
      this.msgData = msgData;
      this.msgSent = msgSent;
      this.waitTime = waitTime;
      // The label is stored together with the value so ToString can append extraInfo
      // unconditionally.
      this.extraInfo = " Extra Info: " + extraInfo;
    }

    public override string ToString()
    {
      // waitTime is reported as microseconds, and msgSent appears through its own ToString.
      return "When sending " + msgSent + " waited " + waitTime +
        " microSeconds for response from Olt but got none, message data: " +
        OltMessaging.WriteSentBytes(msgData) + extraInfo;
    }
  }
}
