/*
 * Defines the Fixed, PCClear message that clears statistics for a single ONU, identified by a MAC
 * address. Unlike TkOltResetStatistics, it carries this addressing field.
 */
using MeldeRo;
using Utilities;
using OltMessages;
using AutoPacker;

namespace VelvaLin.Statistics
{
    /// <summary>
    /// Message to clear ONU statistics.
    /// </summary>
    [Comment("Reset ONU statisics")]
    [TkMessageClassifier(0x87,
        MessageTypes.Fixed | MessageTypes.PCClear)]
    public class TkOnuResetStatistics : TkMessage
    {
        [MessageField((PackAttributes)0xFFFE)]
        [Comment("ONU to reset statistics on")]
        public TkMacAddr onuLink;
    }
}
