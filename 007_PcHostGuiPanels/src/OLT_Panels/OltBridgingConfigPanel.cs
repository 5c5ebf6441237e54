using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
	/// <summary>
	/// Provides means to configure the bridging parameters in DPOP OLT units
	/// </summary>
	/// <remarks>
	/// This Panel will only be valid for DPOP OLT units and will provide
	/// controls to configure parameters relating to bridging.  More specifically,
	/// these parameters include aging (and related aging parameters), per VLAN
	/// bridging on individual bridges, source mac address learning and overwriting
	/// options, and the ability to discard upstream packets if they contain an
	/// unknown source mac address (absent mac address learning).
	/// </remarks>
	public class OltBridgingConfigPanel : TemplatedControl
	{
		private PcHostGui.Templates.OLT_Templates.OltBridgingParamsTemplate _t;
		private SharedControls.SpinnerWithUnits SpinnerAgeLimit;
		private Label LabelAgeLimit;
		private Label LabelNumBridgedVlans;
		private SharedControls.SpinnerWithUnits SpinnerNumBridgedVlans;
		private System.ComponentModel.IContainer components = null;
    private CheckBox CheckBoxDownstreamFramesResetAge;
    private CheckBox CheckBoxMacLearningOverwrite;
    private CheckBox CheckBoxDiscardUnknownMacs;
    private CheckBox CheckBoxAllowVlanOnSimpleBridge;
    private bool _suspendEvents = false;

    public OltBridgingConfigPanel()
    {
    	InitializeComponent();
    }

    /// <summary>
    /// This constructor only stores the template and does not build the widgets. FinishConstruction
    /// must run before any method that touches a control.
    /// </summary>
    public OltBridgingConfigPanel(PcHostGui.Templates.OLT_Templates.OltBridgingParamsTemplate pTemplate)
    {
    	_t = pTemplate;
    }

    public override void FinishConstruction()
    {
	    // The widgets are built here rather than in the template constructor, so every control is
	    // null until this has run.
	    InitializeComponent();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
        if( components != null )
   		  components.Dispose();

      base.Dispose( disposing );
    }

    #region Windows Forms Code (should use .Designer.cs in VS.NET)
    private void InitializeComponent()
    {
    	SpinnerAgeLimit = new SharedControls.SpinnerWithUnits();
    	LabelAgeLimit = new Label();
    	LabelNumBridgedVlans = new Label();
    	SpinnerNumBridgedVlans = new SharedControls.SpinnerWithUnits();
      this.CheckBoxDownstreamFramesResetAge = new System.Windows.Forms.CheckBox();
      this.CheckBoxMacLearningOverwrite = new System.Windows.Forms.CheckBox();
      this.CheckBoxDiscardUnknownMacs = new System.Windows.Forms.CheckBox();
      this.CheckBoxAllowVlanOnSimpleBridge = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // SpinnerAgeLimit
      // 
      this.SpinnerAgeLimit.LocalizableValues = new string[] {
        "{strOltBrdgCfgAgeLimUnits}"};
      this.SpinnerAgeLimit.Location = new System.Drawing.Point(160, 8);
      this.SpinnerAgeLimit.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
      this.SpinnerAgeLimit.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.SpinnerAgeLimit.Multiplier = new decimal(new int[] {
            875,
            0,
            0,
            131072});
      this.SpinnerAgeLimit.Name = "SpinnerAgeLimit";
      this.SpinnerAgeLimit.Size = new System.Drawing.Size(240, 20);
      this.SpinnerAgeLimit.TabIndex = 0;
      this.SpinnerAgeLimit.UnitsLabel = "{strOltBrdgCfgAgeLimUnits}";
      this.SpinnerAgeLimit.UnitsLabelWidth = 136;
      this.SpinnerAgeLimit.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.SpinnerAgeLimit.ValueChanged += new System.EventHandler(this.SpinnerAgeLimit_ValueChanged);
      // 
      // LabelAgeLimit
      // 
      this.LabelAgeLimit.Location = new System.Drawing.Point(8, 8);
      this.LabelAgeLimit.Name = "LabelAgeLimit";
      this.LabelAgeLimit.Size = new System.Drawing.Size(152, 20);
      this.LabelAgeLimit.TabIndex = 0;
      this.LabelAgeLimit.Text = "{strOltBrdgCfgAgeLim}:";
      this.LabelAgeLimit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LabelNumBridgedVlans
      // 
      this.LabelNumBridgedVlans.Location = new System.Drawing.Point(8, 32);
      this.LabelNumBridgedVlans.Name = "LabelNumBridgedVlans";
      this.LabelNumBridgedVlans.Size = new System.Drawing.Size(152, 20);
      this.LabelNumBridgedVlans.TabIndex = 0;
      this.LabelNumBridgedVlans.Text = "{strOltBrdgCfgNumVlans}:";
      this.LabelNumBridgedVlans.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // SpinnerNumBridgedVlans
      // 
      this.SpinnerNumBridgedVlans.LocalizableValues = new string[] {
        ""};
      this.SpinnerNumBridgedVlans.Location = new System.Drawing.Point(160, 32);
      this.SpinnerNumBridgedVlans.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
      this.SpinnerNumBridgedVlans.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.SpinnerNumBridgedVlans.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.SpinnerNumBridgedVlans.Name = "SpinnerNumBridgedVlans";
      this.SpinnerNumBridgedVlans.Size = new System.Drawing.Size(104, 20);
      this.SpinnerNumBridgedVlans.TabIndex = 1;
      this.SpinnerNumBridgedVlans.ThousandsSeparator = true;
      this.SpinnerNumBridgedVlans.UnitsLabelWidth = 0;
      this.SpinnerNumBridgedVlans.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
      this.SpinnerNumBridgedVlans.ValueChanged += new System.EventHandler(this.SpinnerNumBridgedVlans_ValueChanged);
      // 
      // CheckBoxDownstreamFramesResetAge
      // 
      this.CheckBoxDownstreamFramesResetAge.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBoxDownstreamFramesResetAge.Location = new System.Drawing.Point(8, 64);
      this.CheckBoxDownstreamFramesResetAge.Name = "CheckBoxDownstreamFramesResetAge";
      this.CheckBoxDownstreamFramesResetAge.Size = new System.Drawing.Size(376, 24);
      this.CheckBoxDownstreamFramesResetAge.TabIndex = 2;
      this.CheckBoxDownstreamFramesResetAge.Text = "{strOltBrdgCfgOpt0}";
      this.CheckBoxDownstreamFramesResetAge.CheckedChanged += new System.EventHandler(this.CheckBoxDownstreamFramesResetAge_CheckedChanged);
      // 
      // CheckBoxMacLearningOverwrite
      // 
      this.CheckBoxMacLearningOverwrite.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBoxMacLearningOverwrite.Location = new System.Drawing.Point(8, 88);
      this.CheckBoxMacLearningOverwrite.Name = "CheckBoxMacLearningOverwrite";
      this.CheckBoxMacLearningOverwrite.Size = new System.Drawing.Size(376, 24);
      this.CheckBoxMacLearningOverwrite.TabIndex = 3;
      this.CheckBoxMacLearningOverwrite.Text = "{strOltBrdgCfgOpt1}";
      this.CheckBoxMacLearningOverwrite.CheckedChanged += new System.EventHandler(this.CheckBoxMacLearningOverwrite_CheckedChanged);
      // 
      // CheckBoxDiscardUnknownMacs
      // 
      this.CheckBoxDiscardUnknownMacs.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBoxDiscardUnknownMacs.Location = new System.Drawing.Point(8, 112);
      this.CheckBoxDiscardUnknownMacs.Name = "CheckBoxDiscardUnknownMacs";
      this.CheckBoxDiscardUnknownMacs.Size = new System.Drawing.Size(376, 24);
      this.CheckBoxDiscardUnknownMacs.TabIndex = 4;
      this.CheckBoxDiscardUnknownMacs.Text = "{strOltBrdgCfgOpt2}";
      this.CheckBoxDiscardUnknownMacs.CheckedChanged += new System.EventHandler(this.CheckBoxDiscardUnknownMacs_CheckedChanged);
      // 
      // CheckBoxAllowVlanOnSimpleBridge
      // 
      this.CheckBoxAllowVlanOnSimpleBridge.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBoxAllowVlanOnSimpleBridge.Location = new System.Drawing.Point(8, 136);
      this.CheckBoxAllowVlanOnSimpleBridge.Name = "CheckBoxAllowVlanOnSimpleBridge";
      this.CheckBoxAllowVlanOnSimpleBridge.Size = new System.Drawing.Size(376, 24);
      this.CheckBoxAllowVlanOnSimpleBridge.TabIndex = 5;
      this.CheckBoxAllowVlanOnSimpleBridge.Text = "{strOltBrdgCfgOpt3}";
      this.CheckBoxAllowVlanOnSimpleBridge.CheckedChanged += new System.EventHandler(this.CheckBoxAllowVlanOnSimpleBridge_CheckedChanged);
      // 
      // OltBridgingConfigPanel
      // 
      this.Controls.Add(this.CheckBoxAllowVlanOnSimpleBridge);
      this.Controls.Add(this.CheckBoxDiscardUnknownMacs);
      this.Controls.Add(this.CheckBoxMacLearningOverwrite);
      this.Controls.Add(this.CheckBoxDownstreamFramesResetAge);
      this.Controls.Add(this.SpinnerNumBridgedVlans);
      this.Controls.Add(this.LabelNumBridgedVlans);
      this.Controls.Add(this.SpinnerAgeLimit);
      this.Controls.Add(this.LabelAgeLimit);
      this.DockPadding.All = 4;
      this.Name = "OltBridgingConfigPanel";
      this.Size = new System.Drawing.Size(496, 352);
      this.ResumeLayout(false);
    }
    #endregion Windows Forms Code

	  #region TemplatedControl Section

    #region TemplatedControl Properties
    /// <summary>Query the method to control whether or not to enable the Apply button</summary>
    /// <value>Always returns a true value and the Template is never 'live'</value>
    public override bool CanApply
    {
      // Apply stays enabled, because edits go straight into the template rather than to a live
      // device.
      get { return true; }
    }
    /// <summary>Query the Panel's ability to Revert to its Template</summary>
    /// <value>Always returns a true value as this Panel always has a Template</value>
    public override bool CanRevert
    {
    	// Revert is always offered, because the template constructor always supplies a template.
    	get { return true; }
    }
    /// <summary>Read or write the Panel's Template</summary>
    /// <value>This Panel should only contain an OltBridgingParamsTemplate</value>
    public override Templates.DeviceTemplate Template
    {
      get { return _t; }
      set
      {
      	// A template of any other type is ignored and the current template is kept. Null is
      	// accepted and leaves the panel without a template.
      	if (value == null || value is PcHostGui.Templates.OLT_Templates.OltBridgingParamsTemplate)
      		_t = value as PcHostGui.Templates.OLT_Templates.OltBridgingParamsTemplate;
      }
    }
    #endregion

    #region TemplatedControl Methods

    /// <summary>Provides a means to determine if this Panel supports editing of a given Template</summary>
    /// <remarks>Only support editing of OltBridgingParamsTemplates</remarks>
    public override bool CanEditTemplate(Templates.Template pTemplate)
    {
    	// This check accepts the same template type that the Template setter accepts.
    	return pTemplate is PcHostGui.Templates.OLT_Templates.OltBridgingParamsTemplate;
    }

    /// <summary>Provides a means to update the display to match the current Template settings</summary>
    /// <remarks>Suspends any events while updating the widgets on the Panel to prevent reflection
    /// of display changes back into the Template</remarks>
    public override void RevertWidgets()
    {
    	if (_t == null)
    		return;

      // Invoke runs the update on the thread that owns the control, so the window handle must
      // already exist when this is called.
      Invoke( new System.Windows.Forms.MethodInvoker( this.RevertWidgetsGui ) );
    }

    /// <summary>
    /// The flag must stay set until every control has been written. Otherwise each change handler
    /// would copy the value it was just given back into the template.
    /// </summary>
    private void RevertWidgetsGui()
    {
      // Set a flag so we dont recursivly update.
    	_suspendEvents = true;

      // Set the controls for _t
      SpinnerAgeLimit.Value = _t.AgeLimit;
      // Template values must fall inside the spinner ranges set above. The age limit is 0 to 32768
      // and the bridged VLAN count is 0 to 30.
      SpinnerNumBridgedVlans.Value = _t.NumBridgedVlans;
      CheckBoxDownstreamFramesResetAge.Checked = _t.DownstreamFramesResetAge;
      CheckBoxMacLearningOverwrite.Checked = _t.MacLearningOverwrite;
      CheckBoxDiscardUnknownMacs.Checked = _t.DiscardUnknownMac;
      CheckBoxAllowVlanOnSimpleBridge.Checked = _t.AllowVlanOnSimpleBridge;

      // Handlers respond to user edits again only after all controls match the template.
      _suspendEvents = false;
    }

    /// <summary>Has the Panel check to see if its Template needs refreshing before starting a Poll</summary>
    public override void StartPolling()
    {
    	base.StartPolling();
    	// The widgets are reloaded only when the template reports unsaved changes, so a poll does
    	// not overwrite unchanged values.
    	if (_t != null && _t.Dirty)
        this.DoRevert();
    }

    /// <summary>The Panel should write its widget data back to its current Template</summary>
    public override void DoApply()
    {
    	// The base class writes the template. The revert then redisplays whatever the template now
    	// holds, including any value it changed.
    	base.DoApply();
    	// No writing ourselves, write the template and revert
    	this.DoRevert();
    }
    #endregion    
    #endregion

    #region Event Handlers
    /// <summary>Received when the age limit spinner is changed</summary>
    /// <param name="pSender">The object that raised the event</param>
    /// <param name="e">Arguments related to the event</param>
    private void SpinnerAgeLimit_ValueChanged(object pSender, System.EventArgs e)
    {
    	// Every handler relies on _t being non-null once events are live.
    	if (_suspendEvents) return;
    	// The cast cannot overflow, because the spinner maximum of 32768 fits in a uint. The
    	// Multiplier above decodes to 8.75: the mantissa is 875 and the flags value 131072
    	// (0x20000) gives a scale of 2.
    	_t.AgeLimit = (uint) SpinnerAgeLimit.Value;
    }

    /// <summary>Received when the num bridged vlans spinner is changed</summary>
    /// <param name="pSender">The object that raised the event</param>
    /// <param name="e">Arguments related to the event</param>
    private void SpinnerNumBridgedVlans_ValueChanged(object pSender, System.EventArgs e)
    {
    	if (_suspendEvents) return;
    	// The spinner maximum of 30 keeps this cast within the byte range. A value of 24 stores as
    	// 24.
    	_t.NumBridgedVlans = (byte) SpinnerNumBridgedVlans.Value;
    }

    /// <summary>Received when the downstream frames reset age checkbox is changed</summary>
    /// <param name="pSender">The object that raised the event</param>
    /// <param name="e">Arguments related to the event</param>
    private void CheckBoxDownstreamFramesResetAge_CheckedChanged(object pSender, System.EventArgs e)
    {
    	if (_suspendEvents) return;
    	_t.DownstreamFramesResetAge = CheckBoxDownstreamFramesResetAge.Checked;
    }

    /// <summary>Received when the mac learning overwrite checkbox is changed</summary>
    /// <param name="pSender">The object that raised the event</param>
    /// <param name="e">Arguments related to the event</param>
    private void CheckBoxMacLearningOverwrite_CheckedChanged(object pSender, System.EventArgs e)
    {
    	if (_suspendEvents) return;
    	_t.MacLearningOverwrite = CheckBoxMacLearningOverwrite.Checked;
    }

    /// <summary>Received when the discard unknown macs checkbox is changed</summary>
    /// <param name="pSender">The object that raised the event</param>
    /// <param name="e">Arguments related to the event</param>
    private void CheckBoxDiscardUnknownMacs_CheckedChanged(object pSender, System.EventArgs e)
    {
    	if (_suspendEvents) return;
    	_t.DiscardUnknownMac = CheckBoxDiscardUnknownMacs.Checked;
    }

    /// <summary>Received when the allow vlan on simple bridge checkbox is changed</summary>
    /// <param name="pSender">The object that raised the event</param>
    /// <param name="e">Arguments related to the event</param>
    private void CheckBoxAllowVlanOnSimpleBridge_CheckedChanged(object pSender, System.EventArgs e)
    {
    	if (_suspendEvents) return;
    	_t.AllowVlanOnSimpleBridge = CheckBoxAllowVlanOnSimpleBridge.Checked;
    }
    #endregion

  }
}
