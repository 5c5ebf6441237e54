using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Utilities
{
	/// <summary>
	/// An ObservableCollection whose change notifications can be held back while a batch of
	/// changes is made; one Reset is raised when they resume.
	/// </summary>
	public class SuspendableObservableCollection<T> : ObservableCollection<T>
	{
		private bool suspended;
		private bool changedWhileSuspended;

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (suspended)
				changedWhileSuspended = true;
			else
				base.OnCollectionChanged(e);
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (!suspended)
				base.OnPropertyChanged(e);
		}

		public void SuspendNotifications()
		{
			suspended = true;
		}

		public void ResumeNotifications()
		{
			suspended = false;
			if (changedWhileSuspended)
			{
				changedWhileSuspended = false;
				OnPropertyChanged(new PropertyChangedEventArgs("Count"));
				OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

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

		/// <summary>Removes every item that matches, with one notification; returns how many were removed.</summary>
		public int RemoveAll(Predicate<T> match)
		{
			int removed = 0;
			SuspendNotifications();
			try
			{
				for (int i = Count - 1; i >= 0; i--)
					if (match(this[i]))
					{
						RemoveAt(i);
						removed++;
					}
			}
			finally
			{
				ResumeNotifications();
			}
			return removed;
		}
	}
}
