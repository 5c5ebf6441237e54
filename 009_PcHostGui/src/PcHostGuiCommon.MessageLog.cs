using System;
using OltMessages;

namespace PcHostGui
{
	// Names and filtering of host messages for the message log.
	public static partial class PcHostGuiCommon
	{
		/// <summary>The localized name of a message id, else its MessageIds name; null when it has neither.</summary>
		public static string GetHostMessageName(ushort pMessageId)
		{
			string name = GetNiceName(pMessageId);
			if (name == null && Enum.IsDefined(typeof(MessageIds), pMessageId))
				name = ((MessageIds)pMessageId).ToString();
			return name;
		}

		public static string GetReturnCodeName(ReturnCodes pCode)
		{
			return Enum.IsDefined(typeof(ReturnCodes), pCode) ? pCode.ToString() : String.Format("Unknown Return Code 0x{0:X2}", (ushort)pCode);
		}

		/// <summary>False for the message ids the user chose to hide in the settings.</summary>
		public static bool ShouldMessageBeVisible(ushort pMessageId)
		{
			return !Settings.Current.SupressedMessageIds.Contains(pMessageId);
		}
	}
}
