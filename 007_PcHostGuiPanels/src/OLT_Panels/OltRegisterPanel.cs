/*
 * Lets a user read and write one device register through the OLT template's Functions object. One
 * spinner holds the register address and the other the value, and a pair of radio buttons switches
 * both spinners between hex and decimal display. The child controls exist only after
 * FinishConstruction runs InitializeComponent, so the apply and revert paths need that call first.
 * Apply writes the value and then runs revert, which reads the same register back into the value
 * spinner.
 */
using System;
using PcHostGui.Templates;
using System.Windows.Forms;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
    public class OltRegisterPanel : TemplatedControl
    {
        private OltTemplate _t;

        public OltRegisterPanel()
            : base()
        {
        }

        public OltRegisterPanel(OltTemplate pTemplate)
            : this()
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        public override DeviceTemplate Template
        {
            get
            {
                return _t;
            }
            set
            {
                // A non-null template of another type is ignored and the current one kept; null
                // clears it.
                if ((value == null) || (value is OltTemplate))
                {
                    _t = value as OltTemplate;
                }
            }
        }

        public override bool CanApply
        {
            get
            {
                return true;
            }
        }

        public override bool CanRevert
        {
            get
            {
                return true;
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return false;
        }

        /// <summary>
        /// Only btnHex has a handler, but the two radio buttons share this container, so checking
        /// btnDecimal unchecks btnHex and raises this event as well.
        /// </summary>
        private void btnHex_CheckedChanged(object sender, EventArgs e)
        {
            spnReg.Hexadecimal = btnHex.Checked;
            spnVal.Hexadecimal = btnHex.Checked;
        }

        public override void DoRevert()
        {
            // Invoke runs the body on the thread that owns the spinners and waits for it, so
            // callers on a worker thread can still read and set them.
            this.Invoke(new MethodInvoker(delegate()
            {
                uint val;
                // If GetRegister reports failure, the value spinner keeps whatever it showed
                // before.
                if (_t.Functions.GetRegister((uint)spnReg.Value, out val))
                {
                    spnVal.Value = (decimal)val;
                }
            }));
        }

        public override void DoApply()
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                _t.Functions.SetRegister((uint)spnReg.Value, (uint)spnVal.Value);
            }));
            // Reading back after the write makes the value spinner show what the device reports
            // rather than what was typed.
            DoRevert();
        }



        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        Label lblTop;
        SharedControls.SpinnerWithUnits spnReg;
        Label lblReg;
        Label lblWarning;
        System.Windows.Forms.RadioButton btnHex;
        System.Windows.Forms.RadioButton btnDecimal;
        SharedControls.SpinnerWithUnits spnVal;
        Label lblVal;

        private void InitializeComponent()
        {
            this.lblTop = new System.Windows.Forms.Label();
            this.spnReg = new SharedControls.SpinnerWithUnits();
            this.spnVal = new SharedControls.SpinnerWithUnits();
            this.lblReg = new System.Windows.Forms.Label();
            this.lblVal = new System.Windows.Forms.Label();
            this.lblWarning = new System.Windows.Forms.Label();
            this.btnHex = new System.Windows.Forms.RadioButton();
            this.btnDecimal = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblTop
            // 
            this.lblTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTop.Location = new System.Drawing.Point(3, 0);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(209, 20);
            this.lblTop.TabIndex = 0;
            this.lblTop.Text = "{strOltRegTitle}";
            this.lblTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // spnReg
            // 
            this.spnReg.Hexadecimal = true;
            this.spnReg.Location = new System.Drawing.Point(58, 83);
            this.spnReg.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.spnReg.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spnReg.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spnReg.Name = "spnReg";
            this.spnReg.Size = new System.Drawing.Size(117, 20);
            this.spnReg.TabIndex = 2;
            this.spnReg.ThousandsSeparator = true;
            this.spnReg.UnitsLabelWidth = 0;
            this.spnReg.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // spnVal
            // 
            this.spnVal.Hexadecimal = true;
            this.spnVal.Location = new System.Drawing.Point(58, 109);
            this.spnVal.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.spnVal.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spnVal.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spnVal.Name = "spnVal";
            this.spnVal.Size = new System.Drawing.Size(117, 20);
            this.spnVal.TabIndex = 3;
            this.spnVal.ThousandsSeparator = true;
            this.spnVal.UnitsLabelWidth = 0;
            this.spnVal.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lblReg
            // 
            this.lblReg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReg.Location = new System.Drawing.Point(3, 83);
            this.lblReg.Name = "lblReg";
            this.lblReg.Size = new System.Drawing.Size(56, 20);
            this.lblReg.TabIndex = 0;
            this.lblReg.Text = "{strReg}:";
            this.lblReg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVal
            // 
            this.lblVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVal.Location = new System.Drawing.Point(3, 109);
            this.lblVal.Name = "lblVal";
            this.lblVal.Size = new System.Drawing.Size(56, 20);
            this.lblVal.TabIndex = 0;
            this.lblVal.Text = "{strVal}:";
            this.lblVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWarning
            // 
            this.lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.Location = new System.Drawing.Point(3, 20);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(287, 20);
            this.lblWarning.TabIndex = 0;
            this.lblWarning.Text = "{strOltRegWarning}";
            this.lblWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnHex
            // 
            this.btnHex.AutoSize = true;
            this.btnHex.Checked = true;
            this.btnHex.Location = new System.Drawing.Point(15, 60);
            this.btnHex.Name = "btnHex";
            this.btnHex.Size = new System.Drawing.Size(63, 17);
            this.btnHex.TabIndex = 0;
            this.btnHex.TabStop = true;
            this.btnHex.Text = "{strHex}";
            this.btnHex.UseVisualStyleBackColor = true;
            this.btnHex.CheckedChanged += new System.EventHandler(this.btnHex_CheckedChanged);
            // 
            // btnDecimal
            // 
            this.btnDecimal.AutoSize = true;
            this.btnDecimal.Location = new System.Drawing.Point(65, 60);
            this.btnDecimal.Name = "btnDecimal";
            this.btnDecimal.Size = new System.Drawing.Size(82, 17);
            this.btnDecimal.TabIndex = 1;
            this.btnDecimal.Text = "{strDecimal}";
            this.btnDecimal.UseVisualStyleBackColor = true;
            // 
            // OltRegisterPanel
            // 
            this.Controls.Add(this.btnDecimal);
            this.Controls.Add(this.btnHex);
            this.Controls.Add(this.spnVal);
            this.Controls.Add(this.lblVal);
            this.Controls.Add(this.spnReg);
            this.Controls.Add(this.lblReg);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.lblTop);
            this.Name = "OltRegisterPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
