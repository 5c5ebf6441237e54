using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
    /// <summary>
    /// Manage SLA (put / get service rates)
    /// </summary>
    [TkMessageClassifier(113, MessageTypes.AckResponse)]
    [TkMessageClassifier(114, (MessageTypes)260)]
    [Comment("Manage SLA parameters")]
    public class TkSla : TkMessage
    {
        /// <summary>
        /// Target and direction are the key fields; the rate and burst fields that follow are data.
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Logical link to manage")]
        public TkOltQueueLabel target;

        /// <summary>
        /// Upstream and downstream each have their own SLA, which is why direction is part of the
        /// key.
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Direction")]
        public TkDirection dir;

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
        /// Maximum burst size (in kB: 1kB == 1024B)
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
        /// Reserved -- do not use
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
