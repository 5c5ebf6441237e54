/*
 * Decodes alarm reports for the GetAlarmsForEntity id, by two routes. GetAlarmsForAnEntity packs
 * an optional entity label by hand. It unpacks a count followed by AlarmGroup records, each a
 * tagged label, an alarm count and alarm records read by alarm.Unpack. GetAllAlarmsForOlt and
 * GetAlarmsForEntityBetter describe the same kind of reply through attributed fields, with
 * AlarmsForSingleEntity and SingleAlarm read by the AutoPack framework. The hand-written record
 * types can only be read: their Pack throws.
 */
using System;
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;
using AutoPacker;

namespace OltMessages
{
    public class AlarmGroup :IPackable,ICloneable
    {
        public TaggedLabel myTag;
        public alarm[] alarms = new alarm[0];
        public byte alarmCount;

        #region IPackable Members

        public void Pack(BinaryWriter b)
        {
            throw new Exception("Not IPackable");
        }

        public void Unpack(BinaryReader b)
        {
            // The array is rebuilt at exactly alarmCount entries. A count of 0 leaves an empty
            // array, and any earlier alarms are dropped.
            myTag = TaggedLabel.GetTaggedLabel(b);
            alarmCount = b.ReadByte();
            alarms = new alarm[alarmCount];
            for (int i = 0; i < alarms.Length; i++)
            {
                alarms[i] = new alarm();
                alarms[i].Unpack(b);
            }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // myTag is assigned directly, while every non-null alarm is cloned, so changing a
            // cloned group's alarm entries does not reach the original. Null entries stay null.
            AlarmGroup clone = new AlarmGroup();
            clone.myTag = myTag;
            clone.alarmCount = alarmCount;
            clone.alarms = new alarm[alarms.Length];
            for (int i = 0; i < clone.alarms.Length; i++)
            {
                clone.alarms[i] = alarms[i] == null ? null : (alarm)alarms[i].Clone();
            }
            return clone;
        }

        #endregion
    }

    public class alarm : IPackable,ICloneable
    {
        public AlarmCodes alarmCode;
        public StatisticsIds statAlarm;
        public Directions statDir;
        public byte alarmState;
        public byte alarmCount;

        #region IPackable Members

        public void Pack(BinaryWriter b)
        {
            throw new Exception("Not IPackable");
        }

        public void Unpack(BinaryReader b)
        {
            // Records vary in length. A statistics alarm carries a statistic id and a direction
            // after its code, five bytes in all. Any other code is followed only by state and
            // count, three bytes. For example, a code, state and count read 3 bytes and leave
            // statAlarm and statDir untouched.
            alarmCode = (AlarmCodes)b.ReadByte();
            if (alarmCode == AlarmCodes.StatisticsAlarm)
            {
                statAlarm = (StatisticsIds)b.ReadByte();
                statDir = (Directions)b.ReadByte();
            }
            alarmState = b.ReadByte();
            alarmCount = b.ReadByte();
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Copies every field, including statAlarm and statDir even when the code is not a
            // statistics alarm.
            return new alarm() 
            { 
                alarmCode = this.alarmCode,
                statAlarm = this.statAlarm,
                statDir = this.statDir,
                alarmState = this.alarmState,
                alarmCount = this.alarmCount  
            };
        }
        #endregion
    }

    public class SingleAlarm :AutoPackable
    {
        [MessageField(PackAttributes.All)]
        public AlarmCodes id;

        [MessageField(PackAttributes.All)]
        public StatisticsIds statId;

        [MessageField(PackAttributes.All)]
        public Directions direction;

        [MessageField(PackAttributes.All)]
        public byte alarmState;

        [MessageField(PackAttributes.All)]
        public byte alarmCount;

