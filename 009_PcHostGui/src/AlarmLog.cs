/*
 * Keeps an in-memory, index-addressable list of alarm entries and tells listeners when it changes.
 * Each Entry wraps an AlarmInfo with an autonomy flag and a time stamp. Add stores an entry and
 * then raises EntryAdded with that same object. Clear empties the list and then raises
 * EntriesCleared. Both events run synchronously on the calling thread after the list has already
 * been updated.
 */
using System;
using System.Collections.Generic;
using PcHostGui.Templates;

namespace PcHostGui
{
    public class AlarmLog : System.Collections.CollectionBase 
    {
        /// <summary>
        /// One logged alarm. The constructors that take no time argument stamp it with the local
        /// DateTime.Now at the moment of construction.
        /// </summary>
        public class Entry
        {
            public AlarmInfo Info = null;
            public bool WasAutonomous;
            public DateTime Time;


            /// <summary>
            /// Builds the AlarmInfo from the raw alarm fields, so callers need not construct one
            /// themselves.
            /// </summary>
            public Entry(AlarmCodes alarmCode, TaggedLabel entity, bool state, StatisticsIds statId, Directions statDir, byte count, bool wasAutonomous)
                : this(alarmCode, entity, state, statId, statDir, count, wasAutonomous, DateTime.Now)
            {
            }


            public Entry(AlarmCodes alarmCode, TaggedLabel entity, bool state, StatisticsIds statId, Directions statDir, byte count, bool wasAutonomous, DateTime time)
            {
                Info = new AlarmInfo(alarmCode, entity, state, statId, statDir, count);
                WasAutonomous = wasAutonomous;
                Time = time;
            }


            public Entry(AlarmInfo info, bool wasAutonomous)
                : this(info, wasAutonomous, DateTime.Now)
            {
            }


            public Entry(AlarmInfo info, bool wasAutonomous, DateTime time)
            {
                Info = info;
                WasAutonomous = wasAutonomous;
                Time = time;
            }
        }


        public delegate void EntryAddedHandler(Entry pEntry);
        public event EntryAddedHandler EntryAdded;
        public event EventHandler EntriesCleared;


        public AlarmLog()
        {
        }


        /// <summary>
        /// Casts the stored object back to Entry; an index outside 0..Count-1 throws from the
        /// underlying list.
        /// </summary>
        public Entry this[int pIdx]
        {
            get { return (Entry)List[pIdx]; }
        }


        public void Add(Entry pEntry)
        {
            List.Add(pEntry);
            OnEntryAdded(pEntry);
        }

        /// <summary>
        /// Hides CollectionBase.Clear rather than overriding it, so a call made through a
        /// CollectionBase reference empties the list without raising EntriesCleared.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            OnEntriesCleared();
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
