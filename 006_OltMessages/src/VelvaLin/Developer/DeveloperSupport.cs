using System;
using AutoPacker;
using MeldeRo;
using MeldeRo.Attributes;
using MeldeRo.Infrastructure;
using Utilities;
using GeneratedCodeServices;
using FrameParsing;

namespace VelvaLin.Developer
{
    /// <summary>Advanced stats
    /// </summary>
    public class TkStatAdv : TkAutoConstruct
    {
        /// <summary>Stat class
        /// </summary>
        [MessageField(PackAttributes.Normal)]
        public TkOltStatsClass statClass;
        /// <summary>Stat sub class
        /// </summary>
        [MessageField(PackAttributes.Normal)]
        public byte subClass;
        /// <summary>Stat sub class stat ID
        /// </summary>
        [MessageField(PackAttributes.Normal)]
        public byte subClassStatId;
        /// <summary>Stats flags
        /// </summary>
        [MessageField(PackAttributes.Normal)]
        public TkOltStatsFlags flags;
        /// <summary>Stat Value
        /// </summary>
        [MessageField(PackAttributes.Response)]
        public ulong statVal;

        /// <summary>
        /// Beltara
        /// </summary>
        public BeltaraSubMods Beltara
        {
            get
            {
                statClass = TkOltStatsClass.Beltara;
                return new BeltaraSubMods(this);
            }
        }

        /// <summary>
        /// Beltara sub Mods
        /// </summary>
        public class BeltaraSubMods
        {
            TkStatAdv parent;
            /// <summary>
            /// Creates a new instance of this class
            /// </summary>
            /// <param name="parent">Parent class</param>
            public BeltaraSubMods(TkStatAdv parent)
            {
                this.parent = parent;
            }

            /// <summary>
            /// set Learning
            /// </summary>
            public BeltaraSubModLearnStats Learning
            {
                get
                {
                    parent.subClass = 1;
                    return new BeltaraSubModLearnStats(parent);
                }
            }
        }
                
        /// <summary>
        /// Beltara Sub Mod Learning Stats
        /// </summary>
        public class BeltaraSubModLearnStats
        {
            TkStatAdv parent;

            /// <summary>
            /// Creates a new instance of this class
            /// </summary>
            /// <param name="parent">Parent class</param>
            public BeltaraSubModLearnStats(TkStatAdv parent)
            {
                this.parent = parent;
            }
            
            public TkStatAdv LearningCount
            {
                get
                {
                    parent.subClassStatId = 0;
                    return parent;
                }
            }

            public TkStatAdv AgingCount
            {
                get
                {
                    parent.subClassStatId = 1;
                    return parent;
                }
            }

            public TkStatAdv MovedLearnCount
            {
                get
                {
                    parent.subClassStatId = 2;
                    return parent;
                }
            }

            public TkStatAdv IntStatus
            {
                get
                {
                    parent.subClassStatId = 3;
                    return parent;
                }
            }

        }
    }

    /// <summary>
    /// OLT heartbeat
    /// </summary>
    [TkMessageClassifier(0x0155, MessageTypes.MessageRequest)]
    [GeneratedCode(CodeGenerationBehavior.DontGenerate)]
    public class TkOltHeartbeat : TkMessage
    {
        /// <summary>
        /// Host heartbeat
        /// </summary>
        [MessageField(PackAttributes.Normal)]
        public uint HostHeartbeat;
        /// <summary>
        /// OLT heartbeat
        /// </summary>
        [MessageField(PackAttributes.Normal)]
        public uint OltHeartbeat;
    }

    /// <summary>
    /// Request OLT report statistics
    /// </summary>
    [TkMessageClassifier(0x0138, MessageTypes.MessageResponse)]
    [Comment("Request OLT report statistics")]
    [GeneratedCode(CodeGenerationBehavior.DontGenerate)]
    public class TkOltAdvLinkStats : TkMessage
    {
        /// <summary>Link for stat
        /// </summary>
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkLogLink link;
        /// <summary>One or more stats to be queried
        /// </summary>
        [MessageField(PackAttributes.Normal)]
        public TkContinuousList<TkStatAdv> stats;
    }

