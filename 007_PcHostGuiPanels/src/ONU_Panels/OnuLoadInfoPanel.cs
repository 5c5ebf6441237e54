/*
 * Shows a read-only table of firmware image details from an OnuLoadInfoTemplate, with five rows
 * (boot, pers, app0, app1, diag), each holding a localized description, a 16-bit version and a
 * 32-bit CRC written in hex. RevertWidgets does the refill on the control's own thread through
 * Invoke. StartPolling hands a Dirty template to the inherited DoRevert.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Utilities;
using PcHostGui.Localization;
using PcHostGui.Panels;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
  public class OnuLoadInfoPanel : TemplatedControl
  {
    #region Constructors

    public OnuLoadInfoPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Only stores the template and does not build the list view. FinishConstruction must run
    /// before RevertWidgets, or the widget fields are still null.
    /// </summary>
    public OnuLoadInfoPanel(OnuLoadInfoTemplate pTemplate)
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
      this.ListViewMain = new System.Windows.Forms.ListView();
      this.ColumnHeaderDescription = new System.Windows.Forms.ColumnHeader();
      this.ColumnHeaderVersion = new System.Windows.Forms.ColumnHeader();
      this.ColumnHeaderCrc = new System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      // 
      // ListViewMain
      // 
      this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderDescription,
            this.ColumnHeaderVersion,
            this.ColumnHeaderCrc});
      this.ListViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ListViewMain.FullRowSelect = true;
      this.ListViewMain.Location = new System.Drawing.Point(4, 4);
      this.ListViewMain.Name = "ListViewMain";
      this.ListViewMain.Size = new System.Drawing.Size(488, 344);
      this.ListViewMain.TabIndex = 0;
      this.ListViewMain.View = System.Windows.Forms.View.Details;
      // 
      // ColumnHeaderDescription
      // 
      this.ColumnHeaderDescription.Text = "{strDesc}";
      this.ColumnHeaderDescription.Width = 165;
      // 
      // ColumnHeaderVersion
      // 
      this.ColumnHeaderVersion.Text = "{strVer}";
      this.ColumnHeaderVersion.Width = 122;
      // 
      // ColumnHeaderCrc
      // 
      this.ColumnHeaderCrc.Text = "{strCrc}";
      this.ColumnHeaderCrc.Width = 173;
      // 
      // OnuLoadInfoPanel
      // 
      this.Controls.Add(this.ListViewMain);
      this.DockPadding.All = 4;
      this.Name = "OnuLoadInfoPanel";
      this.Size = new System.Drawing.Size(496, 352);
      this.ResumeLayout(false);

    }
    #endregion

    #region Common Methods

    public override bool CanApply
    {
      get { return false; }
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
        // A template of any other type is silently ignored, and null clears the panel's template.
        if (value == null || value is OnuLoadInfoTemplate)
          _t = value as OnuLoadInfoTemplate;
      }
    }

    public override bool CanEditTemplate(Template pTemplate)
    {
      return pTemplate is OnuLoadInfoTemplate;
    }

    public override void RevertWidgets()
    {
      if (_t == null)
        return;
      // Invoke runs RevertWidgetsGui synchronously on the thread that owns this control's handle.
      Invoke(new MethodInvoker(RevertWidgetsGui));
    }

    void RevertWidgetsGui()
    {
      ListViewMain.SuspendLayout();
      // Clearing first keeps the five rows from piling up on repeated reverts, and with layout
      // suspended the refill is laid out once.
      ListViewMain.Items.Clear();
      AddListRow(Loc.Str("strLoadInfoBoot"), _t.BootVersion, _t.BootCrc);
      AddListRow(Loc.Str("strLoadInfoPers"), _t.PersVersion, _t.PersCrc);
      AddListRow(Loc.Str("strLoadInfoApp0"), _t.App0Version, _t.App0Crc);
      AddListRow(Loc.Str("strLoadInfoApp1"), _t.App1Version, _t.App1Crc);
      AddListRow(Loc.Str("strLoadInfoDiag"), _t.DiagVersion, _t.DiagCrc);
      ListViewMain.ResumeLayout();
    }

    private void AddListRow(string pDesc, UInt16 pVer, UInt32 pCrc)
    {
      // Both hex values are zero-padded: version 0x12A becomes "0x012A" and CRC 0xBEEF becomes
      // "0x0000BEEF".
      ListViewMain.Items.Add(new ListViewItem(new string[] { pDesc, "0x" + pVer.ToString("X4"), "0x" + pCrc.ToString("X8") }));
    }

    public override void StartPolling()
    {
      base.StartPolling();
      // When polling begins, a Dirty template is passed to the inherited DoRevert, while a clean
      // one leaves the current rows as they are.
      if (_t != null && _t.Dirty)
        DoRevert();
    }

    #endregion

    #region Member Variables

    private ListView ListViewMain;
    private ColumnHeader ColumnHeaderDescription;
    private ColumnHeader ColumnHeaderVersion;
    private ColumnHeader ColumnHeaderCrc;
    private OnuLoadInfoTemplate _t;
    private System.ComponentModel.IContainer components = null;

    #endregion
  }
}
