namespace PcHostGui.Templates.ONU_Templates
{
    public partial class OnuTemplate
    {
        /// <summary>The vendor OAM sets this ONU speaks, from its operation mode.</summary>
        public VendorOamTypes GetVendorOamSupported()
        {
            OperationModes mode = GetOperationMode();
            VendorOamTypes ret = VendorOamTypes.None;
            if ((mode & OperationModes.Ixnedex) != 0)
                ret |= VendorOamTypes.Ixnedex;
            if ((mode & OperationModes.Telbezo) != 0)
                ret |= VendorOamTypes.Telbezo;
            return ret;
        }
    }
}
