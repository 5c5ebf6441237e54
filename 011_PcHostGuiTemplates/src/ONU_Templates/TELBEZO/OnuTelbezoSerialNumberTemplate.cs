/*
 * Fills TELBEZO serial-number fields from an ONU information message.
 */
using System;
using System.Text;

using PcHostGui.Localization;
using VelvaLin.OnuManagement;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
	/// <summary>
	/// Applies only in TELBEZO operation mode; the fields are only read from the ONU, never sent.
	/// </summary>
	[OnuSettings(OltProductIds.All, OnuProductIds.All, OperationModes.Telbezo)]
	public class OnuTelbezoSerialNumberTemplate : OnuSettingsTemplate
	{
		[AutoSave]
		public string VendorId= "";
		[AutoSave]
		public UInt32 OnuModel= 0;
		[AutoSave]
		public Utilities.MacAddress OnuMac= Utilities.MacAddress.Default;
		[AutoSave]
		public string HardwareVersion= "";
		[AutoSave]
		public string SoftwareVersion= "";

		public OnuTelbezoSerialNumberTemplate(OnuTemplate pParent)
			: base("TELBEZO Serial Number", pParent)
		{
		}

		public override bool IncludeInBatchApply
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Also callable directly with an already received information message, so the fields can
		/// be filled without a separate get.
		/// </summary>
		public void RevertFromInfoMessage(TkLinkInformationBase pMessage)
		{
			// Only the first TELBEZO TLV is used. If none is present, the fields are left unchanged.
			foreach (TkOnuInfoTlv tlv in pMessage.tlvs)
			{
				if (tlv is TkOnuInfoTlvTelbezo)
				{
					TkOnuInfoTlvTelbezo tlvTelbezo = (TkOnuInfoTlvTelbezo)tlv;
					// The vendor ID and both version strings are decoded as ASCII from raw byte
					// lists; any byte above 127 becomes '?'.
					VendorId = System.Text.Encoding.ASCII.GetString(tlvTelbezo.serialNumber.vendorId.ToArray());
					OnuModel = tlvTelbezo.serialNumber.onuModel;
					OnuMac = new Utilities.MacAddress(tlvTelbezo.serialNumber.onuMac.LongMac);
					HardwareVersion = System.Text.Encoding.ASCII.GetString(tlvTelbezo.serialNumber.hwVersion.ToArray());
					SoftwareVersion = System.Text.Encoding.ASCII.GetString(tlvTelbezo.serialNumber.swVersion.ToArray());
					// The template is marked not dirty because the values come from the device
					// rather than from user edits.
					SetNotDirty();
					break;
				}
			}
		}

		protected override bool RevertSingleInner()
		{
			// The request is addressed by the ONU's MAC in the linkMac field; the returned info
			// block is then parsed by RevertFromInfoMessage.
			TkOnuInformation lMessage = new TkOnuInformation();
			lMessage.linkMac= new VelvaLin.TkMacAddr(Onu.Mac);
			if (Comm.SendGet(lMessage) != MessageResult.OK)
			{
				return false;
			}
			else
			{
				RevertFromInfoMessage(lMessage.info);
				return true;
			}
		}
	}
}
