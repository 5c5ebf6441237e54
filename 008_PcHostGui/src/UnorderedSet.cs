using System;
using System.Collections.Generic;

namespace PcHostGui
{
    /// <summary>A set without order (the device trees' attached sessions and visible menu items).</summary>
    public class UnorderedSet<T> : HashSet<T>
    {
        public List<T> FindAll(Predicate<T> match)
        {
            List<T> found = new List<T>();
            foreach (T item in this)
                if (match(item))
                    found.Add(item);
            return found;
        }

        public void RemoveRange(IEnumerable<T> items)
        {
            ExceptWith(items);
        }
    }
}