    /// <summary>
    /// Single queue rate configuration
    /// </summary>
    [Comment("Single queue rate configuration")]
    [GeneratedCode(CodeGenerationBehavior.DontGenerate)]
    public class TkOnuSingleQueueRate : TkAutoConstruct
    {
        /// <summary>
        /// ONU port label (always port 0)
        /// </summary>
        [Comment("ONU port label (always port 0)")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public TkOnuPortLabel port;
        /// <summary>
        /// Queue index
        /// </summary>
        [Comment("Queue index")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort queue;
        /// <summary>
        /// Maximum rate
        /// </summary>
        [Comment("Maximum rate")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public uint maxRate;
        /// <summary>
        /// Maximum burst size
        /// </summary>
        [Comment("Maximum burst size")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort burstSize;
    }

    /// <summary>
    /// Manage ONU queue rates
    /// </summary>
    [TkMessageClassifier(0x008b, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x008c, MessageTypes.MessageRequest)]
    [Comment("Manage ONU queue rates")]
    [GeneratedCode(CodeGenerationBehavior.DontGenerate)]
    public class TkOnuQueueRates : TkMessage
    {
        /// <summary>
        /// Target ONU MAC address
        /// </summary>
        [Comment("Target ONU MAC address")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkMacAddr onu;
        /// <summary>
        /// Queue rates for this ONU
        /// </summary>
        [Comment("Queue rates for this ONU")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public readonly TkCountListU8<TkOnuSingleQueueRate> queueRates;
    }

    /// <summary>
    /// PIO test
    /// </summary>
    [TkMessageClassifier(0x0146, MessageTypes.MessageRequest)]
    [Comment("PIO test")]
    [GeneratedCode(CodeGenerationBehavior.DontGenerate)]
    public class TkDevPioTest : TkMessage
    {
        /// <summary>
        /// Stuff 3711 stuffing tag?
        /// </summary>
        [Comment("Stuff 3711 stuffing tag?")]
        [MessageField(PackAttributes.Request)]
        public bool stuff;
        /// <summary>
        /// Stuff alignment offset?
        /// </summary>
        [Comment("Stuff alignment offset?")]
        [MessageField(PackAttributes.Request)]
        public byte align;
        /// <summary>
        /// Length of frame to send?
        /// </summary>
        [Comment("Length of frame to send?")]
        [MessageField(PackAttributes.Request)]
        public ushort frameLen;
        /// <summary>
        /// If non zero this is the VLAN id to insert
        /// </summary>
        [Comment("If non zero this is the VLAN id to insert")]
        [MessageField(PackAttributes.Request)]
        public ushort addTag;
    }

    /// <summary>
    /// Test OLT multi-part message responses
    /// </summary>
    [TkMessageClassifier(0x00df, MessageTypes.MessageRequest)]
    [GeneratedCode(CodeGenerationBehavior.DontGenerate)]
    [Comment("Test OLT multi-part message responses")]
    public class TkOltMultiPartResponseTest : TkMessage
    {
        /// <summary>
        /// The total size of the message to be split up and returned (the sum of these values)
        /// </summary>
        [Comment("The total size of the message to be split up and returned (the sum of these values)")]
        [MessageField(PackAttributes.Request | PackAttributes.KeepInMind)]
        public readonly TkContinuousList<ushort> responseLengths;

        /// <summary>
        /// The received data -- should be incrementing bytes
        /// </summary>
        [Comment("The received data -- should be incrementing bytes")]
        [MessageField(PackAttributes.Response | PackAttributes.RecordInMind)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkContinuousList<byte> recData;
    }

    /// <summary>
    /// Test OLT multi-part message autonomous messages
    /// </summary>
    [GeneratedCode(CodeGenerationBehavior.DontGenerate)]
    [Comment("Test OLT multi-part message autonomous messages")]
    [TkMessageClassifier(0x0147, MessageTypes.MessageRequest)]
    public class TkOltMultiPartAutonomousTest : TkMessage
    {
        /// <summary>
        /// The total size of the message to be split up and returned (the sum of these values)
        /// </summary>
        [Comment("The total size of the message to be split up and returned (the sum of these values)")]
        [MessageField(PackAttributes.Request | PackAttributes.KeepInMind)]
        public readonly TkContinuousList<ushort> responseLengths;
    }

    /// <summary>
    /// Autonomous message that is received as the result of a 'TkOltMultiPartAutonomousTest'
    /// </summary>
    [GeneratedCode(CodeGenerationBehavior.DontGenerate)]
    [Comment("Autonomous message that is received as the result of a 'TkOltMultiParAutonomousTest'")]
    [TkMessageClassifier(0x8017, MessageTypes.Autonomous)]
    public class TkAutoMultiPartTest : TkAutonomousMessage
    {
        /// <summary>
        /// The received data -- should be incrementing bytes
        /// </summary>
        [Comment("The received data -- should be incrementing bytes")]
        [MessageField(PackAttributes.Autonomous | PackAttributes.RecordInMind)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkContinuousList<byte> recData;
    }

    #region DataPlane Beltara ISMs
    public class DpReadResult
    {
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public UInt16 index;

        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        [TkFixedLength(4)]
        public TkFixedList<uint> result;
    }

    [TkMessageClassifier(0x014d, MessageTypes.MessageRequest)]
    public class LueDpWrite : TkMessage
    {
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public LueDataPortTableSel table;

        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public LueRamNum ram; //Must be zero for all sheets aside from RAM.

        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public UInt16 addr;
        
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        [TkFixedLength(4)]
        public TkFixedList<uint> toWrite;
    }

    [TkMessageClassifier(0x014c, MessageTypes.MessageResponse)]
    public class LueDpRead : TkMessage
    {
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public LueDataPortTableSel table;

        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public LueRamNum ram; //Must be zero for all sheets aside from RAM.

        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public UInt16 indexStart;

        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public UInt16 indexEnd;

        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public TkContinuousList<DpReadResult> results;


    }
    #endregion
}
