namespace Utilities
{
	/// <summary>
	/// Summary description for DictionaryModification.
	/// </summary>
	public enum DictionaryModification
	{
		/// <summary>
		/// Kinds of change reported when a dictionary is modified.
		/// </summary>
		Cleared,
		ItemAdded,
		ItemModified,
		ItemRemoved
	}
}
