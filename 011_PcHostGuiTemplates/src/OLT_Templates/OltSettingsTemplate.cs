
/*
 * Base for settings stored under an OLT template: the parent is cast to OltTemplate and used as
 * the first-class device behind Comm and IsConnected.
 */
namespace PcHostGui.Templates.OLT_Templates
{
    public abstract class OltSettingsTemplate : DeviceTemplate
    {
        public OltSettingsTemplate(string pName, OltTemplate pParent)
            : base(pName, pParent)
        {
        }

        public OltTemplate Olt { get { return (OltTemplate)Parent; } }

        public override FirstClassDeviceTemplate FirstClassDevice
        {
            get { return Olt; }
        }
    }
}
