/*
 * Gets or sets PPPoE provisioning: mode bits, limits on learned and guaranteed client MACs,
 * sessions per client, two timer values and a session timeout. The class is marked INoLabel, and
 * every field uses the no-address flag. It has no constructor, so the message type comes only from
 * the SetTo methods.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   public class ManagePppoeParamsMessage : AutoPackMessage, IGetMessage, ISetMessage, INoLabel
   {
      public void SetToGetMessage()
      {
          SetType(MessageTypes.PS_GET_ONU,
             MessageIds.HxCmdGetPppoeProv);
      }

      public void SetToSetMessage()
      {
          SetType(MessageTypes.PS_SET_ONU,
             MessageIds.HxCmdSetPppoeProv);
      }

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public PppoeParamsMode ModeBits = PppoeParamsMode.None;
      
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort MaxNumLearnedMacs = 0;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort MinGuaranteedClientMacs = 0;

      /// <summary>
      /// Defaults: MaxSessionsPerClient, TimerInterval and RespTimerTicks start at 1, ModeBits
      /// starts at None, and the remaining counts and SessionTimeout start at 0.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort MaxSessionsPerClient = 1;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort TimerInterval = 1;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort RespTimerTicks = 1;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public uint SessionTimeout = 0;

      /// <summary>
      /// Reserved carries the same attribute as the other fields and stays 0 unless assigned.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public uint Reserved = 0;
   }
}
