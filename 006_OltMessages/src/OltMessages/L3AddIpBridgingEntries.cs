/*
 * Adds IP bridging entries. It holds a count byte and an array of LinkEntry objects. The
 * constructor fills the one-slot array and sets the add type. Two SetLength overloads pass length
 * changes on to ICanGetSetLengthHelper.
 */
using AutoPacker;
using Utilities;

namespace OltMessages
{
   /// <summary>
   /// Only used to set the IP addresses on the user interface side onus.
   /// </summary>
   public class L3AddIpBridgingEntries : AutoPackMessage, IAddMessage, ICanSetCountAndArrayLength
   {
      /// <summary>
      /// The count starts at 1, which matches the single-slot LinkEntries array below.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_Dynamic_2ByteSize | PackAttributes.PA_VariableLength | PackAttributes.PA_Fillable)]
      public byte NumberOfLinks = 1;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public LinkEntry[] LinkEntries = new LinkEntry[1];


      public L3AddIpBridgingEntries() : base()
      {
         // Fills the only slot, so the array holds no null entry once construction ends.
         LinkEntries[0] = new LinkEntry();
         SetToAddMessage();
      }

      public void SetToAddMessage()
      {
         SetType(MessageTypes.PS_ADD, MessageIds.HxCmdAddDhcpEntries);
      }

      public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
      {
         ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
      }

      #region ICanSetCountAndArrayLength Members

      /// <summary>
      /// This is an explicit implementation, so the name-based overload can be called only through
      /// an ICanSetCountAndArrayLength reference; the FieldInfo overload above is public.
      /// </summary>
      void ICanSetCountAndArrayLength.SetLength(string countFieldName, int newLength)
      {
         ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
      }

      #endregion
   }


}
