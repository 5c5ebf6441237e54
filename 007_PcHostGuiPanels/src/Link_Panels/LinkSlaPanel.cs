/*
 * A WinForms panel that edits one link SLA template: maximum and minimum bandwidth, burst,
 * scheduling mode (tolerant, sensitive or TDM), the TDM rate and grant, and, for non-multicast
 * links, the per-direction weights template. Each widget handler writes its value straight into
 * the template or the weights template, while RevertWidgets copies template values back into the
 * widgets with _suspendEvents set so that those writes don't echo back. DoApply pushes both
 * templates to the device and then reverts to read the results back. A multicast panel is enabled
 * only for certain bridging modes, which StartPolling re-checks.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using SharedControls;
using Utilities;

namespace PcHostGui.Panels.Link_Panels
{
	public class LinkSlaPanel : TemplatedControl
	{
		private System.Windows.Forms.CheckBox CheckBoxEnable;
		private System.Windows.Forms.Label LabelMax;
		private System.Windows.Forms.Label LabelMin;
		private System.Windows.Forms.Label LabelBurst;
		private System.Windows.Forms.Label LabelMode;
		private System.Windows.Forms.RadioButton RadioButtonTolerant;
		private System.Windows.Forms.RadioButton RadioButtonSensitive;
		private System.Windows.Forms.Button ButtonDefault;
		private SharedControls.SpinnerWithUnits SpinnerMaxKbps;
		private SharedControls.SpinnerWithUnits SpinnerMinKbps;
		private SharedControls.SpinnerWithUnits SpinnerBurst;
		private Utilities.CollapseBox CollapseBoxAdvanced;
		private System.Windows.Forms.Label LabelMinTokens;
		private System.Windows.Forms.Label LabelMaxTokens;
		private SharedControls.SpinnerWithUnits SpinnerMinTokens;
		private SharedControls.SpinnerWithUnits SpinnerMaxTokens;
		private System.Windows.Forms.RadioButton RadioButtonTdm;
		private System.Windows.Forms.Label LabelTdm;
		private SharedControls.SpinnerWithUnits SpinnerTdmRate;
		private SharedControls.SpinnerWithUnits SpinnerTdmGrant;
		private System.Windows.Forms.Panel PanelTdm;
		private SharedControls.SpinnerWithUnits SpinnerDbaTokens;
		private System.Windows.Forms.Label LabelDbaTokens;
		private System.Windows.Forms.CheckBox CheckBoxForceReport;
		private System.Windows.Forms.Label LabelMaxEquals;
		private System.Windows.Forms.Label LabelMinEquals;
		private SharedControls.SpinnerWithUnits SpinnerMinMbps;
		private SharedControls.SpinnerWithUnits SpinnerMaxMbps;

		/// <summary>
		/// The template being edited; most handlers and FinishConstruction dereference it
		/// unchecked, so it must be set before the panel is built or used.
		/// </summary>
		private LinkSlaTemplate _t = null;

		private System.ComponentModel.IContainer components = null;

		//for unsubbing items
		private bool _suspendEvents = false;

		#region construction
		public LinkSlaPanel()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Only stores the template; the widgets do not exist until FinishConstruction calls
		/// InitializeComponent.
		/// </summary>
		public LinkSlaPanel(LinkSlaTemplate pTemplate)
		{
			_t = pTemplate;
		}

		/// <summary>
		/// Builds the widgets, then hides what the template can't use: the advanced box when there
		/// is no weights template, the DBA tokens and force-report widgets when downstream, and the
		/// TDM radio when multicast or downstream.
		/// </summary>
		public override void FinishConstruction()
		{
			InitializeComponent();

			//if no weights template, kill it
			if (GetWeightsTemplate() == null)
				CollapseBoxAdvanced.Visible = false;
			else if (_t.Direction == Directions.Downstream)
			{
				LabelDbaTokens.Visible = false;
				SpinnerDbaTokens.Visible = false;
				this.CheckBoxForceReport.Visible = false;
			}

			if (_t.Multicast || _t.Direction == Directions.Downstream)
				this.RadioButtonTdm.Visible = false;

			// Multicast panels start disabled; StartPolling may enable them, depending on the
			// bridging mode.
			this.Enabled = !_t.Multicast; //grayed out by default (but not always)
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Kbps and Mbps spinner pairs name each other as LowerBound and UpperBound, and
		/// PanelTdm starts hidden until the TDM radio is checked.
		/// </summary>
		private void InitializeComponent()
		{
            this.ButtonDefault = new System.Windows.Forms.Button();
            this.RadioButtonSensitive = new System.Windows.Forms.RadioButton();
            this.RadioButtonTolerant = new System.Windows.Forms.RadioButton();
            this.LabelMode = new System.Windows.Forms.Label();
            this.LabelBurst = new System.Windows.Forms.Label();
            this.LabelMin = new System.Windows.Forms.Label();
            this.LabelMax = new System.Windows.Forms.Label();
            this.CheckBoxEnable = new System.Windows.Forms.CheckBox();
            this.SpinnerMaxKbps = new SharedControls.SpinnerWithUnits();
            this.SpinnerMinKbps = new SharedControls.SpinnerWithUnits();
            this.SpinnerBurst = new SharedControls.SpinnerWithUnits();
            this.CollapseBoxAdvanced = new Utilities.CollapseBox();
            this.CheckBoxForceReport = new System.Windows.Forms.CheckBox();
            this.SpinnerDbaTokens = new SharedControls.SpinnerWithUnits();
            this.LabelDbaTokens = new System.Windows.Forms.Label();
            this.SpinnerMaxTokens = new SharedControls.SpinnerWithUnits();
            this.SpinnerMinTokens = new SharedControls.SpinnerWithUnits();
            this.LabelMaxTokens = new System.Windows.Forms.Label();
            this.LabelMinTokens = new System.Windows.Forms.Label();
            this.RadioButtonTdm = new System.Windows.Forms.RadioButton();
            this.LabelTdm = new System.Windows.Forms.Label();
            this.SpinnerTdmRate = new SharedControls.SpinnerWithUnits();
            this.SpinnerTdmGrant = new SharedControls.SpinnerWithUnits();
            this.PanelTdm = new System.Windows.Forms.Panel();
            this.LabelMaxEquals = new System.Windows.Forms.Label();
            this.LabelMinEquals = new System.Windows.Forms.Label();
            this.SpinnerMinMbps = new SharedControls.SpinnerWithUnits();
            this.SpinnerMaxMbps = new SharedControls.SpinnerWithUnits();
            this.CollapseBoxAdvanced.SuspendLayout();
            this.PanelTdm.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonDefault
            // 
            this.ButtonDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDefault.Location = new System.Drawing.Point(8, 156);
            this.ButtonDefault.Name = "ButtonDefault";
            this.ButtonDefault.Size = new System.Drawing.Size(160, 23);
            this.ButtonDefault.TabIndex = 10;
            this.ButtonDefault.Text = "{strLnkSlaPnlDelete}";
            this.ButtonDefault.Click += new System.EventHandler(this.ButtonDefault_Click);
            // 
            // RadioButtonSensitive
            // 
            this.RadioButtonSensitive.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RadioButtonSensitive.Location = new System.Drawing.Point(216, 104);
            this.RadioButtonSensitive.Name = "RadioButtonSensitive";
            this.RadioButtonSensitive.Size = new System.Drawing.Size(72, 20);
            this.RadioButtonSensitive.TabIndex = 7;
            this.RadioButtonSensitive.Text = "{strLnkSlaPnlSensitive}";
            this.RadioButtonSensitive.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
            // 
            // RadioButtonTolerant
            // 
            this.RadioButtonTolerant.Checked = true;
            this.RadioButtonTolerant.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RadioButtonTolerant.Location = new System.Drawing.Point(144, 104);
            this.RadioButtonTolerant.Name = "RadioButtonTolerant";
            this.RadioButtonTolerant.Size = new System.Drawing.Size(72, 20);
            this.RadioButtonTolerant.TabIndex = 6;
            this.RadioButtonTolerant.TabStop = true;
            this.RadioButtonTolerant.Text = "{strLnkSlaPnlTolerant}";
            this.RadioButtonTolerant.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
            // 
            // LabelMode
            // 
            this.LabelMode.Location = new System.Drawing.Point(8, 104);
            this.LabelMode.Name = "LabelMode";
            this.LabelMode.Size = new System.Drawing.Size(56, 20);
            this.LabelMode.TabIndex = 0;
            this.LabelMode.Text = "{strLnkSlaPnlMode}:";
            this.LabelMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelBurst
            // 
            this.LabelBurst.Location = new System.Drawing.Point(8, 80);
            this.LabelBurst.Name = "LabelBurst";
            this.LabelBurst.Size = new System.Drawing.Size(130, 20);
            this.LabelBurst.TabIndex = 0;
            this.LabelBurst.Text = "{strMaxBurst}:";
            this.LabelBurst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMin
            // 
            this.LabelMin.Location = new System.Drawing.Point(8, 56);
            this.LabelMin.Name = "LabelMin";
            this.LabelMin.Size = new System.Drawing.Size(130, 20);
            this.LabelMin.TabIndex = 0;
            this.LabelMin.Text = "{strMinBw}:";
            this.LabelMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMax
            // 
            this.LabelMax.Location = new System.Drawing.Point(8, 32);
            this.LabelMax.Name = "LabelMax";
            this.LabelMax.Size = new System.Drawing.Size(130, 20);
            this.LabelMax.TabIndex = 0;
            this.LabelMax.Text = "{strMaxBw}:";
            this.LabelMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckBoxEnable
            // 
            this.CheckBoxEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxEnable.Location = new System.Drawing.Point(8, 8);
            this.CheckBoxEnable.Name = "CheckBoxEnable";
            this.CheckBoxEnable.Size = new System.Drawing.Size(92, 20);
            this.CheckBoxEnable.TabIndex = 0;
            this.CheckBoxEnable.Text = "{strLnkSlaPnlEn}";
            this.CheckBoxEnable.CheckedChanged += new System.EventHandler(this.CheckBoxEnable_CheckedChanged);
            // 
            // SpinnerMaxKbps
            // 
            this.SpinnerMaxKbps.Location = new System.Drawing.Point(321, 32);
            this.SpinnerMaxKbps.LowerBound = this.SpinnerMinKbps;
            this.SpinnerMaxKbps.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.SpinnerMaxKbps.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxKbps.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMaxKbps.Name = "SpinnerMaxKbps";
            this.SpinnerMaxKbps.Size = new System.Drawing.Size(156, 20);
            this.SpinnerMaxKbps.TabIndex = 2;
            this.SpinnerMaxKbps.ThousandsSeparator = true;
            this.SpinnerMaxKbps.UnitsLabel = " {strKbps}";
            this.SpinnerMaxKbps.UnitsLabelWidth = 50;
            this.SpinnerMaxKbps.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxKbps.ValueChanged += new System.EventHandler(this.SpinnerMaxKbps_ValueChanged);
            // 
            // SpinnerMinKbps
            // 
            this.SpinnerMinKbps.Location = new System.Drawing.Point(321, 56);
            this.SpinnerMinKbps.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.SpinnerMinKbps.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMinKbps.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMinKbps.Name = "SpinnerMinKbps";
            this.SpinnerMinKbps.Size = new System.Drawing.Size(156, 20);
            this.SpinnerMinKbps.TabIndex = 4;
            this.SpinnerMinKbps.ThousandsSeparator = true;
            this.SpinnerMinKbps.UnitsLabel = " {strKbps}";
            this.SpinnerMinKbps.UnitsLabelWidth = 50;
            this.SpinnerMinKbps.UpperBound = this.SpinnerMaxKbps;
            this.SpinnerMinKbps.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMinKbps.ValueChanged += new System.EventHandler(this.SpinnerMinKbps_ValueChanged);
            // 
            // SpinnerBurst
            // 
            this.SpinnerBurst.Location = new System.Drawing.Point(144, 78);
            this.SpinnerBurst.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.SpinnerBurst.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerBurst.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerBurst.Name = "SpinnerBurst";
            this.SpinnerBurst.Size = new System.Drawing.Size(156, 20);
            this.SpinnerBurst.TabIndex = 5;
            this.SpinnerBurst.ThousandsSeparator = true;
            this.SpinnerBurst.UnitsLabel = " {strKbytes}";
            this.SpinnerBurst.UnitsLabelWidth = 50;
            this.SpinnerBurst.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerBurst.ValueChanged += new System.EventHandler(this.SpinnerBurst_ValueChanged);
            // 
            // CollapseBoxAdvanced
            // 
            this.CollapseBoxAdvanced.Controls.Add(this.CheckBoxForceReport);
            this.CollapseBoxAdvanced.Controls.Add(this.SpinnerDbaTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.LabelDbaTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.SpinnerMaxTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.SpinnerMinTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.LabelMaxTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.LabelMinTokens);
            this.CollapseBoxAdvanced.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CollapseBoxAdvanced.Location = new System.Drawing.Point(8, 192);
            this.CollapseBoxAdvanced.Name = "CollapseBoxAdvanced";
            this.CollapseBoxAdvanced.Size = new System.Drawing.Size(352, 123);
            this.CollapseBoxAdvanced.TabIndex = 11;
            this.CollapseBoxAdvanced.TabStop = false;
            this.CollapseBoxAdvanced.Text = "{strAdvanced}";
            // 
            // CheckBoxForceReport
            // 
            this.CheckBoxForceReport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxForceReport.Location = new System.Drawing.Point(8, 92);
            this.CheckBoxForceReport.Name = "CheckBoxForceReport";
            this.CheckBoxForceReport.Size = new System.Drawing.Size(336, 24);
            this.CheckBoxForceReport.TabIndex = 3;
            this.CheckBoxForceReport.Text = "{strLnkSlaPnlForceGrant}";
            this.CheckBoxForceReport.CheckedChanged += new System.EventHandler(this.CheckBoxForceReport_CheckedChanged);
            // 
            // SpinnerDbaTokens
            // 
            this.SpinnerDbaTokens.Location = new System.Drawing.Point(136, 24);
            this.SpinnerDbaTokens.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.SpinnerDbaTokens.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerDbaTokens.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerDbaTokens.Name = "SpinnerDbaTokens";
            this.SpinnerDbaTokens.Size = new System.Drawing.Size(208, 20);
            this.SpinnerDbaTokens.TabIndex = 0;
            this.SpinnerDbaTokens.UnitsLabel = " {strLnkSlaPnlSchedUnits}";
            this.SpinnerDbaTokens.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerDbaTokens.ValueChanged += new System.EventHandler(this.SpinnerDbaTokens_ValueChanged);
            // 
            // LabelDbaTokens
            // 
            this.LabelDbaTokens.Location = new System.Drawing.Point(8, 24);
            this.LabelDbaTokens.Name = "LabelDbaTokens";
            this.LabelDbaTokens.Size = new System.Drawing.Size(128, 20);
            this.LabelDbaTokens.TabIndex = 0;
            this.LabelDbaTokens.Text = "{strLnkSlaPnlDbaTok}:";
            this.LabelDbaTokens.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerMaxTokens
            // 
            this.SpinnerMaxTokens.Location = new System.Drawing.Point(136, 72);
            this.SpinnerMaxTokens.Maximum = new decimal(new int[] {
            511,
            0,
            0,
            0});
            this.SpinnerMaxTokens.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxTokens.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMaxTokens.Name = "SpinnerMaxTokens";
            this.SpinnerMaxTokens.Size = new System.Drawing.Size(208, 20);
            this.SpinnerMaxTokens.TabIndex = 2;
            this.SpinnerMaxTokens.UnitsLabel = " {strLnkSlaPnlSchedUnits}";
            this.SpinnerMaxTokens.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxTokens.ValueChanged += new System.EventHandler(this.SpinnerMaxTokens_ValueChanged);
            // 
            // SpinnerMinTokens
            // 
            this.SpinnerMinTokens.Location = new System.Drawing.Point(136, 48);
            this.SpinnerMinTokens.Maximum = new decimal(new int[] {
            511,
            0,
            0,
            0});
            this.SpinnerMinTokens.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMinTokens.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMinTokens.Name = "SpinnerMinTokens";
            this.SpinnerMinTokens.Size = new System.Drawing.Size(208, 20);
            this.SpinnerMinTokens.TabIndex = 1;
            this.SpinnerMinTokens.UnitsLabel = " {strLnkSlaPnlSchedUnits}";
            this.SpinnerMinTokens.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMinTokens.ValueChanged += new System.EventHandler(this.SpinnerMinTokens_ValueChanged);
            // 
            // LabelMaxTokens
            // 
            this.LabelMaxTokens.Location = new System.Drawing.Point(8, 72);
            this.LabelMaxTokens.Name = "LabelMaxTokens";
            this.LabelMaxTokens.Size = new System.Drawing.Size(128, 20);
            this.LabelMaxTokens.TabIndex = 5;
            this.LabelMaxTokens.Text = "{strLnkSlaPnlSchedMax}:";
            this.LabelMaxTokens.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMinTokens
            // 
            this.LabelMinTokens.Location = new System.Drawing.Point(8, 48);
            this.LabelMinTokens.Name = "LabelMinTokens";
            this.LabelMinTokens.Size = new System.Drawing.Size(128, 20);
            this.LabelMinTokens.TabIndex = 3;
            this.LabelMinTokens.Text = "{strLnkSlaPnlSchedMin}:";
            this.LabelMinTokens.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RadioButtonTdm
            // 
            this.RadioButtonTdm.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RadioButtonTdm.Location = new System.Drawing.Point(288, 104);
            this.RadioButtonTdm.Name = "RadioButtonTdm";
            this.RadioButtonTdm.Size = new System.Drawing.Size(48, 20);
            this.RadioButtonTdm.TabIndex = 8;
            this.RadioButtonTdm.Text = "{strLnkSlaPnlTdm}";
            this.RadioButtonTdm.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
            // 
            // LabelTdm
            // 
            this.LabelTdm.Location = new System.Drawing.Point(0, 0);
            this.LabelTdm.Name = "LabelTdm";
            this.LabelTdm.Size = new System.Drawing.Size(56, 20);
            this.LabelTdm.TabIndex = 0;
            this.LabelTdm.Text = "{strLnkSlaPnlTdm}:";
            this.LabelTdm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerTdmRate
            // 
            this.SpinnerTdmRate.Location = new System.Drawing.Point(136, 0);
            this.SpinnerTdmRate.LowerBound = null;
            this.SpinnerTdmRate.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.SpinnerTdmRate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SpinnerTdmRate.Multiplier = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.SpinnerTdmRate.Name = "SpinnerTdmRate";
            this.SpinnerTdmRate.Size = new System.Drawing.Size(198, 20);
            this.SpinnerTdmRate.TabIndex = 7;
            this.SpinnerTdmRate.ThousandsSeparator = true;
            this.SpinnerTdmRate.UnitsLabel = "{strLnkSlaPnlTdmUnits}";
            this.SpinnerTdmRate.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SpinnerTdmRate.ValueChanged += new System.EventHandler(this.SpinnerTdmRate_ValueChanged);
            // 
            // SpinnerTdmGrant
            // 
            this.SpinnerTdmGrant.Location = new System.Drawing.Point(340, 1);
            this.SpinnerTdmGrant.Maximum = new decimal(new int[] {
            131072,
            0,
            0,
            0});
            this.SpinnerTdmGrant.Minimum = new decimal(new int[] {
            84,
            0,
            0,
            0});
            this.SpinnerTdmGrant.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerTdmGrant.Name = "SpinnerTdmGrant";
            this.SpinnerTdmGrant.Size = new System.Drawing.Size(104, 20);
            this.SpinnerTdmGrant.TabIndex = 8;
            this.SpinnerTdmGrant.ThousandsSeparator = true;
            this.SpinnerTdmGrant.UnitsLabel = "{strBytes}";
            this.SpinnerTdmGrant.UnitsLabelWidth = 40;
            this.SpinnerTdmGrant.Value = new decimal(new int[] {
            84,
            0,
            0,
            0});
            this.SpinnerTdmGrant.ValueChanged += new System.EventHandler(this.SpinnerTdmGrant_ValueChanged);
            // 
            // PanelTdm
            // 
            this.PanelTdm.Controls.Add(this.SpinnerTdmGrant);
            this.PanelTdm.Controls.Add(this.LabelTdm);
            this.PanelTdm.Controls.Add(this.SpinnerTdmRate);
            this.PanelTdm.Location = new System.Drawing.Point(8, 128);
            this.PanelTdm.Name = "PanelTdm";
            this.PanelTdm.Size = new System.Drawing.Size(481, 24);
            this.PanelTdm.TabIndex = 9;
            this.PanelTdm.Visible = false;
            // 
            // LabelMaxEquals
            // 
            this.LabelMaxEquals.Location = new System.Drawing.Point(299, 32);
            this.LabelMaxEquals.Name = "LabelMaxEquals";
            this.LabelMaxEquals.Size = new System.Drawing.Size(22, 20);
            this.LabelMaxEquals.TabIndex = 0;
            this.LabelMaxEquals.Text = "=";
            this.LabelMaxEquals.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMinEquals
            // 
            this.LabelMinEquals.Location = new System.Drawing.Point(299, 56);
            this.LabelMinEquals.Name = "LabelMinEquals";
            this.LabelMinEquals.Size = new System.Drawing.Size(22, 20);
            this.LabelMinEquals.TabIndex = 0;
            this.LabelMinEquals.Text = "=";
            this.LabelMinEquals.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerMinMbps
            // 
            this.SpinnerMinMbps.Location = new System.Drawing.Point(144, 56);
            this.SpinnerMinMbps.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.SpinnerMinMbps.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMinMbps.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMinMbps.Name = "SpinnerMinMbps";
            this.SpinnerMinMbps.Size = new System.Drawing.Size(156, 20);
            this.SpinnerMinMbps.TabIndex = 3;
            this.SpinnerMinMbps.ThousandsSeparator = true;
            this.SpinnerMinMbps.UnitsLabel = " {strMbps}";
            this.SpinnerMinMbps.UnitsLabelWidth = 50;
            this.SpinnerMinMbps.UpperBound = this.SpinnerMaxMbps;
            this.SpinnerMinMbps.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMinMbps.ValueChanged += new System.EventHandler(this.SpinnerMinMbps_ValueChanged);
            // 
            // SpinnerMaxMbps
            // 
            this.SpinnerMaxMbps.Location = new System.Drawing.Point(144, 32);
            this.SpinnerMaxMbps.LowerBound = this.SpinnerMinMbps;
            this.SpinnerMaxMbps.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.SpinnerMaxMbps.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxMbps.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMaxMbps.Name = "SpinnerMaxMbps";
            this.SpinnerMaxMbps.Size = new System.Drawing.Size(156, 20);
            this.SpinnerMaxMbps.TabIndex = 1;
            this.SpinnerMaxMbps.ThousandsSeparator = true;
            this.SpinnerMaxMbps.UnitsLabel = " {strMbps}";
            this.SpinnerMaxMbps.UnitsLabelWidth = 50;
            this.SpinnerMaxMbps.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxMbps.ValueChanged += new System.EventHandler(this.SpinnerMaxMbps_ValueChanged);
            // 
            // LinkSlaPanel
            // 
            this.Controls.Add(this.SpinnerMinMbps);
            this.Controls.Add(this.SpinnerMaxMbps);
            this.Controls.Add(this.LabelMaxEquals);
            this.Controls.Add(this.LabelMinEquals);
            this.Controls.Add(this.PanelTdm);
            this.Controls.Add(this.RadioButtonTdm);
            this.Controls.Add(this.CollapseBoxAdvanced);
            this.Controls.Add(this.SpinnerBurst);
            this.Controls.Add(this.SpinnerMinKbps);
            this.Controls.Add(this.SpinnerMaxKbps);
            this.Controls.Add(this.RadioButtonSensitive);
            this.Controls.Add(this.RadioButtonTolerant);
            this.Controls.Add(this.LabelMode);
            this.Controls.Add(this.LabelBurst);
            this.Controls.Add(this.LabelMax);
            this.Controls.Add(this.CheckBoxEnable);
            this.Controls.Add(this.LabelMin);
            this.Controls.Add(this.ButtonDefault);
            this.Name = "LinkSlaPanel";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(496, 352);
            this.CollapseBoxAdvanced.ResumeLayout(false);
            this.PanelTdm.ResumeLayout(false);
            this.ResumeLayout(false);

		} 
		#endregion

		#region override methods
		public override bool CanApply
		{
			get { return true; }
		}
		public override bool CanRevert
		{
			get { return true; }
		}

		public override DeviceTemplate Template
		{
			get { return _t; }
			// A non-null value of any other template type is ignored and leaves _t unchanged; null
			// clears it.
			set
			{
				if (value == null || value is LinkSlaTemplate)
					_t = value as LinkSlaTemplate;
			}
		}
		public override bool CanEditTemplate(Template pTemplate)
		{
			return pTemplate is LinkSlaTemplate;
		}

		public override void RevertWidgets()
		{
			if (_t == null)
				return;

			// Runs RevertWidgetsGui through Invoke on the control's own thread.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}
		private void RevertWidgetsGui()
		{
			// Stops the handlers from writing the widget values back into the template while they
			// are loaded.
			_suspendEvents = true; //don't lock

			// Drops the bound links while both pairs are loaded, then restores them, so each value
			// is set without reference to the other spinner's old value.
			SpinnerMaxKbps.LowerBound = null;
			SpinnerMinKbps.UpperBound = null;
			SpinnerMaxMbps.LowerBound = null;
			SpinnerMinMbps.UpperBound = null;

			SetMaxBwKbps(_t.MaxBandwidth);
			SetMinBwKbps(_t.MinBandwidth);

			SpinnerMaxKbps.LowerBound = SpinnerMinKbps;
			SpinnerMinKbps.UpperBound = SpinnerMaxKbps;
			SpinnerMaxMbps.LowerBound = SpinnerMinMbps;
			SpinnerMinMbps.UpperBound = SpinnerMaxMbps;

			SpinnerBurst.Value = _t.MaxBurst;
			CheckBoxEnable.Checked = _t.Enabled;

			// TDM takes precedence; otherwise the sensitive and tolerant radios follow
			// DelaySensitive.
			if (_t.TdmEnabled)
				RadioButtonTdm.Checked = true;
			else
			{
				RadioButtonSensitive.Checked = _t.DelaySensitive;
				RadioButtonTolerant.Checked = !_t.DelaySensitive;
			}

			PanelTdm.Visible = _t.TdmEnabled;
			// Raises stored values below the spinner minimums (rate 1, grant 84) and writes them
			// back, so the template matches the display; a grant length of 0 becomes 84.
			SpinnerTdmGrant.Value = Math.Max(_t.TdmGrantLength, (uint)SpinnerTdmGrant.Minimum);
			SpinnerTdmRate.Value = Math.Max(_t.TdmRate, (uint)SpinnerTdmRate.Minimum);
			_t.TdmGrantLength = (uint)SpinnerTdmGrant.Value;
			_t.TdmRate = (uint)SpinnerTdmRate.Value;

			LinkSlaWeightsTemplate sla = GetWeightsTemplate();
			if (sla != null)
			{
				SpinnerDbaTokens.Value = (decimal)sla.DbaTokens;
				SpinnerMinTokens.Value = (decimal)sla.MinTokens;
				SpinnerMaxTokens.Value = (decimal)sla.MaxTokens;
				CheckBoxForceReport.Checked = sla.ForceReport;
			}
			_suspendEvents = false;
		}

		public override void StartPolling()
		{
			base.StartPolling();

			#region allow multicast radio changes
			// Any unapplied bridging edit is reverted first, so the switch reads the reverted
			// mode; only the listed shared modes enable a multicast panel.
			if (_t != null && _t.Multicast)
			{
				//if settings dirty, revert
				if (_t.Link.BridgingMode.Dirty)
					_t.Link.BridgingMode.Revert();
				switch (_t.Link.BridgingMode.BridgeMode)
				{
					case BridgingModes.Shared:
					case BridgingModes.PriorityCopyShared:
					case BridgingModes.PriorityShared:
					case BridgingModes.TransparentPriorityShared:
					case BridgingModes.TransparentSharedWithBroadcast:
					case BridgingModes.DoubleTagShared:
						this.Enabled = true;
						break;
					default:
						//gray out panel
						this.Enabled = false;
						break;
				}
			} 
			#endregion

			// Reloads pending template edits only while the panel is enabled.
			if (this.Enabled && _t != null && _t.Dirty) //only if enabled
				DoRevert();
		}

		/// <summary>
		/// A disabled panel applies nothing. The main template is sent only when connected, the
		/// weights template whenever it exists, and then DoRevert reads back the values the device
		/// actually holds.
		/// </summary>
		public override void DoApply()
		{
			if (this.Enabled) //hack for grayed out control
			{
				if (_t != null && _t.IsConnected)
					_t.ApplySingle();
				DoAdvancedApply();

				//since values passed between templates, readreg to get actual val
				DoRevert(); //do not stopp polling first
			}
		}

		/// <summary>
		/// Re-reads both templates, then DoAdvancedRevert refreshes every widget through
		/// RevertWidgets.
		/// </summary>
		public override void DoRevert()
		{
			if (this.Enabled) //hack for grayed out control
			{
				if (_t != null && _t.IsConnected)
					_t.RevertSingle();
				DoAdvancedRevert();
			}
		} 
		#endregion

		#region events
		private void SpinnerMaxKbps_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			// Stores the Kbps value, then reloads both spinners with events suspended so the Mbps
			// spinner follows; 2500 Kbps shows as 2 Mbps.
			_t.MaxBandwidth = (uint)SpinnerMaxKbps.Value;
			_suspendEvents = true;
			SetMaxBwKbps(_t.MaxBandwidth);
			_suspendEvents = false;
		}

		private void SpinnerMinKbps_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			_t.MinBandwidth = (uint)SpinnerMinKbps.Value;
			_suspendEvents = true;
			SetMinBwKbps(_t.MinBandwidth);
			_suspendEvents = false;
		}

		private void SpinnerMaxMbps_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			// Converts Mbps to Kbps, so 3 becomes 3000; reloading the pair keeps the Kbps spinner
			// in step.
			_t.MaxBandwidth = (uint)SpinnerMaxMbps.Value * 1000;
			_suspendEvents = true;
			SetMaxBwKbps(_t.MaxBandwidth); //for smaller tick
			_suspendEvents = false;
		}

		private void SpinnerMinMbps_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			_t.MinBandwidth = (uint)SpinnerMinMbps.Value * 1000;
			_suspendEvents = true;
			SetMinBwKbps(_t.MinBandwidth); //for smaller tick
			_suspendEvents = false;
		}

		private void SpinnerBurst_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			// Spinner maximum is 256, so the ushort cast holds every value.
			_t.MaxBurst = (ushort)SpinnerBurst.Value;
		}

		private void CheckBoxEnable_CheckedChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			_t.Enabled = CheckBoxEnable.Checked;
		}

		private void ButtonDefault_Click(object pSender, EventArgs e)
		{
			// Deletion runs DoDefault through PostActionDesired rather than directly from the
			// click.
			PostActionDesired(false, new MethodInvoker(DoDefault));
		}
		/// <summary>
		/// Only a connected template is deleted; the revert that follows reloads the device's
		/// values into the widgets.
		/// </summary>
		private void DoDefault()
		{
			if (_t != null && _t.IsConnected)
			{
				_t.Delete();
				DoRevert();
			}
		}

		/// <summary>
		/// Checked changed used because of standard delay sensitive radio button group
		/// </summary>
		private void RadioButtons_CheckedChanged(object pSender, EventArgs e)
		{
			// Updated even while events are suspended, so reverts also show or hide the TDM
			// fields.
			PanelTdm.Visible = RadioButtonTdm.Checked;
			if (_suspendEvents)
				return;

			// Fires for both the radio being unchecked and the one being checked; each call
			// rewrites both flags from the current radio states.
			_t.DelaySensitive = RadioButtonSensitive.Checked;
			//if both are unchecked, then tdm enabled and others are auto disabled
			_t.TdmEnabled = RadioButtonTdm.Checked;
		}
		#endregion

		#region helper methods
		/// <summary>
		/// Kbps to Mbps uses integer division, so 1999 Kbps shows as 1 Mbps.
		/// </summary>
		private void SetMinBwKbps(uint pKbps)
		{
			SpinnerMinKbps.Value = pKbps;
			SpinnerMinMbps.Value = pKbps / 1000;
		}
		private void SetMaxBwKbps(uint pKbps)
		{
			SpinnerMaxKbps.Value = pKbps;
			SpinnerMaxMbps.Value = pKbps / 1000;
		}

		private void ComboBoxUnits_SelectedIndexChanged(object pSender, EventArgs e)
		{
			// RevertWidgets uses Invoke, so it is called only once the handle exists.
			if (IsHandleCreated)
				RevertWidgets();
		}

		private void DoAdvancedApply()
		{
			// Multicast has no weights template, so nothing extra is applied.
			LinkSlaWeightsTemplate sla = GetWeightsTemplate();
			if (sla != null)
				sla.Apply();
		}
		private void DoAdvancedRevert()
		{
			LinkSlaWeightsTemplate sla = GetWeightsTemplate();
			// Refreshes the widgets even when there is no weights template.
			if (sla != null)
				sla.Revert();
			RevertWidgets();
		}

		private void SpinnerMinTokens_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			// Assumes a weights template; for multicast these widgets sit in the hidden advanced
			// box.
			GetWeightsTemplate().MinTokens = (ushort)SpinnerMinTokens.Value;
		}

		private void SpinnerMaxTokens_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			GetWeightsTemplate().MaxTokens = (ushort)SpinnerMaxTokens.Value;
		}

		private void SpinnerTdmRate_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			_t.TdmRate = (uint)SpinnerTdmRate.Value;

		}

		private void SpinnerTdmGrant_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			_t.TdmGrantLength = (uint)SpinnerTdmGrant.Value;
		}
		private void CheckBoxForceReport_CheckedChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			GetWeightsTemplate().ForceReport = CheckBoxForceReport.Checked;
		}
		private void SpinnerDbaTokens_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			// The ushort cast holds every value, since the spinner maximum is 255.
			GetWeightsTemplate().DbaTokens = (ushort)SpinnerDbaTokens.Value;
		} 
		#endregion

		//utilities
		private LinkSlaWeightsTemplate GetWeightsTemplate()
		{
			// Selects the link's weights by direction; any other direction asserts in debug builds
			// and returns null.
			if (_t.Multicast)
				return null; //no weights for multicast
			switch (_t.Direction)
			{
				case Directions.Downstream:
					return _t.Link.SlaWeightsDown;
				case Directions.Upstream:
					return _t.Link.SlaWeightsUp;
				default:
					Debug.Assert(false);
					return null;
			}
		}
	}
}
