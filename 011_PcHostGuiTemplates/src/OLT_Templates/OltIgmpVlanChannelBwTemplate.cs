/*
 * Keeps, for each VLAN ID, a list of multicast group addresses with a bandwidth value per group,
 * and moves that list to and from the OLT. Applying one VLAN first sends a set that carries only
 * the VID. It then sends the groups in chunks of at most 180 entries per message. Reverting one
 * VLAN reads the device's list into the matching Entry, creating the Entry if none exists. The
 * bulk apply and revert walk Entries and stop at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PcHostGui.Localization;
using OltCommunicationLib;
using Utilities;
using VelvaLin.Igmp;
using VelvaLin;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltIgmpVlanChannelBwTemplate : OltSettingsTemplate
    {
        /// <summary>
        /// GroupAddresses[i] pairs with GroupBws[i]; apply indexes GroupBws with the same index, so
        /// GroupBws must be at least as long as GroupAddresses.
        /// </summary>
        public class Entry
        {
            [AutoSave]
            public UInt16 Vid = 0;
            [AutoSave]
            public List<IpAddress> GroupAddresses = new List<IpAddress>();
            [AutoSave]
            public List<UInt32> GroupBws = new List<UInt32>();
            public Entry()
            {
            }
            /// <summary>
            /// Stores the passed lists themselves rather than copies, so later changes to those
            /// lists, including revert's in-place clearing, show up on both sides.
            /// </summary>
            public Entry(UInt16 pVid, List<IpAddress> pGroups, List<UInt32> pBws)
            {
                Vid = pVid;
                GroupAddresses = pGroups;
                GroupBws = pBws;
            }
        }

        /// <summary>
        /// Only the reference is readonly; RevertOneEntry appends a new Entry whenever it reads a
        /// VID that has none.
        /// </summary>
        [AutoSave]
        public readonly List<Entry> Entries = new List<Entry>();

        public OltIgmpVlanChannelBwTemplate(OltTemplate pParent)
            : base("IGMP VLAN Channel Bandwidth", pParent)
        { }

        /// <summary>
        /// Returns the first entry with that VID, or null when none matches.
        /// </summary>
        public Entry GetEntryForVid(UInt16 pVid)
        {
            return Entries.Find(e => e.Vid == pVid);
        }

        /// <summary>
        /// Applies every entry with this VID and stops at the first failure; when no entry matches,
        /// nothing is sent and the result is true.
        /// </summary>
        public bool ApplyOneEntry(UInt16 pVid)
        {
            foreach (Entry rE in Entries)
                if (rE.Vid == pVid)
                    if (!ApplyOneEntry(rE))
                        return false;
            return true;
        }

        public bool ApplyOneEntry(Entry pEntry)
        {
            // This set carries the VID and no group entries, and it is sent before any chunk that
            // adds groups.
            TkOltChannelBandwidths lClear = new TkOltChannelBandwidths();
            lClear.networkVid = new TkVlanTag(pEntry.Vid);
            if (Comm.SendSet(lClear) != MessageResult.OK)
                return false;

            // The i == 0 test guarantees one message even with no groups. With 400 groups, i takes
            // 0, 180 and 360, giving chunks of 180, 180 and 40. With 0 groups, one message with no
            // entries is sent.
            for (int i = 0; i == 0 || i < pEntry.GroupAddresses.Count; i += 180)
            {
                TkOltChannelBandwidths lAdd = new TkOltChannelBandwidths();
                lAdd.networkVid = new TkVlanTag(pEntry.Vid);
                for (int j = 0; j < Math.Min(180, pEntry.GroupAddresses.Count - i); j++)
                {
                    TkOltIgmpCacEntry lEntry = new TkOltIgmpCacEntry();
                    lEntry.ip = new TkIpV4Addr(pEntry.GroupAddresses[i + j]);
                    lEntry.bw = pEntry.GroupBws[i + j];
                    lAdd.vlans.Add(lEntry);
                }
                // A failure stops the loop with earlier chunks already sent to the device.
                if (Comm.SendSet(lAdd) != MessageResult.OK)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Reuses the first entry with this VID or appends a new one, overwrites its lists with the
        /// reply, and signals a change once per VLAN read.
        /// </summary>
        public bool RevertOneEntry(UInt16 pVid)
        {
            TkOltChannelBandwidths lMessage = new TkOltChannelBandwidths();
            lMessage.networkVid = new TkVlanTag(pVid);
            if (Comm.SendGet(lMessage) != MessageResult.OK)
                return false;

            Entry lEntry = null;
            foreach (Entry rE in Entries)
            {
                if (rE.Vid == pVid)
                {
                    lEntry = rE;
                    break;
                }
            }
            if (lEntry == null)
            {
                lEntry = new Entry();
                lEntry.Vid = pVid;
                Entries.Add(lEntry);
            }

            lEntry.GroupAddresses.Clear();
            lEntry.GroupBws.Clear();
            foreach (TkOltIgmpCacEntry lMeesageEntry in lMessage.vlans)
            {
                lEntry.GroupAddresses.Add(new IpAddress(lMeesageEntry.ip.ip));
                lEntry.GroupBws.Add(lMeesageEntry.bw);
            }

            SignalChange();
            return true;
        }

        protected override bool ApplySingleInner()
        {
            // TrueForAll stops at the first VID whose apply returns false, so later entries are
            // not sent.
            return Entries.TrueForAll(e => ApplyOneEntry(e.Vid));
        }

        protected override bool RevertSingleInner()
        {
            // Reads each entry's VID in list order and stops at the first failed read.
            return Entries.TrueForAll(e => RevertOneEntry(e.Vid));
        }
    }
}
