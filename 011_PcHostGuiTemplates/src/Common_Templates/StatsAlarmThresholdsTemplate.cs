/*
 * Keeps a list of rising and falling alarm thresholds, one per statistic id, for one direction of
 * a port or link, and pushes them to or reads them from the device. A nested subclass fixes the
 * direction and supplies the tagged label. The runtime type of that label decides which of four
 * threshold messages is built: OLT port, ONU port, OLT link or ONU link. Apply sends one set per
 * entry. Revert sends one get per entry, writes the returned thresholds into the matching entry
 * and then signals a change. Both stop at the first failed entry.
 */
using System;
using System.Collections.Generic;
using AutoPacker;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using VelvaLin;
using VelvaLin.Alarms;
using Utilities;

namespace PcHostGui.Templates.Common_Templates
{
    public abstract class StatsAlarmThresholdsTemplate : DeviceTemplate
    {
        /// <summary>
        /// GetEntryForId and RevertOneStatistic use the first entry with a given id, while
        /// ApplyOneStatistic(StatisticsIds) sends every entry that has that id.
        /// </summary>
        [AutoSave]
        public readonly List<Entry> Entries = new List<Entry>();
        /// <summary>
        /// Fixed by the constructor. Its byte value is cast into TkDirection for every message, so
        /// the two enums must share numeric values.
        /// </summary>
        public readonly Directions Direction = Directions.Upstream;

        /// <summary>
        /// Builds a new TaggedLabel around the label the subclass creates on each read.
        /// </summary>
        public TaggedLabel Entity
        {
            get
            {
                return new TaggedLabel(this.TaggedLabel);
            }
        }

        /// <summary>
        /// Finds the product code through the first-class device that owns this template. An OLT
        /// holds it directly, an ONU holds it through its nested info, and a link reaches it
        /// through its ONU. Any other owner, and no owner at all, yields 0xFFFF.
        /// </summary>
        public UInt16 ProductCode
        {
            get
            {
                FirstClassDeviceTemplate first = FirstClassDevice;
                if (first is OltTemplate)
                {
                    return ((OltTemplate) first).Info.ProductCode;
                }
                else if (first is OnuTemplate)
                {
                    return ((OnuTemplate) first).Info.Info.ProductCode;
                }
                else if (first is LinkTemplate)
                {
                    return ((LinkTemplate) first).Onu.Info.Info.ProductCode;
                }
                else
                {
                    return 0xFFFF;
                }
            }
        }

        public MacAddress MacAddress
        {
            get
            {
                // Every subclass label is built from this MAC, taken from the nearest first-class
                // device above this template.
                return FirstClassDevice.Mac;
            }
        }

        /// <summary>
        /// Starts at this template itself and walks up the Parent chain until it meets a
        /// FirstClassDeviceTemplate. If the chain ends, or a parent is not a DeviceTemplate, the
        /// result is null.
        /// </summary>
        public override FirstClassDeviceTemplate FirstClassDevice
        {
            get
            {
                DeviceTemplate template = this;
                while (template != null && !(template is FirstClassDeviceTemplate))
                {
                    template = template.Parent as DeviceTemplate;
                }

                return template as FirstClassDeviceTemplate;
            }
        }

        /// <summary>
        /// Each nested subclass builds a fresh label here: port variants from the device MAC and
        /// parent port number, link variants from the MAC alone.
        /// </summary>
        protected abstract TkTaggedLabelBase TaggedLabel { get; }

        public StatsAlarmThresholdsTemplate(DeviceTemplate pParent, Directions pDirection)
            : base("Statistic Alarm Thresholds " + pDirection, pParent)
        {
            this.Direction = pDirection;
        }

