/*
 * Gets or sets the GPIO mode bit mask of the ONU whose MAC is in target. Both fields keep their
 * defaults until a caller sets them, and only the SetTo methods pick the message type.
 */
using System;
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   public class ManageOnuGpioModeMessage : AutoPackMessage, IGetMessage, ISetMessage
   {
    #region IGetMessage Members

    public void SetToGetMessage()
    {
       SetType(MessageTypes.PS_GET_ONU, MessageIds.GetOnuGPIOMode);
    }

    #endregion

    #region ISetMessage Members

       public void SetToSetMessage()
    {
       SetType(MessageTypes.PS_SET_ONU, MessageIds.SetOnuGPIOMode);
    }

    #endregion


   [MessageField(PackAttributes.PA_AddressTypeAll)]
    public MacAddress target = MacAddress.Default;
   
    [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
    public UInt32 bitMask = 0;
   }
}
