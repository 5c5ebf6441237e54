/*
 * Gives a port a label built from its port number.
 */
namespace PcHostGui.Templates.Common_Templates
{
    public abstract partial class PortTemplate
    {
        public PortLabel PortLabel { get { return new PortLabel(PortNum); } }
    }
}
