/*
 * Keeps a local copy of an OLT's layer-2 bridging tables, one entry per logical link holding a
 * list of MAC addresses, split into static and dynamic lists. Requests go to the device through
 * Comm. Add and delete report only the device result and leave the lists alone. The clear methods
 * change the local lists only after the device answers OK. The per-link revert methods refresh one
 * link's entry from the device, creating it when absent and removing it if the read fails. The
 * generic apply and revert hooks send nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PcHostGui.Templates.OLT_Templates;
using VelvaLin;
using VelvaLin.Classification;
using Utilities;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltL2EntriesTemplate : OltSettingsTemplate
    {
        /// <summary>
        /// One logical link and the MAC addresses recorded against it; both fields are AutoSave, so
        /// they are saved and restored with the template.
        /// </summary>
        public class Entry
        {
            [AutoSave]
            public MacAddress Link = MacAddress.Default;

            [AutoSave]
            public List<MacAddress> Macs = new List<MacAddress>();
        }

        /// <summary>
        /// Only RevertStaticForLink adds to this list, and only when no entry with that Link
        /// exists, so per-link lookups find at most one match.
        /// </summary>
        [AutoSave]
        public List<Entry> StaticEntries = new List<Entry>();

        [AutoSave]
        public List<Entry> DynamicEntries = new List<Entry>();

        public OltL2EntriesTemplate(OltTemplate pParent)
            : base("L2 Entries", pParent)
        {
        }

        /// <summary>
        /// Linear search that returns the first entry whose Link equals pLink under MacAddress's ==
        /// operator, or null when none matches.
        /// </summary>
        public Entry GetStaticEntry(MacAddress pLink)
        {
            foreach (Entry ent in StaticEntries)
                if (ent.Link == pLink)
                    return ent;

            return null;
        }

        public Entry GetDynamicEntry(MacAddress pLink)
        {
            foreach (Entry ent in DynamicEntries)
                if (ent.Link == pLink)
                    return ent;

            return null;
        }

        /// <summary>
        /// Sends one link/MAC pair as an add and returns true only on MessageResult.OK;
        /// StaticEntries is not updated, so call RevertStaticForLink afterwards to see the new MAC
        /// locally.
        /// </summary>
        public bool AddStaticEntry(MacAddress pLink, MacAddress pMac)
        {
            TkOltStaticBridgingEntry param = new TkOltStaticBridgingEntry();
            param.link = new TkLogLink(pLink);
            param.targetMac = new TkMacAddr(pMac);

            return Comm.SendAdd(param) == MessageResult.OK;
        }

        /// <summary>
        /// Mirrors AddStaticEntry with a delete message; the local list is likewise left unchanged.
        /// </summary>
        public bool DeleteStaticEntry(MacAddress pLink, MacAddress pMac)
        {
            TkOltStaticBridgingEntry param = new TkOltStaticBridgingEntry();
            param.link = new TkLogLink(pLink);
            param.targetMac = new TkMacAddr(pMac);

            return Comm.SendDelete(param) == MessageResult.OK;
        }

        /// <summary>
        /// On success the whole DynamicEntries list is emptied, removing the Entry objects
        /// themselves, whereas the per-link clears below keep the Entry and empty only its Macs.
        /// </summary>
        public void ClearDynamic()
        {
            TkOltClearDynamicEntries eraseMessage = new TkOltClearDynamicEntries();
            if (Comm.SendAct(eraseMessage) == MessageResult.OK)
                DynamicEntries.Clear();
        }

        /// <summary>
        /// If the device acknowledges but no local entry exists for pLink, nothing local changes.
        /// </summary>
        public void ClearStaticForLink(MacAddress pLink)
        {
            TkOltClearStaticEntriesForLink eraseMessage = new TkOltClearStaticEntriesForLink();
            eraseMessage.link = new TkLogLink(pLink);
            if (Comm.SendAct(eraseMessage) == MessageResult.OK)
            {
                Entry e = GetStaticEntry(pLink);
                if (e != null)
                    e.Macs.Clear();
            }
        }

        public void ClearDynamicForLink(MacAddress pLink)
        {
            TkOltClearDynamicEntriesForLink eraseMessage = new TkOltClearDynamicEntriesForLink();
            eraseMessage.link = new TkLogLink(pLink);
            if (Comm.SendAct(eraseMessage) == MessageResult.OK)
            {
                Entry e = GetDynamicEntry(pLink);
                if (e != null)
                    e.Macs.Clear();
            }
        }

        /// <summary>
        /// When the OLT is not connected this returns without doing anything.
        /// </summary>
        public void RevertStaticForLink(MacAddress pLink)
        {
            if(Olt.IsConnected)
            {
                Entry entry = null;
                foreach(Entry ent in StaticEntries)
                {
                    if(ent.Link == pLink)
                    {
                        entry = ent;
                        break;
                    }
                }
                // The entry is created and added before the request, so a successful read always
                // leaves exactly one entry for the link.
                if(entry == null)
                {
                    entry = new Entry();
                    entry.Link = pLink;
                    StaticEntries.Add(entry);
                }

                TkOltGetStaticEntries getMessage = new TkOltGetStaticEntries();
                getMessage.link = new TkLogLink(pLink);
                // On OK the MAC list is replaced wholesale by the device's staticMacs, each
                // converted through LongMac; on failure the entry is removed even if it existed
                // before, e.g. a link that held two MACs locally disappears from StaticEntries.
                if (Comm.SendGet(getMessage) == MessageResult.OK)
                {
                    entry.Macs.Clear();
                    foreach (TkMacAddr mac in getMessage.staticMacs)
                        entry.Macs.Add(new MacAddress(mac.LongMac));
                }
                else
                    StaticEntries.Remove(entry);
            }
        }

        /// <summary>
        /// Same flow as RevertStaticForLink, but reads the dynamicMacs field into DynamicEntries.
        /// </summary>
        public void RevertDynamicForLink(MacAddress pLink)
        {
            if(Olt.IsConnected)
            {
                Entry entry = null;
                foreach(Entry ent in DynamicEntries)
                {
                    if(ent.Link == pLink)
                    {
                        entry = ent;
                        break;
                    }
                }
                if(entry == null)
                {
                    entry = new Entry();
                    entry.Link = pLink;
                    DynamicEntries.Add(entry);
                }

                TkOltGetDynamicEntries getMessage = new TkOltGetDynamicEntries();
                getMessage.link = new TkLogLink(pLink);
                if (Comm.SendGet(getMessage) == MessageResult.OK)
                {
                    entry.Macs.Clear();
                    foreach (TkMacAddr mac in getMessage.dynamicMacs)
                        entry.Macs.Add(new MacAddress(mac.LongMac));
                }
                else
                    DynamicEntries.Remove(entry);
            }
        }

        /// <summary>
        /// Returns false without sending anything; the lists change only through the per-link
        /// methods above.
        /// </summary>
        protected override bool ApplySingleInner()
        {
            return false;
        }

        protected override bool RevertSingleInner()
        {
            return false;
        }
    }
}
