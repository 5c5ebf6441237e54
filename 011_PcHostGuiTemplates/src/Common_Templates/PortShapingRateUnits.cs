namespace PcHostGui.Templates.Common_Templates
{
    /// <summary>
    /// Port Shaping Rate Units
    /// </summary>
    public enum PortShapingRateUnits : byte
    {
        /// <summary>
        /// Numeric values are fixed by the byte underlying type; keep them stable when adding
        /// units.
        /// </summary>
        Kbps            = 0,
        FramesPerSecond = 1
    }
}
