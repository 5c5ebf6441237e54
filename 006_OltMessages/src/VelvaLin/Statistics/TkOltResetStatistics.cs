using MeldeRo;
using OltMessages;
using AutoPacker;

namespace VelvaLin.Statistics
{
    /// <summary>
    /// Message to clear OLT statistics.
    /// </summary>
    [Comment("Reset ONU statisics")]
    [TkMessageClassifier(0x86,
        MessageTypes.PCClear | MessageTypes.Fixed)]
    public class TkOltResetStatistics : TkMessage
    {
    }
}
