using System;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using VelvaLin.Telbezo;

namespace PcHostGui.Templates.Common_Templates
{
    /// <summary>
    /// encapsulates the abstract settings of a port for any type of dsmac.
    /// </summary>
    /// <remarks>since it doesn't add any functionality to any type of dsmac, it would be confusing to separate out the two into separate categories.</remarks>
    public abstract class PortSettingsTemplate : DeviceTemplate
    {
        public PortSettingsTemplate(string pName, PortTemplate pParent)
            : base(pName, pParent)
        {
        }

        public PortTemplate Port
        {
            // Parent must be a PortTemplate. The device, and with it the connection and validity
            // checks, comes from the owning port.
            get { return (PortTemplate)Parent; }
        }

        public UInt16 PortNum
        {
            get { return Port.PortNum; }
        }

        public override FirstClassDeviceTemplate FirstClassDevice
        {
            get
            {
                return Port.FirstClassDevice;
            }
        }
    }
}
