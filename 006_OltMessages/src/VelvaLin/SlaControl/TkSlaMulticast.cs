using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
    /// <summary>
    /// Manage SLA (put / get service rates)
    /// </summary>
    [TkMessageClassifier(120, MessageTypes.AckResponse)]
    [TkMessageClassifier(121, (MessageTypes)260)]
    [Comment("Manage multicast SLA parameters")]
    public class TkSlaMulticast : TkMessage
    {
        /// <summary>
        /// Unlike the unicast SLA there is no direction field, so the target is the only key.
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Logical link to manage")]
        public TkOltQueueLabel target;

        /// <summary>
        /// Minimum configured bandwidth (Kbps)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Minimum guaranteed bandwidth (Kbps)")]
        public UInt32 minBw = 0;
        
        /// <summary>
        /// Maximum configured bandwidth (Kbps)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Maximum allowed bandwidth (Kbps)")]
        public UInt32 maxBw = 0;

        /// <summary>
        /// SLA delay mode
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Delay sensitivity")]
        public TkDelayMode delay;

        /// <summary>
        /// Maximum burst size (in kB: 1kB == 1000B)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Maximum burst size (KBytes)")]
        public UInt16 maxBurst = 0;

        /// <summary>
        /// Minimum TDM rate (N x 250us)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("TDM rate (x 250 us)")]
        public UInt32 tdmRate = 0;

        /// <summary>
        /// Minimum TDM grant length (in bytes; minimum is 125us worth of data)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("TDM grant length (bytes)")]
        public UInt32 tdmGrantLen = 0;

        /// <summary>
        /// Reserved -- set to 0
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Reserved -- do not use")]
        public ushort reserved = 0;

        /// <summary>
        /// Enabled
        /// </summary>
        [MessageField((PackAttributes)128)]
        [Comment("SLA enabled state")]
        public bool enabled = false;
    }
}
