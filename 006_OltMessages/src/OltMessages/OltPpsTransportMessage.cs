using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   /// <summary>
   /// Manages the OLT PPS Transport message 
   /// </summary>
   public class OltPpsTransportMessage : AutoPackMessage, IGetMessage, ISetMessage, INoLabel
   {
      /// <summary>
      /// Is the transport enabled.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public byte enabled = 0;
      /// <summary>
      /// Frequency of PPS pulses. Valid range is (1-100)
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public byte pulseMsgFreq = 0;
      /// <summary>
      /// Fudge is intended to compensate for the time between the encoding of the PPS message
      /// and the actual encoding of PON symbols to represent the message to the AEP.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public int fudge = 0;
      /// <summary>
      /// Whether or not the OLT.PPS message is transported to all OffBoardMacs
      /// on their unicast LLID.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public byte sendOnUnicastLink = 0;

      #region ISetMessage Members

      public void SetToGetMessage()
      {
         SetType(MessageTypes.PS_GET_ONU, MessageIds.GetOltPpsTransportProv);
      }

      public void SetToSetMessage()
      {
         SetType(MessageTypes.PS_SET_ONU, MessageIds.SetOltPpsTransportProv);
      }

      #endregion
   }
}
