/*
 * Defines two messages that clear learned table entries for one logical link, which is packed as
 * the label field. Each constructor calls SetToDeleteMessage, so a new instance already carries
 * its type and id.
 */
using AutoPacker;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    public class ClearAllDynamicEntriesForLink : AutoPackMessage, IDeleteMessage
    {
        public void SetToDeleteMessage()
        {
            SetType(MessageTypes.DeleteMessage, MessageIds.HxCmdClearAllDynamicEntiresForLink);
        }

        [MessageField(PackAttributes.LabelMessageField)]
        public LogicalLinkLabel link = LogicalLinkLabel.Default;

        public ClearAllDynamicEntriesForLink()
        {
            SetToDeleteMessage();
        }
    }

    public class ClearAllStaticEntriesForLink : AutoPackMessage, IDeleteMessage
    {
        [MessageField(PackAttributes.LabelMessageField)]
        public LogicalLinkLabel link = LogicalLinkLabel.Default;
        public ClearAllStaticEntriesForLink()
        {
            SetToDeleteMessage();
        }

        public void SetToDeleteMessage()
        {
            // This variant tags itself as a ClearMessage, while the dynamic-entries variant uses
            // DeleteMessage.
            SetType(MessageTypes.ClearMessage, MessageIds.HxCmdClearAllStaticEntriesForLink);
        }
    }

}
