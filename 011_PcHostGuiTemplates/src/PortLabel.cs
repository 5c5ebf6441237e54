namespace PcHostGui.Templates
{
    /// <summary>
    /// The short name of a device port for display: port 0 is the EPON port, the others are the
    /// OLT's network (NNI) ports or the ONU's user (UNI) ports.
    /// </summary>
    public class PortLabel
    {
        public ushort PortNum { get; private set; }

        public PortLabel(ushort pPortNum) { PortNum = pPortNum; }

        public string ToOltString() { return (PortNum == 0 ? "EPON " : "NNI ") + PortNum; }

        public string ToOnuString() { return (PortNum == 0 ? "EPON " : "UNI ") + PortNum; }
    }
}
