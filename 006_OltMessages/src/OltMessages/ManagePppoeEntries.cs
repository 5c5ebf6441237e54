/*
 * Gets or deletes the PPPoE entries of one logical link. Each PppoeEntry holds a client MAC, a
 * session ID and a VLAN ID. The message keeps the entries in Entries, and two SetLength methods
 * that both call ICanGetSetLengthHelper handle resizing. The constructor requires the link MAC and
 * sets no message type.
 */
using System.Reflection;
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   /// <summary>
   /// None of the three fields carries a MessageField attribute, unlike the fields of the message
   /// class below.
   /// </summary>
   public class PppoeEntry : PackedClass
   {
      public MacAddress ClientMac = MacAddress.Default;
      public ushort SessionId = 0;
      public ushort Vid = 0;
   }

   public class ManagePppoeEntriesMessage : AutoPackMessage, IGetMessage, IDeleteMessage, ILinkLabel, ICanSetCountAndArrayLength
   {

      [MessageField(PackAttributes.PA_AddressTypeAll)]
      public LogicalLinkLabel Link = LogicalLinkLabel.Default;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength | PackAttributes.PA_Dynamic_4ByteSize | PackAttributes.PA_Fillable)]
      public PppoeEntry[] Entries = new PppoeEntry[0];

      public ManagePppoeEntriesMessage(MacAddress pLinkMac)
      {
         Link = new LogicalLinkLabel(pLinkMac);
      }

      public void SetToGetMessage()
      {
          SetType(MessageTypes.PS_GET_ONU,
               MessageIds.HxCmdGetPppoeEntries);
      }

      public void SetToDeleteMessage()
      {
          SetType(MessageTypes.PS_DEL,
               MessageIds.HxCmdDelPppoeEntries);
      }

      #region ILinkLabel Members

      public MacAddress LinkLabel
      {
         get
         {
            return Link.linkMac;
         }
         set
         {
            // The setter writes linkMac on the current Link object, unlike the constructor, which
            // builds a new label.
            Link.linkMac = value;
         }
      }
      #endregion
      #region ICanSetCountAndArrayLength Members

      public void SetLength(FieldInfo fiToSet, int newLength)
      {
         ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
      }
      public void SetLength(string countFieldName, int newLength)
      {
         ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
      }
      #endregion
   }
}
