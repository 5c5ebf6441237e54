using System;
using Utilities;

namespace PcHostGui
{
    /// <summary>
    /// Links the OLT refused to register (TELBEZO unallowed registration attempts). It pauses like
    /// IgmpFrameCopyLog.
    /// </summary>
    public class UnallowedLinkRegistrationLog : System.Collections.CollectionBase
    {
        public class Entry
        {
            public MacAddress Mac;
            public DateTime Time = DateTime.Now;

            public Entry(MacAddress pMac)
            {
                Mac = pMac;
            }
        }

        public delegate void EntryAddedHandler(Entry pEntry);
        public event EntryAddedHandler EntryAdded;
        public event EventHandler EntriesCleared;

        private bool _paused = false;
        public bool Paused { get { return _paused; } }

        public Entry this[int pIdx] { get { return (Entry)List[pIdx]; } }

        public void Add(Entry pEntry)
        {
            List.Add(pEntry);
            if (!_paused && EntryAdded != null)
                EntryAdded(pEntry);
        }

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
