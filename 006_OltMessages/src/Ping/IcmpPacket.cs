using System;

namespace Ping
{
   /// <summary>
   /// The fixed header fields total 8 bytes (1 + 1 + 2 + 2 + 2) ahead of Data. This class holds
   /// fields only and does no packing itself.
   /// </summary>
   public class IcmpPacket
   {
      public byte Type;              //8-bit field indicating category of icmp message, ie. unreachable, echo request
      public byte SubCode;           //8-bit field indicating specific type of messages...only used for unreachable message
      public UInt16 CheckSum;           //16-bit checksum of icmp header and data(every byte added together in a 16-bit sum)
      public UInt16 Identifier;         //16-bit field to make matching replies to requests little easier
      public UInt16 SequenceNumber;     //16-bit field for sequence number...not too important for our purposes

      //for messages that need to encapsulate the original datagram, ie. anything other than echo requests/replies
      //the next chunk of data is the "original" ip header of the packet that was not deliverable
      public byte[] Data;               //variable length data...optional so NULL may be valid
   }
}
