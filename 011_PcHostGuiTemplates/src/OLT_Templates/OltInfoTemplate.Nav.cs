namespace PcHostGui.Templates.OLT_Templates
{
    public partial class OltInfoTemplate
    {
        /// <summary>Network-side ports: every port but the EPON port 0 (see OltPortTemplate.NiceName).</summary>
        public ushort NumNniPorts { get { return (ushort)(GetNumPorts() - 1); } }
    }
}
