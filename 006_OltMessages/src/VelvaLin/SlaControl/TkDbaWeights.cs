using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
    /// <summary>
    /// Manage shaper drop-down overrides
    /// </summary>
    [TkMessageClassifier(109, MessageTypes.AckResponse)]
    [TkMessageClassifier(110, (MessageTypes)260)]
    [Comment("Manage shaper drop-down weights")]
    public class TkDbaShaperDropDownWeights : TkMessage
    {
        /// <summary>
        /// Shaper direction (upstream or downstream)
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Shaper direction (upstream or downstream)")]
        public TkDirection dir;

        /// <summary>
        /// Drop-down weights (one per level, starting at level 1)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [TkFixedLength(7)]
        [Comment("Drop-down weight for level [N] (one per level, starting at level 1)")]
        public readonly TkFixedList<ushort> weights;
    }


    /// <summary>
    /// Manage DBA drop-down overrides
    /// </summary>
    [TkMessageClassifier(132, MessageTypes.AckResponse)]
    [TkMessageClassifier(133, (MessageTypes)260)]
    [Comment("Manage DBA drop-down weights")]
    public class TkDbaDropDownWeights : TkMessage
    {
        /// <summary>
        /// Drop-down weights (one per level, starting at level 1)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Drop-down weight for level [N] (one per level, starting at level 1)")]
        [TkFixedLength(7)]
        public readonly TkFixedList<ushort> weights;
    }


    /// <summary>
    /// Manage DBA polling rates (low resolution)
    /// </summary>
    [TkMessageClassifier(111, MessageTypes.AckResponse)]
    [TkMessageClassifier(112, (MessageTypes)260)]
    [Comment("Manage DBA polling rate (low-resolution ms)")]
    public class TkDbaPollingRateMs : TkMessage
    {
        /// <summary>
        /// Polling rates (one per level, in milliseconds)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Polling rate for level [N] (one per level, in ms)")]
        [TkFixedLength(8)]
        public readonly TkFixedList<ushort> rates;
    }

    /// <summary>
    /// Manage DBA polling rates (high resolution)
    /// </summary>
    [TkMessageClassifier(170, MessageTypes.AckResponse)]
    [TkMessageClassifier(171, (MessageTypes)260)]
    [Comment("Manage DBA polling rate (high-resolution us)")]
    public class TkDbaPollingRateUs : TkMessage
    {
        /// <summary>
        /// Polling rates (one per level, x65.5us)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Polling rate for level [N] (one per level, x65.5us)")]
        [TkFixedLength(8)]
        public readonly TkFixedList<ushort> rates;
    }
}
