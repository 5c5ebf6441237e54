/*
 * Reads and writes MDIO registers and GPIO pins on a connected OLT through _olt.Functions, and
 * shows the GPIO change log kept by StateManager. Each Apply button writes the current inputs and,
 * on success, clicks the matching Refresh button so the panel shows the value read back from the
 * device. StartPolling rebuilds the log list and subscribes to the log's events, and StopPolling
 * unsubscribes. Log events are marshalled onto the control's thread with Invoke, and the whole
 * list is rebuilt each time.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
  public class OltMdioGpioPanel : TemplatedControl
  {
    /// <summary>
    /// Stays null when the parameterless constructor is used, and every MDIO and GPIO handler then
    /// does nothing.
    /// </summary>
    OltTemplate _olt = null;
    Button ButtonClearLog;
    GroupBox GroupBoxMdio;
    GroupBox GroupBoxGpio;
    GroupBox GroupBoxLog;
    ListView ListViewLog;
    ColumnHeader ColumnHeaderTime;
    ColumnHeader ColumnHeaderGpioPort;
    ColumnHeader ColumnHeaderNewValue;
    Label LabelMdioPort;
    ComboBox ComboBoxMdioPort;
    SharedControls.SpinnerWithUnits SpinnerMdioReg;
    Label LabelMdioReg;
    Label LabelMdioValue;
    SharedControls.SpinnerWithUnits SpinnerMdioValue;
    Label LabelMdioValHex;
    Button ButtonMdioApply;
    Button ButtonMdioRefresh;
    Button ButtonGpioRefresh;
    SharedControls.SpinnerWithUnits SpinnerGpioData;
    Label LabelGpioData;
    Label LabelGpioDir;
    Label LabelGpioPort;
    Button ButtonGpioApply;
    SharedControls.SpinnerWithUnits SpinnerGpioPort;
    RadioButton RadioButtonGpioInput;
    RadioButton RadioButtonGpioOutput;
    GpioChangeLog.Entry _lastEntry = null;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public OltMdioGpioPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// InitializeComponent is not called here, so FinishConstruction must run before any control
    /// field is touched.
    /// </summary>
    public OltMdioGpioPanel(OltTemplate pOlt) 
    {
      _olt = pOlt;
    }

    public override void FinishConstruction()
    {
      InitializeComponent();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool pDisposing)
    {
      if (pDisposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(pDisposing);
    }

    private void InitializeComponent()
    {
      this.ButtonClearLog = new System.Windows.Forms.Button();
      this.GroupBoxMdio = new System.Windows.Forms.GroupBox();
      this.ButtonMdioRefresh = new System.Windows.Forms.Button();
      this.LabelMdioValHex = new System.Windows.Forms.Label();
      this.SpinnerMdioValue = new SharedControls.SpinnerWithUnits();
      this.LabelMdioValue = new System.Windows.Forms.Label();
      this.SpinnerMdioReg = new SharedControls.SpinnerWithUnits();
      this.LabelMdioReg = new System.Windows.Forms.Label();
      this.ComboBoxMdioPort = new System.Windows.Forms.ComboBox();
      this.LabelMdioPort = new System.Windows.Forms.Label();
      this.ButtonMdioApply = new System.Windows.Forms.Button();
      this.GroupBoxGpio = new System.Windows.Forms.GroupBox();
      this.RadioButtonGpioOutput = new System.Windows.Forms.RadioButton();
      this.RadioButtonGpioInput = new System.Windows.Forms.RadioButton();
      this.SpinnerGpioPort = new SharedControls.SpinnerWithUnits();
      this.ButtonGpioRefresh = new System.Windows.Forms.Button();
      this.SpinnerGpioData = new SharedControls.SpinnerWithUnits();
      this.LabelGpioData = new System.Windows.Forms.Label();
      this.LabelGpioDir = new System.Windows.Forms.Label();
      this.LabelGpioPort = new System.Windows.Forms.Label();
      this.ButtonGpioApply = new System.Windows.Forms.Button();
      this.GroupBoxLog = new System.Windows.Forms.GroupBox();
      this.ListViewLog = new System.Windows.Forms.ListView();
      this.ColumnHeaderTime = new System.Windows.Forms.ColumnHeader();
      this.ColumnHeaderGpioPort = new System.Windows.Forms.ColumnHeader();
      this.ColumnHeaderNewValue = new System.Windows.Forms.ColumnHeader();
      this.GroupBoxMdio.SuspendLayout();
      this.GroupBoxGpio.SuspendLayout();
      this.GroupBoxLog.SuspendLayout();
      this.SuspendLayout();
      // 
      // ButtonClearLog
      // 
      this.ButtonClearLog.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
      this.ButtonClearLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonClearLog.Location = new System.Drawing.Point(8, 152);
      this.ButtonClearLog.Name = "ButtonClearLog";
      this.ButtonClearLog.TabIndex = 1;
      this.ButtonClearLog.Text = "{strClr}";
      this.ButtonClearLog.Click += new System.EventHandler(this.ButtonClearLog_Click);
      // 
      // GroupBoxMdio
      // 
      this.GroupBoxMdio.Controls.Add(this.ButtonMdioRefresh);
      this.GroupBoxMdio.Controls.Add(this.LabelMdioValHex);
      this.GroupBoxMdio.Controls.Add(this.SpinnerMdioValue);
      this.GroupBoxMdio.Controls.Add(this.LabelMdioValue);
      this.GroupBoxMdio.Controls.Add(this.SpinnerMdioReg);
      this.GroupBoxMdio.Controls.Add(this.LabelMdioReg);
      this.GroupBoxMdio.Controls.Add(this.ComboBoxMdioPort);
      this.GroupBoxMdio.Controls.Add(this.LabelMdioPort);
      this.GroupBoxMdio.Controls.Add(this.ButtonMdioApply);
      this.GroupBoxMdio.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.GroupBoxMdio.Location = new System.Drawing.Point(8, 8);
      this.GroupBoxMdio.Name = "GroupBoxMdio";
      this.GroupBoxMdio.Size = new System.Drawing.Size(176, 120);
      this.GroupBoxMdio.TabIndex = 0;
      this.GroupBoxMdio.TabStop = false;
      this.GroupBoxMdio.Text = "{strOltMdioGpioMdio}";
      // 
      // ButtonMdioRefresh
      // 
      this.ButtonMdioRefresh.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
      this.ButtonMdioRefresh.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonMdioRefresh.Location = new System.Drawing.Point(88, 88);
      this.ButtonMdioRefresh.Name = "ButtonMdioRefresh";
      this.ButtonMdioRefresh.TabIndex = 4;
      this.ButtonMdioRefresh.Text = "{strRefresh}";
      this.ButtonMdioRefresh.Click += new System.EventHandler(this.ButtonMdioRefresh_Click);
      // 
      // LabelMdioValHex
      // 
      this.LabelMdioValHex.Location = new System.Drawing.Point(48, 64);
      this.LabelMdioValHex.Name = "LabelMdioValHex";
      this.LabelMdioValHex.Size = new System.Drawing.Size(16, 20);
      this.LabelMdioValHex.TabIndex = 0;
      this.LabelMdioValHex.Text = "0x";
      this.LabelMdioValHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // SpinnerMdioValue
      // 
      this.SpinnerMdioValue.Hexadecimal = true;
      this.SpinnerMdioValue.LocalizableValues = new string[] {
        ""};
      this.SpinnerMdioValue.Location = new System.Drawing.Point(64, 64);
      this.SpinnerMdioValue.Maximum = new System.Decimal(new int[] {
        65535,
        0,
        0,
        0});
      this.SpinnerMdioValue.Minimum = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      this.SpinnerMdioValue.Multiplier = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      this.SpinnerMdioValue.Name = "SpinnerMdioValue";
      this.SpinnerMdioValue.Size = new System.Drawing.Size(96, 20);
      this.SpinnerMdioValue.TabIndex = 2;
      this.SpinnerMdioValue.ThousandsSeparator = true;
      this.SpinnerMdioValue.UnitsLabelWidth = 0;
      this.SpinnerMdioValue.Value = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      // 
      // LabelMdioValue
      // 
      this.LabelMdioValue.Location = new System.Drawing.Point(8, 64);
      this.LabelMdioValue.Name = "LabelMdioValue";
      this.LabelMdioValue.Size = new System.Drawing.Size(40, 20);
      this.LabelMdioValue.TabIndex = 0;
      this.LabelMdioValue.Text = "{strVal}:";
      this.LabelMdioValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // SpinnerMdioReg
      // 
      this.SpinnerMdioReg.LocalizableValues = new string[] {
        ""};
      this.SpinnerMdioReg.Location = new System.Drawing.Point(64, 40);
      this.SpinnerMdioReg.Maximum = new System.Decimal(new int[] {
        31,
        0,
        0,
        0});
      this.SpinnerMdioReg.Minimum = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      this.SpinnerMdioReg.Multiplier = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      this.SpinnerMdioReg.Name = "SpinnerMdioReg";
      this.SpinnerMdioReg.Size = new System.Drawing.Size(96, 20);
      this.SpinnerMdioReg.TabIndex = 1;
      this.SpinnerMdioReg.ThousandsSeparator = true;
      this.SpinnerMdioReg.UnitsLabelWidth = 0;
      this.SpinnerMdioReg.Value = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      // 
      // LabelMdioReg
      // 
      this.LabelMdioReg.Location = new System.Drawing.Point(8, 40);
      this.LabelMdioReg.Name = "LabelMdioReg";
      this.LabelMdioReg.Size = new System.Drawing.Size(54, 20);
      this.LabelMdioReg.TabIndex = 0;
      this.LabelMdioReg.Text = "{strOltMdioGpioReg}";
      this.LabelMdioReg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ComboBoxMdioPort
      // 
      this.ComboBoxMdioPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxMdioPort.Items.AddRange(new object[] {
        "EPON Port 0",
        "LNP Port 1"});
      this.ComboBoxMdioPort.Location = new System.Drawing.Point(40, 16);
      this.ComboBoxMdioPort.Name = "ComboBoxMdioPort";
      this.ComboBoxMdioPort.Size = new System.Drawing.Size(121, 21);
      this.ComboBoxMdioPort.TabIndex = 0;
      // 
      // LabelMdioPort
      // 
      this.LabelMdioPort.Location = new System.Drawing.Point(8, 16);
      this.LabelMdioPort.Name = "LabelMdioPort";
      this.LabelMdioPort.Size = new System.Drawing.Size(32, 20);
      this.LabelMdioPort.TabIndex = 0;
      this.LabelMdioPort.Text = "{strPrt}:";
      this.LabelMdioPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ButtonMdioApply
      // 
      this.ButtonMdioApply.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
      this.ButtonMdioApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonMdioApply.Location = new System.Drawing.Point(8, 88);
      this.ButtonMdioApply.Name = "ButtonMdioApply";
      this.ButtonMdioApply.TabIndex = 3;
      this.ButtonMdioApply.Text = "{strApply}";
      this.ButtonMdioApply.Click += new System.EventHandler(this.ButtonMdioApply_Click);
      // 
      // GroupBoxGpio
      // 
      this.GroupBoxGpio.Controls.Add(this.RadioButtonGpioOutput);
      this.GroupBoxGpio.Controls.Add(this.RadioButtonGpioInput);
      this.GroupBoxGpio.Controls.Add(this.SpinnerGpioPort);
      this.GroupBoxGpio.Controls.Add(this.ButtonGpioRefresh);
      this.GroupBoxGpio.Controls.Add(this.SpinnerGpioData);
      this.GroupBoxGpio.Controls.Add(this.LabelGpioData);
      this.GroupBoxGpio.Controls.Add(this.LabelGpioDir);
      this.GroupBoxGpio.Controls.Add(this.LabelGpioPort);
      this.GroupBoxGpio.Controls.Add(this.ButtonGpioApply);
      this.GroupBoxGpio.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.GroupBoxGpio.Location = new System.Drawing.Point(192, 8);
      this.GroupBoxGpio.Name = "GroupBoxGpio";
      this.GroupBoxGpio.Size = new System.Drawing.Size(176, 120);
      this.GroupBoxGpio.TabIndex = 1;
      this.GroupBoxGpio.TabStop = false;
      this.GroupBoxGpio.Text = "{strOltMdioGpioGpio}";
      // 
      // RadioButtonGpioOutput
      // 
      this.RadioButtonGpioOutput.Location = new System.Drawing.Point(112, 40);
      this.RadioButtonGpioOutput.Name = "RadioButtonGpioOutput";
      this.RadioButtonGpioOutput.Size = new System.Drawing.Size(56, 20);
      this.RadioButtonGpioOutput.TabIndex = 2;
      this.RadioButtonGpioOutput.Text = "{strOutput}";
      // 
      // RadioButtonGpioInput
      // 
      this.RadioButtonGpioInput.Checked = true;
      this.RadioButtonGpioInput.Location = new System.Drawing.Point(64, 40);
      this.RadioButtonGpioInput.Name = "RadioButtonGpioInput";
      this.RadioButtonGpioInput.Size = new System.Drawing.Size(48, 20);
      this.RadioButtonGpioInput.TabIndex = 1;
      this.RadioButtonGpioInput.TabStop = true;
      this.RadioButtonGpioInput.Text = "{strInput}";
      this.RadioButtonGpioInput.CheckedChanged += new System.EventHandler(this.RadioButtonGpioInput_CheckedChanged);
      // 
      // SpinnerGpioPort
      // 
      this.SpinnerGpioPort.LocalizableValues = new string[] {
        ""};
      this.SpinnerGpioPort.Location = new System.Drawing.Point(64, 16);
      this.SpinnerGpioPort.Maximum = new System.Decimal(new int[] {
        31,
        0,
        0,
        0});
      this.SpinnerGpioPort.Minimum = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      this.SpinnerGpioPort.Multiplier = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      this.SpinnerGpioPort.Name = "SpinnerGpioPort";
      this.SpinnerGpioPort.Size = new System.Drawing.Size(96, 20);
      this.SpinnerGpioPort.TabIndex = 0;
      this.SpinnerGpioPort.ThousandsSeparator = true;
      this.SpinnerGpioPort.UnitsLabelWidth = 0;
      this.SpinnerGpioPort.Value = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      // 
      // ButtonGpioRefresh
      // 
      this.ButtonGpioRefresh.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
      this.ButtonGpioRefresh.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonGpioRefresh.Location = new System.Drawing.Point(88, 88);
      this.ButtonGpioRefresh.Name = "ButtonGpioRefresh";
      this.ButtonGpioRefresh.TabIndex = 5;
      this.ButtonGpioRefresh.Text = "{strRefresh}";
      this.ButtonGpioRefresh.Click += new System.EventHandler(this.ButtonGpioRefresh_Click);
      // 
      // SpinnerGpioData
      // 
      this.SpinnerGpioData.Enabled = false;
      this.SpinnerGpioData.Hexadecimal = true;
      this.SpinnerGpioData.LocalizableValues = new string[] {
        ""};
      this.SpinnerGpioData.Location = new System.Drawing.Point(64, 64);
      this.SpinnerGpioData.Maximum = new System.Decimal(new int[] {
        1,
        0,
        0,
        0});
      this.SpinnerGpioData.Minimum = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      this.SpinnerGpioData.Multiplier = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      this.SpinnerGpioData.Name = "SpinnerGpioData";
      this.SpinnerGpioData.Size = new System.Drawing.Size(96, 20);
      this.SpinnerGpioData.TabIndex = 3;
      this.SpinnerGpioData.ThousandsSeparator = true;
      this.SpinnerGpioData.UnitsLabelWidth = 0;
      this.SpinnerGpioData.Value = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
      // 
      // LabelGpioData
      // 
      this.LabelGpioData.Location = new System.Drawing.Point(8, 64);
      this.LabelGpioData.Name = "LabelGpioData";
      this.LabelGpioData.Size = new System.Drawing.Size(56, 20);
      this.LabelGpioData.TabIndex = 0;
      this.LabelGpioData.Text = "{strVal}:";
      this.LabelGpioData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LabelGpioDir
      // 
      this.LabelGpioDir.Location = new System.Drawing.Point(8, 40);
      this.LabelGpioDir.Name = "LabelGpioDir";
      this.LabelGpioDir.Size = new System.Drawing.Size(54, 20);
      this.LabelGpioDir.TabIndex = 0;
      this.LabelGpioDir.Text = "{strDir}:";
      this.LabelGpioDir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LabelGpioPort
      // 
      this.LabelGpioPort.Location = new System.Drawing.Point(8, 16);
      this.LabelGpioPort.Name = "LabelGpioPort";
      this.LabelGpioPort.Size = new System.Drawing.Size(56, 20);
      this.LabelGpioPort.TabIndex = 0;
      this.LabelGpioPort.Text = "{strPrt}:";
      this.LabelGpioPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ButtonGpioApply
      // 
      this.ButtonGpioApply.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
      this.ButtonGpioApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonGpioApply.Location = new System.Drawing.Point(8, 88);
      this.ButtonGpioApply.Name = "ButtonGpioApply";
      this.ButtonGpioApply.TabIndex = 4;
      this.ButtonGpioApply.Text = "{strApply}";
      this.ButtonGpioApply.Click += new System.EventHandler(this.ButtonGpioApply_Click);
      // 
      // GroupBoxLog
      // 
      this.GroupBoxLog.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right);
      this.GroupBoxLog.Controls.Add(this.ListViewLog);
      this.GroupBoxLog.Controls.Add(this.ButtonClearLog);
      this.GroupBoxLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.GroupBoxLog.Location = new System.Drawing.Point(8, 136);
      this.GroupBoxLog.Name = "GroupBoxLog";
      this.GroupBoxLog.Size = new System.Drawing.Size(472, 184);
      this.GroupBoxLog.TabIndex = 2;
      this.GroupBoxLog.TabStop = false;
      this.GroupBoxLog.Text = "{strOltMdioGpioLog}";
      // 
      // ListViewLog
      // 
      this.ListViewLog.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right);
      this.ListViewLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.ColumnHeaderTime,
        this.ColumnHeaderGpioPort,
        this.ColumnHeaderNewValue});
      this.ListViewLog.Location = new System.Drawing.Point(8, 16);
      this.ListViewLog.Name = "ListViewLog";
      this.ListViewLog.Size = new System.Drawing.Size(456, 128);
      this.ListViewLog.TabIndex = 0;
      this.ListViewLog.View = System.Windows.Forms.View.Details;
      // 
      // ColumnHeaderTime
      // 
      this.ColumnHeaderTime.Text = "{strTime}";
      this.ColumnHeaderTime.Width = 200;
      // 
      // ColumnHeaderGpioPort
      // 
      this.ColumnHeaderGpioPort.Text = "{strOltMdioGpioGpioPort}";
      this.ColumnHeaderGpioPort.Width = 75;
      // 
      // ColumnHeaderNewValue
      // 
      this.ColumnHeaderNewValue.Text = "{strOltMdioGpioNewVal}";
      this.ColumnHeaderNewValue.Width = 75;
      // 
      // OltMdioGpioPanel
      // 
      this.Controls.Add(this.GroupBoxLog);
      this.Controls.Add(this.GroupBoxGpio);
      this.Controls.Add(this.GroupBoxMdio);
      this.DockPadding.All = 4;
      this.Name = "OltMdioGpioPanel";
      this.Size = new System.Drawing.Size(488, 326);
      this.Load += new System.EventHandler(this.OltMdioGpioPanel_Load);
      this.GroupBoxMdio.ResumeLayout(false);
      this.GroupBoxGpio.ResumeLayout(false);
      this.GroupBoxLog.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Nothing on this panel is template-backed, so apply and revert are both reported as
    /// unavailable.
    /// </summary>
    public override bool CanApply
    {
      get { return false; }
    }

    public override bool CanRevert
    {
      get { return false; }
    }

    public override PcHostGui.Templates.DeviceTemplate Template
    {
      get
      {
        return null;
      }
      set
      {
      }
    }

    public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
    {
      return false;
    }

    public override void RevertWidgets()
    {
    }

    /// <summary>
    /// The list is filled from the current log before subscribing, so later additions or clears
    /// trigger a full rebuild.
    /// </summary>
    public override void StartPolling()
    {
      base.StartPolling();
      UpdateLogPanel();
      AttachHandlers();
    }

    public override void StopPolling()
    {
      base.StopPolling();
      DetachHandlers();
    }

    private void AttachHandlers()
    {
      if (StateManager != null)
      {
        StateManager.GpioChangeLog.EntryAdded += new GpioChangeLog.EntryAddedHandler(GpioChangeLog_EntryAdded);
        StateManager.GpioChangeLog.EntriesCleared += new EventHandler(GpioChangeLog_EntriesCleared);
      }
    }

    private void DetachHandlers()
    {
      if (StateManager != null)
      {
        // Removing with a fresh delegate works because delegates compare equal when they share the
        // same target and method.
        StateManager.GpioChangeLog.EntryAdded -= new GpioChangeLog.EntryAddedHandler(GpioChangeLog_EntryAdded);
        StateManager.GpioChangeLog.EntriesCleared -= new EventHandler(GpioChangeLog_EntriesCleared);
      }
    }

    private void UpdateLogPanel()
    {
      if (StateManager == null)
        return;
      
      ListViewLog.BeginUpdate();
      ListViewLog.Items.Clear();
      foreach (GpioChangeLog.Entry logEntry in StateManager.GpioChangeLog)
      {
        // Inserting at index 0 reverses the log order, so a log holding A, B, C shows C, B, A. The
        // time parts are not zero-padded, so 9:05:03 shows as "9:5:3".
        ListViewLog.Items.Insert(0, new ListViewItem(new string[] { string.Format("{0} {1}:{2}:{3}", logEntry.Time.ToShortDateString(), logEntry.Time.Hour, logEntry.Time.Minute, logEntry.Time.Second), logEntry.GpioPort.ToString(), logEntry.Value ? "1" : "0" }));
      }
      ListViewLog.EndUpdate();
    }

    private void GpioChangeLog_EntryAdded(GpioChangeLog.Entry pEntry)
    {
      _lastEntry = pEntry;
      // Invoke blocks the caller until the rebuild has run on the control's thread. The rebuild
      // re-reads the whole log instead of appending pEntry.
      Invoke(new MethodInvoker(DoOnEntryAdded));
    }

    private void DoOnEntryAdded()
    {
      UpdateLogPanel();
    }

    private void GpioChangeLog_EntriesCleared(object pSender, EventArgs e)
    {
      Invoke(new MethodInvoker(DoOnEntriesCleared));
    }

    private void DoOnEntriesCleared()
    {
      UpdateLogPanel();
    }

    private void ButtonClearLog_Click(object pSender, System.EventArgs e)
    {
      if (StateManager != null)
        StateManager.GpioChangeLog.Clear();
    }

    private void OltMdioGpioPanel_Load(object pSender, System.EventArgs e)
    {
      // Without a selection SelectedIndex stays at -1, and GetCurrentMdioPort would cast that to
      // 65535.
      ComboBoxMdioPort.SelectedIndex = 0;
    }

    /// <summary>
    /// The MDIO port selection above is a combo-box, so convert its index back
    /// to a port id - EPON is 0 LNP is 1
    /// </summary>
    private UInt16 GetCurrentMdioPort()
    {
      return (UInt16)ComboBoxMdioPort.SelectedIndex;
    }

        private void ButtonMdioApply_Click(object pSender, System.EventArgs e)
    {
      if (_olt != null && _olt.IsConnected)
      {
        // The spinners limit the register to 0..31 and the value to 0..65535, so both UInt16 casts
        // fit.
        if (_olt.Functions.SetMdioRegister(GetCurrentMdioPort(), (UInt16)SpinnerMdioReg.Value, (UInt16)SpinnerMdioValue.Value))
          ButtonMdioRefresh.PerformClick();
      }
    }

    private void ButtonMdioRefresh_Click(object pSender, System.EventArgs e)
    {
      if (_olt != null && _olt.IsConnected)
      {
        UInt16 val;
        if (_olt.Functions.GetMdioRegister(GetCurrentMdioPort(), (UInt16)SpinnerMdioReg.Value, out val))
          SpinnerMdioValue.Value = (Decimal)val;
      }
    }

    private void ButtonGpioApply_Click(object pSender, System.EventArgs e)
    {
      if (_olt != null && _olt.IsConnected)
      {
        // The second argument is the direction, and true means input. Because choosing input
        // forces the data spinner to 0, an input write always sends false as the data.
        if (_olt.Functions.SetGpioRegister((byte)SpinnerGpioPort.Value, RadioButtonGpioInput.Checked, SpinnerGpioData.Value == 1))
          ButtonGpioRefresh.PerformClick();
      }
    }

    private void ButtonGpioRefresh_Click(object pSender, System.EventArgs e)
    {
      if (_olt != null && _olt.IsConnected)
      {
        bool dir;
        bool val;
        if (_olt.Functions.GetGpioRegister((byte)SpinnerGpioPort.Value, out dir, out val))
        {
          // A true direction maps to input, which matches the SetGpioRegister argument.
          if (dir)
            RadioButtonGpioInput.Checked = true;
          else
            RadioButtonGpioOutput.Checked = true;

          // Setting Checked above may fire RadioButtonGpioInput_CheckedChanged, which zeroes the
          // spinner and enables or disables it. This line then overwrites the spinner with the
          // value read back.
          SpinnerGpioData.Value = (Decimal)(val ? 1 : 0);
        }
      }
    }

    private void RadioButtonGpioInput_CheckedChanged(object pSender, System.EventArgs e)
    {
      // This handler also runs when Output is chosen, because Input becomes unchecked. That
      // enables the data spinner.
      if (RadioButtonGpioInput.Checked)
      {
        SpinnerGpioData.Value = 0;
        SpinnerGpioData.Enabled = false;
      }
      else
      {
        SpinnerGpioData.Enabled = true;
      }
    }
  }
}
