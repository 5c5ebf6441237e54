using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace PcHostGui
{
	/// <summary>Utilities > Setup Protection Switching: hosts the WPF ProtectionSwitchingSetupControl (runs where WPF does).</summary>
	public class ProtectionSwitchingSetupForm : Form
	{
		public ProtectionSwitchingSetupForm(IEnumerable<Session> sessions, IDeviceTree deviceTree)
		{
			Text = "Protection Switching Setup";
			ClientSize = new Size(760, 520);
			Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = new ProtectionSwitchingSetupControl(sessions, deviceTree) });
		}
	}
}
