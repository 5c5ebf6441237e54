/*
 * Mirrors the LACP pass-through link bitmap of one ONU user port, kept in the inherited Bitmap.
 * Apply sends Bitmap as linkBmp in a set message. The message targets the port with a
 * TkTaggedOnuPortLabel built from the ONU MAC and the parent port number. Revert reads linkBmp
 * with a get and overwrites Bitmap only when the get succeeds.
 */
using VelvaLin;
using VelvaLin.Orphan;
using PcHostGui.Templates.Common_Templates;


namespace PcHostGui.Templates.ONU_Templates
{
    [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.UserNonSwitch)]
    public class OnuLacpPassThroughTemplate : FrameForwardingTemplate
    {
        /// <summary>
        /// Casts Parent, which the constructor receives as an OnuPortTemplate.
        /// </summary>
        public OnuPortTemplate Port { get { return (OnuPortTemplate)Parent; } }
        public override OnuTemplate Onu { get { return Port.Onu; } }
        public override FirstClassDeviceTemplate FirstClassDevice { get { return Onu; } }

        public OnuLacpPassThroughTemplate(OnuPortTemplate pParent) : base("LACP Pass Through", pParent) {}

        protected override bool ApplySingleInner()
        {
            TkOnuPortLacpConfig msg = new TkOnuPortLacpConfig();
            msg.target = new TkTaggedOnuPortLabel(FirstClassDevice.Mac, (int)Port.PortNum);
            msg.linkBmp = Bitmap;
            return Comm.SendSet(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOnuPortLacpConfig msg = new TkOnuPortLacpConfig();
            msg.target = new TkTaggedOnuPortLabel(FirstClassDevice.Mac, (int)Port.PortNum);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            Bitmap = msg.linkBmp;
            return true;
        }
    }
}