        /// <summary>
        /// Linear search that returns the first entry with the id, or null when there is none.
        /// </summary>
        public Entry GetEntryForId(StatisticsIds pId)
        {
            foreach (Entry entry in Entries)
            {
                if (entry.Id == pId)
                {
                    return entry;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends every entry whose id matches, in list order, and returns false at the first failed
        /// send. With no match nothing is sent and the result is true. For example, with entries
        /// [A, B, A] and id A, entry 0 and then entry 2 are sent.
        /// </summary>
        public bool ApplyOneStatistic(StatisticsIds pId)
        {
            foreach (Entry entry in Entries)
            {
                if (entry.Id == pId)
                {
                    if (!ApplyOneStatistic(entry))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the entry's rising and falling values into one threshold and wraps it in the
        /// message that matches the label's runtime type. A label of none of the four types leaves
        /// msg null, and the method returns false without sending.
        /// </summary>
        public bool ApplyOneStatistic(Entry pEntry)
        {
            TkTaggedLabelBase taggedLabel = TaggedLabel;
            TkMessage msg = null;
            TkStatsThreshold thresh = new TkStatsThreshold();
            thresh.rising = pEntry.Rising;
            thresh.falling = pEntry.Falling;

            if (taggedLabel is TkTaggedOltPortLabel)
            {
                msg = new TkOltPortStatisticAlarmThreshold()
                {
                    port = (TkTaggedOltPortLabel)taggedLabel,
                    dir = (TkDirection)(byte)Direction,
                    stat = (TkStatId)(byte)pEntry.Id,
                    thresh = thresh
                };
            }
            else if (taggedLabel is TkTaggedOnuPortLabel)
            {
                msg = new TkOnuPortStatisticAlarmThreshold()
                {
                    port = (TkTaggedOnuPortLabel)taggedLabel,
                    dir = (TkDirection) (byte) Direction,
                    stat = (TkStatId) (byte) pEntry.Id,
                    thresh = thresh
                };
            }
            else if (taggedLabel is TkTaggedOltLinkLabel)
            {
                msg = new TkOltLinkStatisticAlarmThreshold()
                {
                    link = (TkTaggedOltLinkLabel)taggedLabel,
                    dir = (TkDirection) (byte) Direction,
                    stat = (TkStatId) (byte) pEntry.Id,
                    thresh = thresh
                };
            }
            else if (taggedLabel is TkTaggedOnuLinkLabel)
            {
                msg = new TkOnuLinkStatisticAlarmThreshold()
                {
                    onuLink = (TkTaggedOnuLinkLabel)taggedLabel,
                    dir = (TkDirection)(byte)Direction,
                    stat = (TkStatId) (byte) pEntry.Id,
                    thresh = thresh
                };
            }

            // The short-circuit keeps a null message from reaching SendSet.
            return msg != null && Comm.SendSet(msg) == MessageResult.OK;
        }

        /// <summary>
        /// Builds the same message shape as ApplyOneStatistic but without a threshold, and has the
        /// device fill it with a get. The answer is stored in the first entry with this id, and a
        /// new entry is created and appended if none exists. An unknown label type or a failed get
        /// returns false before Entries is touched.
        /// </summary>
        public bool RevertOneStatistic(StatisticsIds pId)
        {
            TkTaggedLabelBase taggedLabel = TaggedLabel;
            TkMessage msg = null;

            if (taggedLabel is TkTaggedOltPortLabel)
            {
                msg = new TkOltPortStatisticAlarmThreshold()
                {
                    port = (TkTaggedOltPortLabel)taggedLabel,
                    dir = (TkDirection)(byte)Direction,
                    stat = (TkStatId)(byte)pId
                };
            }
            else if (taggedLabel is TkTaggedOnuPortLabel)
            {
                msg = new TkOnuPortStatisticAlarmThreshold()
                {
                    port = (TkTaggedOnuPortLabel)taggedLabel,
                    dir = (TkDirection)(byte)Direction,
                    stat = (TkStatId)(byte)pId
                };
            }
            else if (taggedLabel is TkTaggedOltLinkLabel)
            {
                msg = new TkOltLinkStatisticAlarmThreshold()
                {
                    link = (TkTaggedOltLinkLabel)taggedLabel,
                    dir = (TkDirection)(byte)Direction,
                    stat = (TkStatId)(byte)pId
                };
            }
            else if (taggedLabel is TkTaggedOnuLinkLabel)
            {
                msg = new TkOnuLinkStatisticAlarmThreshold()
                {
                    onuLink = (TkTaggedOnuLinkLabel)taggedLabel,
                    dir = (TkDirection)(byte)Direction,
                    stat = (TkStatId)(byte)pId
                };
            }

            if (msg == null || Comm.SendGet(msg) != MessageResult.OK)
            {
                return false;
            }

            Comm.SendGet(msg);
            Entry entry = null;
            foreach (Entry selectEntry in Entries)
            {
                if (selectEntry.Id == pId)
                {
                    entry = selectEntry;
                    break;
                }
            }

            // An id that is read for the first time gets a new entry, so a revert can grow the
            // list.
            if (entry == null)
            {
                entry = new Entry();
                entry.Id = pId;
                Entries.Add(entry);
            }

            // The label type above fixed the message type, so exactly one branch matches and reads
            // the thresholds the get filled in.
            if (msg is TkOltPortStatisticAlarmThreshold)
            {
                entry.Rising = ((TkOltPortStatisticAlarmThreshold)msg).thresh.rising;
                entry.Falling = ((TkOltPortStatisticAlarmThreshold)msg).thresh.falling;
            }
            else if (msg is TkOnuPortStatisticAlarmThreshold)
            {
                entry.Rising = ((TkOnuPortStatisticAlarmThreshold)msg).thresh.rising;
                entry.Falling = ((TkOnuPortStatisticAlarmThreshold)msg).thresh.falling;
            }
            else if (msg is TkOltLinkStatisticAlarmThreshold)
            {
                entry.Rising = ((TkOltLinkStatisticAlarmThreshold)msg).thresh.rising;
                entry.Falling = ((TkOltLinkStatisticAlarmThreshold)msg).thresh.falling;
            }
            else if (msg is TkOnuLinkStatisticAlarmThreshold)
            {
                entry.Rising = ((TkOnuLinkStatisticAlarmThreshold)msg).thresh.rising;
                entry.Falling = ((TkOnuLinkStatisticAlarmThreshold)msg).thresh.falling;
            }

            // The signal comes only after the entry is updated, so listeners see the new values.
            SignalChange();
            return true;
        }

        /// <summary>
        /// List.TrueForAll stops at the first false, so entries after a failed one are not sent.
        /// Each call goes by id, so an id listed twice is processed twice, and each time all of its
        /// entries are sent.
        /// </summary>
        protected override bool ApplySingleInner()
        {
            return Entries.TrueForAll(delegate(Entry e) { return ApplyOneStatistic(e.Id); });
        }

        /// <summary>
        /// Each id comes from Entries itself, so the lookup in RevertOneStatistic always finds it
        /// and no entry is added while TrueForAll walks the list. Reading stops at the first
        /// failure.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            return Entries.TrueForAll(delegate(Entry e) { return RevertOneStatistic(e.Id); });
        }

        /// <summary>
        /// Port variants name the port by the owning device's MAC and the parent PortTemplate's
        /// PortNum. The constructor only fixes the direction.
        /// </summary>
        [OltPortSettings(OltProductIds.All, PortNums.All)]
        public class OltPortUpstream : StatsAlarmThresholdsTemplate
        {
            protected override TkTaggedLabelBase TaggedLabel
            {
                get { return new TkTaggedOltPortLabel(MacAddress, ((PortTemplate)Parent).PortNum); }
            }
            public OltPortUpstream(Templates.OLT_Templates.OltPortTemplate pPort)
                : base(pPort, Directions.Upstream) { }
        }

        [OltPortSettings(OltProductIds.All, PortNums.All)]
        public class OltPortDownstream : StatsAlarmThresholdsTemplate
        {
            protected override TkTaggedLabelBase TaggedLabel
            {
                get { return new TkTaggedOltPortLabel(MacAddress, ((PortTemplate)Parent).PortNum); }
            }
            public OltPortDownstream(Templates.OLT_Templates.OltPortTemplate pPort)
                : base(pPort, Directions.Downstream) { }
        }

        [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.All)]
        public class OnuPortUpstream : StatsAlarmThresholdsTemplate
        {
            protected override TkTaggedLabelBase TaggedLabel
            {
                get { return new TkTaggedOnuPortLabel(MacAddress, ((PortTemplate)Parent).PortNum); }
            }
            public OnuPortUpstream(Templates.ONU_Templates.OnuPortTemplate pPort)
                : base(pPort, Directions.Upstream) { }
        }

        [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.All)]
        public class OnuPortDownstream : StatsAlarmThresholdsTemplate
        {
            protected override TkTaggedLabelBase TaggedLabel
            {
                get { return new TkTaggedOnuPortLabel(MacAddress, ((PortTemplate)Parent).PortNum); }
            }
            public OnuPortDownstream(Templates.ONU_Templates.OnuPortTemplate pPort)
                : base(pPort, Directions.Downstream) { }
        }

        /// <summary>
        /// Link variants use only the MAC of the first-class device, with no port number.
        /// </summary>
        [LinkSettings(OltProductIds.All, OnuProductIds.All)]
        public class OltLinkUpstream : StatsAlarmThresholdsTemplate
        {
            protected override TkTaggedLabelBase TaggedLabel
            {
                get { return new TkTaggedOltLinkLabel(MacAddress); }
            }
            public OltLinkUpstream(Templates.Link_Templates.LinkTemplate pLink)
                : base(pLink, Directions.Upstream) { }
        }

        [LinkSettings(OltProductIds.All, OnuProductIds.All)]
        public class OltLinkDownstream : StatsAlarmThresholdsTemplate
        {
            protected override TkTaggedLabelBase TaggedLabel
            {
                get { return new TkTaggedOltLinkLabel(MacAddress); }
            }
            public OltLinkDownstream(Templates.Link_Templates.LinkTemplate pLink)
                : base(pLink, Directions.Downstream) { }
        }

        [LinkSettings(OltProductIds.All, OnuProductIds.All)]
        public class OnuLinkUpstream : StatsAlarmThresholdsTemplate
        {
            protected override TkTaggedLabelBase TaggedLabel
            {
                get { return new TkTaggedOnuLinkLabel(MacAddress); }
            }
            public OnuLinkUpstream(Templates.Link_Templates.LinkTemplate pLink)
                : base(pLink, Directions.Upstream) { }
        }

        [LinkSettings(OltProductIds.All, OnuProductIds.All)]
        public class OnuLinkDownstream : StatsAlarmThresholdsTemplate
        {
            protected override TkTaggedLabelBase TaggedLabel
            {
                get { return new TkTaggedOnuLinkLabel(MacAddress); }
            }
            public OnuLinkDownstream(Templates.Link_Templates.LinkTemplate pLink)
                : base(pLink, Directions.Downstream) { }
        }

        /// <summary>
        /// Holds one statistic's threshold pair. Both values start at 0, and the id defaults to
        /// OctetsTransferred.
        /// </summary>
        public class Entry
        {
            [AutoSave]
            public UInt32 Rising = 0, Falling = 0;
            [AutoSave]
            public StatisticsIds Id = StatisticsIds.OctetsTransferred;
            public Entry()
            {
            }
            /// <summary>
            /// The 16-bit arguments widen into the 32-bit fields without loss.
            /// </summary>
            public Entry(StatisticsIds pId, UInt16 pRising, UInt16 pFalling)
            {
                this.Id = pId;
                this.Rising = pRising;
                this.Falling = pFalling;
            }
        }
    }
}
