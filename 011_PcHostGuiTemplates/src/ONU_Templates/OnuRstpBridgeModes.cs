/*
 * Byte-coded RSTP bridge setting: disabled, passthrough or enabled.
 */
namespace PcHostGui.Templates.ONU_Templates
{
    public enum OnuRstpBridgeModes : byte
    {
        Disabled = 0,
        Passthrough = 1,
        Enabled = 2
    }
}
