/*
 * Describes an advanced DBA token request for one logical link, packed by the AutoPack framework
 * from the attributed fields below. Both constructors start it as a get request. SetToSetMessage
 * switches the type and id, so the same object can write the token values back.
 */
using AutoPacker;
using OltCommunicationLib;
using System.Linq;
using Utilities;

namespace OltMessages
{
    public class DbaTokensAdvanced : AutoPackMessage, ILinkLabel, ISetMessage, IGetMessage
    {
        [MessageField(PackAttributes.NoAutoData)]
        public Directions Dir;
        [MessageField(PackAttributes.NoAutoData)]
        public OltCommunicationLib.LogicalLinkLabel Link = OltCommunicationLib.LogicalLinkLabel.Default;
        [MessageField(PackAttributes.All)]
        public ushort DbaTokens = 0;
        [MessageField(PackAttributes.All)]
        public ushort SchMinTokens = 0;
        [MessageField(PackAttributes.All)]
        public ushort SchMaxTokens = 0;
        [MessageField(PackAttributes.All)]
        public byte ForceReports = 1;

        public DbaTokensAdvanced(MacAddress link)
        {
            // The MAC is turned into a LogicalLinkLabel by a cast. The LinkLabel setter reaches
            // the same field through the LogicalLinkLabel constructor instead.
            Link = (LogicalLinkLabel)link;
            SetToGetMessage();
        }

        public DbaTokensAdvanced()
        {
            SetToGetMessage();
        }

        #region ILinkLabel Members

        public MacAddress LinkLabel
        {
            get
            {
                return Link.linkMac;
            }
            set
            {
                Link = new LogicalLinkLabel(value);
            }
        }
        #endregion

        public void SetToSetMessage()
        {
            SetType(MessageTypes.SetMessage, MessageIds.SetAdvancedSlaWeights);
        }

        public void SetToGetMessage()
        {
            SetType(MessageTypes.corrTagNoTestNoCount, MessageIds.GetAdvancedSlaWeights);
        }
    }
}
