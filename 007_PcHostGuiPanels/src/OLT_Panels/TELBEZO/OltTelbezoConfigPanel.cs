/*
 * Binds one check box to the template's Enabled flag in both directions. Template values reach the
 * box through RevertWidgets, marshaled onto the UI thread with Invoke. User clicks go back through
 * CheckedChanged. The _suspendEvents flag keeps the two apart, so a refresh is not written back as
 * an edit.
 */
namespace PcHostGui.Panels.OLT_Panels.TELBEZO
{
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui.Templates.OLT_Templates.TELBEZO;

/// <summary>
/// Page with one checkbox that edits the Enabled flag of an OltTelbezoConfigTemplate.
/// </summary>
public class OltTelbezoConfigPanel : TemplatedControl
{
    OltTelbezoConfigTemplate _t;

    //
    // Constructor
    //
    public OltTelbezoConfigPanel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Stores the template only; FinishConstruction creates the controls later.
    /// </summary>
    public OltTelbezoConfigPanel(OltTelbezoConfigTemplate pTemplate)
    {
        _t = pTemplate;
    }

    //
    // Finish Construction
    //
    public override void FinishConstruction()
    {
        InitializeComponent();
    }

    //
    // Dispose
    //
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

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.CheckBoxEnable = new System.Windows.Forms.CheckBox();
        this.LabelDesc = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // CheckBoxEnable
        // 
        this.CheckBoxEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.CheckBoxEnable.Location = new System.Drawing.Point(8, 8);
        this.CheckBoxEnable.Name = "CheckBoxEnable";
        this.CheckBoxEnable.Size = new System.Drawing.Size(352, 24);
        this.CheckBoxEnable.TabIndex = 0;
        this.CheckBoxEnable.Text = "{strOltTelbezoConfigEnabled}";
        this.CheckBoxEnable.CheckedChanged += new System.EventHandler(this.CheckBoxEnable_CheckedChanged);
        // 
        // LabelDesc
        // 
        this.LabelDesc.Location = new System.Drawing.Point(8, 32);
        this.LabelDesc.Name = "LabelDesc";
        this.LabelDesc.Size = new System.Drawing.Size(312, 72);
        this.LabelDesc.TabIndex = 0;
        this.LabelDesc.Text = "{strOltTelbezoConfigDesc}";
        // 
        // OltTelbezoConfigPanel
        // 
        this.Controls.Add(this.LabelDesc);
        this.Controls.Add(this.CheckBoxEnable);
        this.DockPadding.All = 4;
        this.Name = "OltTelbezoConfigPanel";
        this.Size = new System.Drawing.Size(496, 352);
        this.ResumeLayout(false);
    }
    #endregion

    //
    // Properties
    //
    public override bool CanApply { get { return true; } }
    public override bool CanRevert { get { return true; } }

    public override Templates.DeviceTemplate Template
    {
        get { return _t; }
        set
        {
            // Other template types are ignored and the current one kept; null clears it.
            if (value == null || value is OltTelbezoConfigTemplate)
                _t = value as OltTelbezoConfigTemplate;
        }
    }

    //
    // EditTest
    //
    public override bool CanEditTemplate(Templates.Template pTemplate)
    {
        return (pTemplate is OltTelbezoConfigTemplate);
    }

    //
    // RevertWidgets
    //
    public override void RevertWidgets()
    {
        if (_t == null)
            return;
        Invoke(new System.Windows.Forms.MethodInvoker(RevertWidgetsGui));
    }

    void RevertWidgetsGui()
    {
        // Assigning Checked raises CheckedChanged when the value changes. The flag makes that
        // handler skip writing the same value back into the template.
        _suspendEvents = true;

        CheckBoxEnable.Checked = _t.Enabled;

        _suspendEvents = false;
    }

    public override void StartPolling()
    {
        base.StartPolling();

        // Reload from the template at polling start only when its Dirty flag is set.
        if (_t != null && _t.Dirty)
            DoRevert();
    }

    public override void DoApply()
    {
        base.DoApply ();
        DoRevert();
    }

    bool _suspendEvents = false;
    
    private void CheckBoxEnable_CheckedChanged(object pSender, System.EventArgs e)
    {
        // Only user-driven changes reach the template, and _t must be set by then.
        if (_suspendEvents)
            return;

        _t.Enabled = CheckBoxEnable.Checked;
    }

    private System.Windows.Forms.CheckBox CheckBoxEnable;
    private System.Windows.Forms.Label LabelDesc;

    private System.ComponentModel.IContainer components = null;
}
}
