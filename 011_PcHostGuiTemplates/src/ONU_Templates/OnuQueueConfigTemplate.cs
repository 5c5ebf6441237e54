using System.Collections.Generic;
using VelvaLin.OnuManagement;
using VelvaLin;

namespace PcHostGui.Templates.ONU_Templates
{
    //**************************** OnuQueueConfigTemplate ********************************

    [OnuSettings(OltProductIds.All, OnuProductIds.All)]
    public class OnuQueueConfigTemplate : OnuSettingsTemplate
    {
        // data -------------------------
        public class Entry // for lists/arrays/etc, contained <T> must be a class for AutoSave (except for int/uint/char/...)
        {
            [AutoSave]
            public List<byte> Sizes = new List<byte>();

            public Entry()
            {
            }

            public Entry(IEnumerable<byte> sizes)
            {
                // The list is new and empty here, so Clear only matters if this body is reused
                // elsewhere.
                Sizes.Clear();
                Sizes.AddRange(sizes);
            }
        }
        [AutoSave]
        public List<Entry> Links = new List<Entry>();
        [AutoSave]
        public List<Entry> Ports = new List<Entry>();
        [AutoSave]
        public List<byte> FloodingQueueSizes = new List<byte>();

        [AutoSave]
        public bool AutoCalcFloodingQueue = true;

        // constructor ------------------
        public OnuQueueConfigTemplate(OnuTemplate pParent)
            : base("Queue Config", pParent)
        {
        }

        /// <summary>
        /// Links become upLinks and Ports become dnPorts, in list order. Each Entry's Sizes are its
        /// queue sizes.
        /// </summary>
        protected override bool ApplySingleInner()
        {
            // Recomputing here makes the flooding queue match the current port sizes before it is
            // sent.
            if (AutoCalcFloodingQueue)
                CalcFloodingQueue();

            TkOnuQueueConfig lReq = new TkOnuQueueConfig();

            lReq.onuMac = new TkMacAddr(Onu.Mac);
            foreach (Entry lEntry in Links)
            {
                TkOnuQueueConfigGroup lGroup = new TkOnuQueueConfigGroup();
                lGroup.queueSizes.AddRange(lEntry.Sizes);
                lReq.upLinks.Add(lGroup);
            }
            foreach (Entry lEntry in Ports)
            {
                TkOnuQueueConfigGroup lGroup = new TkOnuQueueConfigGroup();
                lGroup.queueSizes.AddRange(lEntry.Sizes);
                lReq.dnPorts.Add(lGroup);
            }

            lReq.floodingQueueSizes.AddRange(FloodingQueueSizes);

            return Comm.SendSet(lReq) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            if (AutoCalcFloodingQueue)
                CalcFloodingQueue();

            TkOnuQueueConfig lReq = new TkOnuQueueConfig();

            lReq.onuMac = new TkMacAddr(Onu.Mac);

            if (Comm.SendGet(lReq) != MessageResult.OK)
                return false;

            // Replaces the lists wholesale, so entries that the device no longer reports
            // disappear.
            Links.Clear();
            foreach (TkOnuQueueConfigGroup lEntry in lReq.upLinks)
                Links.Add(new Entry(lEntry.queueSizes));
            Ports.Clear();
            foreach (TkOnuQueueConfigGroup lEntry in lReq.dnPorts)
                Ports.Add(new Entry(lEntry.queueSizes));
            FloodingQueueSizes = new List<byte>(lReq.floodingQueueSizes);

            return true;
        }

        // methods ----------------------
        public void CalcFloodingQueue() // determines flooding queue size from port buffers and touches FloodingQueueSize
        {
            // Works in units of DnQueueIncrement. Example: a 8192 buffer with increment 32 gives
            // 256 units; ports with queues 100 and 50 leave 106 for flooding. With no ports, 256
            // is clamped to 255. Throws if DnQueueIncrement is zero.
            int lUsedBufferSize = Onu.Info.Info.DnBufferSize / Onu.Info.Info.DnQueueIncrement; //initially, the entire queue buffer is free

            // subtract off buffer usage for the downstream unicast ports; any extra bytes go to flooding
            foreach (Entry lPort in Ports)
                foreach (byte lPortQueueSize in lPort.Sizes)
                    lUsedBufferSize -= lPortQueueSize;

            // keep the value within range; out of bounds values indicate too much memory is being devoted to the unicast ports
            if (lUsedBufferSize < 0)
                lUsedBufferSize = 0;
            // The result must fit in the byte stored in FloodingQueueSizes.
            if (lUsedBufferSize > 255)
                lUsedBufferSize = 255;

            FloodingQueueSizes.Clear();
            // Always leaves exactly one flooding queue entry.
            FloodingQueueSizes.Add((byte)lUsedBufferSize); // devote the entire remainder to flooding
        }
    }
}
