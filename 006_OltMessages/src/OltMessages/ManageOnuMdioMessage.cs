/*
 * Reads or writes an MDIO register behind an ONU port. target names the port, regAddress the
 * register, and bitsToAffect and regValue describe the change. MyPortLabel exposes target through
 * IPortLabel. The message type comes only from the two SetTo methods.
 */
using System;
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   public class ManageOnuMdioMessage : AutoPackMessage, IGetMessage, ISetMessage, IPortLabel
   {
    public OltCommunicationLib.PortLabel MyPortLabel
    {
       get
       {
          return target;
       }
       set
       {
          target = value;
       }
    }

    #region IGetMessage Members

    public void SetToGetMessage()
    {
       SetType(MessageTypes.PS_GET_ONU, MessageIds.GetOnuMDIO);
    }

    #endregion

    #region ISetMessage Members

       public void SetToSetMessage()
    {
       SetType(MessageTypes.PS_SET_ONU, MessageIds.SetOnuMDIO);
    }

    #endregion

       /// <summary>
    /// Port to actuate
    /// </summary>
    [MessageField(PackAttributes.PA_AddressTypeAll)]
    public OltCommunicationLib.PortLabel target = PortLabel.Default;

    [MessageField(PackAttributes.PA_AddressTypeAll )]
    public UInt16 regAddress = 0;

    /// <summary>
    /// bitsToAffect is declared before regValue, and both carry the same no-address, mandatory and
    /// variable-length flags.
    /// </summary>
    [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
    public UInt16 bitsToAffect = 0;
    
    [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
    public UInt16 regValue = 0;

   }
}
