/*
 * Byte-coded per-port VLAN tag handling: pass unmodified, add or remove.
 */
namespace PcHostGui.Templates.ONU_Templates
{
    public enum OnuPortVlanTagModification : byte
	{
		PassUnmodified	= 0,
		AddTag			= 1,
		RemoveTag		= 2
	}
}
