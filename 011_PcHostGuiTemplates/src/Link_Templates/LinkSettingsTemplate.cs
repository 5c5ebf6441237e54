/*
 * Base for settings that belong to a link: Link casts the parent to LinkTemplate, and that same
 * link serves as the first-class device.
 */
using Utilities;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Templates.Link_Templates
{
  public abstract class LinkSettingsTemplate : DeviceTemplate
  {
    public LinkSettingsTemplate(string pName, LinkTemplate pParent)
      : base(pName, pParent)
    { }
    public LinkTemplate Link
    {
      get { return (LinkTemplate)Parent; }
    }

    public override FirstClassDeviceTemplate FirstClassDevice
    {
      get { return this.Link; }
    }
  }
}
