/*
 * A Windows Forms panel that edits an OnuBridgingModeTemplate: entry limit, age limit, forwarding
 * mode and minimum guaranteed MAC learning limit. RevertWidgets copies template values into the
 * widgets on the control's thread, with _suspendEvents set so the change handlers do not write
 * them back. Otherwise each handler writes a widget change straight into the template. The
 * learn-limit row is shown only for devices reporting an external switch.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
	public class OnuBridgingModePanel : TemplatedControl
	{
		/// <summary>
		/// Handlers use _t without a null check, so a template must be set before the widgets can
		/// change.
		/// </summary>
		private OnuBridgingModeTemplate _t = null;

		private SharedControls.SpinnerWithUnits SpinnerAgeLimit;
		private System.Windows.Forms.Label LabelAgeLimit;
		private System.Windows.Forms.Label LabelNumEntries;
		private SharedControls.SpinnerWithUnits SpinnerNumEntries;
		private System.Windows.Forms.Label LabelForwardingMode;
		private System.Windows.Forms.RadioButton RadioButton8021d;
		private System.Windows.Forms.RadioButton RadioButtonMacAccessControl;
		private SharedControls.SpinnerWithUnits SpinnerLearnLimit;
		private System.Windows.Forms.Label LabelLearnLimit;
		private System.Windows.Forms.Panel PanelLearnLimit;
		private System.ComponentModel.IContainer components = null;

		// Suppresses events when refreshing the GUI
		// After the refresh, at the end of RevertWidgets, _suspendEvents is set to false
		private bool _suspendEvents = false;

		public OnuBridgingModePanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds no widgets; FinishConstruction must be called before the panel is shown or
		/// reverted.
		/// </summary>
		public OnuBridgingModePanel(OnuBridgingModeTemplate pTemplate)
		{
			_t = pTemplate;
		}

		public override void FinishConstruction()
		{
			InitializeComponent();

			// Casts FirstClassDevice to OnuTemplate. HasExternalSwitch decides whether the
			// learn-limit spinner and label are visible.
			PanelLearnLimit.Visible = ((OnuTemplate)_t.FirstClassDevice).Info.Info.HasExternalSwitch;
		}

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.LabelAgeLimit = new System.Windows.Forms.Label();
			this.LabelNumEntries = new System.Windows.Forms.Label();
			this.SpinnerNumEntries = new SharedControls.SpinnerWithUnits();
			this.SpinnerAgeLimit = new SharedControls.SpinnerWithUnits();
			this.LabelForwardingMode = new System.Windows.Forms.Label();
			this.RadioButton8021d = new System.Windows.Forms.RadioButton();
			this.RadioButtonMacAccessControl = new System.Windows.Forms.RadioButton();
			this.SpinnerLearnLimit = new SharedControls.SpinnerWithUnits();
			this.LabelLearnLimit = new System.Windows.Forms.Label();
			this.PanelLearnLimit = new System.Windows.Forms.Panel();
			this.PanelLearnLimit.SuspendLayout();
			this.SuspendLayout();
			// 
			// LabelAgeLimit
			// 
			this.LabelAgeLimit.Location = new System.Drawing.Point(8, 32);
			this.LabelAgeLimit.Name = "LabelAgeLimit";
			this.LabelAgeLimit.Size = new System.Drawing.Size(200, 20);
			this.LabelAgeLimit.TabIndex = 0;
			this.LabelAgeLimit.Text = "{strOnuBrdgModeAgeLimit}:";
			this.LabelAgeLimit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelNumEntries
			// 
			this.LabelNumEntries.Location = new System.Drawing.Point(8, 8);
			this.LabelNumEntries.Name = "LabelNumEntries";
			this.LabelNumEntries.Size = new System.Drawing.Size(200, 20);
			this.LabelNumEntries.TabIndex = 0;
			this.LabelNumEntries.Text = "{strOnuBrdgModeNumEnts}:";
			this.LabelNumEntries.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerNumEntries
			// 
			this.SpinnerNumEntries.LocalizableValues = new string[] {
                                                                        " {strEntries}"};
			this.SpinnerNumEntries.Location = new System.Drawing.Point(208, 8);
			this.SpinnerNumEntries.Maximum = new System.Decimal(new int[] {
                                                                              64,
                                                                              0,
                                                                              0,
                                                                              0});
			this.SpinnerNumEntries.Minimum = new System.Decimal(new int[] {
                                                                              0,
                                                                              0,
                                                                              0,
                                                                              0});
			this.SpinnerNumEntries.Multiplier = new System.Decimal(new int[] {
                                                                                 10,
                                                                                 0,
                                                                                 0,
                                                                                 65536});
			this.SpinnerNumEntries.Name = "SpinnerNumEntries";
			this.SpinnerNumEntries.Size = new System.Drawing.Size(144, 20);
			this.SpinnerNumEntries.TabIndex = 0;
			this.SpinnerNumEntries.UnitsLabel = " {strEntries}";
			this.SpinnerNumEntries.UnitsLabelWidth = 48;
			this.SpinnerNumEntries.Value = new System.Decimal(new int[] {
                                                                            64,
                                                                            0,
                                                                            0,
                                                                            0});
			this.SpinnerNumEntries.ValueChanged += new System.EventHandler(this.SpinnerNumEntries_ValueChanged);
			// 
			// SpinnerAgeLimit
			// 
			this.SpinnerAgeLimit.LocalizableValues = new string[] {
                                                                      "{strOnuBrdgModeAgeLimitUnits}"};
			this.SpinnerAgeLimit.Location = new System.Drawing.Point(208, 32);
			this.SpinnerAgeLimit.Maximum = new System.Decimal(new int[] {
                                                                            32768,
                                                                            0,
                                                                            0,
                                                                            0});
			this.SpinnerAgeLimit.Minimum = new System.Decimal(new int[] {
                                                                            0,
                                                                            0,
                                                                            0,
                                                                            0});
			this.SpinnerAgeLimit.Multiplier = new System.Decimal(new int[] {
                                                                               875,
                                                                               0,
                                                                               0,
                                                                               131072});
			this.SpinnerAgeLimit.Name = "SpinnerAgeLimit";
			this.SpinnerAgeLimit.Size = new System.Drawing.Size(232, 20);
			this.SpinnerAgeLimit.TabIndex = 1;
			this.SpinnerAgeLimit.UnitsLabel = "{strOnuBrdgModeAgeLimitUnits}";
			this.SpinnerAgeLimit.UnitsLabelWidth = 136;
			this.SpinnerAgeLimit.Value = new System.Decimal(new int[] {
                                                                          8192,
                                                                          0,
                                                                          0,
                                                                          0});
			this.SpinnerAgeLimit.ValueChanged += new System.EventHandler(this.SpinnerAgeLimit_ValueChanged);
			// 
			// LabelForwardingMode
			// 
			this.LabelForwardingMode.Location = new System.Drawing.Point(8, 56);
			this.LabelForwardingMode.Name = "LabelForwardingMode";
			this.LabelForwardingMode.Size = new System.Drawing.Size(200, 20);
			this.LabelForwardingMode.TabIndex = 0;
			this.LabelForwardingMode.Text = "{strOnuBrdgModeFrwrdMode}:";
			this.LabelForwardingMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RadioButton8021d
			// 
			this.RadioButton8021d.Checked = true;
			this.RadioButton8021d.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButton8021d.Location = new System.Drawing.Point(208, 56);
			this.RadioButton8021d.Name = "RadioButton8021d";
			this.RadioButton8021d.Size = new System.Drawing.Size(128, 24);
			this.RadioButton8021d.TabIndex = 2;
			this.RadioButton8021d.TabStop = true;
			this.RadioButton8021d.Text = "{strOnuBrdgModeFrwrdMode0}";
			this.RadioButton8021d.CheckedChanged += new System.EventHandler(this.RadioButton8021d_CheckedChanged);
			// 
			// RadioButtonMacAccessControl
			// 
			this.RadioButtonMacAccessControl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButtonMacAccessControl.Location = new System.Drawing.Point(336, 56);
			this.RadioButtonMacAccessControl.Name = "RadioButtonMacAccessControl";
			this.RadioButtonMacAccessControl.Size = new System.Drawing.Size(128, 24);
			this.RadioButtonMacAccessControl.TabIndex = 3;
			this.RadioButtonMacAccessControl.Text = "{strOnuBrdgModeFrwrdMode1}";
			// 
			// SpinnerLearnLimit
			// 
			this.SpinnerLearnLimit.LocalizableValues = new string[] {
                                                                        " {strEntries}"};
			this.SpinnerLearnLimit.Location = new System.Drawing.Point(200, 0);
			this.SpinnerLearnLimit.Maximum = new System.Decimal(new int[] {
                                                                              64,
                                                                              0,
                                                                              0,
                                                                              0});
			this.SpinnerLearnLimit.Minimum = new System.Decimal(new int[] {
                                                                              0,
                                                                              0,
                                                                              0,
                                                                              0});
			this.SpinnerLearnLimit.Multiplier = new System.Decimal(new int[] {
                                                                                 10,
                                                                                 0,
                                                                                 0,
                                                                                 65536});
			this.SpinnerLearnLimit.Name = "SpinnerLearnLimit";
			this.SpinnerLearnLimit.Size = new System.Drawing.Size(232, 20);
			this.SpinnerLearnLimit.TabIndex = 0;
			this.SpinnerLearnLimit.UnitsLabel = " {strEntries}";
			this.SpinnerLearnLimit.UnitsLabelWidth = 136;
			this.SpinnerLearnLimit.Value = new System.Decimal(new int[] {
                                                                            0,
                                                                            0,
                                                                            0,
                                                                            0});
			this.SpinnerLearnLimit.ValueChanged += new System.EventHandler(this.SpinnerLearnLimit_ValueChanged);
			// 
			// LabelLearnLimit
			// 
			this.LabelLearnLimit.Location = new System.Drawing.Point(0, 0);
			this.LabelLearnLimit.Name = "LabelLearnLimit";
			this.LabelLearnLimit.Size = new System.Drawing.Size(200, 20);
			this.LabelLearnLimit.TabIndex = 0;
			this.LabelLearnLimit.Text = "{strOnuBrdgModeLearnLimit}:";
			this.LabelLearnLimit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PanelLearnLimit
			// 
			this.PanelLearnLimit.Controls.Add(this.SpinnerLearnLimit);
			this.PanelLearnLimit.Controls.Add(this.LabelLearnLimit);
			this.PanelLearnLimit.Location = new System.Drawing.Point(8, 80);
			this.PanelLearnLimit.Name = "PanelLearnLimit";
			this.PanelLearnLimit.Size = new System.Drawing.Size(464, 24);
			this.PanelLearnLimit.TabIndex = 4;
			// 
			// OnuBridgingModePanel
			// 
			this.Controls.Add(this.PanelLearnLimit);
			this.Controls.Add(this.RadioButtonMacAccessControl);
			this.Controls.Add(this.RadioButton8021d);
			this.Controls.Add(this.LabelForwardingMode);
			this.Controls.Add(this.SpinnerAgeLimit);
			this.Controls.Add(this.SpinnerNumEntries);
			this.Controls.Add(this.LabelNumEntries);
			this.Controls.Add(this.LabelAgeLimit);
			this.DockPadding.All = 4;
			this.Name = "OnuBridgingModePanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.PanelLearnLimit.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region IPanel implementation
		/// <summary>
		/// Whether the panel implementation can handle Apply events.
		/// </summary>
		public override bool CanApply { get { return true; } }

		/// <summary>
		/// Whether the panel implementation can handle Revert events.
		/// </summary>
		public override bool CanRevert { get { return true; } }

		/// <summary>
		/// The template that the panel is currently editing.
		/// </summary>
		public override DeviceTemplate Template
		{
			get { return _t; }
			set
			{
				// A template of any other type is ignored and _t keeps its old value; null clears
				// it.
				if(value == null || value is OnuBridgingModeTemplate)
				_t = value as OnuBridgingModeTemplate;
			}
		}

		public override bool CanEditTemplate(Template pTemplate)
		{
			return pTemplate is OnuBridgingModeTemplate;
		}

		public override void RevertWidgets()
		{
			if (_t == null)
				return;

			// Control.Invoke runs the copy synchronously on the thread that owns the control, so
			// it needs the control's handle to exist.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			_suspendEvents = true;

			SpinnerNumEntries.Value = _t.EntryLimit;
			SpinnerAgeLimit.Value = _t.AgeLimit;
			// Both buttons are set explicitly, so a mode matching neither leaves both unchecked.
			RadioButton8021d.Checked = (_t.ForwardingMode == OnuBridgingForwardingMode.Forward8021d);
			RadioButtonMacAccessControl.Checked = (_t.ForwardingMode == OnuBridgingForwardingMode.MacAccessControl);
			SpinnerLearnLimit.Value = _t.MinGuaranteedMacLearningLimit;

			_suspendEvents = false;
		}

		public override void StartPolling()
		{
			base.StartPolling();

			// Only a template with pending edits is reverted, and only after base polling has
			// started.
			if(_t != null && _t.Dirty)
				_t.Revert(); // revert first
		}

		public override void DoApply()
		{
		    base.DoApply();

			DoRevert();
		}
		#endregion
		
		#region Control event handlers
		private void SpinnerNumEntries_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents)
				return;
			// The decimal-to-UInt16 cast truncates. The spinner ranges (0–64 entries, 0–32768 age)
			// fit in 16 bits.
			_t.EntryLimit = (UInt16)SpinnerNumEntries.Value;
		}

		private void SpinnerAgeLimit_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.AgeLimit = (UInt16)SpinnerAgeLimit.Value;
		}

		private void RadioButton8021d_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents)
				return;

			// Only the 802.1d button has a handler. Checking the MAC access control button
			// unchecks this one in the same container, which fires this handler and selects
			// MacAccessControl.
			_t.ForwardingMode = RadioButton8021d.Checked ?
								OnuBridgingForwardingMode.Forward8021d : OnuBridgingForwardingMode.MacAccessControl;
		}

		private void SpinnerLearnLimit_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.MinGuaranteedMacLearningLimit = (UInt16)SpinnerLearnLimit.Value;
		}
		#endregion
	}
}
