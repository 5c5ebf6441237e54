/*
 * A typed list over CollectionBase that drops new entries while paused and raises an event for
 * each kept entry and for each clearing.
 */
using System;

namespace PcHostGui
{
    /// <summary>
    /// A log of entries that pauses like IgmpFrameCopyLog: while paused, nothing is added or reported.
    /// </summary>
    public class PausableLog<TEntry> : System.Collections.CollectionBase
    {
        public delegate void EntryAddedHandler(TEntry pEntry);
        public event EntryAddedHandler EntryAdded;
        public event EventHandler EntriesCleared;

        private bool _paused = false;
        public bool Paused { get { return _paused; } }

        public TEntry this[int pIdx] { get { return (TEntry)List[pIdx]; } }

        public void Add(TEntry pEntry)
        {
            // A paused log neither stores the entry nor raises EntryAdded, and entries dropped
            // here are not kept for Resume.
            if (_paused)
                return;
            List.Add(pEntry);
            if (!_paused && EntryAdded != null)
                EntryAdded(pEntry);
        }

        /// <summary>
        /// This hides the base Clear, so EntriesCleared is raised only when Clear is called through
        /// this type.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            if (EntriesCleared != null)
                EntriesCleared(this, EventArgs.Empty);
        }

        public void Pause() { _paused = true; }
        public void Resume() { _paused = false; }

        protected override void OnInsert(int pIndex, object pValue)
        {
            if (!_paused)
                base.OnInsert(pIndex, pValue);
        }
    }
}
