/*
 * Gets or sets the bridging configuration of one ONU, named by its MAC. The settings are aggregate
 * learn limit, unknown-DA flooding, local switching and downstream burst tolerance. The only
 * constructor requires the MAC, and the message type comes only from the SetTo methods. LinkLabel
 * reads and writes Onu directly.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   /// <summary>
   /// The bridging configuration of an onu.
   /// </summary>
   public class ManageOnuBridgingConfigMessage : AutoPackMessage, IGetMessage, ISetMessage, ILinkLabel
   {
      [MessageField(PackAttributes.PA_AddressTypeAll)]
      public MacAddress Onu = MacAddress.Default;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort AggregateLearnLimit = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public byte FloodUnknownDa = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public byte LocalSwitching = 0;

      /// <summary>
      /// Besides MessageField, DnBurstTolerance also carries MessageContinueOnlyIfDataLeft with
      /// argument 1; no other field in the class has that attribute.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      [MessageContinueOnlyIfDataLeft(1)]
      public byte DnBurstTolerance = 0;

      /// <summary>
      /// Because this constructor is declared, the class has no parameterless constructor. The
      /// constructor replaces the MacAddress.Default initializer but sets no message type.
      /// </summary>
      public ManageOnuBridgingConfigMessage(MacAddress pOnu)
      {
         Onu = pOnu;
      }

      #region ISetMessage Members

      public void SetToGetMessage()
      {
         SetType(MessageTypes.PS_GET_ONU, MessageIds.GetOnuBridgingConfiguration);
      }

      public void SetToSetMessage()
      {
         SetType(MessageTypes.PS_SET_ONU, MessageIds.SetOnuBridgingConfiguration);
      }

      #endregion

      #region ILinkLabel Members

      public MacAddress LinkLabel
      {
         get
         {
            return Onu;
         }
         set
         {
            Onu = value;
         }
      }

      #endregion
   }
}
