/*
 * Shows one list row per device template that failed to apply, pairing the label of its
 * first-class device with the template's name, under a count of the failures.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;

namespace PcHostGui
{
	/// <summary>Lists the settings that could not be applied, with the device each belongs to.</summary>
	public class FailedApplyDialog : Form
	{
		public FailedApplyDialog(List<DeviceTemplate> failed)
		{
			Text = "Some Settings Failed to Apply";
			ClientSize = new Size(480, 300);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
			list.Columns.Add("Device", 200);
			list.Columns.Add("Setting", 250);
			foreach (DeviceTemplate t in failed)
			{
				string device;
				// A template whose device label cannot be read still gets a row, with the device
				// column left blank.
				try { device = t.FirstClassDevice.GetLabelString(); }
				catch (System.Exception) { device = ""; }
				list.Items.Add(new ListViewItem(new[] { device, t.Name }));
			}
			var label = new Label { Dock = DockStyle.Top, Height = 22, Text = string.Format("{0} setting(s) could not be applied:", failed.Count) };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			// The Fill list is added first so WinForms docks it last, giving it the space left
			// between the top label and the bottom button.
			Controls.Add(list);
			Controls.Add(label);
			Controls.Add(ok);
			AcceptButton = CancelButton = ok;
		}
	}
}
