using AutoPacker;
using Utilities;

namespace OltMessages
{
   /// <summary>
   /// The port number is the address field, so a get reads one port and a set writes the direction
   /// and data for that port.
   /// </summary>
   public class ManageOltGpioMessage : AutoPackMessage, IGetMessage, ISetMessage
   {
    #region IGetMessage Members

    public void SetToGetMessage()
    {
       SetType(MessageTypes.PS_GET_ONU, MessageIds.GetGPIO);
    }

    #endregion

    #region ISetMessage Members

       public void SetToSetMessage()
    {
       SetType(MessageTypes.PS_SET_ONU, MessageIds.SetGPIO);
    }

    #endregion


    /// <summary>
    /// identifies the GPIO port
    /// </summary>
    [MessageField(PackAttributes.PA_AddressTypeAll)]
    public byte gpioPortNumber = 0;
       
    /// <summary>
    /// sets the GPIO port direction 
    /// </summary>
    [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
    public byte direction = 0;

       /// <summary>
    /// sets the GPIO port data 
    /// </summary>
    [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
    public byte data = 0;
   }
}
