/*
 * Request body registered under message id 116; it has the same two fields as the delete and
 * enable requests, and only the id differs.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
    /// <summary>
    /// Disable SLA on a logical link.
    /// </summary>
    [TkMessageClassifier(116, MessageTypes.Request)]
    [Comment("Disable SLA")]
    public class TkSlaDisable : TkMessage
    {
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Logical link to manage")]
        public TkOltQueueLabel target;

        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Direction")]
        public TkDirection dir;
    }
}
