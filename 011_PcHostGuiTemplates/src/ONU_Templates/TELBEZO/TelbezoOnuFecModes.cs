/*
 * FEC state codes start at 1, so the default 0 matches no member.
 */
namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    public enum TelbezoOnuFecModes
    : int
    {
        Unknown                 = 1,
        EnabledOrSupported      = 2,
        DisabledOrNotSupported  = 3
    }
}
