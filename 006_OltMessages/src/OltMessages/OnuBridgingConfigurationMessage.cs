using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
    public class OnuBridgingConfigurationMessage:AutoPackMessage, IGetMessage, ISetMessage
    {
        [MessageField(PackAttributes.HostOrderMessageField)]
        public ushort learnLimit;
        [MessageField(PackAttributes.HostOrderMessageField)]
        public byte floodOpt;
        [MessageField(PackAttributes.HostOrderMessageField)]
        public byte switchingOpt;

        /// <summary>
        /// This byte is read only if it and the six byte ONU label that follows it remain, so a reply
        /// from a device without it still unpacks.
        /// </summary>
        [MessageField(PackAttributes.HostOrderMessageField)]
        [MessageContinueOnlyIfDataLeft(7)]
        public byte downstreamBurstOpt;

        /// <summary>
        /// The ONU label comes after the data fields in declaration order.
        /// </summary>
        [MessageField(PackAttributes.LabelMessageField)]
        public MacAddress onuMac = MacAddress.Default;

        /// <summary>
        /// The message defaults to a get, so call SetToSetMessage before sending changes.
        /// </summary>
        public OnuBridgingConfigurationMessage():base()
        {
            SetToGetMessage();
        }

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            SetType(MessageTypes.GetMessage, MessageIds.GetOnuBridgingConfiguration);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            SetType(MessageTypes.SetMessage, MessageIds.SetOnuBridgingConfiguration);
        }

        #endregion
    }
}
