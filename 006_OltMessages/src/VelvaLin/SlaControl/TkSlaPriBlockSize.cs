using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
    /// <summary>
    /// Manage SLA priority block size
    /// </summary>
    [TkMessageClassifier(104, MessageTypes.AckResponse)]
    [TkMessageClassifier(105, (MessageTypes)260)]
    [Comment("Manage SLA priority block size")]
    public class TkSlaPriBlockSize : TkMessage
    {
        /// <summary>
        /// Sizes of Pri-N drop-downs (priority block size)
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [TkFixedLength(8)]
        [Comment("Number of pri N links (one per priority value)")]
        public readonly TkFixedList<byte> numPriLinks;

        /// <summary>
        /// Sizes of bucket BS / BC drop-downs
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Number of non-DBA links")]
        public byte numNonDbaLinks;
    }
}
