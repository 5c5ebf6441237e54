using System;
using AutoPacker;
using MeldeRo;
using MeldeRo.Infrastructure;
using Utilities;
using GeneratedCodeServices;


#region Attribute Set
namespace VelvaLin.NetworkParams
{
    /// <summary>
    /// This command gets and sets the loopback failsafe timeout value
    /// </summary>
    [TkMessageClassifier(0x0002, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x0003, MessageTypes.MessageRequest)]
    [Comment("This command gets and sets the loopback failsafe timeout value")]
    public class TkOltLoopbackTimeout : TkMessage
    {
        /// <summary>
        /// Time to wait before automatically disabling loopback. Units of 100ms
        /// </summary>
        [Comment("Time to wait before automatically disabling loopback. Units of 100ms")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort timeout;
    }

    /// <summary>
    /// This command sets the parameters which control the discovery process
    /// </summary>
    [TkMessageClassifier(0x0004, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x0005, MessageTypes.MessageRequest)]
    [Comment("This command sets the parameters which control the discovery process")]
    public class TkOltDiscoveryParams : TkMessage
    {

        /// <summary>
        /// How often to send a discovery gate for ONU's to register in. Units in milliseconds. To disable discovery set to zero
        /// </summary>
        [Comment("How often to send a discovery gate for ONU's to register in. Units in milliseconds. To disable discovery set to zero")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort frequency;
        /// <summary>
        /// Discovery window size
        /// </summary>
        [Comment("Discovery window size")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public UInt32 windowSize;
    }

    /// <summary>
    /// Determines how long to wait before deregistering an ONU that is not sending MPCP reports
    /// </summary>
    [TkMessageClassifier(0x010a, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x010b, MessageTypes.MessageRequest)]
    [Comment("Determines how long to wait before deregistering an ONU that is not sending MPCP reports")]
    public class TkOltMissingReportsTimeout : TkMessage
    {
        /// <summary>
        /// Milliseconds to wait before deregistering ONU. Set to zero to immediately deregister
        /// </summary>
        [Comment("Milliseconds to wait before deregistering ONU. Set to zero to immediately deregister")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public UInt32 waitTime;
    }

    /// <summary>
    /// Allows host to define VLAN type other than 0x8100 for OLT
    /// </summary>
    [TkMessageClassifier(0x0082, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x0083, MessageTypes.MessageRequest)]
    [Comment("Allows host to define VLAN type other than 0x8100 for OLT")]
    public class TkOltAdditionalVlanEthType : TkMessage
    {
        /// <summary>
        /// Alternate VLAN type (in addition to 0x8100) that OLT will recognize as VLAN
        /// </summary>
        [Comment("Alternate VLAN type (in addition to 0x8100) that OLT will recognize as VLAN")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort altEthType;
        /// <summary>
        /// Use this VLAN type to tag upstream
        /// </summary>
        [Comment("Use this VLAN type to tag upstream")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public bool useUp;
        /// <summary>
        /// Use this VLAN type to tag downstream
        /// </summary>
        [Comment("Use this VLAN type to tag downstream")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public bool useDown;
    }

    /// <summary>
    /// Allows host to define VLAN type other than 0x8100 for ONU
    /// </summary>
    [TkMessageClassifier(0x00a3, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x00a4, MessageTypes.MessageRequest)]
    [Comment("Allows host to define VLAN type other than 0x8100 for ONU")]
    public class TkOnuAdditionalVlanEthType : TkMessage
    {
        /// <summary>
        /// ONU in question
        /// </summary>
        [Comment("ONU in question")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkMacAddr onu;
        /// <summary>
        /// Alternate VLAN type (in addition to 0x8100) that ONU will recognize as VLAN
        /// </summary>
        [Comment("Alternate VLAN type (in addition to 0x8100) that ONU will recognize as VLAN")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort altEthType;
        /// <summary>
        /// Use this VLAN type to tag upstream
        /// </summary>
        [Comment("Use this VLAN type to tag upstream")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public bool useUp;
        /// <summary>
        /// Use this VLAN type to tag downstream
        /// </summary>
        [Comment("Use this VLAN type to tag downstream")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public bool useDown;
    }

    /// <summary>
    /// Request OLT reset
    /// </summary>
    [TkMessageClassifier(0x0006, MessageTypes.MessageRequest)]
    [Comment("Request OLT reset")]
    public class TkOltReset : TkMessage
    {
    }

    /// <summary>
    /// Request OLT Firmware Restart
    /// </summary>
    [TkMessageClassifier(0x0149, MessageTypes.MessageRequest)]
    [Comment("Request OLT Firmware restart")]
    public class TkOltFirmwareRestart : TkMessage
    {
    }

    /// <summary>
    /// Controls EPON Loop timing
    /// </summary>
    [TkMessageClassifier(0x00f6, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x00f7, MessageTypes.MessageRequest)]
    [Comment("Controls EPON Loop timing")]
    public class TkOltEponLoopTiming : TkMessage
    {
        /// <summary>
        /// Minimum propagation delay
        /// </summary>
        [Comment("Minimum propagation delay")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort minPropDelay;
        /// <summary>
        /// Maximum propagation delay
        /// </summary>
        [Comment("Maximum propagation delay")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort maxPropDelay;
        /// <summary>
        /// ONU Delay
        /// </summary>
        [Comment("ONU Delay")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort onuDelay;
        /// <summary>
        /// OLT up/dn delay offset
        /// </summary>
        [Comment("OLT up/dn delay offset")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public short oltUpDnDelayOffset;
    }

    /// <summary>
    /// Control maximum number of OLT links
    /// </summary>
    [TkMessageClassifier(0x00e4, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x00e5, MessageTypes.MessageRequest)]
    [Comment("Control maximum number of OLT links")]
    public class TkOltNumLinks : TkMessage
    {
        /// <summary>
        /// Maximum number of links OLT will allow
        /// </summary>
        [Comment("Maximum number of links OLT will allow")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort maxLinks;
    }

}
#endregion
