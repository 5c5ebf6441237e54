using System;
using System.Collections;
using System.Collections.Generic;

namespace Utilities
{
    /// <summary>
    /// A hash list class combining array lists and hash lists.
    /// The values contained in the list are accessed by their key:
    /// pList["foo"] = 1;
    /// 
    /// Keys are matched by their hash code and Equals. Like hash tables, this list offers no sorting.
    /// 
    /// This class is good for short lists, because it scans the elements linearly.
    /// Enumerating the list yields its keys.
    /// 
    /// </summary>
    public class ListHashTable : ICollection
    {
        #region ' members '

        /// <summary>
        /// Each element is a DictionaryEntry, kept in insertion order; duplicate keys are never
        /// stored because every write first scans for a matching key.
        /// </summary>
        private ArrayList _lst;
        
        #endregion

        #region ' properties '

        /// <summary>
        /// Gets or sets the value associated with the specified key (identifier)
        /// If the list doesn't contains the identifier, it add an entry <identifier, value>
        /// </summary>
        /// <value>The value at the index.</value>
        public object this[object pKey]
        {
            get
            {
                // test with the hashcode test if we can found the identifier
                // in this list 
                int hash = pKey.GetHashCode();
                // Implement Linear Search!!!
                foreach (DictionaryEntry entry in _lst)
                {
                    // Keys match on hash code and Equals. A null key throws when its hash code is
                    // taken.
                    if (entry.Key.GetHashCode() == hash && object.Equals(entry.Key, pKey))
                        return entry.Value;
                }
                // A missing key and a key stored with a null value both return null, so use
                // Contains to tell them apart.
                return null;
             }
            set
            {
                // Lookup is linear, so setting n distinct keys costs on the order of n squared
                // hash calls; keep lists short.
                int hashKey = pKey.GetHashCode();
                for (int i = 0; i < this.Count; i++)
                {
                    if (((DictionaryEntry)_lst[i]).Key.GetHashCode() == hashKey && object.Equals(((DictionaryEntry)_lst[i]).Key, pKey))
                    {
                        // Replacing in place keeps the entry at its original position, so
                        // enumeration order stays the insertion order of the first write; the
                        // stored key becomes the new pKey object.
                        _lst[i] = new DictionaryEntry(pKey, value);
                        return;
                    }
                }
                // Reached only when no entry holds an equal key, so the list never holds two
                // equal keys.
                _lst.Add(new DictionaryEntry(pKey, value));
            }
        }
        /// <summary>
        /// Gets the number of elements contained in the list
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                return _lst.Count;
            }
        }
        /// <summary>
        /// Gets the Icollection contaning the keys of the list
        /// </summary>
        /// <value>The keys.</value>
        public ICollection Keys
        {
            get
            {
                // Builds a fresh copy on each call; changes to the returned list do not touch this
                // table and it does not track later changes.
                ArrayList v = new ArrayList();
                foreach (DictionaryEntry e in _lst)
                {
                    v.Add(e.Key);
                }
                return v;
            }
        }
        /// <summary>
        /// Gets the ICollection contaning the values of the list
        /// </summary>
        /// <value>The values.</value>
        public ICollection Values
        {
            get
            {
                ArrayList v = new ArrayList();
                foreach (DictionaryEntry e in _lst)
                {
                    v.Add(e.Value);
                }
                return v;
            }
        }
        #endregion

        #region ' constructors '

        /// <summary>
        /// Initializes a new instance of the <see cref="ListHashTable"/> class.
        /// </summary>
        public ListHashTable()
        {
            _lst = new ArrayList();
        }
        #endregion

        #region ' public methods '

        /// <summary>
        /// Determines whether the specified identifier is in this list.
        /// </summary>
        /// <param name="pKey">The key (identifier).</param>
        /// <returns>
        /// 	<c>true</c> if the list contains the specified identifier; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(object pKey)
        {
            // test with the hashcode test if we can found the identifier
            // in this list 
            int hash = pKey.GetHashCode();
            // Implement Linear Search!!!
            foreach (DictionaryEntry entry in _lst)
            {
                // Same rule as the indexer: hash code and Equals.
                if (entry.Key.GetHashCode() == hash && object.Equals(entry.Key, pKey))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Determines whether the specified identifier is in this list.
        /// </summary>
        /// <param name="pKey">The key.</param>
        /// <returns>
        /// 	<c>true</c> if list contains the specified identifier; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(object pKey)
        {
            return Contains(pKey);
        }

        public bool ContainsValue(object pValue)
        {
            foreach (DictionaryEntry entry in _lst)
            {
                // Values are compared by CompareTo where both sides are IComparable, otherwise by
                // Equals.
                if (CompareWithIComparable(entry.Value, pValue))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Adds an entry <identifier, value> to the list.
        /// </summary>
        /// <param name="pKey">The identifer</param>
        /// <param name="pValue">The vakue.</param>
        public void Add(object pKey, object pValue)
        {
            // Add never overwrites: if the key is present the call silently does nothing, unlike
            // the indexer setter.
            if(!this.Contains(pKey))
                this[pKey] = pValue;
        }
        /// <summary>
        /// Removes the entry <identifier, value> off the list.
        /// </summary>
        /// <param name="pKey">The identifier.</param>
        public void Remove(object pKey)
        {
            // Implement Linear Search!!!
            int hash = pKey.GetHashCode();
            for (int i = 0; i < _lst.Count; i++)
            {
                if (((DictionaryEntry)_lst[i]).Key.GetHashCode() == hash && object.Equals(((DictionaryEntry)_lst[i]).Key, pKey))
                {
                    // At most one entry can match, so stopping after the first removal loses
                    // nothing.
                    _lst.RemoveAt(i);
                    return;
                }
            }
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            _lst.Clear();
        }
        /// <summary>
        /// Gets a value indicating whether access to the <see cref="T:System.Collections.ICollection"></see> is synchronized (thread-safe).
        /// </summary>
        /// <value></value>
        /// <returns>true if access to the <see cref="T:System.Collections.ICollection"></see> is synchronized (thread-safe); otherwise, false.
        /// </returns>
        /// 
        public bool IsSynchronized
        {
            get
            {
                return _lst.IsSynchronized;
            }
        }
        /// <summary>
        /// Copies the elements of the <see cref="T:System.Collections.ICollection"></see> to an <see cref="T:System.Array"></see>, starting at a particular <see cref="T:System.Array"></see> index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array"></see> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"></see>. The <see cref="T:System.Array"></see> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <paramref name="array"></paramref> at which copying begins.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// 	<paramref name="index">index</paramref> is less than zero.</exception>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="array">array</paramref> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// 	<paramref name="array">array</paramref> is multidimensional.-or-<paramref name="array">array</paramref>does not have zero-based indexing.-or-The number of elements in the source <see cref="T:System.Collections.ICollection"></see> is greater than the available space from <paramref name="index">index</paramref> to the end of the destination <paramref name="array">array</paramref>.-or-The type of the source <see cref="T:System.Collections.ICollection"></see> cannot be cast automatically to the type of the destination <paramref name="array">array</paramref>.</exception>
        public void CopyTo(Array pArray, int pIndex)
        {
            // Copies DictionaryEntry items, not keys, although enumeration yields keys.
            _lst.CopyTo(pArray, pIndex);
        }
        /// <summary>
        /// Gets an object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"></see>.
        /// </summary>
        /// <value></value>
        /// <returns>An object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"></see>.
        /// </returns>
        /// 
        public object SyncRoot
        {
            get
            {
                return _lst.SyncRoot;
            }
        }
        /// <summary>
        /// Gets the i enumerator.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // Enumerates a snapshot of the keys, so the table may be changed during a foreach
            // without an enumeration error.
            return this.Keys.GetEnumerator();
        }

        #endregion

        #region ' private static helpers '

        private static bool CompareWithIComparable(object p1, object p2)
        {
            if (p1 is IComparable && p2 is IComparable)
            {
                // CompareTo on mismatched types can throw ArgumentException, which escapes from
                // ContainsValue.
                if (((IComparable)p1).CompareTo(p2) == 0)
                    return true;
            }
            // Fallback for values that are not IComparable; Equals is used, and two nulls
            // compare equal.
            if (object.Equals(p1, p2)) // comparing equal values
                return true;

            return false;
        }
        #endregion
    }

    /// <summary>
    /// #Generic# A hash list class combining array lists and hash lists.
    /// The values contained in the list are accessed by their key:
    /// pList["foo"] = 1;
    /// 
    /// Keys are matched by their hash code and equality. Like hash tables, this list offers no sorting.
    /// 
    /// This class is good for short lists, because it scans the elements linearly.
    /// 
    /// </summary>
    public class ListHashTable<TKey, TValue>
    {
        #region ' members '

        /// <summary>
        /// Insertion order, one entry per key; keys match on hash code and equality.
        /// </summary>
        private List<KeyValuePair<TKey, TValue>> _lst;
        #endregion

        #region ' properties '

        /// <summary>
        /// Gets or sets the value associated with the specified key (identifier)
        /// If the list doesn't contains the identifier, it add an entry <identifier, value>
        /// </summary>
        /// <value>The value at the index.</value>
        public TValue this[TKey pKey]
        {
            get
            {
                // test with the hashcode test if we can found the identifier
                // in this list 
                int hash = pKey.GetHashCode();
                // Implement Linear Search!!!
                foreach (KeyValuePair<TKey, TValue> entry in _lst)
                {
                    // A null reference-type key throws here; keys are matched by hash code and equality.
                    if (entry.Key.GetHashCode() == hash && EqualityComparer<TKey>.Default.Equals(entry.Key, pKey))
                        return entry.Value;
                }
                // A missing key yields default(TValue), e.g. 0 for int, which cannot be told apart
                // from a stored 0 without ContainsKey.
                return default(TValue) ;
            }
            set
            {
                int hashKey = pKey.GetHashCode();
                for (int i = 0; i < this.Count; i++)
                {
                    if (_lst[i].Key.GetHashCode() == hashKey && EqualityComparer<TKey>.Default.Equals(_lst[i].Key, pKey))
                    {
                        _lst[i] = new KeyValuePair<TKey, TValue>(pKey, value);
                        return;
                    }
                }
                _lst.Add(new KeyValuePair<TKey, TValue>(pKey, value));
            }
        }
        /// <summary>
        /// Gets the number of elements contained in the list
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                return _lst.Count;
            }
        }
        /// <summary>
        /// Gets the Icollection contaning the keys of the list
        /// </summary>
        /// <value>The keys.</value>
        public List<TKey> Keys
        {
            get
            {
                List<TKey> result = new List<TKey>();
                foreach (KeyValuePair<TKey, TValue> e in _lst)
                {
                    result.Add(e.Key);
                }
                return result;
            }
        }
        /// <summary>
        /// Gets the ICollection contaning the values of the list
        /// </summary>
        /// <value>The values.</value>
        public List<TValue> Values
        {
            get
            {
                List<TValue> result = new List<TValue>();
                foreach (KeyValuePair<TKey, TValue> e in _lst)
                {
                    result.Add(e.Value);
                }
                return result;
            }
        }
        #endregion

        #region ' constructors '

        /// <summary>
        /// Initializes a new instance of the <see cref="ListHashTable"/> class.
        /// </summary>
        public ListHashTable()
        {
            _lst = new List<KeyValuePair<TKey, TValue>>();
        }
        #endregion

        #region ' public methods '

        /// <summary>
        /// Determines whether the specified identifier is in this list.
        /// </summary>
        /// <param name="pKey">The key.</param>
        /// <returns>
        /// 	<c>true</c> if list contains the specified identifier; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(TKey pKey)
        {
            // test with the hashcode test if we can found the identifier
            // in this list 
            int hash = pKey.GetHashCode();
            // Implement Linear Search!!!
            foreach (KeyValuePair<TKey, TValue> entry in _lst)
            {
                if (entry.Key.GetHashCode() == hash && EqualityComparer<TKey>.Default.Equals(entry.Key, pKey))
                    return true;
            }
            return false;
        }

        public bool ContainsValue(TValue pValue)
        {
            foreach (KeyValuePair<TKey, TValue> entry in _lst)
            {
                if (CompareWithIComparable(entry.Value, pValue))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Adds an entry <identifier, value> to the list.
        /// </summary>
        /// <param name="pKey">The identifer</param>
        /// <param name="pValue">The vakue.</param>
        public void Add(TKey pKey, TValue pValue)
        {
            // Existing keys are left unchanged; only the indexer overwrites.
            if (!this.ContainsKey(pKey))
                this[pKey] = pValue;
        }
        /// <summary>
        /// Removes the entry <identifier, value> off the list.
        /// </summary>
        /// <param name="pKey">The identifier.</param>
        public void Remove(TKey pKey)
        {
            // Implement Linear Search!!!
            int hash = pKey.GetHashCode();
            for (int i = 0; i < _lst.Count; i++)
            {
                if (_lst[i].Key.GetHashCode() == hash && EqualityComparer<TKey>.Default.Equals(_lst[i].Key, pKey))
                {
                    _lst.RemoveAt(i);
                    return;
                }
            }
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            _lst.Clear();
        }
        /// <summary>
        /// Gets a value indicating whether access to the <see cref="T:System.Collections.ICollection"></see> is synchronized (thread-safe).
        /// </summary>
        /// <value></value>
        /// <returns>true if access to the <see cref="T:System.Collections.ICollection"></see> is synchronized (thread-safe); otherwise, false.
        /// </returns>
        /// 
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Copies the elements of the <see cref="T:System.Collections.ICollection"></see> to an <see cref="T:System.Array"></see>, starting at a particular <see cref="T:System.Array"></see> index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array"></see> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"></see>. The <see cref="T:System.Array"></see> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <paramref name="array"></paramref> at which copying begins.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// 	<paramref name="index">index</paramref> is less than zero.</exception>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="array">array</paramref> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// 	<paramref name="array">array</paramref> is multidimensional.-or-<paramref name="array">array</paramref>does not have zero-based indexing.-or-The number of elements in the source <see cref="T:System.Collections.ICollection"></see> is greater than the available space from <paramref name="index">index</paramref> to the end of the destination <paramref name="array">array</paramref>.-or-The type of the source <see cref="T:System.Collections.ICollection"></see> cannot be cast automatically to the type of the destination <paramref name="array">array</paramref>.</exception>
        public void CopyTo(KeyValuePair<TKey, TValue>[] pArray, int pIndex)
        {
            _lst.CopyTo(pArray, pIndex);
        }
        /// <summary>
        /// Gets an object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"></see>.
        /// </summary>
        /// <value></value>
        /// <returns>An object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"></see>.
        /// </returns>
        /// 
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Gets the i enumerator.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Unlike the untyped version this yields key-value pairs, and it enumerates the live
            // list, so changing the table during a foreach throws.
            return (IEnumerator<KeyValuePair<TKey, TValue>>)_lst.GetEnumerator();
        }

        #endregion
        #region ' private static helpers '

        private static bool CompareWithIComparable<T>(T p1, T p2)
        {
            // IComparable<T> is tried first so value types compare without boxing through the
            // untyped interface.
            if (p1 is IComparable<T> && p2 is IComparable<T>)
            {
                if (((IComparable<T>)p1).CompareTo(p2) == 0)
                    return true;
            }

            if (p1 is IComparable && p2 is IComparable)
            {
                if (((IComparable)p1).CompareTo(p2) == 0)
                    return true;
            }
            // The default comparer handles null values, so a stored null value is compared
            // without throwing.
            if (EqualityComparer<T>.Default.Equals(p1, p2))
                return true;

            return false;
        }
        #endregion
    }
}
