/*
 * Holds two read-only requests for lists of link MACs from the OLT: one for discovered links and
 * one for all known links. The two classes differ only in the message ID that SetToGetMessage
 * chooses. Each keeps its list in linkMacs and exposes it through LLIDS.
 */
using AutoPacker;
using Utilities;

namespace OltMessages
{
   /// <summary>
   /// Get the list of discovered LLIDs from the OLT
   /// </summary>
   public class GetLLIDSMessage : AutoPackMessage, IGetMessage, INoLabel
   {
      public MacAddress[] LLIDS
      {
         get
         {
            // Returns the field's own array, not a copy, so an element changed through LLIDS is
            // also changed in linkMacs.
            return linkMacs;
         }
      }


      public void SetToGetMessage()
      {
         SetType(MessageTypes.PS_GET_ONU, MessageIds.GetListofDiscoveredLinks);
      }

      /// <summary>
      /// Starts as an empty array rather than null, so LLIDS gives zero elements until something is
      /// assigned.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength | PackAttributes.PA_Dynamic_4ByteSize | PackAttributes.PA_Fillable)]
      public MacAddress[] linkMacs = new MacAddress[0];
   }

   /// <summary>
   /// Get the list of all known LLIDs from the OLT
   /// </summary>
   public class GetAllLLIDSMessage : AutoPackMessage, IGetMessage, INoLabel
   {
      public MacAddress[] LLIDS
      {
         get
         {
            return linkMacs;
         }
      }

      public void SetToGetMessage()
      {
         SetType(MessageTypes.PS_GET_ONU, MessageIds.GetListofAllKnownLinks);
      }

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength | PackAttributes.PA_Dynamic_4ByteSize | PackAttributes.PA_Fillable)]
      public MacAddress[] linkMacs = new MacAddress[0];
   }
}
