/*
 * A WinForms panel that edits an OltBroadcastSlaTemplate. The change handlers write each widget's
 * value straight into the template: max and min bandwidth, burst, enable and delay mode.
 * RevertWidgets reloads every widget from the template on the GUI thread, with events suppressed
 * so the reload does not write back. The template stores bandwidth in kbps, while the panel shows
 * it in kbps or Mbps depending on the units combo box. The advanced token spinners edit the
 * BroadcastSlaTokens object of the template's Olt, and they have their own Apply and Refresh
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Localization;

namespace PcHostGui.Panels.OLT_Panels {
    public class OltBroadcastSlaPanel : TemplatedControl {
        private System.Windows.Forms.CheckBox CheckBoxEnable;
        private System.Windows.Forms.Label LabelMax;
        private System.Windows.Forms.Label LabelMin;
        private System.Windows.Forms.Label LabelBurst;
        private System.Windows.Forms.Label LabelMode;
        private System.Windows.Forms.RadioButton RadioButtonTolerant;
        private System.Windows.Forms.RadioButton RadioButtonSensitive;
        private System.Windows.Forms.Label LabelUnits;
        private System.Windows.Forms.ComboBox ComboBoxUnits;
        private System.Windows.Forms.Button ButtonDefault;
        private SharedControls.SpinnerWithUnits SpinnerMax;
        private SharedControls.SpinnerWithUnits SpinnerMin;
        private SharedControls.SpinnerWithUnits SpinnerBurst;
        private OltBroadcastSlaTemplate _t;
        private Utilities.CollapseBox CollapseBoxAdvanced;
        private System.Windows.Forms.Label LabelMinTokens;
        private System.Windows.Forms.Label LabelMaxTokens;
        private System.Windows.Forms.Button ButtonApplyTokens;
        private System.Windows.Forms.Button ButtonRefreshTokens;
        private SharedControls.SpinnerWithUnits SpinnerMinTokens;
        private SharedControls.SpinnerWithUnits SpinnerMaxTokens;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set to true only while RevertWidgetsGui loads values, so the ValueChanged and
        /// CheckedChanged handlers skip writing the loaded values back into the template.
        /// </summary>
        private bool _suspendEvents = false;

        public OltBroadcastSlaPanel() {
            InitializeComponent();
        }

        /// <summary>
        /// Builds no widgets; they exist only after FinishConstruction has run InitializeComponent.
        /// </summary>
        public OltBroadcastSlaPanel(OltBroadcastSlaTemplate pTemplate) {
            this._t = pTemplate;
        }

        #region Component Designer generated code
        /// <summary>
        /// Setting SelectedIndex raises ComboBoxUnits_SelectedIndexChanged, which reloads the
        /// widgets only once the control has a window handle.
        /// </summary>
        public override void FinishConstruction() {
            InitializeComponent();
            this.CollapseBoxAdvanced.Collapse();

            //force 0 selected index to update spinners correctly
            this.ComboBoxUnits.SelectedIndex = 0;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.ButtonDefault = new System.Windows.Forms.Button();
            this.ComboBoxUnits = new System.Windows.Forms.ComboBox();
            this.LabelUnits = new System.Windows.Forms.Label();
            this.RadioButtonSensitive = new System.Windows.Forms.RadioButton();
            this.RadioButtonTolerant = new System.Windows.Forms.RadioButton();
            this.LabelMode = new System.Windows.Forms.Label();
            this.LabelBurst = new System.Windows.Forms.Label();
            this.LabelMin = new System.Windows.Forms.Label();
            this.LabelMax = new System.Windows.Forms.Label();
            this.CheckBoxEnable = new System.Windows.Forms.CheckBox();
            this.SpinnerMax = new SharedControls.SpinnerWithUnits();
            this.SpinnerMin = new SharedControls.SpinnerWithUnits();
            this.SpinnerBurst = new SharedControls.SpinnerWithUnits();
            this.CollapseBoxAdvanced = new Utilities.CollapseBox();
            this.SpinnerMaxTokens = new SharedControls.SpinnerWithUnits();
            this.SpinnerMinTokens = new SharedControls.SpinnerWithUnits();
            this.ButtonRefreshTokens = new System.Windows.Forms.Button();
            this.ButtonApplyTokens = new System.Windows.Forms.Button();
            this.LabelMaxTokens = new System.Windows.Forms.Label();
            this.LabelMinTokens = new System.Windows.Forms.Label();
            this.CollapseBoxAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonDefault
            // 
            this.ButtonDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDefault.Location = new System.Drawing.Point(8, 160);
            this.ButtonDefault.Name = "ButtonDefault";
            this.ButtonDefault.Size = new System.Drawing.Size(160, 23);
            this.ButtonDefault.TabIndex = 7;
            this.ButtonDefault.Text = "{strLnkSlaPnlDelete}";
            this.ButtonDefault.Click += new System.EventHandler(this.ButtonDefault_Click);
            // 
            // ComboBoxUnits
            // 
            this.ComboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxUnits.Items.AddRange(new object[] {
            "{strKbps}",
            "{strMbps}"});
            this.ComboBoxUnits.Location = new System.Drawing.Point(120, 32);
            this.ComboBoxUnits.Name = "ComboBoxUnits";
            this.ComboBoxUnits.Size = new System.Drawing.Size(80, 21);
            this.ComboBoxUnits.TabIndex = 1;
            this.ComboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.ComboBoxUnits_SelectedIndexChanged);
            // 
            // LabelUnits
            // 
            this.LabelUnits.Location = new System.Drawing.Point(8, 32);
            this.LabelUnits.Name = "LabelUnits";
            this.LabelUnits.Size = new System.Drawing.Size(112, 20);
            this.LabelUnits.TabIndex = 0;
            this.LabelUnits.Text = "{strUnits}:";
            this.LabelUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RadioButtonSensitive
            // 
            this.RadioButtonSensitive.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RadioButtonSensitive.Location = new System.Drawing.Point(192, 128);
            this.RadioButtonSensitive.Name = "RadioButtonSensitive";
            this.RadioButtonSensitive.Size = new System.Drawing.Size(72, 20);
            this.RadioButtonSensitive.TabIndex = 6;
            this.RadioButtonSensitive.Text = "{strLnkSlaPnlSensitive}";
            this.RadioButtonSensitive.CheckedChanged += new System.EventHandler(this.RadioButtonSensitive_CheckedChanged);
            // 
            // RadioButtonTolerant
            // 
            this.RadioButtonTolerant.Checked = true;
            this.RadioButtonTolerant.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RadioButtonTolerant.Location = new System.Drawing.Point(120, 128);
            this.RadioButtonTolerant.Name = "RadioButtonTolerant";
            this.RadioButtonTolerant.Size = new System.Drawing.Size(72, 20);
            this.RadioButtonTolerant.TabIndex = 5;
            this.RadioButtonTolerant.TabStop = true;
            this.RadioButtonTolerant.Text = "{strLnkSlaPnlTolerant}";
            // 
            // LabelMode
            // 
            this.LabelMode.Location = new System.Drawing.Point(8, 128);
            this.LabelMode.Name = "LabelMode";
            this.LabelMode.Size = new System.Drawing.Size(56, 20);
            this.LabelMode.TabIndex = 0;
            this.LabelMode.Text = "{strLnkSlaPnlMode}:";
            this.LabelMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelBurst
            // 
            this.LabelBurst.Location = new System.Drawing.Point(8, 104);
            this.LabelBurst.Name = "LabelBurst";
            this.LabelBurst.Size = new System.Drawing.Size(112, 20);
            this.LabelBurst.TabIndex = 0;
            this.LabelBurst.Text = "{strMaxBurst}:";
            this.LabelBurst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMin
            // 
            this.LabelMin.Location = new System.Drawing.Point(8, 80);
            this.LabelMin.Name = "LabelMin";
            this.LabelMin.Size = new System.Drawing.Size(112, 20);
            this.LabelMin.TabIndex = 0;
            this.LabelMin.Text = "{strMinBw}:";
            this.LabelMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMax
            // 
            this.LabelMax.Location = new System.Drawing.Point(8, 56);
            this.LabelMax.Name = "LabelMax";
            this.LabelMax.Size = new System.Drawing.Size(112, 20);
            this.LabelMax.TabIndex = 0;
            this.LabelMax.Text = "{strMaxBw}:";
            this.LabelMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckBoxEnable
            // 
            this.CheckBoxEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxEnable.Location = new System.Drawing.Point(8, 8);
            this.CheckBoxEnable.Name = "CheckBoxEnable";
            this.CheckBoxEnable.Size = new System.Drawing.Size(208, 20);
            this.CheckBoxEnable.TabIndex = 0;
            this.CheckBoxEnable.Text = "{strOltBcastSlaPnlEn}:";
            this.CheckBoxEnable.CheckedChanged += new System.EventHandler(this.CheckBoxEnable_CheckedChanged);
            // 
            // SpinnerMax
            // 
            this.SpinnerMax.LocalizableValues = new string[] {
        " {strKbps}"};
            this.SpinnerMax.Location = new System.Drawing.Point(120, 56);
            this.SpinnerMax.LowerBound = this.SpinnerMin;
            this.SpinnerMax.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.SpinnerMax.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMax.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMax.Name = "SpinnerMax";
            this.SpinnerMax.Size = new System.Drawing.Size(232, 20);
            this.SpinnerMax.TabIndex = 2;
            this.SpinnerMax.ThousandsSeparator = true;
            this.SpinnerMax.UnitsLabel = " {strKbps}";
            this.SpinnerMax.UnitsLabelWidth = 50;
            this.SpinnerMax.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMax.ValueChanged += new System.EventHandler(this.SpinnerMax_ValueChanged);
            // 
            // SpinnerMin
            // 
            this.SpinnerMin.LocalizableValues = new string[] {
        " {strKbps}"};
            this.SpinnerMin.Location = new System.Drawing.Point(120, 80);
            this.SpinnerMin.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.SpinnerMin.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMin.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMin.Name = "SpinnerMin";
            this.SpinnerMin.Size = new System.Drawing.Size(232, 20);
            this.SpinnerMin.TabIndex = 3;
            this.SpinnerMin.ThousandsSeparator = true;
            this.SpinnerMin.UnitsLabel = " {strKbps}";
            this.SpinnerMin.UnitsLabelWidth = 50;
            this.SpinnerMin.UpperBound = this.SpinnerMax;
            this.SpinnerMin.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMin.ValueChanged += new System.EventHandler(this.SpinnerMin_ValueChanged);
            // 
            // SpinnerBurst
            // 
            this.SpinnerBurst.LocalizableValues = new string[] {
        " {strKbytes}"};
            this.SpinnerBurst.Location = new System.Drawing.Point(120, 104);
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
            this.SpinnerBurst.Size = new System.Drawing.Size(232, 20);
            this.SpinnerBurst.TabIndex = 4;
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
            this.CollapseBoxAdvanced.Controls.Add(this.SpinnerMaxTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.SpinnerMinTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.ButtonRefreshTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.ButtonApplyTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.LabelMaxTokens);
            this.CollapseBoxAdvanced.Controls.Add(this.LabelMinTokens);
            this.CollapseBoxAdvanced.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CollapseBoxAdvanced.Location = new System.Drawing.Point(8, 200);
            this.CollapseBoxAdvanced.Name = "CollapseBoxAdvanced";
            this.CollapseBoxAdvanced.Size = new System.Drawing.Size(352, 120);
            this.CollapseBoxAdvanced.TabIndex = 8;
            this.CollapseBoxAdvanced.TabStop = false;
            this.CollapseBoxAdvanced.Text = "{strAdvanced}";
            this.CollapseBoxAdvanced.Collapsed += new System.EventHandler(this.CollapseBoxAdvanced_Collapsed);
            // 
            // SpinnerMaxTokens
            // 
            this.SpinnerMaxTokens.LocalizableValues = new string[] {
        " {strLnkSlaPnlSchedUnits}"};
            this.SpinnerMaxTokens.Location = new System.Drawing.Point(136, 56);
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
            this.SpinnerMaxTokens.TabIndex = 11;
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
            this.SpinnerMinTokens.LocalizableValues = new string[] {
        " {strLnkSlaPnlSchedUnits}"};
            this.SpinnerMinTokens.Location = new System.Drawing.Point(136, 32);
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
            this.SpinnerMinTokens.TabIndex = 10;
            this.SpinnerMinTokens.UnitsLabel = " {strLnkSlaPnlSchedUnits}";
            this.SpinnerMinTokens.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMinTokens.ValueChanged += new System.EventHandler(this.SpinnerMinTokens_ValueChanged);
            // 
            // ButtonRefreshTokens
            // 
            this.ButtonRefreshTokens.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonRefreshTokens.Location = new System.Drawing.Point(96, 88);
            this.ButtonRefreshTokens.Name = "ButtonRefreshTokens";
            this.ButtonRefreshTokens.Size = new System.Drawing.Size(80, 23);
            this.ButtonRefreshTokens.TabIndex = 9;
            this.ButtonRefreshTokens.Text = "{strRefresh}";
            this.ButtonRefreshTokens.Click += new System.EventHandler(this.ButtonRefreshTokens_Click);
            // 
            // ButtonApplyTokens
            // 
            this.ButtonApplyTokens.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonApplyTokens.Location = new System.Drawing.Point(8, 88);
            this.ButtonApplyTokens.Name = "ButtonApplyTokens";
            this.ButtonApplyTokens.Size = new System.Drawing.Size(80, 23);
            this.ButtonApplyTokens.TabIndex = 8;
            this.ButtonApplyTokens.Text = "{strApply}";
            this.ButtonApplyTokens.Click += new System.EventHandler(this.ButtonApplyTokens_Click);
            // 
            // LabelMaxTokens
            // 
            this.LabelMaxTokens.Location = new System.Drawing.Point(8, 56);
            this.LabelMaxTokens.Name = "LabelMaxTokens";
            this.LabelMaxTokens.Size = new System.Drawing.Size(128, 20);
            this.LabelMaxTokens.TabIndex = 5;
            this.LabelMaxTokens.Text = "{strLnkSlaPnlSchedMax}:";
            this.LabelMaxTokens.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMinTokens
            // 
            this.LabelMinTokens.Location = new System.Drawing.Point(8, 32);
            this.LabelMinTokens.Name = "LabelMinTokens";
            this.LabelMinTokens.Size = new System.Drawing.Size(128, 20);
            this.LabelMinTokens.TabIndex = 3;
            this.LabelMinTokens.Text = "{strLnkSlaPnlSchedMin}:";
            this.LabelMinTokens.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OltBroadcastSlaPanel
            // 
            this.Controls.Add(this.CollapseBoxAdvanced);
            this.Controls.Add(this.SpinnerBurst);
            this.Controls.Add(this.SpinnerMin);
            this.Controls.Add(this.SpinnerMax);
            this.Controls.Add(this.LabelUnits);
            this.Controls.Add(this.RadioButtonSensitive);
            this.Controls.Add(this.RadioButtonTolerant);
            this.Controls.Add(this.LabelMode);
            this.Controls.Add(this.LabelBurst);
            this.Controls.Add(this.LabelMax);
            this.Controls.Add(this.CheckBoxEnable);
            this.Controls.Add(this.LabelMin);
            this.Controls.Add(this.ButtonDefault);
            this.Controls.Add(this.ComboBoxUnits);
            this.DockPadding.All = 4;
            this.Name = "OltBroadcastSlaPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.CollapseBoxAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        public override bool CanApply {
            get { return true; }
        }

        public override bool CanRevert {
            get { return true; }
        }

        public override DeviceTemplate Template {
            get {
                return this._t;
            }
            set {
                // A template of any other type is ignored and the current one kept, while null
                // clears it.
                if ((value == null) || (value is OltBroadcastSlaTemplate)) {
                    this._t = value as OltBroadcastSlaTemplate;
                }
            }
        }

        /// <summary>
        /// Only OltBroadcastSlaTemplate instances can be shown by this panel.
        /// </summary>
        public override bool CanEditTemplate(Templates.Template pTemplate) {
            return (pTemplate is OltBroadcastSlaTemplate);
        }

        public override void RevertWidgets() {
            if (this._t == null)
                return;

            // Control.Invoke needs a created window handle, and the units handler checks
            // IsHandleCreated before calling here.
            this.Invoke(new MethodInvoker(this.RevertWidgetsGui));
        }

        private void RevertWidgetsGui() {
            // The spinner limits are set around the values in a fixed order. The kbps maximum is
            // raised before loading, so a value such as 25,000 kbps can be placed, and the Mbps
            // maximum of 1000 is applied only after the values are already scaled down.
            this._suspendEvents = true;

            //Currently, we don't have a means to set the limits in the template.
            if (this.ComboBoxUnits.SelectedItem.ToString() == Loc.Str("strKbps")) {
                this.SpinnerMax.Maximum = 1000000;
                this.SpinnerMin.Maximum = 1000000;
            }

            this.SpinnerMax.UnitsLabel = " " + this.ComboBoxUnits.SelectedItem;
            this.SpinnerMin.UnitsLabel = this.SpinnerMax.UnitsLabel;
            this.SpinnerMax.LowerBound = null;
            this.SpinnerMin.UpperBound = null;
            // With Mbps selected, 25,500 kbps shows as 25 because SetMaxBwKbps uses integer
            // division. A later edit then writes whole Mbps back, such as 25 * 1000 = 25,000.
            this.SetMaxBwKbps(this._t.MaxBandwidth);
            this.SetMinBwKbps(this._t.MinBandwidth);

            if (this.ComboBoxUnits.SelectedItem.ToString() == Loc.Str("strMbps")) {
                this.SpinnerMax.Maximum = 1000;
                this.SpinnerMin.Maximum = 1000;
            }

            this.SpinnerMax.LowerBound = this.SpinnerMin;
            this.SpinnerMin.UpperBound = this.SpinnerMax;
            this.SpinnerBurst.Value = this._t.MaxBurst;
            this.CheckBoxEnable.Checked = this._t.Enabled;
            this.RadioButtonSensitive.Checked = this._t.DelaySensitive;
            this.RadioButtonTolerant.Checked = !this._t.DelaySensitive;
            // Token values come from the Olt's BroadcastSlaTokens, not from the SLA template, so
            // they load here too, even while the advanced box is collapsed.
            this.SpinnerMinTokens.Value = this._t.Olt.BroadcastSlaTokens.MinTokens;
            this.SpinnerMaxTokens.Value = this._t.Olt.BroadcastSlaTokens.MaxTokens;

            this._suspendEvents = false;
        }

        public override void StartPolling() {
            base.StartPolling();
            // Reverts on start of polling only when the template reports pending changes.
            if ((this._t != null) && (this._t.Dirty))
                DoRevert();
        }

        public override void DoApply() {
            base.DoApply();
            // Reverts straight after the base apply.
            DoRevert();
        }

        private void SpinnerMax_ValueChanged(object pSender, EventArgs e) {
            if (this._suspendEvents)
                return;

            this._t.MaxBandwidth = this.GetMaxBwKbps();
        }

        private void SpinnerMin_ValueChanged(object pSender, EventArgs e) {
            if (this._suspendEvents)
                return;

            this._t.MinBandwidth = this.GetMinBwKbps();
        }

        private void SpinnerBurst_ValueChanged(object pSender, EventArgs e) {
            if (this._suspendEvents)
                return;

            // The cast fits because SpinnerBurst is capped at 256.
            this._t.MaxBurst = (ushort)this.SpinnerBurst.Value;
        }

        private void CheckBoxEnable_CheckedChanged(object pSender, EventArgs e) {
            if (this._suspendEvents)
                return;

            this._t.Enabled = this.CheckBoxEnable.Checked;
        }

        private void ButtonDefault_Click(object pSender, EventArgs e) {
            // The deletion runs through PostActionDesired as a delegate, not directly in the click
            // handler.
            this.PostActionDesired(false, new MethodInvoker(this.DoDefault));
        }

        private void DoDefault() {
            // Does nothing with no template or no connection, and refreshes the widgets only when
            // DeleteSla returns true.
            if ((this._t == null) || (!this._t.IsConnected))
                return;

            if (this._t.DeleteSla()) //Refresh widgets
                DoRevert();
        }

        private void RadioButtonSensitive_CheckedChanged(object pSender, EventArgs e) {
            if (this._suspendEvents)
                return;

            // Only the Sensitive button has a handler. Tolerant is its complement in the same
            // group, so this one write covers both buttons.
            this._t.DelaySensitive = this.RadioButtonSensitive.Checked;
        }

        private void SetMinBwKbps(uint pKbps) {
            // The unit is found by comparing the selected item with the localized text from
            // Loc.Str. Any item other than Mbps is treated as kbps.
            if (this.ComboBoxUnits.SelectedItem.ToString() == Loc.Str("strMbps"))
                this.SpinnerMin.Value = pKbps / 1000;
            else
                this.SpinnerMin.Value = pKbps;
        }

        private void SetMaxBwKbps(uint pKbps) {
            if (this.ComboBoxUnits.SelectedItem.ToString() == Loc.Str("strMbps"))
                this.SpinnerMax.Value = pKbps / 1000;
            else
                this.SpinnerMax.Value = pKbps;
        }

        private uint GetMinBwKbps() {
            // Converts the displayed value back to kbps; for example, 3 Mbps returns 3000.
            if (this.ComboBoxUnits.SelectedItem.ToString() == Loc.Str("strMbps"))
                return (uint)this.SpinnerMin.Value * 1000;
            else
                return (uint)this.SpinnerMin.Value;
        }

        private uint GetMaxBwKbps() {
            if (this.ComboBoxUnits.SelectedItem.ToString() == Loc.Str("strMbps"))
                return (uint)this.SpinnerMax.Value * 1000;
            else
                return (uint)this.SpinnerMax.Value;
        }

        private void ComboBoxUnits_SelectedIndexChanged(object pSender, EventArgs e) {
            // Skips the reload while no handle exists, as during FinishConstruction, because
            // RevertWidgets calls Invoke.
            if (this.IsHandleCreated)
                this.RevertWidgets();
        }

        private void ButtonApplyTokens_Click(object pSender, EventArgs e) {
            if ((null != this._t) && (this._t.IsConnected)) {
                // Token apply and refresh run only with a template and a live connection, and they
                // go through PostActionDesired.
                this.PostActionDesired(false, new MethodInvoker(this.DoAdvancedApply));
            }
        }

        private void ButtonRefreshTokens_Click(object pSender, EventArgs e) {
            if ((null != this._t) && (this._t.IsConnected)) {
                this.PostActionDesired(false, new MethodInvoker(this.DoAdvancedRevert));
            }
        }

        private void DoAdvancedApply() {
            // Applies the token values, then rereads them so the spinners show the resulting
            // state.
            this._t.Olt.BroadcastSlaTokens.Apply();
            DoAdvancedRevert();
        }

        private void DoAdvancedRevert() {
            this._t.Olt.BroadcastSlaTokens.Revert();
            // RevertWidgets reloads every widget on the panel, not only the two token spinners.
            this.RevertWidgets();
        }

        private void SpinnerMinTokens_ValueChanged(object pSender, EventArgs e) {
            if (this._suspendEvents)
                return;

            // The cast fits because both token spinners are capped at 511.
            this._t.Olt.BroadcastSlaTokens.MinTokens = (ushort)this.SpinnerMinTokens.Value;
        }

        private void SpinnerMaxTokens_ValueChanged(object pSender, EventArgs e) {
            if (this._suspendEvents)
                return;

            this._t.Olt.BroadcastSlaTokens.MaxTokens = (ushort)this.SpinnerMaxTokens.Value;
        }

        /// <summary>
        /// The tokens are read when the box is expanded, not collapsed, and only if they were
        /// never read, so pending token edits are kept.
        /// </summary>
        private void CollapseBoxAdvanced_Collapsed(object pSender, EventArgs e) {
            // PerformClick routes through ButtonRefreshTokens_Click, so the connection check still
            // applies before tokens are read.
            if ((!this.CollapseBoxAdvanced.IsCollapsed) && (!this._t.Olt.BroadcastSlaTokens.HasRevertedAtLeastOnce))
                this.ButtonRefreshTokens.PerformClick();
        }
    }
}
