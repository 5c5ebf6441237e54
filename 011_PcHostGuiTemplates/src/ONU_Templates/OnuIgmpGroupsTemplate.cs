/*
 * Synchronises a list of IGMP groups, each an IP address with a byte port bitmap, between this
 * template and an ONU identified by its MAC. RevertSingleInner reads the ONU's groups into Groups.
 * ApplySingleInner reads the current groups through a second instance, deletes them all in one
 * message, then adds the template's groups in one message. AddGroup and DeleteGroup send a single
 * group and leave Groups untouched.
 */
using VelvaLin.Igmp;
using Utilities;
using VelvaLin;
using System.Collections.Generic;


namespace PcHostGui.Templates.ONU_Templates
{
	[OnuSettings(OltProductIds.All, OnuProductIds.All)]
	public class OnuIgmpGroupsTemplate: OnuSettingsTemplate
	{
		/// <summary>
		/// One group entry; both fields are persisted through AutoSave.
		/// </summary>
		public class Group
		{
			[AutoSave]
			public IpAddress IpAddress = IpAddress.Default;
			[AutoSave]
			public byte PortBmp = 0;
		}
			   	
		/// <summary>
		/// Desired groups for Apply; RevertSingleInner overwrites this list with what the ONU
		/// reports.
		/// </summary>
		[AutoSave]
		public List<Group> Groups = new List<Group>();
		
		public OnuIgmpGroupsTemplate(OnuTemplate pParent)
			: base("IGMP Groups", pParent)
		{
		}

		/// <summary>
		/// Returns true only when the reply is MessageResult.OK.
		/// </summary>
		public bool AddGroup(IpAddress pIpAddress, byte pPortBmp)
		{
			TkOnuIgmpGroups lMsg = new TkOnuIgmpGroups();
			lMsg.onu = new TkMacAddr(this.Onu.Mac);
			lMsg.groups.Add(new TkOnuIgmpGroup());
			lMsg.groups[0].ip = new TkIpV4Addr(pIpAddress);
			lMsg.groups[0].ports = (TkOnuIgmpPortBitmap)pPortBmp;
			return Comm.SendAdd(lMsg) == MessageResult.OK;
		}

		public bool DeleteGroup(IpAddress pIpAddress, byte pPortBmp)
		{
			TkOnuIgmpGroups lMsg = new TkOnuIgmpGroups();
			lMsg.onu = new TkMacAddr(this.Onu.Mac);
			lMsg.groups.Add(new TkOnuIgmpGroup());
			lMsg.groups[0].ip = new TkIpV4Addr(pIpAddress);
			lMsg.groups[0].ports = (TkOnuIgmpPortBitmap)pPortBmp;
			return Comm.SendDelete(lMsg) == MessageResult.OK;
		}
		
		/// <summary>
		/// Apply this template to the associated ONU
		/// </summary>
		/// <returns>True if template application is successful, else false </returns>
		protected override bool ApplySingleInner()
		{
			// A separate instance holds the ONU's current state, so reading it does not overwrite
			// this template's Groups.
			OnuIgmpGroupsTemplate lCurrentConfig = new OnuIgmpGroupsTemplate(this.Onu);
			if (lCurrentConfig.RevertSingleInner() == false)
				return false;

			// When the ONU has no groups, no delete message is sent.
			if (lCurrentConfig.Groups.Count > 0)
			{
				// Remove all the current configurations
				TkOnuIgmpGroups lMsg = new TkOnuIgmpGroups();
				lMsg.onu = new TkMacAddr(this.Onu.Mac);

				foreach (Group lUsNetwork in lCurrentConfig.Groups)
				{
					TkOnuIgmpGroup lUsNetworkTk = new TkOnuIgmpGroup();
					lUsNetworkTk.ip = new TkIpV4Addr(lUsNetwork.IpAddress);
					lUsNetworkTk.ports = (TkOnuIgmpPortBitmap)lUsNetwork.PortBmp;
					lMsg.groups.Add(lUsNetworkTk);
				}

				if (Comm.SendDelete(lMsg) != MessageResult.OK)
					return false;
			}

			// Runs only after the delete succeeded; if this add fails, the earlier delete has
			// already been sent.
			if (Groups.Count > 0)
			{
				// Add all the new configurations
				TkOnuIgmpGroups lMsg = new TkOnuIgmpGroups();
				lMsg.onu = new TkMacAddr(this.Onu.Mac);

				foreach (Group lUsNetwork in Groups)
				{
					TkOnuIgmpGroup lUsNetworkTk = new TkOnuIgmpGroup();
					lUsNetworkTk.ip = new TkIpV4Addr(lUsNetwork.IpAddress);
					lUsNetworkTk.ports = (TkOnuIgmpPortBitmap)lUsNetwork.PortBmp;
					lMsg.groups.Add(lUsNetworkTk);
				}

				if (Comm.SendAdd(lMsg) != MessageResult.OK)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Revert the configuration to the ONU based on this template.
		/// </summary>
		/// <returns>True if revert operation is successful, else false </returns>
		protected override bool RevertSingleInner()
		{
			TkOnuIgmpGroups lMsg = new TkOnuIgmpGroups();
			lMsg.onu = new TkMacAddr(this.Onu.Mac);

			// On failure, returns before Clear, so Groups keeps its previous contents.
			if (Comm.SendGet(lMsg) != MessageResult.OK)
				return false;

			Groups.Clear();
			foreach (TkOnuIgmpGroup lUsNetworkTk in lMsg.groups)
			{
				Group lUsNetworkImpl = new Group();
				lUsNetworkImpl.IpAddress = new IpAddress(lUsNetworkTk.ip.ip);
				// The bitmap is cast straight to a byte, so a value of 5 is stored as 5.
				lUsNetworkImpl.PortBmp = (byte)lUsNetworkTk.ports;
				Groups.Add(lUsNetworkImpl);
			}

			return true;
		}
	}
}
