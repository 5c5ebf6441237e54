/*
 * Keeps a local copy of an OLT's layer-3 IP entries, each tying a link label, IPv4 address, MAC,
 * VLAN id and lease values. Set and delete send a single static IP for a link and return the
 * device result without touching the lists. The two clear methods send a clear request and, on
 * success, call Revert so both lists are rebuilt from the device. RevertSingleInner reads every
 * entry in one get and sorts them into the static or dynamic list by lease time; apply sends
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PcHostGui.Templates.OLT_Templates;
using VelvaLin;
using VelvaLin.Layer3;
using Utilities;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltL3EntriesTemplate : OltSettingsTemplate
    {
        /// <summary>
        /// One IP entry as reported by the device; a LeaseTime of 0 is what places it in
        /// StaticEntries on revert.
        /// </summary>
        public class Entry
        {
            [AutoSave]
            public MacAddress LinkLabel = MacAddress.Default;

            [AutoSave]
            public IpAddress Ip = IpAddress.Default;

            [AutoSave]
            public MacAddress Mac = MacAddress.Default;

            [AutoSave]
            public UInt16 Vid = 0;

            [AutoSave]
            public UInt32 LeaseTime = 0;

            [AutoSave]
            public UInt32 LeaseAge = 0;
        }

        [AutoSave]
        public List<Entry> StaticEntries = new List<Entry>();

        [AutoSave]
        public List<Entry> DynamicEntries = new List<Entry>();

        public OltL3EntriesTemplate(OltTemplate pParent)
            : base("L3 Entries", pParent)
        {
        }

        /// <summary>
        /// Returns true only on MessageResult.OK; the local lists pick up the change only on a
        /// later revert.
        /// </summary>
        public bool SetStaticEntry(MacAddress pLink, IpAddress pIp, UInt16 pVid)
        {
            TkOltL3StaticIp param = new TkOltL3StaticIp();
            param.target = new TkLogLink(pLink);
            param.ip = new TkIpV4Addr(pIp);
            param.vid = pVid;

            return Comm.SendAdd(param) == MessageResult.OK;
        }

        public bool DeleteStaticEntry(MacAddress pLink, IpAddress pIp, UInt16 pVid)
        {
            TkOltL3StaticIp param = new TkOltL3StaticIp();
            param.target = new TkLogLink(pLink);
            param.ip = new TkIpV4Addr(pIp);
            param.vid = pVid;

            return Comm.SendDelete(param) == MessageResult.OK;
        }

        public void ClearStatic()
        {
            TkOltL3ClearStaticEntries eraseMessage = new TkOltL3ClearStaticEntries();
            eraseMessage.target = new TkLogLink(new MacAddress(0L));
            // On success the lists are not edited directly; Revert rereads everything, so both
            // lists reflect the device afterwards.
            if (Comm.SendAct(eraseMessage) == MessageResult.OK)
                Revert();
        }

        public void ClearDynamic()
        {
            TkOltL3ClearDynamicEntries eraseMessage = new TkOltL3ClearDynamicEntries();
            eraseMessage.target = new TkLogLink(new MacAddress(0L));
            if (Comm.SendAct(eraseMessage) == MessageResult.OK)
                Revert();
        }

        protected override bool ApplySingleInner()
        {
            return false;
        }

        protected override bool RevertSingleInner()
        {
            // One get returns all links and their entries; if it fails, false is returned before
            // anything is cleared, so both lists keep their previous contents.
            TkOltL3AllEntries getMessage = new TkOltL3AllEntries();
            if (Comm.SendGet(getMessage) != MessageResult.OK)
                return false;

            DynamicEntries.Clear();
            StaticEntries.Clear();

            foreach (TkOltL3LinkEntries lin in getMessage.linkEntries)
                foreach (TkOltL3EntryData entry in lin.entries)
                {
                    Entry e = new Entry();
                    // lin.link is cast to TkMacAddr to obtain LongMac; every entry under the same
                    // link gets the same LinkLabel.
                    e.LinkLabel = new MacAddress(((TkMacAddr)lin.link).LongMac);
                    e.Ip = new IpAddress(entry.ip.ip);
                    e.Mac = new MacAddress(entry.mac.LongMac);
                    e.Vid = entry.vid;
                    e.LeaseTime = entry.leaseTime;
                    e.LeaseAge = entry.leaseAge;

                    // Entries are split only by lease time: leaseTime 0 goes to StaticEntries,
                    // while leaseTime 3600 goes to DynamicEntries.
                    if (e.LeaseTime == 0)
                        StaticEntries.Add(e);
                    else
                        DynamicEntries.Add(e);
                }

            return true;
        }
    }
}
