using PcHostGui.Templates.Common_Templates;

namespace PcHostGui.Templates
{
    // Read by the device window's navigation tree (TemplateNavNode) and the device tree's refresh.
    public abstract partial class DeviceTemplate
    {
        /// <summary>
        /// A feature kept only for older setups, shown when Settings.ShowLegacyFeatures is on. No
        /// template of this version is one.
        /// </summary>
        public virtual bool IsLegacyFeature { get { return false; } }

        /// <summary>
        /// Valid on the device it belongs to (product codes and operation mode) and, under a port,
        /// on that port's number.
        /// </summary>
        public bool ValidOnParent()
        {
            if (!ValidOn(FirstClassDevice))
                return false;
            for (Template t = this; t != null; t = t.Parent)
                if (t is PortTemplate)
                    return ValidOnPortNumber(((PortTemplate)t).PortNum);
            return true;
        }
    }
}
