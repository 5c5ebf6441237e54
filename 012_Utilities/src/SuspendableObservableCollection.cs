using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Utilities
{
	/// <summary>
	/// An ObservableCollection with the sorted insert and bulk remove the WPF device tree uses.
	/// </summary>
	public class SuspendableObservableCollection<T> : ObservableCollection<T>
	{
		/// <summary>
		/// Inserts before the first item that the new item compares less than (item.CompareTo(other) &lt; 0),
		/// else at the end. An empty collection compares nothing.
		/// </summary>
		public void InsertSorted(T item)
		{
			int i = 0;
			while (i < Count && Comparer<T>.Default.Compare(item, this[i]) >= 0)
				i++;
			Insert(i, item);
		}

		/// <summary>Removes every item that matches; returns how many were removed.</summary>
		public int RemoveAll(Predicate<T> match)
		{
			int removed = 0;
			for (int i = Count - 1; i >= 0; i--)
				if (match(this[i]))
				{
					RemoveAt(i);
					removed++;
				}
			return removed;
		}
	}
}
