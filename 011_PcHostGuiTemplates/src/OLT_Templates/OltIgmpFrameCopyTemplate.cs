/*
 * Holds the OLT-wide IGMP frame-copy settings: a capture-all flag plus an ordered list of per-VLAN
 * forwarding rules. Apply turns the fields into one message addressed by the OLT's MAC. Revert
 * reads the same message back and rebuilds every field. Four private Convert overloads, chosen by
 * parameter type, translate between the GUI structures and the message structures in both
 * directions.
 */
using System;
using System.Collections.Generic;
using PcHostGui.Localization;

namespace PcHostGui.Templates.OLT_Templates
{
	[OltSettings(OltProductIds.All)]
	public class OltIgmpFrameCopyTemplate : OltSettingsTemplate
	{
		[AutoSave]
		public bool CaptureAllFrames = false;

		[AutoSave]
		public List<Entry> Entries = new List<Entry>();

		public OltIgmpFrameCopyTemplate(OltTemplate pParent)
			: base("IGMP Frame Copy", pParent)
		{
			//intentionally blank
		}

		/// <summary>
		/// perOlt starts at zero, so the CaptureAll bit is set only when CaptureAllFrames is true
		/// and nothing else is carried over.
		/// </summary>
		protected override bool ApplySingleInner()
		{
			VelvaLin.Igmp.TkOltIgmpFrameCopy settingsStruct = new VelvaLin.Igmp.TkOltIgmpFrameCopy();

			settingsStruct.target = new VelvaLin.TkMacAddr(Olt.Info.Mac);
			settingsStruct.perOlt = 0;
			if(CaptureAllFrames) settingsStruct.perOlt |= VelvaLin.Igmp.TkOltIgmpFwdConPerOlt.CaptureAll;

			// Entries carry no VLAN number of their own, so list order is preserved exactly when
			// they are packed here and unpacked in Revert.
			foreach(Entry entry in Entries)
			{
				VelvaLin.Igmp.TkOltIgmpOneVlanFrameCopy oneVlan = new VelvaLin.Igmp.TkOltIgmpOneVlanFrameCopy();
				oneVlan.genReport = Convert(entry.GeneratedReport);
				oneVlan.genLeave = Convert(entry.GeneratedLeave);
				oneVlan.genQuery = Convert(entry.GeneratedQuery);
				oneVlan.recvReport = Convert(entry.ReceivedReport);
				oneVlan.recvLeave = Convert(entry.ReceivedLeave);
				oneVlan.recvQuery = Convert(entry.ReceivedQuery);
				oneVlan.recvOther = Convert(entry.AllOther);
				// Starts from zero and ORs in each option. For example,
				// NotifyOnForwardingRuleRemoval true with SuppressQueriesOnVlan false yields only
				// the NotifyOnRemoval bit.
				oneVlan.perVlanMode = 0;
				if(entry.NotifyOnForwardingRuleRemoval) oneVlan.perVlanMode |= VelvaLin.Igmp.TkOltIgmpPerVlanOpt.NotifyOnRemoval;
				if(entry.SuppressQueriesOnVlan) oneVlan.perVlanMode |= VelvaLin.Igmp.TkOltIgmpPerVlanOpt.SuppressQueries;

				settingsStruct.vlanConfig.Add(oneVlan);
			}

			return Comm.SendSet(settingsStruct) == MessageResult.OK;
		}

