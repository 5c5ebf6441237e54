/*
 * Modal dialog that edits an integer priority and a destination queue number. The caller sets
 * PriorityValue, DestinationQueue and PriorityMax before showing it. The Load handler copies them
 * into the spinners, and the OK click copies the spinner values back. Cancel leaves the properties
 * as set, so only an OK result carries edits.
 */
namespace PcHostGui.Panels.ONU_Panels.Dialogs
{
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui.Localization;

public class OnuFrameEnqueuingModifyDialog : System.Windows.Forms.Form
{
    private System.Windows.Forms.Button ButtonOk;
    private System.Windows.Forms.Button ButtonCancel;

    private int _priVal = 0;        
    public int PriorityValue
    {
        get { return _priVal; }
        set { _priVal = value; }
    }

    private int _destQ = 0;
    public int DestinationQueue
    {
        get { return _destQ; }
        set { _destQ = value; }
    }

    /// <summary>
    /// Upper bound applied to the priority spinner on Load; the default 7 matches the designer
    /// maximum.
    /// </summary>
    private int _priMax = 7;
    public int PriorityMax
    {
        get { return _priMax; }
        set { _priMax = value; }
    }

    private SharedControls.SpinnerWithUnits SpinnerPriVal;
    private System.Windows.Forms.Label LabelPriVal;
    private System.Windows.Forms.Label LabelDestQ;
    private SharedControls.SpinnerWithUnits SpinnerDestQ;

    private System.ComponentModel.Container components = null;

    public OnuFrameEnqueuingModifyDialog()
    {
        InitializeComponent();
        Loc.ProcessControlText(this);
    }

    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if (components != null) 
            {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OnuFrameEnqueuingModifyDialog));
        this.ButtonOk = new System.Windows.Forms.Button();
        this.ButtonCancel = new System.Windows.Forms.Button();
        this.SpinnerPriVal = new SharedControls.SpinnerWithUnits();
        this.LabelPriVal = new System.Windows.Forms.Label();
        this.LabelDestQ = new System.Windows.Forms.Label();
        this.SpinnerDestQ = new SharedControls.SpinnerWithUnits();
        this.SuspendLayout();
        // 
        // ButtonOk
        // 
        this.ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.ButtonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ButtonOk.Location = new System.Drawing.Point(52, 60);
        this.ButtonOk.Name = "ButtonOk";
        this.ButtonOk.TabIndex = 2;
        this.ButtonOk.Text = "{strOk}";
        this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
        // 
        // ButtonCancel
        // 
        this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ButtonCancel.Location = new System.Drawing.Point(132, 60);
        this.ButtonCancel.Name = "ButtonCancel";
        this.ButtonCancel.TabIndex = 3;
        this.ButtonCancel.Text = "{strCancel}";
        // 
        // SpinnerPriVal
        // 
        this.SpinnerPriVal.LocalizableValues = new System.String[] { ""};
        this.SpinnerPriVal.Location = new System.Drawing.Point(152, 8);
        this.SpinnerPriVal.Maximum = new System.Decimal(new System.Int32[] {7, 0, 0, 0});
        this.SpinnerPriVal.Minimum = new System.Decimal(new System.Int32[] {0, 0, 0, 0});
        this.SpinnerPriVal.Multiplier = new System.Decimal(new System.Int32[] {10, 0, 0, 65536});
        this.SpinnerPriVal.Name = "SpinnerPriVal";
        this.SpinnerPriVal.Size = new System.Drawing.Size(56, 20);
        this.SpinnerPriVal.TabIndex = 0;
        this.SpinnerPriVal.UnitsLabelWidth = 0;
        this.SpinnerPriVal.Value = new System.Decimal(new System.Int32[] {0, 0, 0, 0});
        // 
        // LabelPriVal
        // 
        this.LabelPriVal.Location = new System.Drawing.Point(8, 8);
        this.LabelPriVal.Name = "LabelPriVal";
        this.LabelPriVal.Size = new System.Drawing.Size(144, 20);
        this.LabelPriVal.TabIndex = 0;
        this.LabelPriVal.Text = "{strOnuFrmEnqMapDiaPri}:";
        this.LabelPriVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // LabelDestQ
        // 
        this.LabelDestQ.Location = new System.Drawing.Point(8, 32);
        this.LabelDestQ.Name = "LabelDestQ";
        this.LabelDestQ.Size = new System.Drawing.Size(144, 20);
        this.LabelDestQ.TabIndex = 0;
        this.LabelDestQ.Text = "{strOnuFrmEnqMapDiaDestQ}:";
        this.LabelDestQ.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // SpinnerDestQ
        // 
        this.SpinnerDestQ.LocalizableValues = new System.String[] { ""};
        this.SpinnerDestQ.Location = new System.Drawing.Point(152, 32);
        this.SpinnerDestQ.Maximum = new System.Decimal(new System.Int32[] {255, 0, 0, 0});
        this.SpinnerDestQ.Minimum = new System.Decimal(new System.Int32[] {0, 0, 0, 0});
        this.SpinnerDestQ.Multiplier = new System.Decimal(new System.Int32[] {10, 0, 0, 65536});
        this.SpinnerDestQ.Name = "SpinnerDestQ";
        this.SpinnerDestQ.Size = new System.Drawing.Size(56, 20);
        this.SpinnerDestQ.TabIndex = 1;
        this.SpinnerDestQ.UnitsLabelWidth = 0;
        this.SpinnerDestQ.Value = new System.Decimal(new System.Int32[] {0, 0, 0, 0});
        // 
        // OnuFrameEnqueuingModifyDialog
        // 
        this.AcceptButton = this.ButtonOk;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.CancelButton = this.ButtonCancel;
        this.ClientSize = new System.Drawing.Size(214, 89);
        this.Controls.Add(this.SpinnerDestQ);
        this.Controls.Add(this.LabelDestQ);
        this.Controls.Add(this.SpinnerPriVal);
        this.Controls.Add(this.LabelPriVal);
        this.Controls.Add(this.ButtonCancel);
        this.Controls.Add(this.ButtonOk);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "OnuFrameEnqueuingModifyDialog";
        this.ShowInTaskbar = false;
        this.Text = "{strOnuFrmEnqMapDiaTitle}";
        this.Load += new System.EventHandler(this.OnuFrameEnqueuingModifyDialog_Load);
        this.ResumeLayout(false);
    }
    #endregion

    void PopulateInitial()
    {
        // The maximum is set before Value so that a priority within the new limit is accepted.
        SpinnerPriVal.Maximum = (decimal)PriorityMax;
        SpinnerPriVal.Value = (decimal)PriorityValue;
        SpinnerDestQ.Value = (decimal)DestinationQueue;
    }

    void OnuFrameEnqueuingModifyDialog_Load(object pSender, System.EventArgs e)
    {
        PopulateInitial();
    }

    private void ButtonOk_Click(object sender, System.EventArgs e)
    {
        // ButtonOk carries DialogResult.OK, so the form closes after these values are stored. The
        // decimal-to-int cast drops any fraction.
        _priVal = (int)SpinnerPriVal.Value;
        _destQ = (int)SpinnerDestQ.Value;
    }
}

}
