/*
 * Asks whether the OLT is enabled; the single byte enabled holds the value and starts at 0.
 */
using AutoPacker;
using Utilities;

namespace OltMessages
{
   public class GetOltEnabled : AutoPackMessage, IGetMessage
   {
      public void SetToGetMessage()
      {
         SetType(MessageTypes.PS_GET_ONU, MessageIds.HxCmdGetOltEnabled);
      }

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public byte enabled = 0;
   }
}
