using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   /// <summary>
   /// The ONU is sent as an ordinary repeated field rather than an address, so it appears in every
   /// record instead of picking which entries to read.
   /// </summary>
   public class OnuPpsTransportMessage : AutoPackMessage, IGetMessage, ISetMessage
   {
      /// <summary>
      /// Onu to manage the PPS transport on.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory)]
      public MacAddress Onu = MacAddress.Default;
      /// <summary>
      /// Calculated adjustment to apply to local PPS for transmission on PPS Port.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public int adjust = 0;
      #region ISetMessage Members

      public void SetToGetMessage()
      {
         SetType(MessageTypes.PS_GET_ONU, MessageIds.GetOnuPpsTransportProv);
      }

      public void SetToSetMessage()
      {
         SetType(MessageTypes.PS_SET_ONU, MessageIds.SetOnuPpsTransportProv);
      }

      #endregion
   }
}
