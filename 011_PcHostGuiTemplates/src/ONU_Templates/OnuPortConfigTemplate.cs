/*
 * Port configuration for ONU user ports, which reports IsOltPort as false so the shared base sends
 * only ONU port messages.
 */
namespace PcHostGui.Templates.ONU_Templates
{
    [OnuPortSettingsAttribute(OltProductIds.All, OnuProductIds.All, PortNums.AllUser)]
    public class OnuPortConfigTemplate : Common_Templates.PortConfigTemplate
    {
        public OnuPortConfigTemplate(OnuPortTemplate pParent)
            : base(pParent)
        {
        }

        public override bool IsOltPort
        {
            get
            {
                return false;
            }
        }
    }
}
