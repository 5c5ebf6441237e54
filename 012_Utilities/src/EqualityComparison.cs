using System;
using System.Collections.Generic;

namespace Utilities
{
	/// <summary>An IEqualityComparer built from a comparison delegate.</summary>
	public class EqualityComparison<T> : IEqualityComparer<T>
	{
		private readonly Func<T, T, bool> comparison;

		public EqualityComparison(Func<T, T, bool> comparison)
		{
			this.comparison = comparison;
		}

		public bool Equals(T x, T y)
		{
			return comparison(x, y);
		}

		/// <summary>The delegate gives no hash, so every item hashes alike and Equals decides.</summary>
		public int GetHashCode(T obj)
		{
			return 0;
		}
	}
}
