/*
 * Runs a randomized stress test of PriorityQueue against an ArrayList kept sorted by insertion.
 * Each step either enqueues a random value into both, or dequeues from both and checks that the
 * same object came out. Any mismatch in count or object throws.
 */
using System;
using System.Diagnostics;
using System.Collections;

namespace Utilities
{
	/// <summary>
	/// Summary description for PriorityQueueTest.
	/// </summary>
	public class PriorityQueueTest
	{
		//Used for testing it out
		private class TestClass : IComparable
		{
			public int priVal;
			public TestClass(int priVal)
			{
				this.priVal = priVal;
			}

			public int CompareTo(object obj)
			{
				return priVal.CompareTo(((TestClass)obj).priVal);
			}

			public override string ToString()
			{
				return priVal.ToString();
			}
		}

		public static void TestPriorityQueue()
		{
			PriorityQueue pQ = new PriorityQueue();

			ArrayList list = new ArrayList();
			Random rand = new Random();

			// Progress is written every maxRuns/10 = 1,000,000 steps.
			int maxRuns = 10000000;
			for (int i=0; i<maxRuns; i++)
			{
				if (i % (maxRuns/10) == 0)
				{
					Debug.WriteLine("Test at "+i+" of "+maxRuns);
				}
				TestClass x = new TestClass(rand.Next());
				if (list.Count != pQ.Count) throw new Exception("Counts do not match!");

				if (rand.Next() % 2 == 0)
				{
					//Enqueue item
					pQ.Enqueue(x);
					list.Add(x);
					int cur = list.Count - 1;
					// Keeps the list in descending order so the smallest is last. A new item moves
					// left past any entry it is greater than or equal to, so among equal values
					// the oldest stays nearer the end and leaves first, matching the queue's tick
					// tie-break.
					while (cur > 0)
					{
						IComparable a = (IComparable)list[cur];
						int cmpRes = a.CompareTo(list[cur-1]);
						if (cmpRes >= 0)
						{
							Object o = list[cur];
							list[cur] = list[cur-1];
							list[cur-1] = o;
						}
						else
						{
							break;
						}
						cur--;
					}
				}
				else
				{
					//Pull item
					if (list.Count != 0)
					{
						Object o1 = list[list.Count - 1];
						list.RemoveAt(list.Count - 1);

						Object o2 = pQ.Dequeue();

						// Compares references, so the test checks that the queue returns the exact
						// same object, not just an equal one.
						if (o1 != o2) throw new Exception("Dequeued elements unequal!");
					}
				}
			}

			Debug.WriteLine("Priority queue test exited successfully");
		}
	}
}
