using System;

namespace Utilities
{
	/// <summary>Event data that carries one item.</summary>
	public class SimpleEventArgs<T> : EventArgs
	{
		public T Item { get; private set; }

		public SimpleEventArgs(T item)
		{
			Item = item;
		}
	}

	public delegate void SimpleEventHandler<T>(object sender, SimpleEventArgs<T> e);
}
