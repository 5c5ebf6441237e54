/*
 * Int-coded port VLAN mode: transparent, tag or translate.
 */
namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    public enum TelbezoOnuPortVlanModes
    : int
    {
        Transparent = 0,
        Tag         = 1,
        Translate   = 2
    }
}
