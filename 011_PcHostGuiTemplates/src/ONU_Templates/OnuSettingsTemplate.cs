/*
 * Base for settings stored under an ONU template: the parent is cast to OnuTemplate and used as
 * the first-class device behind Comm and IsConnected.
 */
namespace PcHostGui.Templates.ONU_Templates
{
    public abstract class OnuSettingsTemplate : DeviceTemplate
    {
        public OnuSettingsTemplate(string pName, OnuTemplate pParent)
            : base(pName, pParent)
        {
        }

        public OnuTemplate Onu { get { return (OnuTemplate)Parent; } }

        public override FirstClassDeviceTemplate FirstClassDevice
        {
            get { return Onu; }
        }
    }
}
