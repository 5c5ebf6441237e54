using System;
using System.Windows.Forms;

namespace PcHostGui.Panels.ONU_Panels
{
    public class OnuBridgingConfigPanel : TemplatedControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public OnuBridgingConfigPanel()
        {
            InitializeComponent();
        }

        public OnuBridgingConfigPanel(PcHostGui.Templates.ONU_Templates.OnuBridgingConfigTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LabelLearnLimit = new System.Windows.Forms.Label();
            this.SpinnerLearnLimit = new SharedControls.SpinnerWithUnits();
            this.CheckBoxFloodUnknownDas = new System.Windows.Forms.CheckBox();
            this.CheckBoxLocalSwitching = new System.Windows.Forms.CheckBox();
            this._chkDnBurstTolerance = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // LabelLearnLimit
            // 
            this.LabelLearnLimit.Location = new System.Drawing.Point(8, 8);
            this.LabelLearnLimit.Name = "LabelLearnLimit";
            this.LabelLearnLimit.Size = new System.Drawing.Size(168, 20);
            this.LabelLearnLimit.TabIndex = 0;
            this.LabelLearnLimit.Text = "{strOnuBrdgCfgAggLimit}:";
            this.LabelLearnLimit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerLearnLimit
            // 
            this.SpinnerLearnLimit.LocalizableValues = new string[] {
        " {strEntries}"};
            this.SpinnerLearnLimit.Location = new System.Drawing.Point(176, 8);
            this.SpinnerLearnLimit.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.SpinnerLearnLimit.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerLearnLimit.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerLearnLimit.Name = "SpinnerLearnLimit";
            this.SpinnerLearnLimit.Size = new System.Drawing.Size(144, 20);
            this.SpinnerLearnLimit.TabIndex = 0;
            this.SpinnerLearnLimit.UnitsLabel = " {strEntries}";
            this.SpinnerLearnLimit.UnitsLabelWidth = 48;
            this.SpinnerLearnLimit.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerLearnLimit.ValueChanged += new System.EventHandler(this.SpinnerLearnLimit_ValueChanged);
            // 
            // CheckBoxFloodUnknownDas
            // 
            this.CheckBoxFloodUnknownDas.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxFloodUnknownDas.Location = new System.Drawing.Point(16, 32);
            this.CheckBoxFloodUnknownDas.Name = "CheckBoxFloodUnknownDas";
            this.CheckBoxFloodUnknownDas.Size = new System.Drawing.Size(216, 20);
            this.CheckBoxFloodUnknownDas.TabIndex = 1;
            this.CheckBoxFloodUnknownDas.Text = "{strOnuBrdgCfgFloodUnknownDas}";
            this.CheckBoxFloodUnknownDas.CheckedChanged += new System.EventHandler(this.CheckBoxFloodUnknownDas_CheckedChanged);
            // 
            // CheckBoxLocalSwitching
            // 
            this.CheckBoxLocalSwitching.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxLocalSwitching.Location = new System.Drawing.Point(16, 56);
            this.CheckBoxLocalSwitching.Name = "CheckBoxLocalSwitching";
            this.CheckBoxLocalSwitching.Size = new System.Drawing.Size(216, 20);
            this.CheckBoxLocalSwitching.TabIndex = 2;
            this.CheckBoxLocalSwitching.Text = "{strOnuBrdgCfgLocalSwitching}";
            this.CheckBoxLocalSwitching.CheckedChanged += new System.EventHandler(this.CheckBoxLocalSwitching_CheckedChanged);
            // 
            // _chkDnBurstTolerance
            // 
            this._chkDnBurstTolerance.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._chkDnBurstTolerance.Location = new System.Drawing.Point(16, 80);
            this._chkDnBurstTolerance.Name = "_chkDnBurstTolerance";
            this._chkDnBurstTolerance.Size = new System.Drawing.Size(216, 20);
            this._chkDnBurstTolerance.TabIndex = 3;
            this._chkDnBurstTolerance.Text = "{strOnuBrdgCfgDnBurstTol}";
            this._chkDnBurstTolerance.CheckedChanged += new System.EventHandler(this._chkDnBurstTolerance_CheckedChanged);
            // 
            // OnuBridgingConfigPanel
            // 
            this.Controls.Add(this._chkDnBurstTolerance);
            this.Controls.Add(this.CheckBoxLocalSwitching);
            this.Controls.Add(this.CheckBoxFloodUnknownDas);
            this.Controls.Add(this.SpinnerLearnLimit);
            this.Controls.Add(this.LabelLearnLimit);
            this.DockPadding.All = 4;
            this.Name = "OnuBridgingConfigPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.ResumeLayout(false);

        }
        #endregion

        #region Datamembers
        private PcHostGui.Templates.ONU_Templates.OnuBridgingConfigTemplate _t;
        private System.Windows.Forms.Label LabelLearnLimit;
        private SharedControls.SpinnerWithUnits SpinnerLearnLimit;
        private System.Windows.Forms.CheckBox CheckBoxFloodUnknownDas;
        private System.Windows.Forms.CheckBox CheckBoxLocalSwitching;
        private System.Windows.Forms.CheckBox _chkDnBurstTolerance;
        private bool _suspendEvents = false;
        #endregion

        #region Overrides
        public override bool CanApply
        {
            get { return true; }
        }

        public override bool CanRevert
        {
            get { return true; }
        }

        public override PcHostGui.Templates.DeviceTemplate Template
        {
            get { return _t; }
            set
            {
                if (value == null || value is PcHostGui.Templates.ONU_Templates.OnuBridgingConfigTemplate)
                    _t = value as PcHostGui.Templates.ONU_Templates.OnuBridgingConfigTemplate;
            }
        }

        public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
        {
            return pTemplate is PcHostGui.Templates.ONU_Templates.OnuBridgingConfigTemplate;
        }

        public override void RevertWidgets()
        {
            if (_t == null) return;
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            _suspendEvents = true;

            SpinnerLearnLimit.Value = _t.AggregateLearnLimit;
            CheckBoxFloodUnknownDas.Checked = _t.FloodUnknownDas;
            CheckBoxLocalSwitching.Checked = _t.LocalSwitching;
            _chkDnBurstTolerance.Checked = _t.DnBurstTolerance;

            _suspendEvents = false;
        }

        public override void StartPolling()
        {
            base.StartPolling();
            if (_t != null)
                if (_t.Dirty)
                    _t.Revert();
        }

        public override void DoApply()
        {
            base.DoApply();
            DoRevert();
        }
        #endregion

        #region Event Handlers
        private void SpinnerLearnLimit_ValueChanged(object sender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.AggregateLearnLimit = (ushort)SpinnerLearnLimit.Value;
        }
        private void CheckBoxFloodUnknownDas_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.FloodUnknownDas = CheckBoxFloodUnknownDas.Checked;
        }

        private void CheckBoxLocalSwitching_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.LocalSwitching = CheckBoxLocalSwitching.Checked;
        }

        private void _chkDnBurstTolerance_CheckedChanged(object sender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.DnBurstTolerance = _chkDnBurstTolerance.Checked;
        }

        #endregion
    }
}
