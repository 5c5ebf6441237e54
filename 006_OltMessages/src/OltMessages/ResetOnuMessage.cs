using AutoPacker.UnitTesting;
using AutoPacker.UnitTesting.DependencyResolution.Default;
using AutoPacker;
using Utilities;

namespace OltMessages
{
	/// <summary>
	/// Response format is built by the AutoPacker attributes, so only the onu MAC field is packed
	/// and unpacked.
	/// </summary>
	public class ResetOnuMessage : AutoPackMessage
	{
		
		/// <summary>
		/// The mac address of the onu to reset. This should be a Mac Address, and 
		/// not a tagged mac
		/// </summary>
		[MessageField(PackAttributes.AllFields)]
		public MacAddress onuToReset = MacAddress.Default;

		public ResetOnuMessage()
		{
			//source is oamMessages.files.cy sheet name OMC-ONU
			SetType(AutoPacker.MessageTypes.Act, MessageIds.ResetOnu);
		}

		/// <summary>
		/// Chains to the default constructor so the message type and id are set before the target
		/// is stored.
		/// </summary>
		public ResetOnuMessage(MacAddress onuToReset) :this()
		{
			this.onuToReset = onuToReset;
		}
	}
}
