/*
 * Reads or writes ONU GPIO data through gpioRequested and gpioData, for the ONU named by OnuLabel.
 * The constructor makes a new instance a get message, and SetToSetMessage switches it to a set
 * message. LinkLabel reads and writes OnuLabel directly.
 */
using System;
using AutoPacker;
using Utilities;

namespace OltMessages
{
   public class ManageOnuGpioData : AutoPackMessage, IGetMessage, ISetMessage, ILinkLabel
   {
      public ManageOnuGpioData()
      {
         SetToGetMessage();
      }


    #region IGetMessage Members

    public void SetToGetMessage()
    {
       SetType(MessageTypes.PS_GET_ONU, MessageIds.GetOnuGPIOData);
    }

    #endregion

    #region ISetMessage Members

    public void SetToSetMessage()
    {
       SetType(MessageTypes.PS_SET_ONU, MessageIds.SetOnuGPIOData);
    }

    #endregion

    [MessageField(PackAttributes.PA_AddressTypeAll )]
    public UInt32 gpioRequested = 0;

    [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
    public UInt32 gpioData = 0;
    
    #region ILinkLabel Members
    /// <summary>
    /// OnuLabel is declared after the two GPIO fields but, like gpioRequested, carries the
    /// all-address flag.
    /// </summary>
    [MessageField(PackAttributes.PA_AddressTypeAll)]
    public MacAddress OnuLabel = MacAddress.Default;

    public MacAddress LinkLabel
    {
       get
       {
          return OnuLabel;
       }
       set
       {
          OnuLabel = value;
       }
    }

       #endregion
   }
}
