/*
 * Reads and sets how many multicast groups a TELBEZO ONU port may join, through one
 * TkTelbezoOnuPortMulticastGroupsMax message. PortNums.All includes port 0.
 */
using PcHostGui.Templates.Common_Templates;
using VelvaLin;
using VelvaLin.Telbezo;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    /// <summary>
    /// Most multicast groups a TELBEZO ONU port may join (TkTelbezoOnuPortMulticastGroupsMax).
    /// </summary>
    [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.All, OperationModes.Telbezo)]
    public class OnuTelbezoPortGroupMaxTemplate : PortSettingsTemplate
    {
        /// <summary>
        /// The field is a byte, so the limit runs from 0 to 255. The initial 0 holds until the
        /// first successful revert.
        /// </summary>
        [AutoSave]
        public byte MaxGroups = 0;

        public OnuTelbezoPortGroupMaxTemplate(OnuPortTemplate pParent)
            : base("TELBEZO Multicast Group Max", pParent)
        {
        }

        protected override bool ApplySingleInner()
        {
            TkTelbezoOnuPortMulticastGroupsMax msg = new TkTelbezoOnuPortMulticastGroupsMax();
            // The port number goes into the label as it is, with no cast.
            msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, this.PortNum);
            msg.maxGroups = MaxGroups;
            return Comm.SendSet(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkTelbezoOnuPortMulticastGroupsMax msg = new TkTelbezoOnuPortMulticastGroupsMax();
            msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, this.PortNum);
            // On any result but OK, MaxGroups keeps its value and false is returned.
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            MaxGroups = msg.maxGroups;
            return true;
        }
    }
}
