using System;
using PcHostGui.Templates;

namespace PcHostGui
{
    /// <summary>
    /// Frames the OLT captured and sent to the host.
    /// </summary>
    public class HostCopiedFrameLog : PausableLog<HostCopiedFrameLog.Entry>
    {
        public class Entry
        {
            public TaggedLabel Entity = null;
            public byte[] Frame = null;
            public DateTime Time = DateTime.Now;

            public Entry(TaggedLabel pEntity, byte[] pFrame)
            {
                Entity = pEntity;
                Frame = pFrame;
            }
        }
    }
}
