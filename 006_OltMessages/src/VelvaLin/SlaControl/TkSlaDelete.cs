/*
 * Request body registered under message id 117, so a lookup by that id yields this type; it holds
 * only the two fields that pick the target.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
    /// <summary>
    /// Delete SLA on a logical link
    /// </summary>
    [TkMessageClassifier(117, MessageTypes.Request)]
    [Comment("Delete SLA")]
    public class TkSlaDelete : TkMessage
    {
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Logical link to manage")]
        public TkOltQueueLabel target;

        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Direction")]
        public TkDirection dir;
    }
}
