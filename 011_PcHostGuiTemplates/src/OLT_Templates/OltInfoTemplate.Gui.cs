namespace PcHostGui.Templates.OLT_Templates
{
    // Read by FormMain (Restore Defaults) and the device trees.
    public partial class OltInfoTemplate
    {
        /// <summary>The OLT reports its NVS as in use (TkOltNvsState, read by the StateManager).</summary>
        public bool SupportsNvs { get { return Olt.NvsEnabled.EnabledCurrent; } }

        /// <summary>EPON ports: every port but the broadcast one (see GetNumPorts).</summary>
        public int NumEponPorts { get { return GetNumPorts() - 1; } }
    }
}
