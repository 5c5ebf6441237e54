namespace Utilities
{
	/// <summary>
	/// Summary description for ListModification.
	/// </summary>
	public enum ListModification
	{
		/// <summary>
		/// Kinds of change reported when a list is modified.
		/// </summary>
		Cleared,
		ItemAdded,
		ItemModified,
		ItemRemoved,
		RangeAdded,
		RangeRemoved
	}
}
