using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.Rstp
{
    /// <summary>
    /// Individual RSTP port information
    /// </summary>
    [Comment("Single RSTP port information")]
    public class TkOnuRstpControlPort : TkAutoConstruct
    {
        /// <summary>
        /// Reserved, do not use
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Reserved -- do not use")]
        public byte reserved = 0;

        /// <summary>
        /// Port priority
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Port priority")]
        public byte portPri = 0;

        /// <summary>
        /// Port path cost
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Port cost")]
        public uint portCost = 0;
    }


    /// <summary>
    /// ONU RSTP control message
    /// </summary>
    [TkMessageClassifier(194, MessageTypes.AckResponse)]
    [TkMessageClassifier(195, (MessageTypes)260)]
    [Comment("ONU RSTP control")]
    public class TkOnuRstpControl : TkMessage
    {
        /// <summary>
        /// ONU MAC address
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Target ONU MAC address")]
        public TkMacAddr onuMac;

        /// <summary>
        /// Bridge priority
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Bridge priority")]
        public ushort bridgePri = 0;

        /// <summary>
        /// RSTP bridge mode
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("RSTP bridge mode")]
        public TkOnuRstpBridgeMode bridgeMode;

        /// <summary>
        /// Reserved -- do not use
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Reserved -- do not use")]
        public byte reserved = 0;

        /// <summary>
        /// Maximum age while we are the root on LAN (N x 10ms)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Maximum age when root")]
        public ushort maxAgeWhenRoot = 0;

        /// <summary>
        /// Hello message time while we are root on the LAN (N x 10ms)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Hello time when root (x 10ms)")]
        public ushort helloTimeWhenRoot = 0;

        /// <summary>
        /// Forward delay while we are root on the LAN (N x 10ms)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Forward delay when root (x 10ms)")]
        public ushort forwardDelayWhenRoot = 0;

        /// <summary>
        /// Port information
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("RSTP port information (x 10ms)")]
        public readonly TkCountListU8<TkOnuRstpControlPort> ports;
    }
}
