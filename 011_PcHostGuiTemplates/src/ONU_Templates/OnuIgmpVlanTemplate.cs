/*
 * Provisions the ONU's IGMP VLAN table: an action for unknown groups plus a list of VLAN entries.
 * Each entry pairs an EPON VID with a user VID and a group limit. Apply builds one set message
 * from the whole list, addressed by the ONU's MAC. Revert replaces the list with whatever the get
 * message returns.
 */
using System;
using System.Collections.Generic;
using PcHostGui.Localization;

using VelvaLin;
using VelvaLin.Igmp;

namespace PcHostGui.Templates.ONU_Templates
{
	[OnuSettings(OltProductIds.All, OnuProductIds.All)]
	public class OnuIgmpVlanTemplate : OnuSettingsTemplate
	{
		public class IgmpVlan
		{
			/// <summary>
			/// EponVid maps to the message's eponVid, and UserVid maps to netVid.
			/// </summary>
			[AutoSave]
			public UInt16 EponVid= 0;
			[AutoSave]
			public UInt16 UserVid= 0;
			[AutoSave]
			public Byte MaxAllowedGroups= 0;
		}

		[AutoSave]
		public OnuIgmpActionsForUnkownGroups ActionForUnkownGroups= OnuIgmpActionsForUnkownGroups.Discard;
		[AutoSave]
		public List<IgmpVlan> Vlans= new List<IgmpVlan>();

		public OnuIgmpVlanTemplate(OnuTemplate pParent)
			: base("IGMP VLAN", pParent)
		{
		}

		protected override bool ApplySingleInner()
		{
			TkOnuIgmpVlanProv pMessage= new TkOnuIgmpVlanProv();
			pMessage.onu= new TkMacAddr(Onu.Mac);
			// The unknown-group action is converted by its numeric value into the message's action
			// type.
			pMessage.actionForUnmanaged= (VelvaLin.Igmp.TkOnuIgmpVlanGroupAction)this.ActionForUnkownGroups;
			foreach(IgmpVlan v in this.Vlans)
			{
				TkOnuOneIgmpVlan tkv= new TkOnuOneIgmpVlan();
				tkv.eponVid= v.EponVid;
				tkv.netVid= v.UserVid;
				tkv.maxGroups= v.MaxAllowedGroups;
				pMessage.vlans.Add(tkv);
			}

			return Comm.SendSet(pMessage) == MessageResult.OK;
		}

		protected override bool RevertSingleInner()
		{
			TkOnuIgmpVlanProv pMessage= new TkOnuIgmpVlanProv();
			pMessage.onu= new TkMacAddr(Onu.Mac);

			if(Comm.SendGet(pMessage) != MessageResult.OK)
			{
				return false;
			}
			else
			{
				this.ActionForUnkownGroups= (OnuIgmpActionsForUnkownGroups)pMessage.actionForUnmanaged;

				// The old list is cleared only after a successful get; on failure the local VLANs
				// are left untouched.
				this.Vlans.Clear();
				foreach(TkOnuOneIgmpVlan tkv in pMessage.vlans)
				{
					IgmpVlan v= new IgmpVlan();
					v.EponVid= tkv.eponVid;
					v.UserVid= tkv.netVid;
					v.MaxAllowedGroups= tkv.maxGroups;
					this.Vlans.Add(v);
				}

				return true;
			}
		}
	}
}
