using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.Rstp
{
    /// <summary>
    /// OLT RSTP port statistics message
    /// </summary>
    [TkMessageClassifier(249, MessageTypes.AckResponse)]
    [Comment("OLT port RSTP pass-through statistics")]
    public class TkOltPortRstpStats : TkMessage
    {
        /// <summary>
        /// Target OLT port
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Target OLT port")]
        public TkOltPortLabel target;

        /// <summary>
        /// Reset stats on read (if this flag is present)
        /// </summary>
        [MessageField((PackAttributes)2)]
        [Comment("Set to reset stats after read")]
        public bool resetOnRead = false;

        /// <summary>
        /// RSTP port statistics body
        /// </summary>
        [MessageField((PackAttributes)128)]
        [Comment("RSTP statistics body")]
        public Orphan.TkPassThroughStatsParams param;
    }
}
