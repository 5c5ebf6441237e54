/*
 * Captures incoming frames with wall-clock stamps and writes them out as text lines for playback.
 * AddMessage appends only while not paused, StartNewSession resets the time origin and empties the
 * list, and SaveToPbEdit writes each stamp as milliseconds since that origin.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace PcHostGui
{
    /// <summary>
    /// Record session for later playback.
    /// </summary>
    public class PlaybackSession
    {
        private class Entry
        {
            public DateTime TimeStamp;
            public byte[] FrameData;

            public Entry(byte[] frameData)
            {
                // The stamp is taken when the frame is recorded, and the array reference is kept
                // as passed in.
                TimeStamp = DateTime.Now;
                FrameData = frameData;
            }
        }

        private DateTime _sessionStart;
        private List<Entry> _entries;
        private bool _paused = false;

        public bool Paused
        {
            get { return _paused; }
            set { _paused = value; }
        }

        public int Count
        {
            get { return _entries.Count; }
        }

        public PlaybackSession()
        {
            _sessionStart = DateTime.Now;
            _entries = new List<Entry>();
        }

        public void StartNewSession()
        {
            _sessionStart = DateTime.Now;
            _entries.Clear();
        }

        public void AddMessage(byte[] frameData)
        {
            if (_paused == false)
                _entries.Add(new Entry(frameData));
        }

        public void SaveToPbEdit(StreamWriter fileOut)
        {
            foreach (Entry entry in _entries)
            {
                TimeSpan span = entry.TimeStamp - _sessionStart;
                // This truncates to whole milliseconds, so 1234.7 ms becomes 1234 and is written
                // as 00001234 below.
                int ms = (int)span.TotalMilliseconds;
                fileOut.Write(ms.ToString().PadLeft(8,'0'));
                fileOut.Write(" ");
                foreach (byte b in entry.FrameData)
                {
                    // Each byte becomes two uppercase hex digits with no separator, so 10 is
                    // written as 0A.
                    fileOut.Write(b.ToString("X2"));
                }
                fileOut.WriteLine();
            }
        }
    }
}
