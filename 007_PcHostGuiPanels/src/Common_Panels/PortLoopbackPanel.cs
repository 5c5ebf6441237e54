using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Localization;

namespace PcHostGui.Panels.Common_Panels
{
  /// <summary>
  /// Class for port loopback panel.
  /// </summary>
  public class PortLoopbackPanel : TemplatedControl
  {
    /// <summary>
    /// Custom constructor.
    /// </summary>
    /// <param name="pTemplate">The Template that led me here.</param>
    public PortLoopbackPanel(PcHostGui.Templates.Common_Templates.PortTemplate pTemplate)
    {
      // This constructor does not build the widgets; FinishConstruction has to be called before
      // the panel is used.
      _t = pTemplate.FirstClassDevice;
      _portNum = pTemplate.PortNum;
    }

    /// <summary>
    /// Default constructor that builds the widgets.
    /// </summary>
    public PortLoopbackPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Useless call to make FxCop happy.
    /// </summary>
    public override void FinishConstruction()
    {
      InitializeComponent();
    }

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

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.LabelLocation = new System.Windows.Forms.Label();
      this.RadioBoxMac = new System.Windows.Forms.RadioButton();
      this.RadioBoxPhy = new System.Windows.Forms.RadioButton();
      this.LabelDirection = new System.Windows.Forms.Label();
      this.RadioBoxUpToDown = new System.Windows.Forms.RadioButton();
      this.RadioBoxDownToUp = new System.Windows.Forms.RadioButton();
      this.ButtonLoopback = new System.Windows.Forms.Button();
      this.LabelStatus = new System.Windows.Forms.Label();
      this.PanelDirection = new System.Windows.Forms.Panel();
      this.PanelLocation = new System.Windows.Forms.Panel();
      this.PanelDirection.SuspendLayout();
      this.PanelLocation.SuspendLayout();
      this.SuspendLayout();
      // 
      // LabelLocation
      // 
      this.LabelLocation.Location = new System.Drawing.Point(0, 0);
      this.LabelLocation.Name = "LabelLocation";
      this.LabelLocation.Size = new System.Drawing.Size(64, 20);
      this.LabelLocation.TabIndex = 0;
      this.LabelLocation.Text = "{strLpbkPnlLoc}:";
      this.LabelLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // RadioBoxMac
      // 
      this.RadioBoxMac.Checked = true;
      this.RadioBoxMac.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.RadioBoxMac.Location = new System.Drawing.Point(64, 0);
      this.RadioBoxMac.Name = "RadioBoxMac";
      this.RadioBoxMac.Size = new System.Drawing.Size(56, 24);
      this.RadioBoxMac.TabIndex = 0;
      this.RadioBoxMac.TabStop = true;
      this.RadioBoxMac.Text = "{strLpbkPnlMac}";
      // 
      // RadioBoxPhy
      // 
      this.RadioBoxPhy.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.RadioBoxPhy.Location = new System.Drawing.Point(120, 0);
      this.RadioBoxPhy.Name = "RadioBoxPhy";
      this.RadioBoxPhy.Size = new System.Drawing.Size(56, 24);
      this.RadioBoxPhy.TabIndex = 1;
      this.RadioBoxPhy.Text = "{strLpbkPnlPhy}";
      // 
      // LabelDirection
      // 
      this.LabelDirection.Location = new System.Drawing.Point(0, 0);
      this.LabelDirection.Name = "LabelDirection";
      this.LabelDirection.Size = new System.Drawing.Size(64, 48);
      this.LabelDirection.TabIndex = 0;
      this.LabelDirection.Text = "{strDir}:";
      this.LabelDirection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // RadioBoxUpToDown
      // 
      this.RadioBoxUpToDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.RadioBoxUpToDown.Location = new System.Drawing.Point(64, 8);
      this.RadioBoxUpToDown.Name = "RadioBoxUpToDown";
      this.RadioBoxUpToDown.Size = new System.Drawing.Size(160, 16);
      this.RadioBoxUpToDown.TabIndex = 0;
      this.RadioBoxUpToDown.Text = "{strLbpkUp2Dn}";
      // 
      // RadioBoxDownToUp
      // 
      this.RadioBoxDownToUp.Checked = true;
      this.RadioBoxDownToUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.RadioBoxDownToUp.Location = new System.Drawing.Point(64, 24);
      this.RadioBoxDownToUp.Name = "RadioBoxDownToUp";
      this.RadioBoxDownToUp.Size = new System.Drawing.Size(160, 16);
      this.RadioBoxDownToUp.TabIndex = 1;
      this.RadioBoxDownToUp.TabStop = true;
      this.RadioBoxDownToUp.Text = "{strLbpkDn2Up}";
      // 
      // ButtonLoopback
      // 
      this.ButtonLoopback.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonLoopback.Location = new System.Drawing.Point(8, 104);
      this.ButtonLoopback.Name = "ButtonLoopback";
      this.ButtonLoopback.Size = new System.Drawing.Size(112, 23);
      this.ButtonLoopback.TabIndex = 3;
      this.ButtonLoopback.Text = "{strLpbkPnlCmdEnable}";
      this.ButtonLoopback.Click += new System.EventHandler(this.ButtonLoopback_Click);
      // 
      // LabelStatus
      // 
      this.LabelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.LabelStatus.Location = new System.Drawing.Point(8, 8);
      this.LabelStatus.Name = "LabelStatus";
      this.LabelStatus.Size = new System.Drawing.Size(144, 20);
      this.LabelStatus.TabIndex = 0;
      this.LabelStatus.Text = "{strLpbkPnlStatus0}";
      this.LabelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // PanelDirection
      // 
      this.PanelDirection.Controls.Add(this.RadioBoxDownToUp);
      this.PanelDirection.Controls.Add(this.LabelDirection);
      this.PanelDirection.Controls.Add(this.RadioBoxUpToDown);
      this.PanelDirection.Location = new System.Drawing.Point(8, 56);
      this.PanelDirection.Name = "PanelDirection";
      this.PanelDirection.Size = new System.Drawing.Size(280, 48);
      this.PanelDirection.TabIndex = 2;
      // 
      // PanelLocation
      // 
      this.PanelLocation.Controls.Add(this.LabelLocation);
      this.PanelLocation.Controls.Add(this.RadioBoxPhy);
      this.PanelLocation.Controls.Add(this.RadioBoxMac);
      this.PanelLocation.Location = new System.Drawing.Point(8, 32);
      this.PanelLocation.Name = "PanelLocation";
      this.PanelLocation.Size = new System.Drawing.Size(280, 24);
      this.PanelLocation.TabIndex = 1;
      // 
      // PortLoopbackPanel
      // 
      this.Controls.Add(this.PanelLocation);
      this.Controls.Add(this.PanelDirection);
      this.Controls.Add(this.LabelStatus);
      this.Controls.Add(this.ButtonLoopback);
      this.DockPadding.All = 4;
      this.Name = "PortLoopbackPanel";
      this.Size = new System.Drawing.Size(496, 352);
      this.Load += new System.EventHandler(this.PortLoopbackPanel_Load);
      this.PanelDirection.ResumeLayout(false);
      this.PanelLocation.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    #region TemplatedControl implementation
    /// <summary>
    /// Does this panel have an Apply button?
    /// </summary>
    public override bool CanApply
    {
      get { return false; }
    }

