using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Localization;
using SharedControls;

namespace PcHostGui.Panels.Link_Panels
{
  // Handles link security settings.
  public class LinkSecurityPanel : TemplatedControl
  {
    // Questions our template can answer.
    public override bool CanApply { get { return true; } }
    /// <summary>
    /// Revert always rereads TimeoutValue from the template, so it is always offered.
    /// </summary>
    public override bool CanRevert { get { return true; } }

    #region Properties
    // The template we're currently editing.
    public override DeviceTemplate Template
    {
      get { return _t; }
      // Any other template type is ignored and the current one is kept; null clears it.
      set { if (value == null || value is LinkSecurityTemplate)_t = value as LinkSecurityTemplate; }
    }
    #endregion

    // Tells us if this panel can edit the selected template.
    public override bool CanEditTemplate(Template pTemplate)
    {
      return pTemplate is LinkSecurityTemplate;
    }

    /// <summary>
    /// Invoke marshals onto the UI thread, so this may be called from a polling thread.
    /// </summary>
    public override void RevertWidgets()
    {
      // Bail if there's no template.
      if (_t == null) return;
      Invoke(new System.Windows.Forms.MethodInvoker(RevertWidgetsGui));
    }

    // A Gui method to update our controls.
    private void RevertWidgetsGui()
    {
      // Suspended so that loading the spinner does not write back to the template or let the
      // checkbox handler overwrite the value with 600 or 0.
      _suspendEvents = true;

      // Load the value of the template into the spinner.
      SpinnerTimeout.Value = _t.TimeoutValue;

      // Turn the "enabled" checkbox on if the spinner is positive.
      CheckBoxEnabled.Checked = SpinnerTimeout.Value > 0;

      _suspendEvents = false;
    } // RevertWidgetsGui()

    // Called to refresh our data.
    public override void StartPolling()
    {
      // Call default semantics.
      base.StartPolling();
      // Check dirtyness.
      if (_t != null && _t.Dirty) DoRevert();
    }

    // Indicates that the user wants to save settings.
    public override void DoApply()
    {
      // Re-reading after the save shows what the template now holds, not stale widget values.
      base.DoApply();
      // Do a "revert" to force a refresh.
      DoRevert();
    }

    // Constructors.
    public LinkSecurityPanel() { InitializeComponent(); }
    /// <summary>
    /// This overload skips InitializeComponent, so FinishConstruction must run before any widget is
    /// touched.
    /// </summary>
    public LinkSecurityPanel(LinkSecurityTemplate pTemplate) { _t = pTemplate; }

    #region Private variables/events
    private Label LabelTimeout;
    private SpinnerWithUnits SpinnerTimeout;
    private CheckBox CheckBoxEnabled;
    private LinkSecurityTemplate _t;

    private System.ComponentModel.Container components = null;
    private bool _suspendEvents = false;
    #endregion

    // Finishes our construction.
    public override void FinishConstruction() { InitializeComponent(); }

    // Clean up resources.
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

    #region Device-designer code.
    private void InitializeComponent()
    {
      this.LabelTimeout = new System.Windows.Forms.Label();
      this.SpinnerTimeout = new SharedControls.SpinnerWithUnits();
      this.CheckBoxEnabled = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // LabelTimeout
      // 
      this.LabelTimeout.Location = new System.Drawing.Point(8, 32);
      this.LabelTimeout.Name = "LabelTimeout";
      this.LabelTimeout.Size = new System.Drawing.Size(184, 20);
      this.LabelTimeout.TabIndex = 0;
      this.LabelTimeout.Text = "{strLnkSecPnlKet}:";
      this.LabelTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // SpinnerTimeout
      // 
      this.SpinnerTimeout.LocalizableValues = new String[] { " {strSeconds}" };
      this.SpinnerTimeout.Location = new System.Drawing.Point(16, 56);
      this.SpinnerTimeout.Maximum = new System.Decimal(new int[] {
                                                                   65535,
                                                                   0,
                                                                   0,
                                                                   0});
      this.SpinnerTimeout.Minimum = new System.Decimal(new int[] {
                                                                   0,
                                                                   0,
                                                                   0,
                                                                   0});
      this.SpinnerTimeout.Multiplier = new System.Decimal(new int[] {
                                                                     10,
                                                                     0,
                                                                     0,
                                                                     65536});
      this.SpinnerTimeout.Name = "SpinnerTimeout";
      this.SpinnerTimeout.Size = new System.Drawing.Size(176, 20);
      this.SpinnerTimeout.TabIndex = 0;
      this.SpinnerTimeout.UnitsLabel = " {strSeconds}";
      this.SpinnerTimeout.UnitsLabelWidth = 64;
      this.SpinnerTimeout.Value = new System.Decimal(new int[] {
                                                                 0,
                                                                 0,
                                                                 0,
                                                                 0});
      this.SpinnerTimeout.ValueChanged += new System.EventHandler(this.SpinnerTimeout_ValueChanged);
      // 
      // CheckBoxEnabled
      // 
      this.CheckBoxEnabled.Location = new System.Drawing.Point(8, 8);
      this.CheckBoxEnabled.Name = "CheckBoxEnabled";
      this.CheckBoxEnabled.Size = new System.Drawing.Size(184, 16);
      this.CheckBoxEnabled.TabIndex = 0;
      this.CheckBoxEnabled.Text = "{strLnkSecPnlEn}";
      this.CheckBoxEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxEnabled_CheckedChanged);
      // 
      // LinkSecurityPanel
      // 
      this.Controls.Add(this.CheckBoxEnabled);
      this.Controls.Add(this.SpinnerTimeout);
      this.Controls.Add(this.LabelTimeout);
      this.Name = "LinkSecurityPanel";
      this.Size = new System.Drawing.Size(496, 324);
      this.ResumeLayout(false);

    }
    #endregion

    #region Event Handlers
    // Indicates that the state of the CheckBox has changed.
    private void CheckBoxEnabled_CheckedChanged(object pSender, EventArgs e)
    {
      // Only do something if events are not suspended.
      if (!_suspendEvents)
      {
        // Set the spinner's value to 600 if checked, and 0 if not.
        SpinnerTimeout.Value = (CheckBoxEnabled.Checked ? 600 : 0);
      }
    }

    // Called when the spinner value changes.  We have to then
    // update the enable/disable checkbox.
    private void SpinnerTimeout_ValueChanged(object pSender, EventArgs e)
    {
      // Only do something if events are not suspended.
      if (!_suspendEvents)
      {
        // Set the timeout value to the current spinner value.
        _t.TimeoutValue = (ushort)SpinnerTimeout.Value;

        // Now turn the "enabled" checkbox on if the spinner is positive.
        _suspendEvents = true;
        // Events are suspended here because otherwise the checkbox handler would reset the spinner
        // to 600 or 0, losing a value such as 45.
        CheckBoxEnabled.Checked = SpinnerTimeout.Value > 0;
        _suspendEvents = false;
      }
    }
    #endregion
  }
}
