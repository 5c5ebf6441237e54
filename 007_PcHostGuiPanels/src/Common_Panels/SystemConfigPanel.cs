/*
 * Shows system settings from a SystemConfigTemplate in text boxes and lets the user send the NTP
 * server and SNMP contact values back. The template constructor stores the template, and
 * FinishConstruction builds the widgets. The Template setter ignores its value and copies each
 * template string into its text box when the two differ. Each Update button writes one field and
 * calls Update on the template. CanApply is false, and StartPolling reverts a dirty template only
 * while it is connected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Localization;

namespace PcHostGui.Panels.Common_Panels
{
	public class SystemConfigPanel : TemplatedControl
	{
		#region Members

		private TemplatedGroupBox GroupBoxSNTPConfig;
		private TemplatedTextBox TextBoxDeviceName;
		private System.Windows.Forms.Label LabelDeviceName;
		private TemplatedTextBox TextBoxContact;
		private System.Windows.Forms.Label LabelContact;
		private TemplatedTextBox TextBoxLocation;
		private System.Windows.Forms.Label LabelLocation;
		private TemplatedTextBox TextBoxDate;
		private System.Windows.Forms.Label LabelDate;
		private TemplatedTextBox TextBoxTime;
		private System.Windows.Forms.Label LabelTime;

		private SystemConfigTemplate _t;
		private TemplatedTextBox TextBoxNTPServer;
		private System.Windows.Forms.Label LabelNTPServer;
		private TemplatedTextBox TextBoxSNMPContact;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label LabelSnmpAddress;
		private System.Windows.Forms.Button ButtonUpdateSys;
		private System.Windows.Forms.Button ButtonUpdateNtp;
		
		private	System.ComponentModel.Container components = null;

		#endregion Members
		
		#region Constructors
		public SystemConfigPanel()
		{
			InitializeComponent();
		}

		public SystemConfigPanel(SystemConfigTemplate pTemplate)
		{
			_t = pTemplate;
		}
		#endregion Constructors

		#region TemplatedControl
	
		public override void FinishConstruction()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// If any GUI components need to be disposed of, do it here.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.GroupBoxSNTPConfig = new PcHostGui.Panels.TemplatedGroupBox(null);
			this.TextBoxSNMPContact = new PcHostGui.Panels.TemplatedTextBox(null);
			this.ButtonUpdateSys = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.TextBoxDeviceName = new PcHostGui.Panels.TemplatedTextBox(null);
			this.LabelDeviceName = new System.Windows.Forms.Label();
			this.TextBoxContact = new PcHostGui.Panels.TemplatedTextBox(null);
			this.LabelContact = new System.Windows.Forms.Label();
			this.TextBoxLocation = new PcHostGui.Panels.TemplatedTextBox(null);
			this.LabelLocation = new System.Windows.Forms.Label();
			this.TextBoxDate = new PcHostGui.Panels.TemplatedTextBox(null);
			this.LabelDate = new System.Windows.Forms.Label();
			this.TextBoxTime = new PcHostGui.Panels.TemplatedTextBox(null);
			this.LabelTime = new System.Windows.Forms.Label();
			this.TextBoxNTPServer = new PcHostGui.Panels.TemplatedTextBox(null);
			this.ButtonUpdateNtp = new System.Windows.Forms.Button();
			this.LabelNTPServer = new System.Windows.Forms.Label();
			this.LabelSnmpAddress = new System.Windows.Forms.Label();
			this.GroupBoxSNTPConfig.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroupBoxSNTPConfig
			// 
			this.GroupBoxSNTPConfig.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.LabelSnmpAddress,
																							 this.TextBoxSNMPContact,
																							 this.ButtonUpdateSys,
																							 this.label4,
																							 this.TextBoxDeviceName,
																							 this.LabelDeviceName,
																							 this.TextBoxContact,
																							 this.LabelContact,
																							 this.TextBoxLocation,
																							 this.LabelLocation,
																							 this.TextBoxDate,
																							 this.LabelDate,
																							 this.TextBoxTime,
																							 this.LabelTime,
																							 this.TextBoxNTPServer,
																							 this.ButtonUpdateNtp,
																							 this.LabelNTPServer});
			this.GroupBoxSNTPConfig.Location = new System.Drawing.Point(0, 2);
			this.GroupBoxSNTPConfig.Name = "GroupBoxSNTPConfig";
			this.GroupBoxSNTPConfig.Size = new System.Drawing.Size(478, 212);
			this.GroupBoxSNTPConfig.TabIndex = 0;
			this.GroupBoxSNTPConfig.TabStop = false;
			// 
			// TextBoxSNMPContact
			// 
			this.TextBoxSNMPContact.CharLimit = 5;
			this.TextBoxSNMPContact.Location = new System.Drawing.Point(134, 144);
			this.TextBoxSNMPContact.Name = "TextBoxSNMPContact";
			this.TextBoxSNMPContact.Size = new System.Drawing.Size(184, 20);
			this.TextBoxSNMPContact.TabIndex = 6;
			this.TextBoxSNMPContact.Text = string.Empty;
			// 
			// ButtonUpdateSys
			// 
			this.ButtonUpdateSys.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonUpdateSys.Location = new System.Drawing.Point(38, 176);
			this.ButtonUpdateSys.Name = "ButtonUpdateSys";
			this.ButtonUpdateSys.TabIndex = 7;
			this.ButtonUpdateSys.Text = "{strSysPnlButtonUpdate}";
			this.ButtonUpdateSys.Click += new System.EventHandler(this.TextBoxSNMPContact_KeyPress);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 144);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 24);
			this.label4.TabIndex = 10;
			this.label4.Text = "{strSnmpContact}:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxDeviceName
			// 
			this.TextBoxDeviceName.CharLimit = 5;
			this.TextBoxDeviceName.Location = new System.Drawing.Point(134, 22);
			this.TextBoxDeviceName.Name = "TextBoxDeviceName";
			this.TextBoxDeviceName.Size = new System.Drawing.Size(184, 20);
			this.TextBoxDeviceName.TabIndex = 1;
			this.TextBoxDeviceName.Text = string.Empty;
			// 
			// LabelDeviceName
			// 
			this.LabelDeviceName.Location = new System.Drawing.Point(8, 20);
			this.LabelDeviceName.Name = "LabelDeviceName";
			this.LabelDeviceName.Size = new System.Drawing.Size(120, 24);
			this.LabelDeviceName.TabIndex = 0;
			this.LabelDeviceName.Text = "{strSysPnlDeviceName}:";
			this.LabelDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxContact
			// 
			this.TextBoxContact.CharLimit = 5;
			this.TextBoxContact.Location = new System.Drawing.Point(134, 46);
			this.TextBoxContact.Name = "TextBoxContact";
			this.TextBoxContact.Size = new System.Drawing.Size(184, 20);
			this.TextBoxContact.TabIndex = 2;
			this.TextBoxContact.Text = string.Empty;
			// 
			// LabelContact
			// 
			this.LabelContact.Location = new System.Drawing.Point(8, 44);
			this.LabelContact.Name = "LabelContact";
			this.LabelContact.Size = new System.Drawing.Size(120, 24);
			this.LabelContact.TabIndex = 2;
			this.LabelContact.Text = "{strSysPnlContact}:";
			this.LabelContact.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxLocation
			// 
			this.TextBoxLocation.CharLimit = 5;
			this.TextBoxLocation.Location = new System.Drawing.Point(134, 70);
			this.TextBoxLocation.Name = "TextBoxLocation";
			this.TextBoxLocation.Size = new System.Drawing.Size(184, 20);
			this.TextBoxLocation.TabIndex = 3;
			this.TextBoxLocation.Text = string.Empty;
			// 
			// LabelLocation
			// 
			this.LabelLocation.Location = new System.Drawing.Point(8, 68);
			this.LabelLocation.Name = "LabelLocation";
			this.LabelLocation.Size = new System.Drawing.Size(120, 24);
			this.LabelLocation.TabIndex = 4;
			this.LabelLocation.Text = "{strSysPnlLocation}:";
			this.LabelLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxDate
			// 
			this.TextBoxDate.CharLimit = 5;
			this.TextBoxDate.Location = new System.Drawing.Point(134, 122);
			this.TextBoxDate.Name = "TextBoxDate";
			this.TextBoxDate.Size = new System.Drawing.Size(184, 20);
			this.TextBoxDate.TabIndex = 5;
			this.TextBoxDate.Text = string.Empty;
			this.TextBoxDate.ReadOnly = true;
			// 
			// LabelDate
			// 
			this.LabelDate.Location = new System.Drawing.Point(8, 120);
			this.LabelDate.Name = "LabelDate";
			this.LabelDate.Size = new System.Drawing.Size(120, 24);
			this.LabelDate.TabIndex = 6;
			this.LabelDate.Text = "{strSysPnlDate}:";
			this.LabelDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxTime
			// 
			this.TextBoxTime.CharLimit = 5;
			this.TextBoxTime.Location = new System.Drawing.Point(134, 96);
			this.TextBoxTime.Name = "TextBoxTime";
			this.TextBoxTime.Size = new System.Drawing.Size(184, 20);
			this.TextBoxTime.TabIndex = 4;
			this.TextBoxTime.Text = string.Empty;
			this.TextBoxTime.ReadOnly = true;
			// 
			// LabelTime
			// 
			this.LabelTime.Location = new System.Drawing.Point(8, 94);
			this.LabelTime.Name = "LabelTime";
			this.LabelTime.Size = new System.Drawing.Size(120, 24);
			this.LabelTime.TabIndex = 8;
			this.LabelTime.Text = "{strSysPnlTime}:";
			this.LabelTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxNTPServer
			// 
			this.TextBoxNTPServer.CharLimit = 5;
			this.TextBoxNTPServer.Location = new System.Drawing.Point(134, 185);
			this.TextBoxNTPServer.Name = "TextBoxNTPServer";
			this.TextBoxNTPServer.Size = new System.Drawing.Size(184, 20);
			this.TextBoxNTPServer.TabIndex = 10;
			this.TextBoxNTPServer.Text = string.Empty;
			// 
			// ButtonUpdateNtp
			// 
			this.ButtonUpdateNtp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonUpdateNtp.Location = new System.Drawing.Point(324, 184);
			this.ButtonUpdateNtp.Name = "ButtonUpdateNtp";
			this.ButtonUpdateNtp.Size = new System.Drawing.Size(72, 23);
			this.ButtonUpdateNtp.TabIndex = 11;
			this.ButtonUpdateNtp.Text = "{strSysPnlButtonUpdate}";
			this.ButtonUpdateNtp.Click += new System.EventHandler(this.TextBoxNTPServer_KeyPress);
			// 
			// LabelSnmpAddress
			// 
			this.LabelSnmpAddress.Location = new System.Drawing.Point(8, 169);
			this.LabelSnmpAddress.Name = "LabelSnmpAddress";
			this.LabelSnmpAddress.Size = new System.Drawing.Size(120, 52);
			this.LabelSnmpAddress.TabIndex = 12;
			// 
			// SystemConfigPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.GroupBoxSNTPConfig});
			this.Name = "SystemConfigPanel";
			this.Size = new System.Drawing.Size(480, 216);
			this.GroupBoxSNTPConfig.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Apply is not offered for this panel. Changes reach the device only through the two
		/// Update buttons.
		/// </summary>
		public override bool CanApply { get { return false; } }

		public override bool CanRevert { get { return true; } }
		
		/// <summary>
		/// Only the setter is overridden, and the assigned value is not used. Assigning anything
		/// refreshes the text boxes from _t.
		/// </summary>
		public override DeviceTemplate Template
		{
			set
			{
				if (_t != null)
				{
					// A null template string never equals a box's text, so it is assigned on every
					// refresh and the box shows empty.
					if (_t.DeviceName != TextBoxDeviceName.Text)
						TextBoxDeviceName.Text = _t.DeviceName;
					if (_t.ContactInfo != TextBoxContact.Text)
						TextBoxContact.Text = _t.ContactInfo;
					if (_t.Location != TextBoxLocation.Text)
						TextBoxLocation.Text = _t.Location;
					if (_t.Date != TextBoxDate.Text)
						TextBoxDate.Text = _t.Date;
					if (_t.Time != TextBoxTime.Text)
						TextBoxTime.Text = _t.Time;
					if (_t.NtpContactAddress != TextBoxNTPServer.Text)
						TextBoxNTPServer.Text = _t.NtpContactAddress;

					if (_t.SnmoContactAddress != TextBoxSNMPContact.Text)
						TextBoxSNMPContact.Text = _t.SnmoContactAddress;
				}
			}
		}

		public override bool CanEditTemplate(Template pTemplate)
		{
			return pTemplate is SystemConfigTemplate;
		}

		public override void StartPolling()
		{
			base.StartPolling ();

			if (_t != null)
			{
				if (_t.IsConnected)
				{
					if (_t.Dirty)
					{
						_t.Revert();
					}
				}
			}
		}

		public override void DoApply()
		{
			base.DoApply ();
		}

		#endregion TemplatedControl

		#region Handlers
		/// <summary>
		/// Wired to ButtonUpdateNtp's Click. It writes the NTP server text into the template and
		/// calls Update.
		/// </summary>
		private void TextBoxNTPServer_KeyPress(object pSender, System.EventArgs pArgs)
		{
			_t.NtpContactAddress = TextBoxNTPServer.Text;
			_t.Update();
		}

		private void TextBoxSNMPContact_KeyPress(object pSender, System.EventArgs pArgs)
		{
			_t.SnmoContactAddress = TextBoxSNMPContact.Text;
			_t.Update();
			// Unlike the NTP handler, this one also calls Revert on the template after Update.
			_t.Revert();
		}
		#endregion Handlers
	}
}