    /// <summary>
    /// Does this panel have a Revert button?
    /// </summary>
    public override bool CanRevert
    {
      get { return false; }
    }

    /// <summary>
    /// Get/set the template for this panel.
    /// </summary>
    public override PcHostGui.Templates.DeviceTemplate Template
    {
      get { return _t; }
      set 
      { 
        /* do nothing */
      }
    }

    // Can this panel handle a template of this type?
    public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
    {
      // The panel is built from a port template in the constructor, so it never accepts a template
      // from outside, and the setter ignores values.
      return false;
    }

    /// <summary>
    /// Update the widgets from its Template.
    /// </summary>
    public override void RevertWidgets()
    {
      // do nothing
    }

    /// <summary>
    /// Start getting updates on this panel's widgets/Template.
    /// </summary>
    public override void StartPolling()
    {
      base.StartPolling();
      // do nothing
    }
    
    /// <summary>
    /// Stop getting updates on this panel's widgets/Template.
    /// </summary>
    public override void StopPolling()
    {
      base.StopPolling();
      // do nothing
    }

    /// <summary>
    /// Get the TaggedLabel for the appropriate entity.
    /// </summary>
    /// <returns></returns>
    private TaggedLabel GetTaggedLabel()
    {
      TaggedLabel ret = new TaggedLabel();
      if (_t is PcHostGui.Templates.OLT_Templates.OltTemplate)
      {
        ret.Type = TaggedLabel.Types.Olt;
        ret.Mac = _t.Mac;
        ret.PortNumber = _portNum;
        return ret;
      }
      else if (_t is PcHostGui.Templates.ONU_Templates.OnuTemplate)
      {
        ret.Type = TaggedLabel.Types.Onu;
        ret.Mac = _t.Mac;
        ret.PortNumber = _portNum;
        return ret;
      }

      // Oi!
      return null;
    }