		protected override bool RevertSingleInner()
		{
			VelvaLin.Igmp.TkOltIgmpFrameCopy settingsStruct = new VelvaLin.Igmp.TkOltIgmpFrameCopy();

			settingsStruct.target = new VelvaLin.TkMacAddr(Olt.Info.Mac);

			// On a failed read, return before any field changes so the current settings stay
			// intact.
			if(Comm.SendGet(settingsStruct) != MessageResult.OK) return false;

			// A bit test rather than an equality check, so other perOlt bits do not affect the
			// flag.
			CaptureAllFrames = ((settingsStruct.perOlt & VelvaLin.Igmp.TkOltIgmpFwdConPerOlt.CaptureAll) != 0);
			
			// Cleared only after a successful read, then rebuilt in the device's order.
			Entries.Clear();
			foreach(VelvaLin.Igmp.TkOltIgmpOneVlanFrameCopy oneVlan in settingsStruct.vlanConfig)
			{
				Entry entry = new Entry();

				entry.GeneratedReport = Convert(oneVlan.genReport);
				entry.GeneratedLeave = Convert(oneVlan.genLeave);
				entry.GeneratedQuery = Convert(oneVlan.genQuery);
				entry.ReceivedReport = Convert(oneVlan.recvReport);
				entry.ReceivedLeave = Convert(oneVlan.recvLeave);
				entry.ReceivedQuery = Convert(oneVlan.recvQuery);
				entry.AllOther = Convert(oneVlan.recvOther);
				entry.NotifyOnForwardingRuleRemoval = ((oneVlan.perVlanMode & VelvaLin.Igmp.TkOltIgmpPerVlanOpt.NotifyOnRemoval) != 0);
				entry.SuppressQueriesOnVlan = ((oneVlan.perVlanMode & VelvaLin.Igmp.TkOltIgmpPerVlanOpt.SuppressQueries) != 0);
				
				Entries.Add(entry);
			}

			return true;
		}

		/// <summary>
		/// Splits a per-direction pair into the GUI structure by converting its up and down options
		/// separately.
		/// </summary>
		private static ForwardingCtrlStruct Convert(VelvaLin.Igmp.TkOltIgmpFwdConPerDir pOther)
		{
			ForwardingCtrlStruct result = new ForwardingCtrlStruct();
			result.Upstream = Convert(pOther.up);
			result.Downstream = Convert(pOther.down);

			return result;
		}

		private static VelvaLin.Igmp.TkOltIgmpFwdConPerDir Convert(ForwardingCtrlStruct pOther)
		{
			VelvaLin.Igmp.TkOltIgmpFwdConPerDir result = new VelvaLin.Igmp.TkOltIgmpFwdConPerDir();
			result.up = Convert(pOther.Upstream);
			result.down = Convert(pOther.Downstream);

			return result;
		}

		/// <summary>
		/// A plain numeric cast keeps the bits unchanged, so ForwardingInfo values must match the
		/// message option bits one to one.
		/// </summary>
		private static ForwardingInfo Convert(VelvaLin.Igmp.TkOltIgmpFrmOpt pOther)
		{
			return (ForwardingInfo)pOther;
		}

		/// <summary>
		/// The reverse numeric cast: for example, CopyIfJoined (0x02) goes out as raw 0x02.
		/// </summary>
		private static VelvaLin.Igmp.TkOltIgmpFrmOpt Convert(ForwardingInfo pOther)
		{
			return (VelvaLin.Igmp.TkOltIgmpFrmOpt)pOther;
		}

		/// <summary>
		/// One VLAN's rule. Each message kind gets its own upstream/downstream forwarding choice,
		/// plus the two per-VLAN options.
		/// </summary>
		public class Entry
		{
			[AutoSave]
			public ForwardingCtrlStruct GeneratedReport = new ForwardingCtrlStruct();
			[AutoSave]
			public ForwardingCtrlStruct GeneratedLeave = new ForwardingCtrlStruct();
			[AutoSave]
			public ForwardingCtrlStruct GeneratedQuery = new ForwardingCtrlStruct();
			[AutoSave]
			public ForwardingCtrlStruct ReceivedReport = new ForwardingCtrlStruct();
			[AutoSave]
			public ForwardingCtrlStruct ReceivedLeave = new ForwardingCtrlStruct();
			[AutoSave]
			public ForwardingCtrlStruct ReceivedQuery = new ForwardingCtrlStruct();
			[AutoSave]
			public ForwardingCtrlStruct AllOther = new ForwardingCtrlStruct();
			[AutoSave]
			public bool NotifyOnForwardingRuleRemoval = false;
			[AutoSave]
			public bool SuppressQueriesOnVlan = false;
		}

		/// <summary>
		/// The values combine as flags, so CopyIfJoined | CopyIfNotJoined is 0x06.
		/// </summary>
		[Flags]
		public enum ForwardingInfo : byte
		{
			None				= 0x00,
			DoNotProcess		= 0x01,
			CopyIfJoined		= 0x02,
			CopyIfNotJoined	= 0x04,
		}

		public class ForwardingCtrlStruct
		{
			[AutoSave]
			public ForwardingInfo Upstream = ForwardingInfo.None;

			[AutoSave]
			public ForwardingInfo Downstream = ForwardingInfo.None;
		}
	}
}
