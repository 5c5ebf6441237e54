/*
 * Reads and edits the layer-3 IP entries of one link. A flag chosen at construction decides
 * whether the instance works on the link's dynamic or static table. Every message targets the link
 * by its MAC. Revert is the only step that refills Entries. Clear and the static add/delete calls
 * just send commands, and Clear refreshes Entries afterwards only when the device answers OK.
 */
using System.Collections.Generic;
using PcHostGui.Localization;
using PcHostGui.Templates.ONU_Templates;
using Utilities;

namespace PcHostGui.Templates.Link_Templates
{
	[LinkSettings(OltProductIds.All, OnuProductIds.All)]
	public abstract class LinkL3EntriesTemplate : LinkSettingsTemplate
	{
		public bool Dynamic
		{
			get { return _dynamic; }
		}

		/// <summary>
		/// The initial true is always replaced in the constructor.
		/// </summary>
		private bool _dynamic = true;

		[AutoSave]
		public List<Entry> Entries = new List<Entry>();

		/// <summary>
		/// The display name is built from the flag, so true gives "L3 Dynamic Entries" and false
		/// gives "L3 Static Entries".
		/// </summary>
		public LinkL3EntriesTemplate(LinkTemplate pParent, bool pDynamic)
			: base("L3 " + ((pDynamic) ? "Dynamic" : "Static") + " Entries", pParent)
		{
			_dynamic = pDynamic;
		}

		public override bool IncludeInBatchApply
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Sends an add for one IP/VLAN pair and reports whether the device answered OK. Entries is
		/// not changed here, so a Revert is needed to see the new row.
		/// </summary>
		public bool SetStaticEntry(IpAddress pIp, ushort pVid)
		{
			VelvaLin.Layer3.TkOltL3StaticIp msg = new VelvaLin.Layer3.TkOltL3StaticIp();
			msg.target = new VelvaLin.TkLogLink(Link.Mac);
			msg.ip = new VelvaLin.TkIpV4Addr(pIp);
			msg.vid = pVid;
			
			return Comm.SendAdd(msg) == MessageResult.OK;
		}

		/// <summary>
		/// Builds the same message as SetStaticEntry but sends it as a delete. Entries is again
		/// left as it was.
		/// </summary>
		public bool DeleteStaticEntry(IpAddress pIp, ushort pVid)
		{
			VelvaLin.Layer3.TkOltL3StaticIp msg = new VelvaLin.Layer3.TkOltL3StaticIp();
			msg.target = new VelvaLin.TkLogLink(Link.Mac);
			msg.ip = new VelvaLin.TkIpV4Addr(pIp);
			msg.vid = pVid;

			return Comm.SendDelete(msg) == MessageResult.OK;
		}

		/// <summary>
		/// Picks the clear command matching this instance's table, static or dynamic.
		/// </summary>
		public void Clear()
		{
			if(Dynamic) ClearDynamic();
			else ClearStatic();
		}

		private void ClearStatic()
		{
			VelvaLin.Layer3.TkOltL3ClearStaticEntries msg = new VelvaLin.Layer3.TkOltL3ClearStaticEntries();
			msg.target = new VelvaLin.TkLogLink(Link.Mac);

			// The refresh happens only after a successful clear. On failure Entries keeps its old
			// rows.
			if(Comm.SendAct(msg) == MessageResult.OK) Revert();
		}

		private void ClearDynamic()
		{
			VelvaLin.Layer3.TkOltL3ClearDynamicEntries msg = new VelvaLin.Layer3.TkOltL3ClearDynamicEntries();
			msg.target = new VelvaLin.TkLogLink(Link.Mac);

			if(Comm.SendAct(msg) == MessageResult.OK) Revert();
		}

		/// <summary>
		/// Fetches whichever table the Dynamic flag selects. A failed get returns false before
		/// Entries is touched, so the old list survives. Only after success is the list cleared and
		/// rebuilt in the device's order, one Entry per returned row.
		/// </summary>
		protected override bool RevertSingleInner()
		{
			VelvaLin.TkList<VelvaLin.Layer3.TkOltL3EntryData> entryList;

			if(Dynamic)
			{
				VelvaLin.Layer3.TkOltL3GetDynamicEntries msg = new VelvaLin.Layer3.TkOltL3GetDynamicEntries();
				msg.target = new VelvaLin.TkLogLink(Link.Mac);

				if(Comm.SendGet(msg) != MessageResult.OK) return false;

				entryList = msg.entries;
			}
			else
			{
				VelvaLin.Layer3.TkOltL3GetStaticEntries msg = new VelvaLin.Layer3.TkOltL3GetStaticEntries();
				msg.target = new VelvaLin.TkLogLink(Link.Mac);

				if(Comm.SendGet(msg) != MessageResult.OK) return false;

				entryList = msg.entries;
			}

			Entries.Clear();
			foreach(VelvaLin.Layer3.TkOltL3EntryData entry in entryList)
			{
				Entry e = new Entry();
				e.Ip = new IpAddress(entry.ip.ip);
				e.Mac = new MacAddress(entry.mac.LongMac);
				e.Vid = entry.vid;
				e.LeaseTime = entry.leaseTime;
				e.LeaseAge = entry.leaseAge;
				Entries.Add(e);
			}

			return true;
		}

		/// <summary>
		/// One row of the layer-3 table, with IP, MAC, VLAN and lease values copied from the device
		/// row. The defaults apply only to rows created here before they are filled.
		/// </summary>
		public class Entry
		{
			[AutoSave]
			public IpAddress Ip = IpAddress.Default;
			[AutoSave]
			public MacAddress Mac = MacAddress.Default;
			[AutoSave]
			public ushort Vid = 0;
			[AutoSave]
			public uint LeaseTime = 0;
			[AutoSave]
			public uint LeaseAge = 0;
		}
	}
}
