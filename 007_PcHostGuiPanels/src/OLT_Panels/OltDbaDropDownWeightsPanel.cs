/*
 * Edits the seven weights of an OLT DBA drop-down weights template, with one spinner for each
 * index from 0 to 6, each limited to 0..16383. RevertWidgets loads all seven weights into the
 * spinners on the UI thread while _suspendEvents is set. Each spinner's ValueChanged handler
 * writes its value back to the matching Weights slot. The Default button zeroes all seven slots in
 * the template, then reloads the spinners from it. When the panel is built with a template,
 * FinishConstruction must run InitializeComponent before the controls exist.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
    /// <summary>
    /// Provides the interface for an OLT Dba Dropdown Weights subtemplate.
    /// </summary>
    public class OltDbaDropDownWeightsPanel : TemplatedControl
    {
        #region " Variables "

        private OltDbaDbaDropDownWeightsTemplate _t = null;
        /// <summary>
        /// True while RevertWidgetsGui sets the spinners, so the ValueChanged events this causes do
        /// not write back into Weights.
        /// </summary>
        private bool _suspendEvents = false;

        #endregion

        #region " Windows Form Designer generated code "

        private System.Windows.Forms.Button ButtonDefaultUp;
        private SharedControls.SpinnerWithUnits SpinnerUp1;
        private System.Windows.Forms.GroupBox GroupBoxUp;
        private SharedControls.SpinnerWithUnits SpinnerUp2;
        private SharedControls.SpinnerWithUnits SpinnerUp3;
        private SharedControls.SpinnerWithUnits SpinnerUp7;
        private SharedControls.SpinnerWithUnits SpinnerUp6;
        private SharedControls.SpinnerWithUnits SpinnerUp5;
        private SharedControls.SpinnerWithUnits SpinnerUp4;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ButtonDefaultUp = new System.Windows.Forms.Button();
            this.SpinnerUp1 = new SharedControls.SpinnerWithUnits();
            this.GroupBoxUp = new System.Windows.Forms.GroupBox();
            this.SpinnerUp7 = new SharedControls.SpinnerWithUnits();
            this.SpinnerUp6 = new SharedControls.SpinnerWithUnits();
            this.SpinnerUp5 = new SharedControls.SpinnerWithUnits();
            this.SpinnerUp4 = new SharedControls.SpinnerWithUnits();
            this.SpinnerUp3 = new SharedControls.SpinnerWithUnits();
            this.SpinnerUp2 = new SharedControls.SpinnerWithUnits();
            System.Windows.Forms.Label LabelUp1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label LabelUp3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label LabelUp2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label LabelUp4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label LabelUp5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label LabelUp6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label LabelUp7 = new System.Windows.Forms.Label();
            this.GroupBoxUp.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelUp1
            // 
            LabelUp1.Location = new System.Drawing.Point(8, 24);
            LabelUp1.Name = "LabelUp1";
            LabelUp1.Size = new System.Drawing.Size(88, 20);
            LabelUp1.TabIndex = 0;
            LabelUp1.Text = "{strOltDbaDdPnlLvl:1}:";
            LabelUp1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelUp3
            // 
            LabelUp3.Location = new System.Drawing.Point(8, 70);
            LabelUp3.Name = "LabelUp3";
            LabelUp3.Size = new System.Drawing.Size(88, 20);
            LabelUp3.TabIndex = 0;
            LabelUp3.Text = "{strOltDbaDdPnlLvl:3}:";
            LabelUp3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelUp2
            // 
            LabelUp2.Location = new System.Drawing.Point(8, 47);
            LabelUp2.Name = "LabelUp2";
            LabelUp2.Size = new System.Drawing.Size(88, 20);
            LabelUp2.TabIndex = 0;
            LabelUp2.Text = "{strOltDbaDdPnlLvl:2}:";
            LabelUp2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelUp4
            // 
            LabelUp4.Location = new System.Drawing.Point(8, 93);
            LabelUp4.Name = "LabelUp4";
            LabelUp4.Size = new System.Drawing.Size(88, 20);
            LabelUp4.TabIndex = 0;
            LabelUp4.Text = "{strOltDbaDdPnlLvl:4}:";
            LabelUp4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelUp5
            // 
            LabelUp5.Location = new System.Drawing.Point(8, 116);
            LabelUp5.Name = "LabelUp5";
            LabelUp5.Size = new System.Drawing.Size(88, 20);
            LabelUp5.TabIndex = 0;
            LabelUp5.Text = "{strOltDbaDdPnlLvl:5}:";
            LabelUp5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelUp6
            // 
            LabelUp6.Location = new System.Drawing.Point(8, 139);
            LabelUp6.Name = "LabelUp6";
            LabelUp6.Size = new System.Drawing.Size(88, 20);
            LabelUp6.TabIndex = 0;
            LabelUp6.Text = "{strOltDbaDdPnlLvl:6}:";
            LabelUp6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelUp7
            // 
            LabelUp7.Location = new System.Drawing.Point(8, 162);
            LabelUp7.Name = "LabelUp7";
            LabelUp7.Size = new System.Drawing.Size(88, 20);
            LabelUp7.TabIndex = 0;
            LabelUp7.Text = "{strOltDbaDdPnlLvl:7}:";
            LabelUp7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonDefaultUp
            // 
            this.ButtonDefaultUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDefaultUp.Location = new System.Drawing.Point(11, 188);
            this.ButtonDefaultUp.Name = "ButtonDefaultUp";
            this.ButtonDefaultUp.Size = new System.Drawing.Size(104, 23);
            this.ButtonDefaultUp.TabIndex = 7;
            this.ButtonDefaultUp.Text = "{strDefault}";
            this.ButtonDefaultUp.Click += new System.EventHandler(this.ButtonDefaultUp_Click);
            // 
            // SpinnerUp1
            // 
            this.SpinnerUp1.Location = new System.Drawing.Point(96, 24);
            this.SpinnerUp1.Maximum = new decimal(new int[] {
            16383,
            0,
            0,
            0});
            this.SpinnerUp1.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp1.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerUp1.Name = "SpinnerUp1";
            this.SpinnerUp1.Size = new System.Drawing.Size(120, 20);
            this.SpinnerUp1.TabIndex = 0;
            this.SpinnerUp1.UnitsLabelWidth = 0;
            this.SpinnerUp1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp1.ValueChanged += new System.EventHandler(this.SpinnerUp1_ValueChanged);
            // 
            // GroupBoxUp
            // 
            this.GroupBoxUp.Controls.Add(LabelUp7);
            this.GroupBoxUp.Controls.Add(this.SpinnerUp7);
            this.GroupBoxUp.Controls.Add(LabelUp6);
            this.GroupBoxUp.Controls.Add(this.SpinnerUp6);
            this.GroupBoxUp.Controls.Add(LabelUp5);
            this.GroupBoxUp.Controls.Add(this.SpinnerUp5);
            this.GroupBoxUp.Controls.Add(LabelUp4);
            this.GroupBoxUp.Controls.Add(this.SpinnerUp4);
            this.GroupBoxUp.Controls.Add(LabelUp3);
            this.GroupBoxUp.Controls.Add(this.SpinnerUp3);
            this.GroupBoxUp.Controls.Add(LabelUp2);
            this.GroupBoxUp.Controls.Add(this.SpinnerUp2);
            this.GroupBoxUp.Controls.Add(this.ButtonDefaultUp);
            this.GroupBoxUp.Controls.Add(LabelUp1);
            this.GroupBoxUp.Controls.Add(this.SpinnerUp1);
            this.GroupBoxUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxUp.Location = new System.Drawing.Point(8, 8);
            this.GroupBoxUp.Name = "GroupBoxUp";
            this.GroupBoxUp.Size = new System.Drawing.Size(232, 222);
            this.GroupBoxUp.TabIndex = 0;
            this.GroupBoxUp.TabStop = false;
            this.GroupBoxUp.Text = "{strOltDbaDdPnlLbl}";
            // 
            // SpinnerUp7
            // 
            this.SpinnerUp7.Location = new System.Drawing.Point(96, 162);
            this.SpinnerUp7.Maximum = new decimal(new int[] {
            16383,
            0,
            0,
            0});
            this.SpinnerUp7.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp7.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerUp7.Name = "SpinnerUp7";
            this.SpinnerUp7.Size = new System.Drawing.Size(120, 20);
            this.SpinnerUp7.TabIndex = 6;
            this.SpinnerUp7.UnitsLabelWidth = 0;
            this.SpinnerUp7.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp7.ValueChanged += new System.EventHandler(this.SpinnerUp7_ValueChanged);
            // 
            // SpinnerUp6
            // 
            this.SpinnerUp6.Location = new System.Drawing.Point(96, 139);
            this.SpinnerUp6.Maximum = new decimal(new int[] {
            16383,
            0,
            0,
            0});
            this.SpinnerUp6.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp6.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerUp6.Name = "SpinnerUp6";
            this.SpinnerUp6.Size = new System.Drawing.Size(120, 20);
            this.SpinnerUp6.TabIndex = 5;
            this.SpinnerUp6.UnitsLabelWidth = 0;
            this.SpinnerUp6.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp6.ValueChanged += new System.EventHandler(this.SpinnerUp6_ValueChanged);
            // 
            // SpinnerUp5
            // 
            this.SpinnerUp5.Location = new System.Drawing.Point(96, 116);
            this.SpinnerUp5.Maximum = new decimal(new int[] {
            16383,
            0,
            0,
            0});
            this.SpinnerUp5.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp5.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerUp5.Name = "SpinnerUp5";
            this.SpinnerUp5.Size = new System.Drawing.Size(120, 20);
            this.SpinnerUp5.TabIndex = 4;
            this.SpinnerUp5.UnitsLabelWidth = 0;
            this.SpinnerUp5.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp5.ValueChanged += new System.EventHandler(this.SpinnerUp5_ValueChanged);
            // 
            // SpinnerUp4
            // 
            this.SpinnerUp4.Location = new System.Drawing.Point(96, 93);
            this.SpinnerUp4.Maximum = new decimal(new int[] {
            16383,
            0,
            0,
            0});
            this.SpinnerUp4.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp4.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerUp4.Name = "SpinnerUp4";
            this.SpinnerUp4.Size = new System.Drawing.Size(120, 20);
            this.SpinnerUp4.TabIndex = 3;
            this.SpinnerUp4.UnitsLabelWidth = 0;
            this.SpinnerUp4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp4.ValueChanged += new System.EventHandler(this.SpinnerUp4_ValueChanged);
            // 
            // SpinnerUp3
            // 
            this.SpinnerUp3.Location = new System.Drawing.Point(96, 70);
            this.SpinnerUp3.Maximum = new decimal(new int[] {
            16383,
            0,
            0,
            0});
            this.SpinnerUp3.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp3.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerUp3.Name = "SpinnerUp3";
            this.SpinnerUp3.Size = new System.Drawing.Size(120, 20);
            this.SpinnerUp3.TabIndex = 2;
            this.SpinnerUp3.UnitsLabelWidth = 0;
            this.SpinnerUp3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp3.ValueChanged += new System.EventHandler(this.SpinnerUp3_ValueChanged);
            // 
            // SpinnerUp2
            // 
            this.SpinnerUp2.Location = new System.Drawing.Point(96, 47);
            this.SpinnerUp2.Maximum = new decimal(new int[] {
            16383,
            0,
            0,
            0});
            this.SpinnerUp2.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp2.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerUp2.Name = "SpinnerUp2";
            this.SpinnerUp2.Size = new System.Drawing.Size(120, 20);
            this.SpinnerUp2.TabIndex = 1;
            this.SpinnerUp2.UnitsLabelWidth = 0;
            this.SpinnerUp2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUp2.ValueChanged += new System.EventHandler(this.SpinnerUp2_ValueChanged);
            // 
            // OltDbaDropDownWeightsPanel
            // 
            this.Controls.Add(this.GroupBoxUp);
            this.Name = "OltDbaDropDownWeightsPanel";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(496, 352);
            this.GroupBoxUp.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region " Constructors "

        public OltDbaDropDownWeightsPanel()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the template; the spinners are created later, by FinishConstruction.
        /// </summary>
        public OltDbaDropDownWeightsPanel(OltDbaDbaDropDownWeightsTemplate pTemplate)
        {
            _t = pTemplate;
        }

        #endregion

        #region " Methods "

        /// <summary>
        /// Called once all of the widgets on this panel have been placed on
        /// a form.
        /// </summary>
        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        #endregion

        #region " Properties "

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
            set
            {
                // A template of any other type is ignored and the current one stays in place; null
                // clears it.
                if (value == null || value is OltDbaDbaDropDownWeightsTemplate)
                    _t = value as OltDbaDbaDropDownWeightsTemplate;
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return pTemplate is OltDbaDbaDropDownWeightsTemplate;
        }

        /// <summary>
        /// Revert all of the widgets on the screen to their original state.
        /// </summary>
        public override void RevertWidgets()
        {
            if (_t == null) return;

            // Control.Invoke runs the load synchronously on the thread that owns the control.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            _suspendEvents = true;

            // Spinner n shows Weights[n-1]. Each assignment raises ValueChanged, which the flag
            // above turns into a no-op.
            this.SpinnerUp1.Value = _t.Weights[0];
            this.SpinnerUp2.Value = _t.Weights[1];
            this.SpinnerUp3.Value = _t.Weights[2];
            this.SpinnerUp4.Value = _t.Weights[3];
            this.SpinnerUp5.Value = _t.Weights[4];
            this.SpinnerUp6.Value = _t.Weights[5];
            this.SpinnerUp7.Value = _t.Weights[6];

            _suspendEvents = false;
        }

        public override void StartPolling()
        {
            base.StartPolling();
            // DoRevert runs at poll start only when a template is set and that template reports
            // Dirty.
            if (_t != null && _t.Dirty)
                DoRevert();
        }

        public override void DoApply()
        {
            base.DoApply();
            DoRevert();
        }

        private void SpinnerUp1_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // The explicit cast drops any fractional part. The spinner range 0..16383 fits in a
            // ushort, so a value of 250 stores 250 in Weights[0].
            _t.Weights[0] = (ushort)this.SpinnerUp1.Value;
        }

        private void SpinnerUp2_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.Weights[1] = (ushort)this.SpinnerUp2.Value;
        }

        private void SpinnerUp3_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.Weights[2] = (ushort)this.SpinnerUp3.Value;
        }

        /// <summary>
        /// Handlers 4 to 7 follow the same pattern, writing to indexes 3 to 6.
        /// </summary>
        private void SpinnerUp4_ValueChanged(object sender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.Weights[3] = (ushort)this.SpinnerUp4.Value;
        }

        private void SpinnerUp5_ValueChanged(object sender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.Weights[4] = (ushort)this.SpinnerUp5.Value;
        }

        private void SpinnerUp6_ValueChanged(object sender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.Weights[5] = (ushort)this.SpinnerUp6.Value;
        }

        private void SpinnerUp7_ValueChanged(object sender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.Weights[6] = (ushort)this.SpinnerUp7.Value;
        }

        /// <summary>
        /// The defaults go into the template first, and then RevertWidgets pushes them to the
        /// spinners. The spinner events raised by that reload are suppressed, so the zeros are not
        /// written a second time.
        /// </summary>
        private void ButtonDefaultUp_Click(object pSender, EventArgs e)
        {
            _t.Weights[0] = 0;
            _t.Weights[1] = 0;
            _t.Weights[2] = 0;
            _t.Weights[3] = 0;
            _t.Weights[4] = 0;
            _t.Weights[5] = 0;
            _t.Weights[6] = 0;
            RevertWidgets();
        }

        #endregion
    }
}
