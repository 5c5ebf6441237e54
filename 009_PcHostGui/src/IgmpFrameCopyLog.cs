/*
 * Holds copies of IGMP frames, with metadata about each, in a pausable, index-addressable list.
 * Callers fill an Entry's fields and pass it to Add, which stores it and raises EntryAdded, or
 * drops it silently while paused. Clear empties the list and raises EntriesCleared whether or not
 * the log is paused. Listeners receive the same Entry object that is stored, so changing it
 * afterward changes the logged copy.
 */
using System;
using System.Collections.Generic;
using PcHostGui.Templates;

namespace PcHostGui
{
    public class IgmpFrameCopyLog : System.Collections.CollectionBase
    {
        /// <summary>
        /// Every field starts null or false and is set by the caller after construction; only Time
        /// is filled in, with the local time at construction.
        /// </summary>
        public class Entry
        {
            public TaggedLabel Entity = null;
            public MulticastLabel Group = null;
            public byte[] IgmpFrame = null;
            public bool OltCurrentlyForwarding = false;
            public bool OnuCurrentlyForwarding = false;
            public bool GeneratedDueToRemoval = false;
            public bool ProxyOriginated = false;
            public bool BadChecksum = false;
            public DateTime Time = DateTime.MinValue;

            public Entry()
            {
                Time = DateTime.Now;
            }
        }

        public delegate void EntryAddedHandler(Entry pEntry);
        public event EntryAddedHandler EntryAdded;
        public event EventHandler EntriesCleared;

        private bool _paused = false;
        public bool Paused
        {
            get { return _paused; }
        }


        public IgmpFrameCopyLog()
        {
        }

        public Entry this[int pIdx]
        {
            get { return (Entry)List[pIdx]; }
        }

        /// <summary>
        /// Discarding while paused means a paused log neither grows nor notifies.
        /// </summary>
        public void Add(Entry pEntry)
        {
            if (_paused)
            {
                return;
            }

            List.Add(pEntry);

            if (!_paused)
            {
                OnEntryAdded(pEntry);
            }
        }


        /// <summary>
        /// Hides CollectionBase.Clear, so only calls made through an IgmpFrameCopyLog reference
        /// raise EntriesCleared.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            OnEntriesCleared();
        }


        public void Pause()
        {
            _paused = true;
        }


        public void Resume()
        {
            _paused = false;
        }


        /// <summary>
        /// The base insert hook is skipped while paused; Add drops entries while paused, so a paused log does not grow.
        /// </summary>
        protected override void OnInsert(int pIndex, object pValue)
        {
            if (!_paused)
            {
                base.OnInsert(pIndex, pValue);
            }
        }


        private void OnEntryAdded(Entry pEntry)
        {
            if (EntryAdded != null)
            {
                EntryAdded(pEntry);
            }
        }


        private void OnEntriesCleared()
        {
            if (EntriesCleared != null)
            {
                EntriesCleared(this, EventArgs.Empty);
            }
        }
    }
}
