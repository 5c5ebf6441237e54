/*
 * Keeps one ONU user port's TELBEZO multicast strip-VLAN-tag flag in step with the device. Apply
 * sends a Set addressed by the owning device's MAC and this port number, and succeeds only on OK.
 * Revert sends a Get with the same port label and copies the flag back only on OK.
 */
using OltMessages;
using PcHostGui.Templates.Common_Templates;
using VelvaLin;
using VelvaLin.Telbezo;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
	[OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.AllUser, OperationModes.Telbezo)]
	public class OnuTelbezoPortMulticastConfigTemplate : PortSettingsTemplate
	{
		[AutoSave]
		public bool StripVlanTag = false;

		public OnuTelbezoPortMulticastConfigTemplate(OnuPortTemplate pParent)
			: base("TELBEZO Multicast Configuration", pParent)
		{
		}

		protected override bool ApplySingleInner()
		{
			TkTelbezoOnuPortMulticastConfig msg = new TkTelbezoOnuPortMulticastConfig();
			msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, this.PortNum);
			// The reserved field is always written as zero.
			msg.reserved = 0;
			msg.stripVlanTag = this.StripVlanTag;

			return (Comm.SendSet(msg) == MessageResult.OK);
		}

		protected override bool RevertSingleInner()
		{
			TkTelbezoOnuPortMulticastConfig msg = new TkTelbezoOnuPortMulticastConfig();
			msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, this.PortNum);
			// On failure it returns before touching StripVlanTag, so the local value stays as it
			// was.
			if(Comm.SendGet(msg) != MessageResult.OK)
				return false;

			this.StripVlanTag = msg.stripVlanTag;

			return true;
		}
	}
}
