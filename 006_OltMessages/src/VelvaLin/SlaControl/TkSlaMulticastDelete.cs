/*
 * Request body registered under message id 122; unlike the unicast delete, it names only the link
 * and has no direction field.
 */
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
    /// <summary>
    /// Delete multicast SLA provisioning
    /// </summary>
    [TkMessageClassifier(122, MessageTypes.Request)]
    [Comment("Delete multicast SLA provisioning")]
    public class TkSlaMulticastDelete : TkMessage
    {
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Logical link to manage")]
        public TkOltQueueLabel target;
    }
}
