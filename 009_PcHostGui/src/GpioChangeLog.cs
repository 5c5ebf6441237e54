/*
 * Records GPIO pin changes in an index-addressable list that can be paused. Add appends an entry
 * and raises EntryAdded, unless the log is paused, in which case the entry is discarded and no
 * event fires. Clear empties the list and raises EntriesCleared. Resume only reopens the log;
 * entries dropped while paused are not recovered.
 */
using System;
using System.Collections.Generic;

namespace PcHostGui
{
    public class GpioChangeLog : System.Collections.CollectionBase 
    {
        /// <summary>
        /// One change: the port number, the new level, and when it was recorded, which defaults to
        /// the local time of construction.
        /// </summary>
        public class Entry
        {
            public int GpioPort = 0;
            public bool Value = false;
            public DateTime Time = DateTime.MinValue;

            public Entry(int gpioPort, bool val)
                : this(gpioPort, val, DateTime.Now)
            {
            }


            public Entry(int gpioPort, bool val, DateTime time)
            {
                GpioPort = gpioPort;
                Value = val;
                Time = time;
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


        public GpioChangeLog()
        {
        }

        public Entry this[int pIdx]
        {
            get { return (Entry)List[pIdx]; }
        }

        /// <summary>
        /// The event runs synchronously on the caller's thread after the entry is stored.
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
        /// Clear works and raises its event even while paused. Because it is declared with new, a
        /// call through a CollectionBase reference bypasses it and raises no event.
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
        /// The base insert hook is skipped while paused; Add drops entries while paused, so a
        /// paused log does not grow.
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
