/*
 * Binds a PortConfigTemplate to check boxes and radio buttons so a port's settings can be viewed
 * and edited. Construction has two steps: the template constructor only stores the template, and
 * FinishConstruction builds the widgets and then reveals the status label, the option panel and
 * the duplex and 10 Mbps controls according to PortNum and IsOltPort. RevertWidgets copies
 * template values into the widgets on the GUI thread, with _suspendEvents set so the change
 * handlers do not echo them back. When the user changes a widget, its handler writes the new value
 * into the template. DoApply calls the base apply and then DoRevert.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PcHostGui.Templates.Common_Templates;
using PcHostGui.Localization;

namespace PcHostGui.Panels.Common_Panels
{
	public class PortConfigPanel : TemplatedControl
	{
		#region Members
		
		/// <summary>
		/// The template being edited. It is null until set by the constructor or the Template
		/// setter, and the change handlers use it without a null check.
		/// </summary>
		private PortConfigTemplate				_t;
		private System.Windows.Forms.CheckBox CheckBoxAutonegotiation;
		private System.Windows.Forms.CheckBox CheckBoxFlowControl;
		private System.Windows.Forms.CheckBox CheckBoxDiscardPackets;
		private System.Windows.Forms.RadioButton RadioButtonHalf;
		private System.Windows.Forms.RadioButton RadioButtonFull;
		private System.Windows.Forms.Panel PanelDuplex;
		private System.Windows.Forms.Panel PanelSpeed;
		private System.Windows.Forms.RadioButton RadioButton1000;
		private System.Windows.Forms.RadioButton RadioButton100;
		private System.Windows.Forms.RadioButton RadioButton10;
		private System.Windows.Forms.Label LabelLinkStatus;
		private System.Windows.Forms.Panel PanelUserPortOnly;
		private System.Windows.Forms.Label LabelDuplex;
		private System.Windows.Forms.Label LabelSpeed;
		private System.Windows.Forms.CheckBox CheckBoxPortEnabled;
		
		/// <summary>
		/// True only while RevertWidgetsGui writes template values into the widgets. The
		/// CheckedChanged events raised by those writes then leave the template untouched.
		/// </summary>
		private bool _suspendEvents = false;
		
		private	System.ComponentModel.Container components = null;

		#endregion Members
		
		#region Constructors
		public PortConfigPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Stores the template only. No control exists until FinishConstruction runs, so it must be
		/// called before anything touches a widget.
		/// </summary>
		public PortConfigPanel(PortConfigTemplate pTemplate)
		{
			_t = pTemplate;
		}
		#endregion Constructors

		#region TemplatedControl

		public override void FinishConstruction()
		{
			InitializeComponent();

			// With port number 0 the status label and option panel stay hidden, as set in
			// InitializeComponent, so only the port enabled box shows.
			if (_t.PortNum != 0)	// Is this a user port?
			{
				// Yes: Enable the user port stuff.

				// Show User Port status/link widget.
				LabelLinkStatus.Visible = true;

				// Enable the controls panel.
				PanelUserPortOnly.Visible = true;

				// Enable the duplex stuff if this port can be linked
				// up by the PC at 10Mbps.
				if (_t.IsOltPort == false)	// Is this a user port?
				{
					// For OLT ports the duplex row stays hidden and the 10 Mbps button stays
					// disabled, as InitializeComponent left them.
					PanelDuplex.Visible = true;
					RadioButton10.Enabled = true;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// If any GUI components need to be disposed of, do it here.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initial state: port enabled, discard, Half and 100 Mbps are checked, the speed panel is
		/// disabled, and the status label, option panel and duplex panel are hidden until
		/// FinishConstruction changes them.
		/// </summary>
		private void InitializeComponent()
		{
			this.CheckBoxAutonegotiation = new System.Windows.Forms.CheckBox();
			this.CheckBoxFlowControl = new System.Windows.Forms.CheckBox();
			this.CheckBoxDiscardPackets = new System.Windows.Forms.CheckBox();
			this.RadioButtonHalf = new System.Windows.Forms.RadioButton();
			this.RadioButtonFull = new System.Windows.Forms.RadioButton();
			this.PanelDuplex = new System.Windows.Forms.Panel();
			this.LabelDuplex = new System.Windows.Forms.Label();
			this.PanelSpeed = new System.Windows.Forms.Panel();
			this.LabelSpeed = new System.Windows.Forms.Label();
			this.RadioButton1000 = new System.Windows.Forms.RadioButton();
			this.RadioButton100 = new System.Windows.Forms.RadioButton();
			this.RadioButton10 = new System.Windows.Forms.RadioButton();
			this.LabelLinkStatus = new System.Windows.Forms.Label();
			this.PanelUserPortOnly = new System.Windows.Forms.Panel();
			this.CheckBoxPortEnabled = new System.Windows.Forms.CheckBox();
			this.PanelDuplex.SuspendLayout();
			this.PanelSpeed.SuspendLayout();
			this.PanelUserPortOnly.SuspendLayout();
			this.SuspendLayout();
			// 
			// CheckBoxAutonegotiation
			// 
			this.CheckBoxAutonegotiation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxAutonegotiation.Location = new System.Drawing.Point(0, 48);
			this.CheckBoxAutonegotiation.Name = "CheckBoxAutonegotiation";
			this.CheckBoxAutonegotiation.Size = new System.Drawing.Size(256, 20);
			this.CheckBoxAutonegotiation.TabIndex = 1;
			this.CheckBoxAutonegotiation.Text = "{strPrtPnlAutoneg}";
			this.CheckBoxAutonegotiation.CheckedChanged += new System.EventHandler(this.CheckBoxAutonegotiation_CheckedChanged);
			// 
			// CheckBoxFlowControl
			// 
			this.CheckBoxFlowControl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxFlowControl.Location = new System.Drawing.Point(0, 24);
			this.CheckBoxFlowControl.Name = "CheckBoxFlowControl";
			this.CheckBoxFlowControl.Size = new System.Drawing.Size(256, 20);
			this.CheckBoxFlowControl.TabIndex = 0;
			this.CheckBoxFlowControl.Text = "{strPrtPnlFlowCtrl}";
			this.CheckBoxFlowControl.CheckedChanged += new System.EventHandler(this.CheckBoxFlowControl_CheckedChanged);
			// 
			// CheckBoxDiscardPackets
			// 
			this.CheckBoxDiscardPackets.Checked = true;
			this.CheckBoxDiscardPackets.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CheckBoxDiscardPackets.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxDiscardPackets.Location = new System.Drawing.Point(0, 0);
			this.CheckBoxDiscardPackets.Name = "CheckBoxDiscardPackets";
			this.CheckBoxDiscardPackets.Size = new System.Drawing.Size(256, 20);
			this.CheckBoxDiscardPackets.TabIndex = 1;
			this.CheckBoxDiscardPackets.Text = "{strPrtPnlDiscardLen}";
			this.CheckBoxDiscardPackets.CheckedChanged += new System.EventHandler(this.CheckBoxDiscardPackets_CheckedChanged);
			// 
			// RadioButtonHalf
			// 
			this.RadioButtonHalf.Checked = true;
			this.RadioButtonHalf.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButtonHalf.Location = new System.Drawing.Point(48, 0);
			this.RadioButtonHalf.Name = "RadioButtonHalf";
			this.RadioButtonHalf.Size = new System.Drawing.Size(72, 20);
			this.RadioButtonHalf.TabIndex = 0;
			this.RadioButtonHalf.TabStop = true;
			this.RadioButtonHalf.Text = "{strPrtPnlDuplexHalf}";
			this.RadioButtonHalf.CheckedChanged += new System.EventHandler(this.RadioButtonHalf_CheckedChanged);
			// 
			// RadioButtonFull
			// 
			this.RadioButtonFull.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButtonFull.Location = new System.Drawing.Point(120, 0);
			this.RadioButtonFull.Name = "RadioButtonFull";
			this.RadioButtonFull.Size = new System.Drawing.Size(72, 20);
			this.RadioButtonFull.TabIndex = 1;
			this.RadioButtonFull.Text = "{strPrtPnlDuplexFull}";
			// 
			// PanelDuplex
			// 
			this.PanelDuplex.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.LabelDuplex,
																					  this.RadioButtonFull,
																					  this.RadioButtonHalf});
			this.PanelDuplex.Location = new System.Drawing.Point(0, 98);
			this.PanelDuplex.Name = "PanelDuplex";
			this.PanelDuplex.Size = new System.Drawing.Size(256, 20);
			this.PanelDuplex.TabIndex = 3;
			this.PanelDuplex.Visible = false;
			// 
			// LabelDuplex
			// 
			this.LabelDuplex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelDuplex.Location = new System.Drawing.Point(0, 0);
			this.LabelDuplex.Name = "LabelDuplex";
			this.LabelDuplex.Size = new System.Drawing.Size(48, 20);
			this.LabelDuplex.TabIndex = 0;
			this.LabelDuplex.Text = "{strPrtPnlDuplex}:";
			this.LabelDuplex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PanelSpeed
			// 
			this.PanelSpeed.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.LabelSpeed,
																					 this.RadioButton1000,
																					 this.RadioButton100,
																					 this.RadioButton10});
			this.PanelSpeed.Enabled = false;
			this.PanelSpeed.Location = new System.Drawing.Point(0, 74);
			this.PanelSpeed.Name = "PanelSpeed";
			this.PanelSpeed.Size = new System.Drawing.Size(256, 20);
			this.PanelSpeed.TabIndex = 21;
			// 
			// LabelSpeed
			// 
			this.LabelSpeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelSpeed.Location = new System.Drawing.Point(0, 0);
			this.LabelSpeed.Name = "LabelSpeed";
			this.LabelSpeed.Size = new System.Drawing.Size(48, 20);
			this.LabelSpeed.TabIndex = 0;
			this.LabelSpeed.Text = "{strPrtPnlSpeed}:";
			this.LabelSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RadioButton1000
			// 
			this.RadioButton1000.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButton1000.Location = new System.Drawing.Point(192, 0);
			this.RadioButton1000.Name = "RadioButton1000";
			this.RadioButton1000.Size = new System.Drawing.Size(64, 20);
			this.RadioButton1000.TabIndex = 2;
			this.RadioButton1000.Text = "{strPrtPnl1000Mbps}";
			this.RadioButton1000.CheckedChanged += new System.EventHandler(this.RadioButton1000_CheckedChanged);
			// 
			// RadioButton100
			// 
			this.RadioButton100.Checked = true;
			this.RadioButton100.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButton100.Location = new System.Drawing.Point(120, 0);
			this.RadioButton100.Name = "RadioButton100";
			this.RadioButton100.Size = new System.Drawing.Size(72, 20);
			this.RadioButton100.TabIndex = 1;
			this.RadioButton100.TabStop = true;
			this.RadioButton100.Text = "{strPrtPnl100Mbps}";
			this.RadioButton100.CheckedChanged += new System.EventHandler(this.RadioButton100_CheckedChanged);
			// 
			// RadioButton10
			// 
			this.RadioButton10.Enabled = false;
			this.RadioButton10.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButton10.Location = new System.Drawing.Point(48, 0);
			this.RadioButton10.Name = "RadioButton10";
			this.RadioButton10.Size = new System.Drawing.Size(72, 20);
			this.RadioButton10.TabIndex = 0;
			this.RadioButton10.Text = "{strPrtPnl10Mbps}";
			this.RadioButton10.CheckedChanged += new System.EventHandler(this.RadioButton10_CheckedChanged);
			// 
			// LabelLinkStatus
			// 
			this.LabelLinkStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelLinkStatus.Location = new System.Drawing.Point(8, 32);
			this.LabelLinkStatus.Name = "LabelLinkStatus";
			this.LabelLinkStatus.Size = new System.Drawing.Size(136, 23);
			this.LabelLinkStatus.TabIndex = 0;
			this.LabelLinkStatus.Text = "{strPrtPnlLnkStatus0}";
			this.LabelLinkStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.LabelLinkStatus.Visible = false;
			// 
			// PanelUserPortOnly
			// 
			this.PanelUserPortOnly.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.CheckBoxFlowControl,
																							this.CheckBoxAutonegotiation,
																							this.PanelSpeed,
																							this.CheckBoxDiscardPackets,
																							this.PanelDuplex});
			this.PanelUserPortOnly.Location = new System.Drawing.Point(8, 58);
			this.PanelUserPortOnly.Name = "PanelUserPortOnly";
			this.PanelUserPortOnly.Size = new System.Drawing.Size(256, 126);
			this.PanelUserPortOnly.TabIndex = 2;
			this.PanelUserPortOnly.Visible = false;
			// 
			// CheckBoxPortEnabled
			// 
			this.CheckBoxPortEnabled.Checked = true;
			this.CheckBoxPortEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CheckBoxPortEnabled.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxPortEnabled.Location = new System.Drawing.Point(8, 8);
			this.CheckBoxPortEnabled.Name = "CheckBoxPortEnabled";
			this.CheckBoxPortEnabled.Size = new System.Drawing.Size(256, 20);
			this.CheckBoxPortEnabled.TabIndex = 0;
			this.CheckBoxPortEnabled.Text = "{strPrtPnlPrtStatus}";
			this.CheckBoxPortEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxPortEnabled_CheckedChanged);
			// 
			// PortConfigPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.CheckBoxPortEnabled,
																		  this.PanelUserPortOnly,
																		  this.LabelLinkStatus});
			this.Name = "PortConfigPanel";
			this.Padding = new System.Windows.Forms.Padding(4);
			this.Size = new System.Drawing.Size(496, 352);
			this.PanelDuplex.ResumeLayout(false);
			this.PanelSpeed.ResumeLayout(false);
			this.PanelUserPortOnly.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public override bool CanApply { get { return true; } }

		public override bool CanRevert { get { return true; } }
		
		public override PcHostGui.Templates.DeviceTemplate Template
		{
			get { return _t; }
			// Accepts null or a PortConfigTemplate. Any other template type is ignored and the
			// current template is kept.
			set { if ((value == null) || (value is PortConfigTemplate)) _t = value as PortConfigTemplate; }
		}

		public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
		{
			return pTemplate is PortConfigTemplate;
		}

		public override void RevertWidgets()
		{
			if (_t == null) return;

			// Invoke runs RevertWidgetsGui synchronously on the thread that owns the control, so
			// callers on other threads are marshalled. It needs the control's handle to exist.
			this.Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			_suspendEvents = true;

			CheckBoxPortEnabled.Checked = _t.Enabled;

			CheckBoxAutonegotiation.Checked = _t.AutoNegotiationEnabled;
			CheckBoxFlowControl.Checked = _t.FlowControlEnabled;
			CheckBoxDiscardPackets.Checked = _t.DiscardFramesWithLengthErrors;

			// A speed or duplex value that no case matches leaves the radio buttons as they were.
			switch (_t.Speed)
			{
				case PortConfigTemplate.Speeds.Mbps10:
					RadioButton10.Checked = true;
					break;
				case PortConfigTemplate.Speeds.Mbps100:
					RadioButton100.Checked = true;
					break;
				case PortConfigTemplate.Speeds.Mbps1000:
					RadioButton1000.Checked = true;
					break;
			}
			
			switch (_t.Duplex)
			{
				case PortConfigTemplate.Duplexes.Half:
					RadioButtonHalf.Checked = true;
					break;
				case PortConfigTemplate.Duplexes.Full:
					RadioButtonFull.Checked = true;
					break;
			}
			
			LabelLinkStatus.Text = (_t.LinkUp == true) ? Loc.Str("strPrtPnlLnkStatus1") : Loc.Str("strPrtPnlLnkStatus0");
			
			// This call is needed because assigning Checked its current value raises no
			// CheckedChanged event, so the autonegotiation handler may not have refreshed the
			// panels.
			UpdateSpeedDuplexEnabled();

			_suspendEvents = false;
		}

		public override void StartPolling()
		{
			base.StartPolling();
		
			if (_t != null)
			{
				// Only a dirty template triggers DoRevert when polling starts.
				if (_t.Dirty)
				{
					DoRevert();
				}
			}
		}

		public override void DoApply()
		{
			base.DoApply ();

			DoRevert();
		}
		#endregion TemplatedControl

		private void UpdateSpeedDuplexEnabled()
		{
			// Manual speed and duplex choices are greyed out while autonegotiation is checked. For
			// example, checking it disables both PanelSpeed and PanelDuplex.
			PanelSpeed.Enabled = !CheckBoxAutonegotiation.Checked;
			PanelDuplex.Enabled = !CheckBoxAutonegotiation.Checked;
		}

		#region Handlers

		private void CheckBoxPortEnabled_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents == true) return;

			_t.Enabled = CheckBoxPortEnabled.Checked;
		}

		private void CheckBoxAutonegotiation_CheckedChanged(object pSender, System.EventArgs e)
		{
			// This runs before the suspend check, so the panels follow the check box during
			// RevertWidgetsGui too.
			UpdateSpeedDuplexEnabled();

			if (_suspendEvents == true) return;

			_t.AutoNegotiationEnabled = CheckBoxAutonegotiation.Checked;
		}
		
		private void CheckBoxFlowControl_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents == true) return;

			_t.FlowControlEnabled = CheckBoxFlowControl.Checked;
		}
		
		private void CheckBoxDiscardPackets_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents == true) return;

			_t.DiscardFramesWithLengthErrors = CheckBoxDiscardPackets.Checked;
		}

		private void RadioButton10_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents == true) return;

			// CheckedChanged fires both for the button being checked and for the one losing its
			// check. Only the newly checked button writes the speed.
			if (RadioButton10.Checked)
			{
				_t.Speed = PortConfigTemplate.Speeds.Mbps10;
			}
		}

		private void RadioButton100_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents == true) return;

			if (RadioButton100.Checked)
			{
				_t.Speed = PortConfigTemplate.Speeds.Mbps100;
			}
		}
		
		private void RadioButton1000_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents == true) return;

			if (RadioButton1000.Checked)
			{
				_t.Speed = PortConfigTemplate.Speeds.Mbps1000;
			}
		}

		private void RadioButtonHalf_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents == true) return;

			// Only Half has a handler. Half and Full share PanelDuplex, so checking Full unchecks
			// Half, which raises this event and writes Full.
			_t.Duplex = (RadioButtonHalf.Checked) ? PortConfigTemplate.Duplexes.Half : PortConfigTemplate.Duplexes.Full;
		}
		#endregion Handlers
	}
}
