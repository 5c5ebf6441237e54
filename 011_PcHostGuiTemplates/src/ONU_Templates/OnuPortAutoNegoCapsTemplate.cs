/*
 * Reads an ONU port's advertised and supported auto-negotiation capabilities with one
 * TkOnuPortAutoNegoCaps get, and writes back only the advertised set. The attribute's
 * PortNums.AllUser clears bit 0, so the template covers every port except the PON port 0.
 */
using VelvaLin;
using VelvaLin.PortManagement;
using PcHostGui.Templates.Common_Templates;

namespace PcHostGui.Templates.ONU_Templates
{
    /// <summary>
    /// Auto-negotiation capabilities of an ONU port (TkOnuPortAutoNegoCaps): the advertised set,
    /// which can be set, and the set the PHY supports, which is read only.
    /// </summary>
    [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.AllUser)]
    public class OnuPortAutoNegoCapsTemplate : PortSettingsTemplate
    {
        [AutoSave]
        public AutoNegoCaps CurrentAutoNegoCaps = AutoNegoCaps.None;
        [AutoSave]
        public AutoNegoCaps PhysicalAutoNegoCaps = AutoNegoCaps.None;

        public OnuPortAutoNegoCapsTemplate(OnuPortTemplate pParent) : base("Auto-Negotiation Capabilities", pParent) { }

        protected override bool ApplySingleInner()
        {
            TkOnuPortAutoNegoCaps msg = new TkOnuPortAutoNegoCaps();
            msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            // Only currentCaps is sent; PhysicalAutoNegoCaps never goes to the device. The cast
            // keeps the numeric bits, so both enums must use the same bit for each capability.
            msg.currentCaps = (TkOnuAutoNegoCaps)CurrentAutoNegoCaps;
            return Comm.SendSet(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOnuPortAutoNegoCaps msg = new TkOnuPortAutoNegoCaps();
            msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            CurrentAutoNegoCaps = (AutoNegoCaps)msg.currentCaps;
            PhysicalAutoNegoCaps = (AutoNegoCaps)msg.physicalCaps;
            return true;
        }
    }
}