    /// <summary>
    /// Get the chosen place for the operation.
    /// </summary>
    /// <returns></returns>
    private LoopbackPlaces GetPlace()
    {
      return RadioBoxMac.Checked ? LoopbackPlaces.Mac : LoopbackPlaces.Phy;
    }

    /// <summary>
    /// Get the chosen direction for the operation.
    /// </summary>
    /// <returns></returns>
    private LoopbackDirections GetWay()
    {
      return RadioBoxUpToDown.Checked ? LoopbackDirections.UpToDown : LoopbackDirections.DownToUp;
    }

    /// <summary>
    /// Method to call via Invoke() to enable the loopback.
    /// </summary>
    private void DoEnable()
    {
      TaggedLabel pTag = GetTaggedLabel();
      // Only OLT and ONU devices are handled. For any other device the button does nothing.
      if (pTag == null)
      {
        return;
      }
      if (_t != null  &&  _t.IsConnected)
      {
        // The widgets only change on a true result, so a failed or disconnected attempt leaves the
        // panel showing its previous state.
        if (_t.Olt.Functions.EnableLoopback(pTag, GetPlace(), GetWay()))
        {
          // Update the GUI.
          PanelLocation.Enabled = false;
          PanelDirection.Enabled = false;
          ButtonLoopback.Text = Loc.Str("strLpbkPnlCmdDisable");
          LabelStatus.Text = Loc.Str("strLpbkPnlStatus1");
        }
      }
    }

    /// <summary>
    /// Method to call via Invoke() to disable the loopback.
    /// </summary>
    private void DoDisable()
    {
      TaggedLabel pTag = GetTaggedLabel();
      if (pTag == null)
      {
        return;
      }
      if (_t != null  &&  _t.IsConnected)
      {
        // The place and direction are read from the widgets that were locked at enable time, so
        // they match the enable request.
        if (_t.Olt.Functions.DisableLoopback(pTag, GetPlace(), GetWay()))
        {
          // Update the GUI.
          PanelLocation.Enabled = true;
          PanelDirection.Enabled = true;
          ButtonLoopback.Text = Loc.Str("strLpbkPnlCmdEnable");
          LabelStatus.Text = Loc.Str("strLpbkPnlStatus0");
        }
      }
    }
    #endregion

    /// <summary>
    /// Called when the loopback button is clicked.
    /// </summary>
    /// <param name="pSender"></param>
    /// <param name="e"></param>
    private void ButtonLoopback_Click(object pSender, System.EventArgs e)
    { 
      // The status label text is the only record of the loopback state. Any change to the status
      // strings has to keep this comparison and DoEnable/DoDisable in step.
      if (LabelStatus.Text == Loc.Str("strLpbkPnlStatus0"))
      {
        // The action is handed to PostActionDesired instead of run here, so the device call
        // happens outside the click handler.
        PostActionDesired(true, new MethodInvoker(DoEnable));
      }
      else
      {
        PostActionDesired(true, new MethodInvoker(DoDisable));
      }
    }

    /// <summary>
    /// Based on where this was called from, disable illegal widgets.
    /// </summary>
    /// <param name="pSender"></param>
    /// <param name="e"></param>
    private void PortLoopbackPanel_Load(object pSender, System.EventArgs e)
    {
      // ONU's have PHY.
      if (!(_t is PcHostGui.Templates.ONU_Templates.OnuTemplate))
      {
        // Only ONU templates leave the PHY choice open. Every other device is limited to MAC
        // loopback.
        RadioBoxPhy.Enabled = false;
      }

      // The last direction isn't yet supported in the firmware.
      RadioBoxUpToDown.Enabled = false;
    }

    private System.Windows.Forms.Label LabelLocation;
    private System.Windows.Forms.RadioButton RadioBoxMac;
    private System.Windows.Forms.RadioButton RadioBoxPhy;
    private System.Windows.Forms.Label LabelDirection;
    private System.Windows.Forms.RadioButton RadioBoxUpToDown;
    private System.Windows.Forms.RadioButton RadioBoxDownToUp;
    private System.Windows.Forms.Button ButtonLoopback;
    private System.Windows.Forms.Label LabelStatus;
    private System.Windows.Forms.Panel PanelDirection;
    private System.Windows.Forms.Panel PanelLocation;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Our FirstClassDeviceTemplate.
    /// </summary>
    private PcHostGui.Templates.FirstClassDeviceTemplate _t;

    /// <summary>
    /// Our PortNumber.
    /// </summary>
    private ushort _portNum;
  }
}
