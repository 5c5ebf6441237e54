using PcHostGui.Localization;
using PcHostGui.Templates.ONU_Templates;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace PcHostGui.Panels.ONU_Panels
{
    partial class OnuMdioPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.GroupBoxStd = new System.Windows.Forms.GroupBox();
            this.ComboBoxStdPort = new System.Windows.Forms.ComboBox();
            this.SpinnerStdRegAddr = new SharedControls.SpinnerWithUnits();
            this.LabelStdRegAddr = new System.Windows.Forms.Label();
            this.LabelStdPort = new System.Windows.Forms.Label();
            this.ButtonRevertStd = new System.Windows.Forms.Button();
            this.ButtonSetStd = new System.Windows.Forms.Button();
            this.SpinnerStdValue = new SharedControls.SpinnerWithUnits();
            this.LabelStdValueHex = new System.Windows.Forms.Label();
            this.LabelStdValue = new System.Windows.Forms.Label();
            this.SpinnerStdBitmask = new SharedControls.SpinnerWithUnits();
            this.LabelStdBitmaskHex = new System.Windows.Forms.Label();
            this.LabelStdBitmask = new System.Windows.Forms.Label();
            this.LabelStdTop = new System.Windows.Forms.Label();
            this.GroupBoxPhy = new System.Windows.Forms.GroupBox();
            this.SpinnerPhyPhy = new SharedControls.SpinnerWithUnits();
            this.LabelPhyPhy = new System.Windows.Forms.Label();
            this.SpinnerPhyRegAddr = new SharedControls.SpinnerWithUnits();
            this.LabelPhyRegAddr = new System.Windows.Forms.Label();
            this.ButtonRevertPhy = new System.Windows.Forms.Button();
            this.ButtonSetPhy = new System.Windows.Forms.Button();
            this.SpinnerPhyValue = new SharedControls.SpinnerWithUnits();
            this.LabelPhyValueHex = new System.Windows.Forms.Label();
            this.LabelPhyValue = new System.Windows.Forms.Label();
            this.SpinnerPhyBitmask = new SharedControls.SpinnerWithUnits();
            this.LabelPhyBitmaskHex = new System.Windows.Forms.Label();
            this.LabelPhyBitmask = new System.Windows.Forms.Label();
            this.LabelPhyTop = new System.Windows.Forms.Label();
            this.GroupBoxStd.SuspendLayout();
            this.GroupBoxPhy.SuspendLayout();
            this.SuspendLayout();
            //
            // GroupBoxStd
            //
            this.GroupBoxStd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxStd.Controls.Add(this.ComboBoxStdPort);
            this.GroupBoxStd.Controls.Add(this.SpinnerStdRegAddr);
            this.GroupBoxStd.Controls.Add(this.LabelStdRegAddr);
            this.GroupBoxStd.Controls.Add(this.LabelStdPort);
            this.GroupBoxStd.Controls.Add(this.ButtonRevertStd);
            this.GroupBoxStd.Controls.Add(this.ButtonSetStd);
            this.GroupBoxStd.Controls.Add(this.SpinnerStdValue);
            this.GroupBoxStd.Controls.Add(this.LabelStdValueHex);
            this.GroupBoxStd.Controls.Add(this.LabelStdValue);
            this.GroupBoxStd.Controls.Add(this.SpinnerStdBitmask);
            this.GroupBoxStd.Controls.Add(this.LabelStdBitmaskHex);
            this.GroupBoxStd.Controls.Add(this.LabelStdBitmask);
            this.GroupBoxStd.Controls.Add(this.LabelStdTop);
            this.GroupBoxStd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxStd.Location = new System.Drawing.Point(8, 8);
            this.GroupBoxStd.Name = "GroupBoxStd";
            this.GroupBoxStd.Size = new System.Drawing.Size(480, 136);
            this.GroupBoxStd.TabIndex = 0;
            this.GroupBoxStd.TabStop = false;
            this.GroupBoxStd.Text = "{strOnuMdioStd}";
            //
            // ComboBoxStdPort
            //
            this.ComboBoxStdPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxStdPort.Location = new System.Drawing.Point(96, 40);
            this.ComboBoxStdPort.Name = "ComboBoxStdPort";
            this.ComboBoxStdPort.Size = new System.Drawing.Size(104, 21);
            this.ComboBoxStdPort.TabIndex = 0;
            //
            // SpinnerStdRegAddr
            //
            this.SpinnerStdRegAddr.LocalizableValues = new string[] {
        ""};
            this.SpinnerStdRegAddr.Location = new System.Drawing.Point(96, 64);
            this.SpinnerStdRegAddr.Maximum = new decimal(new int[] {
        31,
        0,
        0,
        0});
            this.SpinnerStdRegAddr.Minimum = new decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerStdRegAddr.Multiplier = new decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerStdRegAddr.Name = "SpinnerStdRegAddr";
            this.SpinnerStdRegAddr.Size = new System.Drawing.Size(104, 20);
            this.SpinnerStdRegAddr.TabIndex = 1;
            this.SpinnerStdRegAddr.UnitsLabelWidth = 0;
            this.SpinnerStdRegAddr.Value = new decimal(new int[] {
        0,
        0,
        0,
        0});
            //
            // LabelStdRegAddr
            //
            this.LabelStdRegAddr.Location = new System.Drawing.Point(8, 64);
            this.LabelStdRegAddr.Name = "LabelStdRegAddr";
            this.LabelStdRegAddr.Size = new System.Drawing.Size(88, 20);
            this.LabelStdRegAddr.TabIndex = 0;
            this.LabelStdRegAddr.Text = "{strOnuMdioReg}:";
            this.LabelStdRegAddr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // LabelStdPort
            //
            this.LabelStdPort.Location = new System.Drawing.Point(8, 40);
            this.LabelStdPort.Name = "LabelStdPort";
            this.LabelStdPort.Size = new System.Drawing.Size(88, 20);
            this.LabelStdPort.TabIndex = 0;
            this.LabelStdPort.Text = "{strOnuMdioStdPrt}:";
            this.LabelStdPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // ButtonRevertStd
            //
            this.ButtonRevertStd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonRevertStd.Location = new System.Drawing.Point(112, 96);
            this.ButtonRevertStd.Name = "ButtonRevertStd";
            this.ButtonRevertStd.Size = new System.Drawing.Size(96, 23);
            this.ButtonRevertStd.TabIndex = 5;
            this.ButtonRevertStd.Text = "{strOnuMdioReadReg}";
            this.ButtonRevertStd.Click += new System.EventHandler(this.ButtonRevertStd_Click);
            //
            // ButtonSetStd
            //
            this.ButtonSetStd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonSetStd.Location = new System.Drawing.Point(8, 96);
            this.ButtonSetStd.Name = "ButtonSetStd";
            this.ButtonSetStd.Size = new System.Drawing.Size(96, 23);
            this.ButtonSetStd.TabIndex = 4;
            this.ButtonSetStd.Text = "{strOnuMdioSetReg}";
            this.ButtonSetStd.Click += new System.EventHandler(this.ButtonSetStd_Click);
            //
            // SpinnerStdValue
            //
            this.SpinnerStdValue.Hexadecimal = true;
            this.SpinnerStdValue.LocalizableValues = new string[] {
        ""};
            this.SpinnerStdValue.Location = new System.Drawing.Point(352, 64);
            this.SpinnerStdValue.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
            this.SpinnerStdValue.Minimum = new decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerStdValue.Multiplier = new decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerStdValue.Name = "SpinnerStdValue";
            this.SpinnerStdValue.Size = new System.Drawing.Size(104, 20);
            this.SpinnerStdValue.TabIndex = 3;
            this.SpinnerStdValue.UnitsLabelWidth = 0;
            this.SpinnerStdValue.Value = new decimal(new int[] {
        0,
        0,
        0,
        0});
            //
            // LabelStdValueHex
            //
            this.LabelStdValueHex.Location = new System.Drawing.Point(336, 64);
            this.LabelStdValueHex.Name = "LabelStdValueHex";
            this.LabelStdValueHex.Size = new System.Drawing.Size(16, 20);
            this.LabelStdValueHex.TabIndex = 0;
            this.LabelStdValueHex.Text = "0x";
            this.LabelStdValueHex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // LabelStdValue
            //
            this.LabelStdValue.Location = new System.Drawing.Point(208, 64);
            this.LabelStdValue.Name = "LabelStdValue";
            this.LabelStdValue.Size = new System.Drawing.Size(128, 20);
            this.LabelStdValue.TabIndex = 0;
            this.LabelStdValue.Text = "{strOnuMdioVal}:";
            this.LabelStdValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // SpinnerStdBitmask
            //
            this.SpinnerStdBitmask.Hexadecimal = true;
            this.SpinnerStdBitmask.LocalizableValues = new string[] {
        ""};
            this.SpinnerStdBitmask.Location = new System.Drawing.Point(352, 40);
            this.SpinnerStdBitmask.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
            this.SpinnerStdBitmask.Minimum = new decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerStdBitmask.Multiplier = new decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerStdBitmask.Name = "SpinnerStdBitmask";
            this.SpinnerStdBitmask.Size = new System.Drawing.Size(104, 20);
            this.SpinnerStdBitmask.TabIndex = 2;
            this.SpinnerStdBitmask.UnitsLabelWidth = 0;
            this.SpinnerStdBitmask.Value = new decimal(new int[] {
        0,
        0,
        0,
        0});
            //
            // LabelStdBitmaskHex
            //
            this.LabelStdBitmaskHex.Location = new System.Drawing.Point(336, 40);
            this.LabelStdBitmaskHex.Name = "LabelStdBitmaskHex";
            this.LabelStdBitmaskHex.Size = new System.Drawing.Size(16, 20);
            this.LabelStdBitmaskHex.TabIndex = 0;
            this.LabelStdBitmaskHex.Text = "0x";
            this.LabelStdBitmaskHex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // LabelStdBitmask
            //
            this.LabelStdBitmask.Location = new System.Drawing.Point(208, 40);
            this.LabelStdBitmask.Name = "LabelStdBitmask";
            this.LabelStdBitmask.Size = new System.Drawing.Size(128, 20);
            this.LabelStdBitmask.TabIndex = 0;
            this.LabelStdBitmask.Text = "{strOnuMdioBmp}:";
            this.LabelStdBitmask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // LabelStdTop
            //
            this.LabelStdTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelStdTop.Location = new System.Drawing.Point(8, 16);
            this.LabelStdTop.Name = "LabelStdTop";
            this.LabelStdTop.Size = new System.Drawing.Size(424, 24);
            this.LabelStdTop.TabIndex = 0;
            this.LabelStdTop.Text = "{strOnuMdioStdLbl}:";
            this.LabelStdTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // GroupBoxPhy
            //
            this.GroupBoxPhy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxPhy.Controls.Add(this.SpinnerPhyPhy);
            this.GroupBoxPhy.Controls.Add(this.LabelPhyPhy);
            this.GroupBoxPhy.Controls.Add(this.SpinnerPhyRegAddr);
            this.GroupBoxPhy.Controls.Add(this.LabelPhyRegAddr);
            this.GroupBoxPhy.Controls.Add(this.ButtonRevertPhy);
            this.GroupBoxPhy.Controls.Add(this.ButtonSetPhy);
            this.GroupBoxPhy.Controls.Add(this.SpinnerPhyValue);
            this.GroupBoxPhy.Controls.Add(this.LabelPhyValueHex);
            this.GroupBoxPhy.Controls.Add(this.LabelPhyValue);
            this.GroupBoxPhy.Controls.Add(this.SpinnerPhyBitmask);
            this.GroupBoxPhy.Controls.Add(this.LabelPhyBitmaskHex);
            this.GroupBoxPhy.Controls.Add(this.LabelPhyBitmask);
            this.GroupBoxPhy.Controls.Add(this.LabelPhyTop);
            this.GroupBoxPhy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxPhy.Location = new System.Drawing.Point(8, 152);
            this.GroupBoxPhy.Name = "GroupBoxPhy";
            this.GroupBoxPhy.Size = new System.Drawing.Size(480, 136);
            this.GroupBoxPhy.TabIndex = 1;
            this.GroupBoxPhy.TabStop = false;
            this.GroupBoxPhy.Text = "{strOnuMdioPhy}";
            //
            // SpinnerPhyPhy
            //
            this.SpinnerPhyPhy.LocalizableValues = new string[] {
        ""};
            this.SpinnerPhyPhy.Location = new System.Drawing.Point(96, 40);
            this.SpinnerPhyPhy.Maximum = new decimal(new int[] {
        255,
        0,
        0,
        0});
            this.SpinnerPhyPhy.Minimum = new decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerPhyPhy.Multiplier = new decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerPhyPhy.Name = "SpinnerPhyPhy";
            this.SpinnerPhyPhy.Size = new System.Drawing.Size(104, 20);
            this.SpinnerPhyPhy.TabIndex = 0;
            this.SpinnerPhyPhy.UnitsLabelWidth = 0;
            this.SpinnerPhyPhy.Value = new decimal(new int[] {
        0,
        0,
        0,
        0});
            //
            // LabelPhyPhy
            //
            this.LabelPhyPhy.Location = new System.Drawing.Point(8, 40);
            this.LabelPhyPhy.Name = "LabelPhyPhy";
            this.LabelPhyPhy.Size = new System.Drawing.Size(88, 20);
            this.LabelPhyPhy.TabIndex = 0;
            this.LabelPhyPhy.Text = "{strOnuMdioPhyPhy}:";
            this.LabelPhyPhy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // SpinnerPhyRegAddr
            //
            this.SpinnerPhyRegAddr.LocalizableValues = new string[] {
        ""};
            this.SpinnerPhyRegAddr.Location = new System.Drawing.Point(96, 64);
            this.SpinnerPhyRegAddr.Maximum = new decimal(new int[] {
        31,
        0,
        0,
        0});
            this.SpinnerPhyRegAddr.Minimum = new decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerPhyRegAddr.Multiplier = new decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerPhyRegAddr.Name = "SpinnerPhyRegAddr";
            this.SpinnerPhyRegAddr.Size = new System.Drawing.Size(104, 20);
            this.SpinnerPhyRegAddr.TabIndex = 1;
            this.SpinnerPhyRegAddr.UnitsLabelWidth = 0;
            this.SpinnerPhyRegAddr.Value = new decimal(new int[] {
        0,
        0,
        0,
        0});
            //
            // LabelPhyRegAddr
            //
            this.LabelPhyRegAddr.Location = new System.Drawing.Point(8, 64);
            this.LabelPhyRegAddr.Name = "LabelPhyRegAddr";
            this.LabelPhyRegAddr.Size = new System.Drawing.Size(88, 20);
            this.LabelPhyRegAddr.TabIndex = 0;
            this.LabelPhyRegAddr.Text = "{strOnuMdioReg}:";
            this.LabelPhyRegAddr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // ButtonRevertPhy
            //
            this.ButtonRevertPhy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonRevertPhy.Location = new System.Drawing.Point(112, 96);
            this.ButtonRevertPhy.Name = "ButtonRevertPhy";
            this.ButtonRevertPhy.Size = new System.Drawing.Size(96, 23);
            this.ButtonRevertPhy.TabIndex = 5;
            this.ButtonRevertPhy.Text = "{strOnuMdioReadReg}";
            this.ButtonRevertPhy.Click += new System.EventHandler(this.ButtonRevertPhy_Click);
            //
            // ButtonSetPhy
            //
            this.ButtonSetPhy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonSetPhy.Location = new System.Drawing.Point(8, 96);
            this.ButtonSetPhy.Name = "ButtonSetPhy";
            this.ButtonSetPhy.Size = new System.Drawing.Size(96, 23);
            this.ButtonSetPhy.TabIndex = 4;
            this.ButtonSetPhy.Text = "{strOnuMdioSetReg}";
            this.ButtonSetPhy.Click += new System.EventHandler(this.ButtonSetPhy_Click);
            //
            // SpinnerPhyValue
            //
            this.SpinnerPhyValue.Hexadecimal = true;
            this.SpinnerPhyValue.LocalizableValues = new string[] {
        ""};
            this.SpinnerPhyValue.Location = new System.Drawing.Point(352, 64);
            this.SpinnerPhyValue.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
            this.SpinnerPhyValue.Minimum = new decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerPhyValue.Multiplier = new decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerPhyValue.Name = "SpinnerPhyValue";
            this.SpinnerPhyValue.Size = new System.Drawing.Size(104, 20);
            this.SpinnerPhyValue.TabIndex = 3;
            this.SpinnerPhyValue.UnitsLabelWidth = 0;
            this.SpinnerPhyValue.Value = new decimal(new int[] {
        0,
        0,
        0,
        0});
            //
            // LabelPhyValueHex
            //
            this.LabelPhyValueHex.Location = new System.Drawing.Point(336, 64);
            this.LabelPhyValueHex.Name = "LabelPhyValueHex";
            this.LabelPhyValueHex.Size = new System.Drawing.Size(16, 20);
            this.LabelPhyValueHex.TabIndex = 0;
            this.LabelPhyValueHex.Text = "0x";
            this.LabelPhyValueHex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // LabelPhyValue
            //
            this.LabelPhyValue.Location = new System.Drawing.Point(208, 64);
            this.LabelPhyValue.Name = "LabelPhyValue";
            this.LabelPhyValue.Size = new System.Drawing.Size(128, 20);
            this.LabelPhyValue.TabIndex = 0;
            this.LabelPhyValue.Text = "{strOnuMdioVal}:";
            this.LabelPhyValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // SpinnerPhyBitmask
            //
            this.SpinnerPhyBitmask.Hexadecimal = true;
            this.SpinnerPhyBitmask.LocalizableValues = new string[] {
        ""};
            this.SpinnerPhyBitmask.Location = new System.Drawing.Point(352, 40);
            this.SpinnerPhyBitmask.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
            this.SpinnerPhyBitmask.Minimum = new decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerPhyBitmask.Multiplier = new decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerPhyBitmask.Name = "SpinnerPhyBitmask";
            this.SpinnerPhyBitmask.Size = new System.Drawing.Size(104, 20);
            this.SpinnerPhyBitmask.TabIndex = 2;
            this.SpinnerPhyBitmask.UnitsLabelWidth = 0;
            this.SpinnerPhyBitmask.Value = new decimal(new int[] {
        0,
        0,
        0,
        0});
            //
            // LabelPhyBitmaskHex
            //
            this.LabelPhyBitmaskHex.Location = new System.Drawing.Point(336, 40);
            this.LabelPhyBitmaskHex.Name = "LabelPhyBitmaskHex";
            this.LabelPhyBitmaskHex.Size = new System.Drawing.Size(16, 20);
            this.LabelPhyBitmaskHex.TabIndex = 0;
            this.LabelPhyBitmaskHex.Text = "0x";
            this.LabelPhyBitmaskHex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // LabelPhyBitmask
            //
            this.LabelPhyBitmask.Location = new System.Drawing.Point(208, 40);
            this.LabelPhyBitmask.Name = "LabelPhyBitmask";
            this.LabelPhyBitmask.Size = new System.Drawing.Size(128, 20);
            this.LabelPhyBitmask.TabIndex = 0;
            this.LabelPhyBitmask.Text = "{strOnuMdioBmp}:";
            this.LabelPhyBitmask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // LabelPhyTop
            //
            this.LabelPhyTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelPhyTop.Location = new System.Drawing.Point(8, 16);
            this.LabelPhyTop.Name = "LabelPhyTop";
            this.LabelPhyTop.Size = new System.Drawing.Size(424, 24);
            this.LabelPhyTop.TabIndex = 0;
            this.LabelPhyTop.Text = "{strOnuMdioPhyLbl}:";
            this.LabelPhyTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // OnuMdioPanel
            //
            this.Controls.Add(this.GroupBoxPhy);
            this.Controls.Add(this.GroupBoxStd);
            this.DockPadding.All = 4;
            this.Name = "OnuMdioPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.Load += new System.EventHandler(this.OnuMdioPanel_Load);
            this.GroupBoxStd.ResumeLayout(false);
            this.GroupBoxPhy.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBox GroupBoxStd;
        private Button ButtonRevertStd;
        private Button ButtonSetStd;
        private Label LabelStdValueHex;
        private Label LabelStdValue;
        private Label LabelStdBitmaskHex;
        private Label LabelStdBitmask;
        private Label LabelStdTop;
        private Label LabelStdPort;
        private Label LabelStdRegAddr;
        private SharedControls.SpinnerWithUnits SpinnerStdRegAddr;
        private GroupBox GroupBoxPhy;
        private Label LabelPhyRegAddr;
        private Button ButtonRevertPhy;
        private Button ButtonSetPhy;
        private Label LabelPhyValueHex;
        private Label LabelPhyValue;
        private Label LabelPhyBitmaskHex;
        private Label LabelPhyBitmask;
        private Label LabelPhyTop;
        private Label LabelPhyPhy;
        private SharedControls.SpinnerWithUnits SpinnerStdValue;
        private SharedControls.SpinnerWithUnits SpinnerStdBitmask;
        private ComboBox ComboBoxStdPort;
        private SharedControls.SpinnerWithUnits SpinnerPhyRegAddr;
        private SharedControls.SpinnerWithUnits SpinnerPhyValue;
        private SharedControls.SpinnerWithUnits SpinnerPhyBitmask;
        private SharedControls.SpinnerWithUnits SpinnerPhyPhy;
    }
}
