/*
 * Hosts the shared firmware upgrade control and gives it a network map built from the sessions
 * list. The map is rebuilt whenever the control requests a refresh. Flash write times are stored
 * per product ID as generic settings that hold tick counts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SharedControls.FirmwareUpgrade;

namespace PcHostGui
{
	public partial class FirmwareUpgradeForm : Form
	{
		public List<Session> Sessions { get; private set; }

		public FirmwareUpgradeForm(List<Session> sessions)
		{
			Sessions = sessions;
			InitializeComponent();
			upgradeControl.NetworkMap = PcHostGuiCommon.GetNetworkMap(Sessions);
			if (Settings.IxnedexDeveloperFeaturesEnabled == true)
				upgradeControl.FirmwareFileGetter = new IxnedexFirmwareFileGetter();
			upgradeControl.RefreshNetworkRequested += (sender, e) => upgradeControl.NetworkMap = PcHostGuiCommon.GetNetworkMap(Sessions);
			upgradeControl.UpgradeTimeGetter = new GuiUpgradeTimeGetter();
		}

		/// <summary>
		/// Product ID 0x1A2B gives the key "FlashWriteTime_1A2B", always four uppercase hex digits.
		/// </summary>
		const string FlashWriteTimeFormat = "FlashWriteTime_{0:X4}";

		class GuiUpgradeTimeGetter : IUpgradeTimeGetter
		{
			public TimeSpan? GetFlashWriteTime(ushort productID)
			{
				var time = Settings.Current.GetGenericParameter(string.Format(FlashWriteTimeFormat, productID));
				if (time == null)
					return null;
				else
					return new TimeSpan(long.Parse(time));
			}
			public void SetFlashWriteTime(ushort productID, TimeSpan time)
			{
				Settings.Current.SetGenericParameter(string.Format(FlashWriteTimeFormat, productID), time.Ticks.ToString());
			}
		}
	}
}
