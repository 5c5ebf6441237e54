/*
 * Edits a fixed 128-byte scratchpad held in an OnuNvsScratchpadTemplate through a hex-or-ASCII
 * editor. The template constructor only stores the template, so FinishConstruction must run before
 * use to build the controls and load the data. Editor changes are written straight back to the
 * template. Revert reloads the editor on the GUI thread with events suspended so that the reload
 * is not written back. Data going either way is padded with zeros or cut to exactly 128 bytes.
 */
namespace PcHostGui.Panels.ONU_Panels
{
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PcHostGui.Localization;
using OltCommunicationLib;
using PcHostGui;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;
using SharedControls;
using Utilities;


public class OnuNvsScratchpadPanel : TemplatedControl {
    // -------- CONSTANTS --------
    // -------- FIELDS --------
    // Child Controls
    private Label           LabelMain;
    private HexOrAsciiControl   HexOrAsciiMain;
    // Other
    private OnuNvsScratchpadTemplate    _t;
    private System.ComponentModel.IContainer components = null;
    // True to prevent events from processing.
    private bool _suspendEvents = false;
    // -------- CONSTRUCTION --------
    public OnuNvsScratchpadPanel() : base() { //required:  alternate ctor to be used by VS .NET Forms Designer
        InitializeComponent();
    }
    
    /// <summary>
    /// Builds no child controls; FinishConstruction must follow, and it needs a non-null template.
    /// </summary>
    public OnuNvsScratchpadPanel(OnuNvsScratchpadTemplate pTemplate) {
        _t = pTemplate;
    }
    
    public override void FinishConstruction() {
        InitializeComponent();
        HexOrAsciiMain.CurrentValue = PadBytes128(_t.Data.ToArray());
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

    private void InitializeComponent() {
        this.LabelMain = new System.Windows.Forms.Label();
        this.HexOrAsciiMain = new Utilities.HexOrAsciiControl();
        
        this.SuspendLayout();
        
        this.LabelMain.Location = new System.Drawing.Point(8, 8);
        this.LabelMain.Name = "LabelMain";
        this.LabelMain.Size = new System.Drawing.Size(480, 20);
        this.LabelMain.TabIndex = 0;
        this.LabelMain.Text = "{strOnuNvsScratchLbl}:";
        this.LabelMain.TextAlign = ContentAlignment.BottomLeft;
        
        this.HexOrAsciiMain.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
        this.HexOrAsciiMain.CurrentValue = new byte[0];
        this.HexOrAsciiMain.Location = new Point(8, 40);
        this.HexOrAsciiMain.MaxBytes = 128;
        this.HexOrAsciiMain.Name = "HexOrAsciiMain";
        this.HexOrAsciiMain.ReadOnly = false;
        this.HexOrAsciiMain.Size = new Size(480, 304);
        this.HexOrAsciiMain.TabIndex = 0;
        this.HexOrAsciiMain.ValueChanged += new ValueChangedHandler(this.HexOrAsciiMain_ValueChanged);
        
        this.Controls.Add(this.HexOrAsciiMain);
        this.Controls.Add(this.LabelMain);
        this.DockPadding.All = 4;
        this.Name = "OnuNvsScratchpadPanel";
        this.Size = new System.Drawing.Size(496, 352);
        
        this.ResumeLayout(false);
    }
    // -------- PROPERTIES --------
    public override bool CanApply { get { return true; } }
    public override bool CanRevert { get { return true; } }
    public override DeviceTemplate Template { 
        get { return _t; }
        // A non-null template of any other type is silently ignored, and the previous template is
        // kept.
        set { if (value == null || value is OnuNvsScratchpadTemplate) { 
                _t = value as OnuNvsScratchpadTemplate;
        } }
    }
    // -------- METHODS --------
    public override bool CanEditTemplate(Template pTemplate) {
        return pTemplate is OnuNvsScratchpadTemplate;
    }
    
    public override void RevertWidgets() {
        if (_t == null) { return; }
        // Invoke runs the widget update on the control's UI thread, which may not be the caller's.
        Invoke(new MethodInvoker(RevertWidgetsGui)); 
    }
    
    private void RevertWidgetsGui() {
        // While set, the ValueChanged handler returns early, so loading template data does not
        // replace the template's Data with a copy.
        _suspendEvents = true;
        HexOrAsciiMain.CurrentValue = PadBytes128(_t.Data.ToArray());
        _suspendEvents = false;
    }
    
    public override void StartPolling() {
        base.StartPolling();
        // Unapplied edits are dropped when polling starts, so the next refresh shows device state.
        if (_t != null && _t.Dirty) { _t.Revert(); }
    }
    
    public override void DoApply() {
        base.DoApply();
        // Reloads the widgets from the template after applying.
        DoRevert();
    }

    private void HexOrAsciiMain_ValueChanged(Control pControl) {
        if (_suspendEvents) { return; }
        _t.Data = new System.Collections.Generic.List<byte>(
                PadBytes128(HexOrAsciiMain.CurrentValue));
    }
    
    /// <summary>
    /// E.g. 3 input bytes give those bytes followed by 125 zeros, and input longer than 128 bytes
    /// is truncated.
    /// </summary>
    private static byte[] PadBytes128(byte[] pBytes) {
        byte[] result = new byte[128];
        for (int i = 0; i < 128; i++) {
            result[i] = (i < pBytes.Length) ? pBytes[i] : (byte)0x00;
        }
        return result;
    }
}
}
