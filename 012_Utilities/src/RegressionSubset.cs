/*
 * Names regression runs with one bit each, so runs can be OR'ed together; All sets all ten bits,
 * 0x3FF.
 */
namespace Utilities
{
	/// <summary>
	/// Summary description for RegressionSubset.
	/// </summary>
	public enum RegressionSubset
	{
		Quick = 0x001,
		Nightly = 0x002,
		Weekend = 0x004,
		Subset4 = 0x008,
		Subset5 = 0x010,
		Subset6 = 0x020,
		Subset7 = 0x040,
		Subset8 = 0x080,
		Subset9 = 0x100,
		Subset10 = 0x200,
		All = Quick | Nightly | Weekend | Subset4 | Subset5 | Subset6 | Subset7 | Subset8 | Subset9 | Subset10
	}
}
