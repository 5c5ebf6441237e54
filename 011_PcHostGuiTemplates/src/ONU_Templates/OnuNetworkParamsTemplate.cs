/*
 * Reads and writes an ONU's additional VLAN Ethertype and whether it is used upstream and
 * downstream. Both directions use the same message addressed by the ONU's MAC, and a failed read
 * leaves the fields unchanged.
 */
using System;
using System.Linq;
using PcHostGui.Localization;

namespace PcHostGui.Templates.ONU_Templates
{
	[OnuSettings(OltProductIds.All, OnuProductIds.All)]
	public class OnuNetworkParamsTemplate : OnuSettingsTemplate
	{
		/// <summary>
		/// The default 0x8100 is the standard IEEE 802.1Q tag type.
		/// </summary>
		[AutoSave]
		public UInt16 VlanEthType = 0x8100;

		[AutoSave]
		public Boolean TagUpstream = false;

		[AutoSave]
		public Boolean TagDownstream = false;

		public OnuNetworkParamsTemplate(OnuTemplate pParent)
			: base("Network Params", pParent)
		{
		}

		protected override bool ApplySingleInner()
		{
			VelvaLin.NetworkParams.TkOnuAdditionalVlanEthType msg = new VelvaLin.NetworkParams.TkOnuAdditionalVlanEthType();
			msg.onu = new VelvaLin.TkMacAddr(Onu.Mac);
			msg.altEthType = VlanEthType;
			msg.useUp = TagUpstream;
			msg.useDown = TagDownstream;

			// Success means only that the device answered OK to the set.
			return Comm.SendSet(msg) == MessageResult.OK;
		}

		protected override bool RevertSingleInner()
		{
			VelvaLin.NetworkParams.TkOnuAdditionalVlanEthType msg = new VelvaLin.NetworkParams.TkOnuAdditionalVlanEthType();
			msg.onu = new VelvaLin.TkMacAddr(Onu.Mac);

			if(Comm.SendGet(msg) != MessageResult.OK) return false;

			// All three fields are overwritten together only after a successful get.
			VlanEthType = msg.altEthType;
			TagUpstream = msg.useUp;
			TagDownstream = msg.useDown;
			
			return true;
		}
	}
}
