/*
 * Gets or sets the rising and falling alarm thresholds for one statistic on one entity. entity,
 * direction and statID all carry the all-address flag; direction and statID also carry the
 * variable-length and optional-repeat flags. The constructor makes a new instance a get message.
 * The class also implements INoAutoTest.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   /// <summary>
   /// This message is used to manage the various alarm thresholds used by the OLT
   /// </summary>
   public class ManageStatisticAlarmThresholds : AutoPackMessage, IGetMessage, ISetMessage, INoAutoTest
   {
      public ManageStatisticAlarmThresholds()
      {
         SetToGetMessage();
      }

      /// <summary>
      /// entity has no initializer, so it holds the default value of TaggedLabel until it is
      /// assigned.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeAll)]
      public TaggedLabel entity;

      [MessageField(PackAttributes.PA_AddressTypeAll | PackAttributes.PA_VariableLength | PackAttributes.PA_Repeatable_Optional)]
      public Directions direction;

      [MessageField(PackAttributes.PA_AddressTypeAll | PackAttributes.PA_VariableLength | PackAttributes.PA_Repeatable_Optional)]
      public StatisticsIds statID;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public uint risingThreshold;

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public uint fallingThreshold;

      #region ISetMessage Members

      public void SetToGetMessage()
      {
          SetType(MessageTypes.PS_GET_ONU, MessageIds.GetStatisticThreshold);
      }

      public void SetToSetMessage()
      {
          SetType(MessageTypes.PS_SET_ONU, MessageIds.SetStatisticThreshold);
      }

      #endregion

    }
}
