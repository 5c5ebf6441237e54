/*
 * Reads or writes an MDIO register on an OLT port. target names the port, regAddress the register
 * and regValue the value. The message type comes only from the two SetTo methods.
 */
using System;
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   public class ManageOltMdioMessage : AutoPackMessage, IGetMessage, ISetMessage
   {
    #region IGetMessage Members

    public void SetToGetMessage()
    {
       SetType(MessageTypes.PS_GET_ONU, MessageIds.GetMDIORegister);
    }

    #endregion

    #region ISetMessage Members

    public void SetToSetMessage()
    {
       SetType(MessageTypes.PS_SET_ONU, MessageIds.SetMIDIORegister);
    }

    #endregion


    /// <summary>
    /// Port to actuate
    /// </summary>
   
    [MessageField(PackAttributes.PA_AddressTypeAll)]
    public OltCommunicationLib.PortLabel target = PortLabel.Default;

    /// <summary>
    /// regAddress carries the same all-address flag as target, while regValue uses the no-address,
    /// mandatory and variable-length flags.
    /// </summary>
    [MessageField(PackAttributes.PA_AddressTypeAll )]
    public UInt16 regAddress = 0;

    [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
    public UInt16 regValue = 0;

   }
}
