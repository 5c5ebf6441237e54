/*
 * Edits an aggregate shaper template's maximum bandwidth and burst for upstream and downstream,
 * each side gated by an enable check box. RevertWidgets copies the template into the widgets on
 * the UI thread with _suspendEvents set. Outside a revert, the spinner ValueChanged handlers write
 * each user edit straight back into the template. Clearing a check box zeroes both of its
 * spinners, so zeros are stored, and a later revert treats a side as enabled when either of its
 * values is nonzero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PcHostGui.Localization;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
	/// <summary>
	/// Displays template for OLT_AGGREGATE_SHAPER.
	/// </summary>
	public class OltAggregateShaperPanel : TemplatedControl
	{
		/// <summary>
		/// Template being edited. The spinner handlers write into it with no null check, so it has
		/// to be set whenever they run with events live.
		/// </summary>
		OltAggregateShaperTemplate _t = null;
		
		private System.Windows.Forms.GroupBox GroupBoxUp;
		private System.Windows.Forms.GroupBox GroupBoxDn;
		private SharedControls.SpinnerWithUnits SpinnerBwDn;
		private System.Windows.Forms.Label LabelBwDn;
		private SharedControls.SpinnerWithUnits SpinnerBurstDn;
		private System.Windows.Forms.Label LabelBurstDn;
		private SharedControls.SpinnerWithUnits SpinnerBurstUp;
		private System.Windows.Forms.Label LabelBurstUp;
		private SharedControls.SpinnerWithUnits SpinnerBwUp;
		private System.Windows.Forms.Label LabelBwUp;
		private System.Windows.Forms.CheckBox CheckBoxEnableUp;
		private System.Windows.Forms.CheckBox CheckBoxEnableDn;
		
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// True only while RevertWidgetsGui loads template values, so the spinner handlers don't
		/// echo those values back into the template.
		/// </summary>
		private bool _suspendEvents = false;
		
		
		public OltAggregateShaperPanel()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Stores the template without building any controls; FinishConstruction has to run
		/// afterwards to create the widgets.
		/// </summary>
		public OltAggregateShaperPanel(OltAggregateShaperTemplate pTemplate)
		{
			_t = pTemplate;
		}
		
		public override void FinishConstruction()
		{
			InitializeComponent();
		}
		
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		
		private void InitializeComponent()
		{
			this.GroupBoxUp = new System.Windows.Forms.GroupBox();
			this.SpinnerBurstUp = new SharedControls.SpinnerWithUnits();
			this.LabelBurstUp = new System.Windows.Forms.Label();
			this.SpinnerBwUp = new SharedControls.SpinnerWithUnits();
			this.LabelBwUp = new System.Windows.Forms.Label();
			this.GroupBoxDn = new System.Windows.Forms.GroupBox();
			this.SpinnerBurstDn = new SharedControls.SpinnerWithUnits();
			this.LabelBurstDn = new System.Windows.Forms.Label();
			this.SpinnerBwDn = new SharedControls.SpinnerWithUnits();
			this.LabelBwDn = new System.Windows.Forms.Label();
			this.CheckBoxEnableUp = new System.Windows.Forms.CheckBox();
			this.CheckBoxEnableDn = new System.Windows.Forms.CheckBox();
			this.GroupBoxUp.SuspendLayout();
			this.GroupBoxDn.SuspendLayout();
			this.SuspendLayout();
			
			//
			// GroupBoxUp
			//
			this.GroupBoxUp.Controls.Add(this.SpinnerBurstUp);
			this.GroupBoxUp.Controls.Add(this.LabelBurstUp);
			this.GroupBoxUp.Controls.Add(this.SpinnerBwUp);
			this.GroupBoxUp.Controls.Add(this.LabelBwUp);
			this.GroupBoxUp.Enabled = false;
			this.GroupBoxUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxUp.Location = new System.Drawing.Point(8, 40);
			this.GroupBoxUp.Name = "GroupBoxUp";
			this.GroupBoxUp.Size = new System.Drawing.Size(232, 128);
			this.GroupBoxUp.TabIndex = 0;
			this.GroupBoxUp.TabStop = false;
			this.GroupBoxUp.Text = "{strOltAggShpUpGrp}";
			
			//
			// SpinnerBurstUp
			//
			this.SpinnerBurstUp.LocalizableValues = new string[] {
					" {strKbytes}"};
			this.SpinnerBurstUp.Location = new System.Drawing.Point(16, 96);
			this.SpinnerBurstUp.Maximum = new decimal(new int[] {
									256,
									0,
									0,
									0});
			this.SpinnerBurstUp.Minimum = new decimal(new int[] {
									0,
									0,
									0,
									0});
			this.SpinnerBurstUp.Multiplier = new decimal(new int[] {
									10,
									0,
									0,
									65536});
			this.SpinnerBurstUp.Name = "SpinnerBurstUp";
			this.SpinnerBurstUp.Size = new System.Drawing.Size(208, 20);
			this.SpinnerBurstUp.TabIndex = 11;
			this.SpinnerBurstUp.ThousandsSeparator = true;
			this.SpinnerBurstUp.UnitsLabel = " {strKbytes}";
			this.SpinnerBurstUp.UnitsLabelWidth = 50;
			this.SpinnerBurstUp.Value = new decimal(new int[] {
									0,
									0,
									0,
									0});
			this.SpinnerBurstUp.ValueChanged += new System.EventHandler(this.SpinnerBurstUp_ValueChanged);
			
			//
			// LabelBurstUp
			//
			this.LabelBurstUp.Location = new System.Drawing.Point(8, 72);
			this.LabelBurstUp.Name = "LabelBurstUp";
			this.LabelBurstUp.Size = new System.Drawing.Size(112, 20);
			this.LabelBurstUp.TabIndex = 10;
			this.LabelBurstUp.Text = "{strMaxBurst}";
			this.LabelBurstUp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			//
			// SpinnerBwUp
			//
			this.SpinnerBwUp.LocalizableValues = new string[] {
					" {strKbps}"};
			this.SpinnerBwUp.Location = new System.Drawing.Point(16, 40);
			this.SpinnerBwUp.Maximum = new decimal(new int[] {
									1000000,
									0,
									0,
									0});
			this.SpinnerBwUp.Minimum = new decimal(new int[] {
									0,
									0,
									0,
									0});
			this.SpinnerBwUp.Multiplier = new decimal(new int[] {
									10,
									0,
									0,
									65536});
			this.SpinnerBwUp.Name = "SpinnerBwUp";
			this.SpinnerBwUp.Size = new System.Drawing.Size(208, 20);
			this.SpinnerBwUp.TabIndex = 9;
			this.SpinnerBwUp.ThousandsSeparator = true;
			this.SpinnerBwUp.UnitsLabel = " {strKbps}";
			this.SpinnerBwUp.UnitsLabelWidth = 50;
			this.SpinnerBwUp.Value = new decimal(new int[] {
									0,
									0,
									0,
									0});
			this.SpinnerBwUp.ValueChanged += new System.EventHandler(this.SpinnerBwUp_ValueChanged);
			
			//
			// LabelBwUp
			//
			this.LabelBwUp.Location = new System.Drawing.Point(8, 16);
			this.LabelBwUp.Name = "LabelBwUp";
			this.LabelBwUp.Size = new System.Drawing.Size(112, 20);
			this.LabelBwUp.TabIndex = 8;
			this.LabelBwUp.Text = "{strMaxBw}";
			this.LabelBwUp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			//
			// GroupBoxDn
			//
			this.GroupBoxDn.Controls.Add(this.SpinnerBurstDn);
			this.GroupBoxDn.Controls.Add(this.LabelBurstDn);
			this.GroupBoxDn.Controls.Add(this.SpinnerBwDn);
			this.GroupBoxDn.Controls.Add(this.LabelBwDn);
			this.GroupBoxDn.Enabled = false;
			this.GroupBoxDn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxDn.Location = new System.Drawing.Point(256, 40);
			this.GroupBoxDn.Name = "GroupBoxDn";
			this.GroupBoxDn.Size = new System.Drawing.Size(232, 128);
			this.GroupBoxDn.TabIndex = 1;
			this.GroupBoxDn.TabStop = false;
			this.GroupBoxDn.Text = "{strOltAggShpDnGrp}";
			
			//
			// SpinnerBurstDn
			//
			this.SpinnerBurstDn.LocalizableValues = new string[] {
					" {strKbytes}"};
			this.SpinnerBurstDn.Location = new System.Drawing.Point(16, 96);
			this.SpinnerBurstDn.Maximum = new decimal(new int[] {
									256,
									0,
									0,
									0});
			this.SpinnerBurstDn.Minimum = new decimal(new int[] {
									0,
									0,
									0,
									0});
			this.SpinnerBurstDn.Multiplier = new decimal(new int[] {
									10,
									0,
									0,
									65536});
			this.SpinnerBurstDn.Name = "SpinnerBurstDn";
			this.SpinnerBurstDn.Size = new System.Drawing.Size(208, 20);
			this.SpinnerBurstDn.TabIndex = 6;
			this.SpinnerBurstDn.ThousandsSeparator = true;
			this.SpinnerBurstDn.UnitsLabel = " {strKbytes}";
			this.SpinnerBurstDn.UnitsLabelWidth = 50;
			this.SpinnerBurstDn.Value = new decimal(new int[] {
									0,
									0,
									0,
									0});
			this.SpinnerBurstDn.ValueChanged += new System.EventHandler(this.SpinnerBurstDn_ValueChanged);
			
			//
			// LabelBurstDn
			//
			this.LabelBurstDn.Location = new System.Drawing.Point(8, 72);
			this.LabelBurstDn.Name = "LabelBurstDn";
			this.LabelBurstDn.Size = new System.Drawing.Size(112, 20);
			this.LabelBurstDn.TabIndex = 5;
			this.LabelBurstDn.Text = "{strMaxBurst}";
			this.LabelBurstDn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			//
			// SpinnerBwDn
			//
			this.SpinnerBwDn.LocalizableValues = new string[] {
					" {strKbps}"};
			this.SpinnerBwDn.Location = new System.Drawing.Point(16, 40);
			this.SpinnerBwDn.Maximum = new decimal(new int[] {
									1000000,
									0,
									0,
									0});
			this.SpinnerBwDn.Minimum = new decimal(new int[] {
									0,
									0,
									0,
									0});
			this.SpinnerBwDn.Multiplier = new decimal(new int[] {
									10,
									0,
									0,
									65536});
			this.SpinnerBwDn.Name = "SpinnerBwDn";
			this.SpinnerBwDn.Size = new System.Drawing.Size(208, 20);
			this.SpinnerBwDn.TabIndex = 4;
			this.SpinnerBwDn.ThousandsSeparator = true;
			this.SpinnerBwDn.UnitsLabel = " {strKbps}";
			this.SpinnerBwDn.UnitsLabelWidth = 50;
			this.SpinnerBwDn.Value = new decimal(new int[] {
									0,
									0,
									0,
									0});
			this.SpinnerBwDn.ValueChanged += new System.EventHandler(this.SpinnerBwDn_ValueChanged);
			
			//
			// LabelBwDn
			//
			this.LabelBwDn.Location = new System.Drawing.Point(8, 16);
			this.LabelBwDn.Name = "LabelBwDn";
			this.LabelBwDn.Size = new System.Drawing.Size(112, 20);
			this.LabelBwDn.TabIndex = 3;
			this.LabelBwDn.Text = "{strMaxBw}";
			this.LabelBwDn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			//
			// CheckBoxEnableUp
			//
			this.CheckBoxEnableUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxEnableUp.Location = new System.Drawing.Point(8, 8);
			this.CheckBoxEnableUp.Name = "CheckBoxEnableUp";
			this.CheckBoxEnableUp.Size = new System.Drawing.Size(232, 24);
			this.CheckBoxEnableUp.TabIndex = 8;
			this.CheckBoxEnableUp.Text = "{strOltAggShpUpEn}";
			this.CheckBoxEnableUp.CheckedChanged += new System.EventHandler(this.CheckBoxEnableUp_CheckedChanged);
			
			//
			// CheckBoxEnableDn
			//
			this.CheckBoxEnableDn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxEnableDn.Location = new System.Drawing.Point(256, 8);
			this.CheckBoxEnableDn.Name = "CheckBoxEnableDn";
			this.CheckBoxEnableDn.Size = new System.Drawing.Size(232, 24);
			this.CheckBoxEnableDn.TabIndex = 9;
			this.CheckBoxEnableDn.Text = "{strOltAggShpDnEn}";
			this.CheckBoxEnableDn.CheckedChanged += new System.EventHandler(this.CheckBoxEnableDn_CheckedChanged);
			
			//
			// OltAggregateShaperPanel
			//
			this.Controls.Add(this.CheckBoxEnableDn);
			this.Controls.Add(this.CheckBoxEnableUp);
			this.Controls.Add(this.GroupBoxDn);
			this.Controls.Add(this.GroupBoxUp);
			this.DockPadding.All = 4;
			this.Name = "OltAggregateShaperPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.GroupBoxUp.ResumeLayout(false);
			this.GroupBoxDn.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		
		#endregion //Component Designer generated code
		
		#region Template/Widgets
		
		public override bool CanApply
		{
			get { return true; }
		}
		
		public override bool CanRevert
		{
			get { return true; }
		}
		
		public override Templates.DeviceTemplate Template
		{
			get { return _t; }
			set
			{
				// A value of any other template type is ignored, and the current template stays in
				// place.
				if (value == null || value is OltAggregateShaperTemplate)
					_t = value as OltAggregateShaperTemplate;
			}
		}
		
		public override bool CanEditTemplate(Templates.Template pTemplate)
		{
			return pTemplate is OltAggregateShaperTemplate;
		}
		
		public override void RevertWidgets()
		{
			if (_t == null)
				return;
			
			// Invoke runs the widget update on the control's UI thread and waits until it
			// finishes.
			Invoke(new MethodInvoker(RevertWidgetsGui));			
		}
		
		private void RevertWidgetsGui()
		{
			_suspendEvents = true;
			
			// Setting Checked raises CheckedChanged, which _suspendEvents does not block, so an
			// enabled side gets a burst minimum of 1 and an enabled group box before the values
			// below are loaded.
			CheckBoxEnableUp.Checked = (_t.MaxBwUp != 0 || _t.MaxBurstUp != 0);
			CheckBoxEnableDn.Checked = (_t.MaxBwDown != 0 || _t.MaxBurstDown != 0);
			
			if (CheckBoxEnableUp.Checked)
			{
				SpinnerBwUp.Value = _t.MaxBwUp;
				// Lowers the minimum when the template's burst is below it: with MaxBwUp 500 and
				// MaxBurstUp 0, the check box handler set the minimum to 1, Math.Min(1, 0) gives
				// 0, and a burst of 0 can then be shown.
				SpinnerBurstUp.Minimum = Math.Min(SpinnerBurstUp.Minimum, _t.MaxBurstUp);
				SpinnerBurstUp.Value = _t.MaxBurstUp;
			}

			if (CheckBoxEnableDn.Checked)
			{
				SpinnerBwDn.Value = _t.MaxBwDown;
				SpinnerBurstDn.Minimum = Math.Min(SpinnerBurstDn.Minimum, _t.MaxBurstDown);
				SpinnerBurstDn.Value = _t.MaxBurstDown;
			}
			
			_suspendEvents = false;
		}
		
		#endregion //Template
		
		#region Polling
		
		public override void StartPolling()
		{
			base.StartPolling();
			if (_t != null && _t.Dirty)
				DoRevert();
		}
		
		public override void DoApply()
		{
			base.DoApply();
			DoRevert();
		}
		
		#endregion //Polling
		
		#region Event Handlers
		
		private void CheckBoxEnableUp_CheckedChanged(object pSender, System.EventArgs e)
		{
			// While a side is enabled its burst must be at least 1. Unchecking zeroes both
			// spinners, and because events are live outside a revert, their handlers store 0 in
			// the template.
			if (CheckBoxEnableUp.Checked)
			{
				SpinnerBurstUp.Minimum = 1;
				GroupBoxUp.Enabled = true;
			}
			else
			{
				SpinnerBurstUp.Minimum = 0;
				SpinnerBurstUp.Value = 0;
				SpinnerBwUp.Value = 0;
				GroupBoxUp.Enabled = false;
			}
		}

		private void CheckBoxEnableDn_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (CheckBoxEnableDn.Checked)
			{
				SpinnerBurstDn.Minimum = 1;
				GroupBoxDn.Enabled = true;
			}
			else
			{
				SpinnerBurstDn.Minimum = 0;
				SpinnerBurstDn.Value = 0;
				SpinnerBwDn.Value = 0;
				GroupBoxDn.Enabled = false;
			}
		}

		private void SpinnerBwUp_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) return;
			// The spinner maximum of 1,000,000 keeps this cast within uint.
			_t.MaxBwUp = (uint)SpinnerBwUp.Value;
		}
		
		private void SpinnerBurstUp_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) return;
			// The burst spinners are capped at 256, which fits in a ushort.
			_t.MaxBurstUp = (ushort)SpinnerBurstUp.Value;
		}

		private void SpinnerBwDn_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) return;
			_t.MaxBwDown = (uint)SpinnerBwDn.Value;
		}
		
		private void SpinnerBurstDn_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) return;
			_t.MaxBurstDown = (ushort)SpinnerBurstDn.Value;
		}
		
		#endregion //Event Handlers
	}
}
