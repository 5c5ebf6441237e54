/*
 * Selects which field supplies CoS input priority, stored as a byte code.
 */
namespace PcHostGui.Templates.ONU_Templates
{
    public enum OnuCosInputPriorityTypes : byte
	{
		Cos				= 0,
		Tos				= 1,
		TrafficClass	= 2
	}
}
