using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
    /// <summary>
    ///  Get / put aggregate bandwidth rate (rate limit on overall device)
    /// </summary>
    [TkMessageClassifier(84, MessageTypes.AckResponse)]
    [TkMessageClassifier(85, (MessageTypes)260)]
    [Comment("Manage aggregate bandwidth limit on the entire OLT")]
    public class TkSlaAggregateBandwidth : TkMessage
    {
        /// <summary>
        /// Direction
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("The direction of traffic (upstream / downstream)")]
        public TkDirection dir;

        /// <summary>
        /// Aggregate bandwidth limit
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Aggregate (overall) bandwidth limit (Kbps)")]
        public UInt32 aggBw;

        /// <summary>
        /// Maximum burst size (kBytes)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Maximum total burst size (KBytes)")]
        public UInt16 maxBurst = 0;
    }
}
