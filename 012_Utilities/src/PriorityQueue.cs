/*
 * A binary min-heap of objects held in an ArrayList. Each object is wrapped with an insertion
 * tick, so equal objects leave in the order they were added. Stored objects must implement
 * IComparable; the smallest comes out first.
 */
using System;
using System.Collections;

namespace Utilities
{
	public class PriorityQueue
	{
		protected ArrayList store = new ArrayList();
		/// <summary>
		/// Orders entries by the wrapped object, then by tick, so no two live entries compare
		/// equal.
		/// </summary>
		private class PqEntry : IComparable
		{
			private UInt64 tick ;
			public Object o ;
			public PqEntry(Object o, UInt64 tick)
			{
				this.tick = tick ;
				this.o = o ;
			}

			public int CompareTo(Object obj)
			{
				PqEntry x= (PqEntry)obj ;
				int res = ((IComparable)o).CompareTo(x.o) ;
				if (res == 0)
				{
					return tick.CompareTo(x.tick) ;
				}
				return res ;
			}

		}

		/// <summary>
		/// Grows by one per Enqueue and resets to 0 when the queue empties, since no older entry
		/// remains to compare against.
		/// </summary>
		UInt64 curTick = 0 ;

		public void Clear()
		{
			store.Clear();
		}

		public PriorityQueue()
		{
		}

		/// <summary>
		/// Heap index arithmetic for a zero-based array: the children of node 1 are nodes 3 and 4,
		/// and the parent of both is (3-1)/2 = (4-1)/2 = 1.
		/// </summary>
		private int Parent(int i)
		{
			return (i-1)/2 ;
		}

		private int LChild(int i)
		{
			return 2*i+1 ;
		}

		private int RChild(int i)
		{
			return 2*i+2 ;
		}


		public bool LessThan(int i, int j)
		{
			return ((IComparable)store[i]).CompareTo(store[j]) < 0 ;
		}

		public void SwapNodes(int i, int j)
		{
			Object tmp = store[i] ;
			store[i] = store[j] ;
			store[j] = tmp ;
		}

		public void Enqueue(Object o)
		{
			// Sift-up: the new entry swaps with its parent while it is smaller. For example,
			// adding 0 to [1,3,2] puts it at index 3, swaps it with 3 at index 1, then with 1 at
			// index 0, giving [0,1,2,3].
			store.Add(new PqEntry(o,curTick++)) ;

			int cur = store.Count-1 ;

			while (cur != 0)
			{
				if (LessThan(cur,Parent(cur)))
				{
					SwapNodes(cur,Parent(cur)) ;
					cur=Parent(cur) ;
				} 
				else
				{
					break ;
				}
			}

		}

		public Object Front()
		{		
			// Returns null on an empty queue, which is indistinguishable from a stored null.
			if (store.Count == 0) return null ;
			return ((PqEntry)store[0]).o ;
		}

		public Object Dequeue()
		{
			if (store.Count ==0) return null ;

			Object retVal = ((PqEntry)store[0]).o ;

			// The last entry moves to the root, then sinks while any child is not larger than it.
			store[0] = store[store.Count-1] ;
			store.RemoveAt(store.Count-1) ;

			int cur = 0 ;
			while ( LChild(cur) < store.Count )
			{
				bool swapRChild = false ;
				bool swapLChild = !LessThan(cur,LChild(cur)) ;

				if (RChild(cur) < store.Count) 
				{
					swapRChild = !LessThan(cur,RChild(cur)) ;
				}	
		
				// When both children qualify, the swap goes to the smaller child so the heap order
				// holds. For example, with root 5 and children 2 and 3, 5 swaps with 2.
				if (swapRChild && swapLChild)
				{
					if (LessThan(LChild(cur),RChild(cur)))
					{
						swapRChild = false ;
					}
					else
					{
						swapLChild = false ;
					}
				}

				if (swapRChild)
				{
					SwapNodes(cur,RChild(cur)) ;
					cur = RChild(cur) ;
				}
				else if (swapLChild)
				{
					SwapNodes(cur,LChild(cur)) ;
					cur = LChild(cur) ;
				}
				else 
				{
					break ;
				}
			}

			if (Count == 0 ) curTick = 0 ;

			return retVal ;
		}

		public int Count
		{
			get {return store.Count ;}
		}
	}	//end of priority queue class
}
