/*
 * Defines ONU FEC messages keyed by the ONU MAC label. One only reads the ONU's FEC ability; the
 * other reads or writes the FEC enabled byte. The field layout is the same for get and set, and
 * only the type and id chosen by SetToGetMessage or SetToSetMessage differ.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
    public class GetOnuFecAbility : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.LabelMessageField)]
        public MacAddress onuMac;
        [MessageField(PackAttributes.HostOrderMessageField)]
        public byte fecAbility;
        public void SetToGetMessage()
        {
            SetType(MessageTypes.GetMessage, MessageIds.HxCmdGetOnuFecAbility);
        }
    }

    public class ManageOnuFec : AutoPackMessage, IGetMessage, ISetMessage
    {
        [MessageField(PackAttributes.LabelMessageField)]
        public MacAddress onuMac;
        [MessageField(PackAttributes.HostOrderMessageField)]
        public byte fecEnabled;
        public void SetToGetMessage()
        {
            SetType(MessageTypes.GetMessage, MessageIds.HxCmdGetOnuFec);
        }
        public void SetToSetMessage()
        {
            SetType(MessageTypes.SetMessage, MessageIds.HxCmdSetOnuFec);
        }
    }
}
