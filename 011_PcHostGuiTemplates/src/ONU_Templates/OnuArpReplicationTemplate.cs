/*
 * Mirrors the ARP replication destination bitmap of one ONU port, kept in the inherited Bitmap.
 * Apply sends Bitmap in a set message addressed by the ONU MAC and the parent port number. Revert
 * fetches the bitmap with a get and overwrites Bitmap only when the get succeeds.
 */
using VelvaLin.Orphan;
using VelvaLin;
using System.Windows.Forms;
using PcHostGui.Templates.Common_Templates;


namespace PcHostGui.Templates.ONU_Templates
{
    [OnuPortSettings(OltProductIds.All, OnuProductIds.TK3701, PortNums.AllNonSwitch)]
    public class OnuArpReplicationTemplate : FrameForwardingTemplate
    {
        /// <summary>
        /// Parent is cast to OnuPortTemplate, which is what the constructor receives. Onu and
        /// FirstClassDevice both reach the ONU through this property, so every message carries the
        /// ONU's MAC.
        /// </summary>
        public OnuPortTemplate Port { get { return (OnuPortTemplate)Parent; } }
        public override OnuTemplate Onu { get { return Port.Onu; } }
        public override FirstClassDeviceTemplate FirstClassDevice { get { return Onu; } }

        public OnuArpReplicationTemplate(OnuPortTemplate pParent) : base("ARP Replication", pParent) {}

        protected override bool ApplySingleInner()
        {
            TkOnuArpReplicationDestination msg = new TkOnuArpReplicationDestination();
            msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)Port.PortNum);
            msg.destBmp = Bitmap;
            return Comm.SendSet(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOnuArpReplicationDestination msg = new TkOnuArpReplicationDestination();
            msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)Port.PortNum);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            Bitmap = msg.destBmp;
            return true;
        }
    }
}
