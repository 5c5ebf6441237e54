using System;
using System.Collections.Generic;
using System.Linq;

namespace Utilities
{
	public static class CollectionExtensions
	{
		/// <summary>Index of the first item that matches, or -1 (as List.FindIndex).</summary>
		public static int FindIndex<T>(this IList<T> list, Predicate<T> match)
		{
			for (int i = 0; i < list.Count; i++)
				if (match(list[i]))
					return i;
			return -1;
		}

		/// <summary>Runs the action on every item (as List.ForEach).</summary>
		public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
		{
			foreach (T item in items)
				action(item);
		}

		/// <summary>True when both sequences hold equal items in the same order.</summary>
		public static bool IsCollectionEqual<T>(this IEnumerable<T> first, IEnumerable<T> second, IEqualityComparer<T> comparer)
		{
			return first.SequenceEqual(second, comparer);
		}
	}
}