        /// <summary>
        /// Reads in three AutoUnpack calls, given the ranges 0 to 1, 1 to 3 and 3 to 5. The middle
        /// call runs only when id is StatisticsAlarm, which matches the layout alarm.Unpack reads
        /// by hand. For other codes, statId and direction keep their values. Each call builds its
        /// own SendingUtil with the same context.
        /// </summary>
        public override void Unpack(System.IO.BinaryReader b, MessageTypes type, MessageTypes mask)
        {
            new SendingUtil(new ClassificationContext(1,1)).AutoUnpack(this, b, type, 0, 1, mask);
            if (id == AlarmCodes.StatisticsAlarm)
            {
                new SendingUtil(new ClassificationContext(1,1)).AutoUnpack(this, b, type, 1, 3, mask);
            }
            new SendingUtil(new ClassificationContext(1,1)).AutoUnpack(this, b, type, 3, 5, mask);
        }
    }

    public class AlarmsForSingleEntity : AutoPackable
    {
        /// <summary>
        /// If 3 entities set to 3, set to 0 automatically in getalarms
        /// </summary>
        [MessageField(PackAttributes.CountOnly | PackAttributes.All)]
        public byte numAlarms;

        [MessageField(PackAttributes.All)]
        public TaggedLabel entity = new OltTaggedLogicalLinkLabel(MacAddress.Default);

        [MessageField(PackAttributes.All)]
        public SingleAlarm[] alarms = new SingleAlarm[0];
    }

    /// <summary>
    /// Unlike GetAlarmsForEntityBetter, this request declares no toGetFrom field, so it carries no
    /// entity to ask about.
    /// </summary>
    public class GetAllAlarmsForOlt : AutoPackMessage,IGetMessage
    {
        public void SetToGetMessage()
        {
            SetType(MessageTypes.corrTagNoTestNoCount, MessageIds.GetAlarmsForEntity);
        }

        [MessageField(PackAttributes.CountOnly | PackAttributes.NoSetMessageSpecific)]
        public byte numEntites;

        /// <summary>
        /// MessageSpecific is set to 0.
        /// </summary>
        [MessageField(PackAttributes.NoSetMessageSpecific)]
        public AlarmsForSingleEntity[] perEntity = new AlarmsForSingleEntity[0];
    }

    public class GetAlarmsForEntityBetter : AutoPackMessage,IGetMessage
    {
        public void SetToGetMessage()
        {
            SetType(MessageTypes.corrTagNoTestNoCount, MessageIds.GetAlarmsForEntity);
        }

        /// <summary>
        /// If 3 entities set to 3, set to 0 automatically in getalarms
        /// </summary>
        [MessageField(PackAttributes.CountOnly | PackAttributes.NoSetMessageSpecific)]
        public byte numEntites;

        [MessageField(PackAttributes.MessageSpecific)]
        public TaggedLabel toGetFrom = new OltTaggedLogicalLinkLabel(MacAddress.Default);

        /// <summary>
        /// MessageSpecific is set to 0.
        /// </summary>
        [MessageField(PackAttributes.NoSetMessageSpecific)]
        public AlarmsForSingleEntity[] perEntity = new AlarmsForSingleEntity[0];
    }

    public class GetAlarmsForAnEntity : Message,IGetMessage,INoAutoTest
    {
        public AlarmGroup[] entities = new AlarmGroup[0];
        public TaggedLabel entityToGetFor = null;
        public byte numEntities;

        /// <summary>
        /// The id is set here because this class derives from Message directly, so it is in place
        /// before Pack even if SetToGetMessage is never called.
        /// </summary>
        public GetAlarmsForAnEntity() 
        {
            msgId = (ushort)MessageIds.GetAlarmsForEntity;
        }

        #region ISetMessage Members

        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetAlarmsForEntity;
        }
        #endregion

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);
            // A null entityToGetFor sends an empty payload. Otherwise the payload is the packed
            // label alone.
            if (entityToGetFor != null)
                entityToGetFor.Pack(bw);
            
            
            return base.Pack(corrTag, ms.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            base.Unpack(data, out br);
            // Reply layout: one count byte, then that many AlarmGroup records decoded in order.
            // The entities array is replaced, not appended to.
            numEntities = br.ReadByte();
            entities = new AlarmGroup[numEntities];
            for (int i = 0; i < numEntities; i++)
            {
                entities[i] = new AlarmGroup();
                entities[i].Unpack(br);
            }
        }
    }
}
