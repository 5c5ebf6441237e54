/*
 * Hosts several TemplatedControls, one per tab, and lets the whole tab set act as a single
 * TemplatedControl by forwarding apply, revert, template and polling calls to the control on the
 * selected tab. Populate must run first; it parks each control in its TabPage.Tag.
 * FinishConstruction then finishes, docks and inserts each control into its page, and forwards its
 * ActionDesired through PostActionDesired. A tab switch raises a cancellable SelectionChanging,
 * stops polling on the previous tab's control, starts it on the new one, and then raises
 * SelectionChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Utilities;
using PcHostGui.Localization;
using PcHostGui.Templates;
using SharedControls;


namespace PcHostGui.Panels
{
  public class TemplatedTabControl : TemplatedControl
  {
    #region Externally Exposed Methods and Events

    /// <summary>
    /// Reads the selected tab on the control's thread through a synchronous Invoke. It returns null
    /// when no tab is selected, or when the page has no child yet, as happens before
    /// FinishConstruction.
    /// </summary>
    public TemplatedControl FrontControl
    {
      get
      {
        TemplatedControl retVal = null;
        Invoke(new MethodInvoker(delegate
        {
          if (TabControlMain.SelectedTab != null && TabControlMain.SelectedTab.Controls.Count > 0)
          {
            retVal = (TemplatedControl)TabControlMain.SelectedTab.Controls[0];
          }
        }));
        return retVal;
      }
    }

    public List<string> TabNames
    {
      get
      {
        List<string> retLst = new List<string>();
        foreach (TabPage p in TabControlMain.TabPages)
        {
          retLst.Add(p.Text);
        }
        return retLst;
      }
    }

    public int TabCount
    {
      get
      {
        return TabControlMain.TabCount;
      }
    }

    public int SelectedIndex
    {
      get
      {
        return TabControlMain.SelectedIndex;
      }
      set
      {
        // An out-of-range index, including -1, is ignored rather than clearing the selection.
        if (value >= 0 && value < TabControlMain.TabCount)
          TabControlMain.SelectedIndex = value;
      }
    }

    public event EventHandler SelectionChanged;

    public event CancelEventHandler SelectionChanging;

    #endregion

    #region Construction/Destruction

    public TemplatedTabControl()
    {
      InitializeComponent();
    }

    public override void FinishConstruction()
    {
      foreach (TabPage p in TabControlMain.TabPages)
      {
        // Populate sets Tag only for non-null controls, so every page reached here holds one.
        TemplatedControl tc = (TemplatedControl)p.Tag;
        tc.FinishConstruction();
        tc.Dock = DockStyle.Fill;
        tc.BackColor = SharedControlCommon.GetTabBackgroundColor();
        tc.StateManager = StateManager;
        // Each child's action request is raised again from this control, with the same thread
        // flag, action and arguments.
        tc.ActionDesired += delegate(TemplatedControl sender, ActionDesiredEventArgs e) { PostActionDesired(e.PerformOnGuiThread, e.Action, e.Arguments); };
        p.Controls.Add(tc);
      }
    }

    #endregion

    #region Template Editing Methods

    public override bool CanApply
    {
      get
      {
        // FrontControl is read twice here, each time through Invoke. When there is no front
        // control, nothing can be applied.
        if (FrontControl != null)
          return FrontControl.CanApply;
        return false;
      }
    }

    public override bool CanRevert
    {
      get
      {
        if (FrontControl != null)
          return FrontControl.CanRevert;
        return false;
      }
    }

    public override DeviceTemplate Template
    {
      get
      {
        if (FrontControl != null)
          return FrontControl.Template;
        return null;
      }
    }

    public override StateManager StateManager
    {
      get
      {
        return base.StateManager;
      }
      set
      {
        base.StateManager = value;
        // Reaches only pages whose control has already been inserted. Pages still waiting for
        // FinishConstruction get the manager there instead.
        foreach (TabPage p in TabControlMain.TabPages)
        {
          if (p.Controls.Count > 0)
          {
            TemplatedControl tc = (TemplatedControl)p.Controls[0];
            tc.StateManager = value;
          }
        }
      }
    }

    public override bool CanEditTemplate(Template pTemplate)
    {
      if (FrontControl != null)
        return FrontControl.CanEditTemplate(pTemplate);
      return false;
    }

    public override void RevertWidgets()
    {
      if (FrontControl != null)
        FrontControl.RevertWidgets();
    }

    public override void StartPolling()
    {
      base.StartPolling();
      // Polling starts only on the front control. Controls on other tabs are stopped by the
      // selection handler when their tab is left.
      if (FrontControl != null)
        FrontControl.StartPolling();
    }

    public override void StopPolling()
    {
      base.StopPolling();
      if (FrontControl != null)
        FrontControl.StopPolling();
    }

    public override void DoApply()
    {
      if (FrontControl != null)
        FrontControl.DoApply();
    }

    public override void DoRevert()
    {
      if (FrontControl != null)
        FrontControl.DoRevert();
    }

    #endregion

    #region Tinkering methods

    public void Populate(IList<string> pTabNames, IList<TemplatedControl> pControls)
    {
      // Loops over pTabNames, so pControls must be at least as long. Null controls are skipped, so
      // a tab index may differ from its list index: names A, B, C with B null give tab A at 0 and
      // tab C at 1.
      for (int loop = 0; loop < pTabNames.Count; ++loop)
      {
        if (pControls[loop] == null)
          continue;
        TabPage p = new TabPage(pTabNames[loop]);
        p.Tag = pControls[loop];
        TabControlMain.TabPages.Add(p);
      }
    }

    #endregion

    #region Common Method Overrides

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

    #endregion

    #region Private Methods & Event Handlers

    private void InitializeComponent()
    {
      this.TabControlMain = new System.Windows.Forms.TabControl();
      this.SuspendLayout();
      // 
      // TabControlMain
      // 
      this.TabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TabControlMain.Location = new System.Drawing.Point(0, 0);
      this.TabControlMain.Name = "TabControlMain";
      this.TabControlMain.SelectedIndex = 0;
      this.TabControlMain.Size = new System.Drawing.Size(496, 352);
      this.TabControlMain.TabIndex = 0;
      this.TabControlMain.SelectedIndexChanged += new System.EventHandler(this.TabControlMain_SelectedIndexChanged);
      // 
      // TemplatedTabControl
      // 
      this.Controls.Add(this.TabControlMain);
      this.Name = "TemplatedTabControl";
      this.Size = new System.Drawing.Size(496, 352);
      this.ResumeLayout(false);

    }

    private void TabControlMain_SelectedIndexChanged(object pSender, EventArgs e)
    {
      CancelEventArgs args = new CancelEventArgs();
      OnSelectionChanging(args);
      if (args.Cancel)
      {
        // Setting SelectedTab back to the previous tab raises SelectedIndexChanged again for that
        // tab. With no earlier selection, the new tab stays selected.
        if (_lastSelected >= 0)
          TabControlMain.SelectedTab = TabControlMain.TabPages[_lastSelected];
        return;
      }

      if (_lastSelected >= 0)
      {
        // Relies on the old page already holding its control, which is true once
        // FinishConstruction has run.
        Control oldTab = TabControlMain.TabPages[_lastSelected].Controls[0];
        ((TemplatedControl)oldTab).StopPolling();
      }
      
      // FrontControl now resolves to the newly selected tab's control, so this call starts polling
      // there.
      StartPolling();
      
      // Recorded after the stop step, so the next change stops this tab; the initial -1 means the
      // first change stops nothing.
      _lastSelected = TabControlMain.SelectedIndex;
      
      OnSelectionChanged();
    }

    private void OnSelectionChanged()
    {
      if (SelectionChanged != null)
        SelectionChanged(this, EventArgs.Empty);
    }

    private void OnSelectionChanging(CancelEventArgs e)
    {
      if (SelectionChanging != null)
        SelectionChanging(this, e);
    }
    #endregion

    #region Member Variables

    private TabControl TabControlMain;
    /// <summary>
    /// Index of the tab that was selected before the current change, or -1 before any change has
    /// been handled.
    /// </summary>
    int _lastSelected = -1;
    private System.ComponentModel.IContainer components = null;

    #endregion
  }
}
