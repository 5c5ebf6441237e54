using AutoPacker;
using Utilities;

namespace OltMessages
{
	/// <summary>
	/// Written for GetOnuInformationMessage (its base was not in the tree): the reply layout of the
	/// get-link-information id as the Tk twin (TkLinkInformationBase) has it: link MAC, OUI, product
	/// code and version, LLID, RTT, the Beltara extension, then TLVs to the end.
	/// </summary>
	public class GetLinkInformationBase : AutoPackMessage
	{
		[MessageField((PackAttributes)0xFFFE)]
		public MacAddress linkMac = MacAddress.Default;
		[MessageField(PackAttributes.GetResponse)]
		public Oui vendorOui = Oui.Default;
		[MessageField(PackAttributes.GetResponse)]
		public ushort productCode;
		[MessageField(PackAttributes.GetResponse)]
		public ushort productVersion;
		[MessageField(PackAttributes.GetResponse)]
		public ushort llid;
		[MessageField(PackAttributes.GetResponse)]
		public ushort rtt;
		[MessageField(PackAttributes.GetResponse)]
		public BeltaraInfoTlvBase beltaraInfo = new BeltaraInfoNotExist();
		[MessageField(PackAttributes.GetResponse | PackAttributes.ContinuousStream)]
		public InfoTlv[] tlvs = new InfoTlv[0];

		public GetLinkInformationBase() { }
		public GetLinkInformationBase(MacAddress linkMac) { this.linkMac = linkMac; }

		public bool HasBeltaraTlv() { return beltaraInfo is BeltaraInfoTlv; }

		/// <summary>The unit MAC from the Beltara extension; the link MAC when the reply has none.</summary>
		public MacAddress onuMac { get { return HasBeltaraTlv() ? ((BeltaraInfoTlv)beltaraInfo).onuMac : linkMac; } }
	}

	/// <summary>Values of BeltaraInfoTlvBase.extentionsSupported (ushort, so the classifier key matches the field).</summary>
	public static class BeltaraExtInfoTag
	{
		public const ushort NotExist = 0;
	}
}
