/*
 * Enumeration of filter parameter kinds; only None is defined.
 */
namespace PcHostGui
{
	public enum FilterParameterTypes
	{
		None,
	}
}
