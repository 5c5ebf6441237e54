/*
 * Holds two SLA messages for a logical link. The first enables, disables or deletes SLA in one
 * direction. The second reads or writes minimum and maximum bandwidth, delay sensitivity, maximum
 * burst size and SLA state. Neither class has a constructor that picks a message type, so the type
 * comes only from whichever SetTo method the caller runs. Both expose the link MAC through
 * LinkLabel, which reads and writes the link field.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   public class DepericatedEnableDisableSlaMessage : AutoPackMessage, IEnableMessage, IDisableMessage, IDeleteMessage, ILinkLabel
   {
      public void SetToEnableMessage()
      {
         SetType(MessageTypes.PS_ENABLE, MessageIds.EnableSlaDepericated);
      }

      public void SetToDeleteMessage()
      {
         SetType(MessageTypes.PS_DEL, MessageIds.DeleteSlaDepericated);
      }

      public void SetToDisableMessage()
      {
         SetType(MessageTypes.PS_DISABLE, MessageIds.DisableSlaDepericated);
      }
      public MacAddress LinkLabel
      {
         get { return link.linkMac; }
         // The setter does not edit the current label object; it swaps the link field for a new
         // label built from the given MAC.
         set { link = new LogicalLinkLabel(value); }
      }

      [MessageField(PackAttributes.PA_AddressTypeAll)]
      public LogicalLinkLabel link = LogicalLinkLabel.Default;
      [MessageField(PackAttributes.PA_AddressTypeAll)]
      public Directions dir;
   }


   public class DepericatedSlaManagement : AutoPackMessage, ISetMessage, IGetMessage, ILinkLabel
      {
         public void SetToSetMessage()
         {
            SetType(MessageTypes.PS_SET_ONU, MessageIds.SetSLADepericated);
         }

         public void SetToGetMessage()
         {
            SetType(MessageTypes.PS_GET_ONU, MessageIds.GetSLADepericated);
         }

         public MacAddress LinkLabel
         {
            get { return link.linkMac; }
            // As in the enable/disable class, setting LinkLabel swaps in a new label object rather
            // than changing the existing one.
            set { link = new LogicalLinkLabel(value); }
         }

         /// <summary>
         /// link pairs the all-address flag with Repeatable_Optional, while direction below pairs
         /// it with Repeatable_Mandatory.
         /// </summary>
         [MessageField(PackAttributes.PA_AddressTypeAll | PackAttributes.PA_Repeatable_Optional)]
         public LogicalLinkLabel link = LogicalLinkLabel.Default;

         [MessageField(PackAttributes.PA_AddressTypeAll | PackAttributes.PA_Repeatable_Mandatory)]
         public Directions direction;

         [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
         public uint minBandwidth;

         [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
         public uint maxBandwidth;

         [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
         public ushort delaySensitive;

         [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
         public ushort maxBurstSize;

         /// <summary>
         /// slaState has VariableLength but no Repeatable_Mandatory, unlike the four bandwidth,
         /// delay and burst fields above it.
         /// </summary>
         [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength)]
         public byte slaState;

      }
   }
