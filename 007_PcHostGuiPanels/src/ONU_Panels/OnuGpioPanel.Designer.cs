namespace PcHostGui.Panels.ONU_Panels
{
    public partial class OnuGpioPanel
    {
        private System.Windows.Forms.GroupBox GroupBoxMode;
        private System.Windows.Forms.Button ButtonModeRevert;
        private System.Windows.Forms.Button ButtonModeApply;
        private System.Windows.Forms.Label LabelModeSelPorts;
        private System.Windows.Forms.Label LabelModeSelPortsLabel;
        private SharedControls.SpinnerWithUnits SpinnerModeBitmask;
        private System.Windows.Forms.Label LabelModeBitmaskHex;
        private System.Windows.Forms.Label LabelModeBitmask;
        private System.Windows.Forms.Label LabelMode;
        private System.Windows.Forms.GroupBox GroupBoxData;
        private System.Windows.Forms.Button ButtonDataRevert;
        private System.Windows.Forms.Button ButtonDataApply;
        private SharedControls.SpinnerWithUnits SpinnerDataValue;
        private System.Windows.Forms.Label LabelDataValueHex;
        private System.Windows.Forms.Label LabelDataValue;
        private SharedControls.SpinnerWithUnits SpinnerDataBitmask;
        private System.Windows.Forms.Label LabelDataBitmaskHex;
        private System.Windows.Forms.Label LabelDataBitmask;
        private System.Windows.Forms.Label LabelData;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.GroupBoxMode = new System.Windows.Forms.GroupBox();
            this.ButtonModeRevert = new System.Windows.Forms.Button();
            this.ButtonModeApply = new System.Windows.Forms.Button();
            this.LabelModeSelPorts = new System.Windows.Forms.Label();
            this.LabelModeSelPortsLabel = new System.Windows.Forms.Label();
            this.SpinnerModeBitmask = new SharedControls.SpinnerWithUnits();
            this.LabelModeBitmaskHex = new System.Windows.Forms.Label();
            this.LabelModeBitmask = new System.Windows.Forms.Label();
            this.LabelMode = new System.Windows.Forms.Label();
            this.GroupBoxData = new System.Windows.Forms.GroupBox();
            this.ButtonDataRevert = new System.Windows.Forms.Button();
            this.ButtonDataApply = new System.Windows.Forms.Button();
            this.SpinnerDataValue = new SharedControls.SpinnerWithUnits();
            this.LabelDataValueHex = new System.Windows.Forms.Label();
            this.LabelDataValue = new System.Windows.Forms.Label();
            this.SpinnerDataBitmask = new SharedControls.SpinnerWithUnits();
            this.LabelDataBitmaskHex = new System.Windows.Forms.Label();
            this.LabelDataBitmask = new System.Windows.Forms.Label();
            this.LabelData = new System.Windows.Forms.Label();
            this.GroupBoxMode.SuspendLayout();
            this.GroupBoxData.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxMode
            // 
            this.GroupBoxMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxMode.Controls.Add(this.ButtonModeRevert);
            this.GroupBoxMode.Controls.Add(this.ButtonModeApply);
            this.GroupBoxMode.Controls.Add(this.LabelModeSelPorts);
            this.GroupBoxMode.Controls.Add(this.LabelModeSelPortsLabel);
            this.GroupBoxMode.Controls.Add(this.SpinnerModeBitmask);
            this.GroupBoxMode.Controls.Add(this.LabelModeBitmaskHex);
            this.GroupBoxMode.Controls.Add(this.LabelModeBitmask);
            this.GroupBoxMode.Controls.Add(this.LabelMode);
            this.GroupBoxMode.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxMode.Location = new System.Drawing.Point(8, 152);
            this.GroupBoxMode.Name = "GroupBoxMode";
            this.GroupBoxMode.Size = new System.Drawing.Size(480, 168);
            this.GroupBoxMode.TabIndex = 1;
            this.GroupBoxMode.TabStop = false;
            this.GroupBoxMode.Text = "{strOnuGpioMode}";
            // 
            // ButtonModeRevert
            // 
            this.ButtonModeRevert.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonModeRevert.Location = new System.Drawing.Point(112, 128);
            this.ButtonModeRevert.Name = "ButtonModeRevert";
            this.ButtonModeRevert.Size = new System.Drawing.Size(96, 23);
            this.ButtonModeRevert.TabIndex = 2;
            this.ButtonModeRevert.Text = "{strRefresh}";
            this.ButtonModeRevert.Click += new System.EventHandler(this.ButtonModeRevert_Click);
            // 
            // ButtonModeApply
            // 
            this.ButtonModeApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonModeApply.Location = new System.Drawing.Point(8, 128);
            this.ButtonModeApply.Name = "ButtonModeApply";
            this.ButtonModeApply.Size = new System.Drawing.Size(96, 23);
            this.ButtonModeApply.TabIndex = 1;
            this.ButtonModeApply.Text = "{strApply}";
            this.ButtonModeApply.Click += new System.EventHandler(this.ButtonModeApply_Click);
            // 
            // LabelModeSelPorts
            // 
            this.LabelModeSelPorts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelModeSelPorts.Location = new System.Drawing.Point(8, 96);
            this.LabelModeSelPorts.Name = "LabelModeSelPorts";
            this.LabelModeSelPorts.Size = new System.Drawing.Size(464, 32);
            this.LabelModeSelPorts.TabIndex = 0;
            // 
            // LabelModeSelPortsLabel
            // 
            this.LabelModeSelPortsLabel.Location = new System.Drawing.Point(8, 72);
            this.LabelModeSelPortsLabel.Name = "LabelModeSelPortsLabel";
            this.LabelModeSelPortsLabel.Size = new System.Drawing.Size(136, 20);
            this.LabelModeSelPortsLabel.TabIndex = 0;
            this.LabelModeSelPortsLabel.Text = "{strOnuGpioModeSel}:";
            this.LabelModeSelPortsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerModeBitmask
            // 
            this.SpinnerModeBitmask.Hexadecimal = true;
            this.SpinnerModeBitmask.LocalizableValues = new string[] {
        ""};
            ((System.Windows.Forms.Control)this.SpinnerModeBitmask).Location = new System.Drawing.Point(152, 48);
            this.SpinnerModeBitmask.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.SpinnerModeBitmask.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerModeBitmask.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            ((System.Windows.Forms.Control)this.SpinnerModeBitmask).Name = "SpinnerModeBitmask";
            ((System.Windows.Forms.Control)this.SpinnerModeBitmask).Size = new System.Drawing.Size(104, 20);
            ((System.Windows.Forms.Control)this.SpinnerModeBitmask).TabIndex = 0;
            this.SpinnerModeBitmask.UnitsLabelWidth = 0;
            this.SpinnerModeBitmask.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerModeBitmask.ValueChanged += new System.EventHandler(this.SpinnerModeBitmask_ValueChanged);
            // 
            // LabelModeBitmaskHex
            // 
            this.LabelModeBitmaskHex.Location = new System.Drawing.Point(136, 48);
            this.LabelModeBitmaskHex.Name = "LabelModeBitmaskHex";
            this.LabelModeBitmaskHex.Size = new System.Drawing.Size(16, 20);
            this.LabelModeBitmaskHex.TabIndex = 0;
            this.LabelModeBitmaskHex.Text = "0x";
            this.LabelModeBitmaskHex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabelModeBitmask
            // 
            this.LabelModeBitmask.Location = new System.Drawing.Point(8, 48);
            this.LabelModeBitmask.Name = "LabelModeBitmask";
            this.LabelModeBitmask.Size = new System.Drawing.Size(128, 20);
            this.LabelModeBitmask.TabIndex = 0;
            this.LabelModeBitmask.Text = "{strOnuGpioModeBmp}:";
            this.LabelModeBitmask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMode
            // 
            this.LabelMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelMode.Location = new System.Drawing.Point(8, 16);
            this.LabelMode.Name = "LabelMode";
            this.LabelMode.Size = new System.Drawing.Size(424, 24);
            this.LabelMode.TabIndex = 0;
            this.LabelMode.Text = "{strOnuGpioModeLbl}:";
            this.LabelMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupBoxData
            // 
            this.GroupBoxData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxData.Controls.Add(this.ButtonDataRevert);
            this.GroupBoxData.Controls.Add(this.ButtonDataApply);
            this.GroupBoxData.Controls.Add(this.SpinnerDataValue);
            this.GroupBoxData.Controls.Add(this.LabelDataValueHex);
            this.GroupBoxData.Controls.Add(this.LabelDataValue);
            this.GroupBoxData.Controls.Add(this.SpinnerDataBitmask);
            this.GroupBoxData.Controls.Add(this.LabelDataBitmaskHex);
            this.GroupBoxData.Controls.Add(this.LabelDataBitmask);
            this.GroupBoxData.Controls.Add(this.LabelData);
            this.GroupBoxData.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxData.Location = new System.Drawing.Point(8, 8);
            this.GroupBoxData.Name = "GroupBoxData";
            this.GroupBoxData.Size = new System.Drawing.Size(480, 136);
            this.GroupBoxData.TabIndex = 0;
            this.GroupBoxData.TabStop = false;
            this.GroupBoxData.Text = "{strOnuGpioReg}";
            // 
            // ButtonDataRevert
            // 
            this.ButtonDataRevert.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDataRevert.Location = new System.Drawing.Point(112, 96);
            this.ButtonDataRevert.Name = "ButtonDataRevert";
            this.ButtonDataRevert.Size = new System.Drawing.Size(96, 23);
            this.ButtonDataRevert.TabIndex = 3;
            this.ButtonDataRevert.Text = "{strOnuGpioRegRead}";
            this.ButtonDataRevert.Click += new System.EventHandler(this.ButtonDataRevert_Click);
            // 
            // ButtonDataApply
            // 
            this.ButtonDataApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDataApply.Location = new System.Drawing.Point(8, 96);
            this.ButtonDataApply.Name = "ButtonDataApply";
            this.ButtonDataApply.Size = new System.Drawing.Size(96, 23);
            this.ButtonDataApply.TabIndex = 2;
            this.ButtonDataApply.Text = "{strOnuGpioRegSet}";
            this.ButtonDataApply.Click += new System.EventHandler(this.ButtonDataApply_Click);
            // 
            // SpinnerDataValue
            // 
            this.SpinnerDataValue.Hexadecimal = true;
            this.SpinnerDataValue.LocalizableValues = new string[] {
        ""};
            ((System.Windows.Forms.Control)this.SpinnerDataValue).Location = new System.Drawing.Point(152, 64);
            this.SpinnerDataValue.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.SpinnerDataValue.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerDataValue.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            ((System.Windows.Forms.Control)this.SpinnerDataValue).Name = "SpinnerDataValue";
            ((System.Windows.Forms.Control)this.SpinnerDataValue).Size = new System.Drawing.Size(104, 20);
            ((System.Windows.Forms.Control)this.SpinnerDataValue).TabIndex = 1;
            this.SpinnerDataValue.UnitsLabelWidth = 0;
            this.SpinnerDataValue.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // LabelDataValueHex
            // 
            this.LabelDataValueHex.Location = new System.Drawing.Point(136, 64);
            this.LabelDataValueHex.Name = "LabelDataValueHex";
            this.LabelDataValueHex.Size = new System.Drawing.Size(16, 20);
            this.LabelDataValueHex.TabIndex = 0;
            this.LabelDataValueHex.Text = "0x";
            this.LabelDataValueHex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabelDataValue
            // 
            this.LabelDataValue.Location = new System.Drawing.Point(8, 64);
            this.LabelDataValue.Name = "LabelDataValue";
            this.LabelDataValue.Size = new System.Drawing.Size(128, 20);
            this.LabelDataValue.TabIndex = 0;
            this.LabelDataValue.Text = "{strOnuGpioRegVal}:";
            this.LabelDataValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerDataBitmask
            // 
            this.SpinnerDataBitmask.Hexadecimal = true;
            this.SpinnerDataBitmask.LocalizableValues = new string[] {
        ""};
            ((System.Windows.Forms.Control)this.SpinnerDataBitmask).Location = new System.Drawing.Point(152, 40);
            this.SpinnerDataBitmask.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.SpinnerDataBitmask.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerDataBitmask.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            ((System.Windows.Forms.Control)this.SpinnerDataBitmask).Name = "SpinnerDataBitmask";
            ((System.Windows.Forms.Control)this.SpinnerDataBitmask).Size = new System.Drawing.Size(104, 20);
            ((System.Windows.Forms.Control)this.SpinnerDataBitmask).TabIndex = 0;
            this.SpinnerDataBitmask.UnitsLabelWidth = 0;
            this.SpinnerDataBitmask.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // LabelDataBitmaskHex
            // 
            this.LabelDataBitmaskHex.Location = new System.Drawing.Point(136, 40);
            this.LabelDataBitmaskHex.Name = "LabelDataBitmaskHex";
            this.LabelDataBitmaskHex.Size = new System.Drawing.Size(16, 20);
            this.LabelDataBitmaskHex.TabIndex = 0;
            this.LabelDataBitmaskHex.Text = "0x";
            this.LabelDataBitmaskHex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabelDataBitmask
            // 
            this.LabelDataBitmask.Location = new System.Drawing.Point(8, 40);
            this.LabelDataBitmask.Name = "LabelDataBitmask";
            this.LabelDataBitmask.Size = new System.Drawing.Size(128, 20);
            this.LabelDataBitmask.TabIndex = 0;
            this.LabelDataBitmask.Text = "{strOnuGpioRegBmp}:";
            this.LabelDataBitmask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelData
            // 
            this.LabelData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelData.Location = new System.Drawing.Point(8, 16);
            this.LabelData.Name = "LabelData";
            this.LabelData.Size = new System.Drawing.Size(424, 24);
            this.LabelData.TabIndex = 0;
            this.LabelData.Text = "{strOnuGpioRegLbl}:";
            this.LabelData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OnuGpioPanel
            // 
            this.Controls.Add(this.GroupBoxData);
            this.Controls.Add(this.GroupBoxMode);
            this.DockPadding.All = 4;
            this.Name = "OnuGpioPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.GroupBoxMode.ResumeLayout(false);
            this.GroupBoxData.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
