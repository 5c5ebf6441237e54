/*
 * Configures IGMP snooping on an ONU with two separate message exchanges. The first carries the
 * robustness and query counts, the per-port group and queue settings, and the forwarding and
 * option bits. The second carries the unknown-leave forwarding setting. Both are addressed by the
 * ONU's MAC. Apply sends the two messages in order, and revert reads them back in the same order.
 */
using System.Collections.Generic;
using PcHostGui.Localization;

using VelvaLin.Igmp;

namespace PcHostGui.Templates.ONU_Templates
{
	[OnuSettings(OltProductIds.All, OnuProductIds.All)]
	public class OnuIgmpSnoopingParamsTemplate : OnuSettingsTemplate
	{
		/// <summary>
		/// A port's position in Ports is its position in the message's port list, so the list order
		/// defines which port each entry is.
		/// </summary>
		public class Port
		{
			[AutoSave]
			public byte NumGroups= 0;
			[AutoSave]
			public byte Queue= 0;
		}

		[AutoSave]
		public byte RobustnessCount= 0;
		[AutoSave]
		public byte LastMemberQueryCount= 0;
		[AutoSave]
		public List<Port> Ports= new List<Port>();

		[AutoSave]
		public OnuIgmpSnoopingParamsGroupForwarding ForwardingBmp= OnuIgmpSnoopingParamsGroupForwarding.None;
		[AutoSave]
		public OnuIgmpSnoopingParamsOptions Options= OnuIgmpSnoopingParamsOptions.None;

		[AutoSave]
		public TkOnuIgmpUnknownLeaveForwarding LeaveForwarding= 0;

		public OnuIgmpSnoopingParamsTemplate(OnuTemplate pParent)
			: base("IGMP Snooping Params", pParent)
		{
		}

		protected override bool ApplySingleInner()
		{
			TkOnuIgmpSnooping pMessage= new TkOnuIgmpSnooping();
			pMessage.onu= new VelvaLin.TkMacAddr(Onu.Mac);
			pMessage.robustnessCount= this.RobustnessCount;
			pMessage.lastMemberQueryCount= this.LastMemberQueryCount;

			// One port entry is added for each item in Ports; an empty list sends no port
			// settings.
			foreach(Port p in this.Ports)
			{
				TkOnuIgmpSnoopingPortCfg tkp= new TkOnuIgmpSnoopingPortCfg();
				tkp.numIgmpGroups= p.NumGroups;
				tkp.queueForClassification= p.Queue;
				pMessage.portCfg.Add(tkp);
			}

			// The forwarding and option values are converted by their numeric value, so the enum
			// bit values must match the message's types.
			pMessage.fwdMode= (VelvaLin.Igmp.TkOnuIgmpFwdWays)this.ForwardingBmp;
			pMessage.snoopMode= (VelvaLin.Igmp.TkOnuIgmpSnoopingOpt)this.Options;

			TkOnuIgmpLeaveForwarding pLeaveMessage= new TkOnuIgmpLeaveForwarding();
			pLeaveMessage.onu= new VelvaLin.TkMacAddr(Onu.Mac);
			pLeaveMessage.forwarding= this.LeaveForwarding;


			// The && stops early, so the leave-forwarding message is not sent when the main
			// snooping set fails.
			return ((Comm.SendSet(pMessage) == MessageResult.OK) && 
				(Comm.SendSet(pLeaveMessage) == MessageResult.OK));
		}

		protected override bool RevertSingleInner()
		{
			TkOnuIgmpSnooping pMessage= new TkOnuIgmpSnooping();
			pMessage.onu= new VelvaLin.TkMacAddr(Onu.Mac);

			if(Comm.SendGet(pMessage) != MessageResult.OK)
			{
				return false;
			}
			else
			{
				this.RobustnessCount= pMessage.robustnessCount;
				this.LastMemberQueryCount= pMessage.lastMemberQueryCount;

				// Ports is rebuilt from scratch, so its count follows whatever the ONU reports
				// rather than the previous local list.
				this.Ports.Clear();
				foreach(TkOnuIgmpSnoopingPortCfg tkp in pMessage.portCfg)
				{
					Port p= new Port();
					p.NumGroups= tkp.numIgmpGroups;
					p.Queue= tkp.queueForClassification;
					this.Ports.Add(p);
				}

				this.ForwardingBmp= (OnuIgmpSnoopingParamsGroupForwarding)pMessage.fwdMode;
				this.Options= (OnuIgmpSnoopingParamsOptions)pMessage.snoopMode;

				TkOnuIgmpLeaveForwarding pLeaveMessage= new TkOnuIgmpLeaveForwarding();
				pLeaveMessage.onu= new VelvaLin.TkMacAddr(Onu.Mac);

				// By this point the main fields and Ports have already been replaced; a failure
				// here returns false but keeps those new values, with only LeaveForwarding left
				// unchanged.
				if(Comm.SendGet(pLeaveMessage) != MessageResult.OK)
				{
					return false;
				}
				else
				{
					this.LeaveForwarding= pLeaveMessage.forwarding;
					return true;
				}
			}
		}
	}
}
