/*
 * Keeps the PPPoE sessions the OLT reports, each tagged with the link it was learned on, and reads
 * or clears them link by link. RevertLink and DeleteLink each talk to the device for one link and
 * then update only that link's entries. The public methods wrap them and call SignalChange whether
 * or not the device answered. The all-links forms walk Olt.GetAllLinks and keep going after a
 * failure.
 */
using System;
using System.Collections.Generic;
using Utilities;
using VelvaLin;
using VelvaLin.Pppoe;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Templates.OLT_Templates
{
    /// <summary>
    /// PPPoE sessions the OLT has learned, per link (TkOltGetPppoeEntries / TkOltClearPppoeEntries).
    /// "All" means every link the OLT template knows.
    /// </summary>
    [OltSettings(OltProductIds.All)]
    public class OltPppoeEntriesTemplate : OltSettingsTemplate
    {
        public class PppoeEntry
        {
            [AutoSave]
            public MacAddress Link = MacAddress.Default;
            [AutoSave]
            public MacAddress ClientMac = MacAddress.Default;
            [AutoSave]
            public ushort SessionId = 0;
            [AutoSave]
            public ushort Vid = 0;
        }

        [AutoSave]
        public List<PppoeEntry> Entries = new List<PppoeEntry>();

        public OltPppoeEntriesTemplate(OltTemplate pParent) : base("PPPoE Entries", pParent) { }

        public override bool IncludeInBatchApply
        {
            get { return false; }
        }

        public List<PppoeEntry> GetAllEntries()
        {
            // Returns a new list over the same entry objects. Callers may add or remove items
            // without touching Entries, but changing an entry changes it here too.
            return new List<PppoeEntry>(Entries);
        }

        public List<PppoeEntry> GetEntriesForLink(MacAddress pLink)
        {
            return Entries.FindAll(delegate(PppoeEntry e) { return e.Link == pLink; });
        }

        private bool RevertLink(MacAddress pLink)
        {
            TkOltGetPppoeEntries msg = new TkOltGetPppoeEntries();
            msg.oltLink = new TkLogLink(pLink);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            // The link's old entries are dropped only after a successful get, so a failed read
            // leaves them in place.
            Entries.RemoveAll(delegate(PppoeEntry e) { return e.Link == pLink; });
            foreach (TkOltPppoeEntry tkEntry in msg.entries)
            {
                PppoeEntry entry = new PppoeEntry();
                entry.Link = pLink;
                entry.ClientMac = new MacAddress(tkEntry.clientMac.LongMac);
                entry.SessionId = tkEntry.sessionId;
                entry.Vid = tkEntry.vid;
                Entries.Add(entry);
            }
            return true;
        }

        private bool DeleteLink(MacAddress pLink)
        {
            TkOltClearPppoeEntries msg = new TkOltClearPppoeEntries();
            msg.oltLink = new TkLogLink(pLink);
            if (Comm.SendDelete(msg) != MessageResult.OK)
                return false;
            Entries.RemoveAll(delegate(PppoeEntry e) { return e.Link == pLink; });
            return true;
        }

        public bool RevertEntriesForLink(MacAddress pLink)
        {
            bool ok = RevertLink(pLink);
            SignalChange();
            return ok;
        }

        public bool RevertAllEntries()
        {
            bool ok = RevertSingleInner();
            SignalChange();
            return ok;
        }

        public bool DeleteEntriesForLink(MacAddress pLink)
        {
            bool ok = DeleteLink(pLink);
            SignalChange();
            return ok;
        }

        public bool DeleteAllEntries()
        {
            bool ok = true;
            foreach (LinkTemplate link in Olt.GetAllLinks())
                ok &= DeleteLink(link.Mac);
            SignalChange();
            return ok;
        }

        protected override bool RevertSingleInner()
        {
            // Clearing first means a link whose read fails ends with no entries at all.
            // RevertEntriesForLink differs here: it keeps that link's old entries.
            Entries.Clear();
            bool ok = true;
            foreach (LinkTemplate link in Olt.GetAllLinks())
                ok &= RevertLink(link.Mac);
            return ok;
        }
    }
}
