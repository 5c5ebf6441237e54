/*
 * Reads or writes eight DBA polling-rate levels, level0 to level7, each a ushort that starts at 0.
 * GetDefaults supplies a preset instance. Neither GetDefaults nor any constructor picks a message
 * type; that comes only from SetToGetMessage or SetToSetMessage.
 */
using AutoPacker;
using Utilities;

namespace OltMessages
{
   /// <summary>
   /// this class contains the msg to manage the DBA polling rate 
   /// </summary>
   public class ManageDbaPollingRateHighResolution : AutoPackMessage, IGetMessage, ISetMessage
   {

      public static ManageDbaPollingRateHighResolution GetDefaults
      {
         get
         {

            // Each access builds a new object, so a caller can change the result without affecting
            // later calls. Only the first three levels get values (15, 30 and 59); level3 to
            // level7 stay 0, and the message type is left unset.
            return new ManageDbaPollingRateHighResolution()
                     {
                        level0 = 15,
                        level1 = 30,
                        level2 = 59
                     };
         }
      }

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort level0 = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort level1 = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort level2 = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort level3 = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort level4 = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort level5 = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort level6 = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort level7 = 0;

      #region ISetMessage Members

      public void SetToGetMessage()
      {
         SetType(MessageTypes.PS_GET_ONU, MessageIds.GetDbaPollingRateHighResolution);
      }

      public void SetToSetMessage()
      {
         SetType(MessageTypes.PS_SET_ONU, MessageIds.SetDbaPollingRateHighResolution);
      }

      #endregion
   }
}
