using System.Windows.Forms;
using System.Drawing;

using MessageFramework;

namespace PcHostGui
{
	public partial class FirmwareUpgradeForm
	{
		private System.ComponentModel.IContainer components;
		private SharedControls.FirmwareUpgrade.FirmwareUpgradeControl upgradeControl;

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpgradeForm));
			this.upgradeControl = new SharedControls.FirmwareUpgrade.FirmwareUpgradeControl();
			this.SuspendLayout();
			// 
			// upgradeControl
			// 
			this.upgradeControl.BackColor = System.Drawing.SystemColors.Window;
			this.upgradeControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.upgradeControl.Location = new System.Drawing.Point(2, 2);
			this.upgradeControl.Name = "upgradeControl";
			this.upgradeControl.Size = new System.Drawing.Size(849, 440);
			this.upgradeControl.TabIndex = 0;
			// 
			// FirmwareUpgradeForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(853, 444);
			this.Controls.Add(this.upgradeControl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FirmwareUpgradeForm";
			this.Padding = new System.Windows.Forms.Padding(2);
			this.Text = "Firmware Upgrade";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
