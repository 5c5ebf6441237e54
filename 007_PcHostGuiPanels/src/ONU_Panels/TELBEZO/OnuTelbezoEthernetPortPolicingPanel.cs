/*
 * Edits an OnuTelbezoEthernetPortPolicingTemplate through an enable checkbox and three spinners
 * (CIR in kbps, CBS and EBS), each limited to 0 through 16777215. A widget change writes straight
 * into the template, and RevertWidgets copies template values back into the widgets on the
 * control's thread. The _suspendEvents flag keeps these two directions apart, so refilling the
 * widgets does not echo back into the template. The inherited DoRevert is called after DoApply,
 * and also on StartPolling when the template is Dirty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Utilities;
using PcHostGui.Localization;
using PcHostGui.Panels;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
  public class OnuTelbezoEthernetPortPolicingPanel : TemplatedControl
  {
    #region Constructors

    public OnuTelbezoEthernetPortPolicingPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Stores the template without building the widgets. FinishConstruction must follow before any
    /// handler or RevertWidgetsGui runs.
    /// </summary>
    public OnuTelbezoEthernetPortPolicingPanel(OnuTelbezoEthernetPortPolicingTemplate pTemplate)
    {
      _t = pTemplate;
    }

    public override void FinishConstruction()
    {
      InitializeComponent();
    }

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

    private void InitializeComponent()
    {
      this._chkEnable = new System.Windows.Forms.CheckBox();
      this._lblCir = new System.Windows.Forms.Label();
      this._spinCir = new SharedControls.SpinnerWithUnits();
      this._spinCbs = new SharedControls.SpinnerWithUnits();
      this._lblCbs = new System.Windows.Forms.Label();
      this._spinEbs = new SharedControls.SpinnerWithUnits();
      this._lblEbs = new System.Windows.Forms.Label();
      this._pnlMain = new System.Windows.Forms.Panel();
      this._pnlMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // _chkEnable
      // 
      this._chkEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this._chkEnable.Location = new System.Drawing.Point(4, 4);
      this._chkEnable.Name = "_chkEnable";
      this._chkEnable.Size = new System.Drawing.Size(192, 20);
      this._chkEnable.TabIndex = 0;
      this._chkEnable.Text = "{strOnuTelbezoEthPortPolicingEn}";
      this._chkEnable.CheckedChanged += new System.EventHandler(this._chkEnable_CheckedChanged);
      // 
      // _lblCir
      // 
      this._lblCir.Location = new System.Drawing.Point(0, 0);
      this._lblCir.Name = "_lblCir";
      this._lblCir.Size = new System.Drawing.Size(144, 20);
      this._lblCir.TabIndex = 0;
      this._lblCir.Text = "{strOnuTelbezoEthPortPolicingCir}:";
      this._lblCir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _spinCir
      // 
      this._spinCir.LocalizableValues = new string[] {
        " {strKbps}"};
      this._spinCir.Location = new System.Drawing.Point(144, 0);
      this._spinCir.Maximum = new decimal(new int[] {
            16777215,
            0,
            0,
            0});
      this._spinCir.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this._spinCir.Multiplier = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this._spinCir.Name = "_spinCir";
      this._spinCir.Size = new System.Drawing.Size(160, 20);
      this._spinCir.TabIndex = 0;
      this._spinCir.UnitsLabel = " {strKbps}";
      this._spinCir.UnitsLabelWidth = 60;
      this._spinCir.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
      this._spinCir.ValueChanged += new System.EventHandler(this._spinCir_ValueChanged);
      // 
      // _spinCbs
      // 
      this._spinCbs.LocalizableValues = new string[] {
        ""};
      this._spinCbs.Location = new System.Drawing.Point(144, 24);
      this._spinCbs.Maximum = new decimal(new int[] {
            16777215,
            0,
            0,
            0});
      this._spinCbs.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this._spinCbs.Multiplier = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this._spinCbs.Name = "_spinCbs";
      this._spinCbs.Size = new System.Drawing.Size(160, 20);
      this._spinCbs.TabIndex = 1;
      this._spinCbs.UnitsLabelWidth = 60;
      this._spinCbs.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
      this._spinCbs.ValueChanged += new System.EventHandler(this._spinCbs_ValueChanged);
      // 
      // _lblCbs
      // 
      this._lblCbs.Location = new System.Drawing.Point(0, 24);
      this._lblCbs.Name = "_lblCbs";
      this._lblCbs.Size = new System.Drawing.Size(144, 20);
      this._lblCbs.TabIndex = 0;
      this._lblCbs.Text = "{strOnuTelbezoEthPortPolicingCbs}:";
      this._lblCbs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _spinEbs
      // 
      this._spinEbs.LocalizableValues = new string[] {
        ""};
      this._spinEbs.Location = new System.Drawing.Point(144, 48);
      this._spinEbs.Maximum = new decimal(new int[] {
            16777215,
            0,
            0,
            0});
      this._spinEbs.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this._spinEbs.Multiplier = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this._spinEbs.Name = "_spinEbs";
      this._spinEbs.Size = new System.Drawing.Size(160, 20);
      this._spinEbs.TabIndex = 2;
      this._spinEbs.UnitsLabelWidth = 60;
      this._spinEbs.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
      this._spinEbs.ValueChanged += new System.EventHandler(this._spinEbs_ValueChanged);
      // 
      // _lblEbs
      // 
      this._lblEbs.Location = new System.Drawing.Point(0, 48);
      this._lblEbs.Name = "_lblEbs";
      this._lblEbs.Size = new System.Drawing.Size(144, 20);
      this._lblEbs.TabIndex = 0;
      this._lblEbs.Text = "{strOnuTelbezoEthPortPolicingEbs}:";
      this._lblEbs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _pnlMain
      // 
      this._pnlMain.Controls.Add(this._lblCbs);
      this._pnlMain.Controls.Add(this._spinCir);
      this._pnlMain.Controls.Add(this._lblCir);
      this._pnlMain.Controls.Add(this._spinCbs);
      this._pnlMain.Controls.Add(this._spinEbs);
      this._pnlMain.Controls.Add(this._lblEbs);
      this._pnlMain.Location = new System.Drawing.Point(4, 28);
      this._pnlMain.Name = "_pnlMain";
      this._pnlMain.Size = new System.Drawing.Size(376, 120);
      this._pnlMain.TabIndex = 1;
      // 
      // OnuTelbezoEthernetPortPolicingPanel
      // 
      this.Controls.Add(this._pnlMain);
      this.Controls.Add(this._chkEnable);
      this.DockPadding.All = 4;
      this.Name = "OnuTelbezoEthernetPortPolicingPanel";
      this.Size = new System.Drawing.Size(496, 352);
      this._pnlMain.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region Common Methods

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
      get
      {
        return _t;
      }
      set
      {
        // A template of any other type is ignored, and null clears it.
        if (value == null || value is OnuTelbezoEthernetPortPolicingTemplate)
          _t = value as OnuTelbezoEthernetPortPolicingTemplate;
      }
    }

    public override bool CanEditTemplate(Template pTemplate)
    {
      return pTemplate is OnuTelbezoEthernetPortPolicingTemplate;
    }

    public override void RevertWidgets()
    {
      if (_t == null)
        return;
      Invoke(new MethodInvoker(RevertWidgetsGui));
    }

    void RevertWidgetsGui()
    {
      // Assigning widget values raises CheckedChanged and ValueChanged. While the flag is set,
      // those handlers return at once, so the template is not rewritten with its own values in the
      // middle of a refill.
      _suspendEvents = true;
      _chkEnable.Checked = _t.Enabled;
      // The spinner panel can be edited only while policing is enabled.
      _pnlMain.Enabled = _t.Enabled;
      _spinCir.Value = _t.CommittedInformationRate;
      _spinCbs.Value = _t.TokenBucket;
      _spinEbs.Value = _t.ExtraBurstSize;
      _suspendEvents = false;
    }

    public override void StartPolling()
    {
      base.StartPolling();
      if (_t != null && _t.Dirty)
        DoRevert();
    }

    public override void DoApply()
    {
      base.DoApply();
      // The revert path runs right after every apply, once the base apply has finished.
      DoRevert();
    }

    #endregion

    #region Event Handlers

    private void _chkEnable_CheckedChanged(object sender, EventArgs e)
    {
      if (_suspendEvents)
        return;
      _t.Enabled = _chkEnable.Checked;
      // Running the refill again makes _pnlMain.Enabled match the new checkbox state. It also
      // reloads the spinners, which does no harm because the flag is set during the refill.
      RevertWidgetsGui();
    }

    private void _spinCir_ValueChanged(object sender, EventArgs e)
    {
      if (_suspendEvents)
        return;
      // The decimal-to-int cast cannot overflow, because the spinner maximum is 16777215.
      _t.CommittedInformationRate = (int)_spinCir.Value;
    }

    private void _spinCbs_ValueChanged(object sender, EventArgs e)
    {
      if (_suspendEvents)
        return;
      _t.TokenBucket = (int)_spinCbs.Value;
    }

    private void _spinEbs_ValueChanged(object sender, EventArgs e)
    {
      if (_suspendEvents)
        return;
      _t.ExtraBurstSize = (int)_spinEbs.Value;
    }

    #endregion

    #region Member Variables

    private CheckBox _chkEnable;
    private Label _lblCir;
    private SharedControls.SpinnerWithUnits _spinCir;
    private SharedControls.SpinnerWithUnits _spinCbs;
    private Label _lblCbs;
    private SharedControls.SpinnerWithUnits _spinEbs;
    private Label _lblEbs;
    private Panel _pnlMain;
    private OnuTelbezoEthernetPortPolicingTemplate _t;
    private System.ComponentModel.IContainer components = null;
    private bool _suspendEvents = false;

    #endregion
  }
}
