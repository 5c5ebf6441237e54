/*
 * Request body registered under message id 115; its classifier attribute is what ties this type to
 * that id for decoding.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
    /// <summary>
    /// Enable SLA on a logical link.
    /// </summary>
    [TkMessageClassifier(115, MessageTypes.Request)]
    [Comment("Enable SLA")]
    public class TkSlaEnable : TkMessage
    {
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Logical link to manage")]
        public TkOltQueueLabel target;

        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Direction")]
        public TkDirection dir;
    }
}
