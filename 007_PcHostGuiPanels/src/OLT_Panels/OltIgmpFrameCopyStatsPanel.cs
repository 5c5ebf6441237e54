namespace PcHostGui.Panels.OLT_Panels
{
  /// <summary>
  /// Class for OLT IGMP Frame Copy statistics panel.
  /// </summary>
  public class OltIgmpFrameCopyStatsPanel : TemplatedControl
  {
    /// <summary>
    /// Default constructor that builds the widgets.
    /// </summary>
    public OltIgmpFrameCopyStatsPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Custom constructor.
    /// </summary>
    /// <param name="pTemplate">Template that this panel uses.</param>
    public OltIgmpFrameCopyStatsPanel(PcHostGui.Templates.OLT_Templates.OltIgmpFrameCopyStatsTemplate pTemplate)
    {
      // This constructor does not build the widgets; FinishConstruction must run before any widget
      // is touched.
      _t = pTemplate;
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
      this.TreeViewMain = new System.Windows.Forms.TreeView();
      this.CheckBoxClearOnRead = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // TreeViewMain
      // 
      this.TreeViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.TreeViewMain.HideSelection = false;
      this.TreeViewMain.ImageIndex = -1;
      this.TreeViewMain.Location = new System.Drawing.Point(4, 4);
      this.TreeViewMain.Name = "TreeViewMain";
      this.TreeViewMain.SelectedImageIndex = -1;
      this.TreeViewMain.Size = new System.Drawing.Size(488, 320);
      this.TreeViewMain.TabIndex = 0;
      // 
      // CheckBoxClearOnRead
      // 
      this.CheckBoxClearOnRead.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.CheckBoxClearOnRead.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBoxClearOnRead.Location = new System.Drawing.Point(4, 328);
      this.CheckBoxClearOnRead.Name = "CheckBoxClearOnRead";
      this.CheckBoxClearOnRead.Size = new System.Drawing.Size(204, 20);
      this.CheckBoxClearOnRead.TabIndex = 1;
      this.CheckBoxClearOnRead.Text = "{strOltIgmpFrmCpyStatsClrOnRead}";
      // 
      // OltIgmpFrameCopyStatsPanel
      // 
      this.Controls.Add(this.CheckBoxClearOnRead);
      this.Controls.Add(this.TreeViewMain);
      this.DockPadding.All = 4;
      this.Name = "OltIgmpFrameCopyStatsPanel";
      this.Size = new System.Drawing.Size(496, 352);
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
      get { return true; }
    }

    /// <summary>
    /// Get/set the template for this panel.
    /// </summary>
    public override PcHostGui.Templates.DeviceTemplate Template
    {
      get { return _t; }
      set
      {
        // A template of any other type is ignored, and the current one is kept.
        if (value == null || value is PcHostGui.Templates.OLT_Templates.OltIgmpFrameCopyStatsTemplate)
        {
          _t = value as PcHostGui.Templates.OLT_Templates.OltIgmpFrameCopyStatsTemplate;
        }
      }
    }

    // Can this panel handle a template of this type?
    public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
    {
      return pTemplate is PcHostGui.Templates.OLT_Templates.OltIgmpFrameCopyStatsTemplate;
    }

    /// <summary>
    /// Update the widgets from its Template.
    /// </summary>
    public override void RevertWidgets()
    {
      if (_t == null)
      {
        return;
      }

      // Rebuild the tree on the UI thread.
      Invoke(new System.Windows.Forms.MethodInvoker(RevertWidgetsGui));
    }

    /// <summary>
    /// This function runs on the UI thread.
    /// </summary>
    private void RevertWidgetsGui()
    {
      // Remember the current selected node.
      string lastSelected = null;
      if (TreeViewMain.SelectedNode != null)
      {
        // FullPath is built from node texts, so the selection survives the rebuild only if the
        // same label text comes back. Changed counter values change the leaf text and lose the
        // selection there.
        lastSelected = TreeViewMain.SelectedNode.FullPath;
      }

      // Clear out the contents and rebuild it.
      TreeViewMain.BeginUpdate();
      // Clearing between BeginUpdate and EndUpdate stops the tree from repainting once per added
      // node.
      TreeViewMain.Nodes.Clear();

      // Engage!
      for (int i = 0; i < _t.VlanStats.Count; ++i)
      {
        // VLANs without a name yet, or with no name list at all, are left out rather than shown
        // under a placeholder. This is the case until UpdateVlanNames has run.
        if (_vlanNames != null  &&  i < _vlanNames.Count)
        {
          string aName = _vlanNames[i];
          TreeViewMain.Nodes.Add(GetNodeFor(aName, _t.VlanStats[i]));
        }
      }

      // Restore the last selected node, if it was found.
      if (lastSelected != null)
      {
        System.Windows.Forms.TreeNode selected = ForFullPath(TreeViewMain.Nodes, lastSelected);
        if (selected != null)
        {
          TreeViewMain.SelectedNode = selected;
        }
      }

      // Refresh the TreeView.
      TreeViewMain.EndUpdate();
    }

    /// <summary>
    /// Get the node from the path in <paramref name="pPath"/>.
    /// </summary>
    /// <param name="pBase">Where to look.</param>
    /// <param name="pPath">The full path to the node.</param>
    /// <returns></returns>
    private System.Windows.Forms.TreeNode ForFullPath(System.Windows.Forms.TreeNodeCollection pBase, string pPath)
    {
      // Find the next backslash.
      int pos = pPath.IndexOf('\\');

      // If there were no more backslashes, just look for this node here.
      if (pos < 0)
      {
        foreach (System.Windows.Forms.TreeNode n in pBase)
        {
          if (n.Text == pPath)
          {
            return n;
          }
        }
        // It couldn't be found.
      }

      // Look for the first part here, then recurse to it for the rest.
      else
      {
        string first = pPath.Substring(0, pos);
        foreach (System.Windows.Forms.TreeNode n in pBase)
        {
          if (n.Text == first)
          {
            // The recursion follows only the first node whose text matches. A later sibling with
            // the same text is never searched.
            return ForFullPath(n.Nodes, pPath.Substring(pos + 1));
          }
        }
        // It couldn't be found.
      }

      // Return not found.
      return null;
    }

    /// <summary>
    /// Get a TreeNode for the given Vlan.
    /// </summary>
    /// <param name="pName">The name of this Vlan.</param>
    /// <param name="pData">The counters for this Vlan.</param>
    /// <returns>The node.</returns>
    private System.Windows.Forms.TreeNode GetNodeFor(string pName, 
      PcHostGui.Templates.OLT_Templates.OltIgmpFrameCopyStatsTemplate.OneVlan pData)
    {
      return new System.Windows.Forms.TreeNode(pName)
      {
        Nodes = 
        { 
          GetNodeFor(PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsFrmGen"), pData.Generated), 
          GetNodeFor(PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsFrmProc"), pData.Processed),
          GetNodeFor(PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsFrmRec"), pData.Received), 
          GetNodeFor(PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsFrmRecF"), pData.ReceivedForwarded),
          GetNodeFor(PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsFrmGenF"), pData.GeneratedForwarded), 
          GetNodeFor(PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsFrmGenT"), pData.GeneratedTransmitted) 
        }
      };
    }
    
    /// <summary>
    /// Get a TreeNode for the given type.
    /// </summary>
    /// <param name="pName">The name of this type.</param>
    /// <param name="pData">The stats for this type.</param>
    /// <returns>The node.</returns>
    private System.Windows.Forms.TreeNode GetNodeFor(string pName,
      PcHostGui.Templates.OLT_Templates.OltIgmpFrameCopyStatsTemplate.OneType pData)
    {
      System.Windows.Forms.TreeNode ret = new System.Windows.Forms.TreeNode(pName);
      ret.Nodes.Add(new System.Windows.Forms.TreeNode(
        PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsDnRpt", pData.DownstreamReport)));
      ret.Nodes.Add(new System.Windows.Forms.TreeNode(
        PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsDnLv", pData.DownstreamLeave)));
      ret.Nodes.Add(new System.Windows.Forms.TreeNode(
        PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsDnQry", pData.DownstreamQuery)));
      ret.Nodes.Add(new System.Windows.Forms.TreeNode(
        PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsDnUnk", pData.DownstreamUnknown)));
      ret.Nodes.Add(new System.Windows.Forms.TreeNode(
        PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsUpRpt", pData.UpstreamReport)));
      ret.Nodes.Add(new System.Windows.Forms.TreeNode(
        PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsUpLv", pData.UpstreamLeave)));
      ret.Nodes.Add(new System.Windows.Forms.TreeNode(
        PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsUpQry", pData.UpstreamQuery)));
      ret.Nodes.Add(new System.Windows.Forms.TreeNode(
        PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyStatsUpUnk", pData.UpstreamUnknown)));
      return ret;
    }
    
    /// <summary>
    /// Start getting updates on this panel's widgets/Template.
    /// </summary>
    public override void StartPolling()
    {
      base.StartPolling();
      // Being polled can change the VLAN names.
      if (_t != null)
      {
        // Subscribe before the dirty check, so a change caused by the Revert below already reaches
        // the handler.
        _t.Olt.IgmpVlans.ChangeSignaled += IgmpVlans_ChangeSignaled;

        if (_t.Olt.IgmpVlans.Dirty)
        {
          // A revert of the VLAN list is expected to signal a change, which rebuilds the names
          // through the handler. Only a clean list builds them here directly.
          _t.Olt.IgmpVlans.Revert();
        }
        else
        {
          UpdateVlanNames();
        }
      }

      // If there's something dirty, revert it now.
      if (_t != null  &&  _t.Dirty)
      {
        // The counters are read with the current clear-on-read setting, so starting to poll may
        // clear them on the device.
        DoRevert();
      }
    }
    
    /// <summary>
    /// Stop getting updates on this panel's widgets/Template.
    /// </summary>
    public override void StopPolling()
    {
      base.StopPolling();
      // Being polled can change the VLAN names.
      if (_t != null)
      {
        // Unsubscribe to match StartPolling, so a hidden panel no longer rebuilds its tree on VLAN
        // changes.
        _t.Olt.IgmpVlans.ChangeSignaled -= IgmpVlans_ChangeSignaled;
      }
    }

    /// <summary>
    /// Do a revert for the associated Template.
    /// </summary>
    public override void DoRevert()
    {
      if (_t != null  &&  _t.IsConnected)
      {
        // When the box is checked, each read also resets the device counters, so values show only
        // what happened since the last read.
        _t.RevertStats(CheckBoxClearOnRead.Checked);
      }
    }

    /// <summary>
    /// The VLANs may have changed.
    /// </summary>
    /// <param name="pSender"></param>
    /// <param name="e"></param>
    private void IgmpVlans_ChangeSignaled(object pSender, System.EventArgs e)
    {
      // Without a window handle the Invoke in RevertWidgets would fail. The names are rebuilt on
      // the next StartPolling instead.
      if (IsHandleCreated)
      {
        UpdateVlanNames();
      }
    }

    /// <summary>
    /// Build the VLAN name list.
    /// </summary>
    private void UpdateVlanNames()
    {
      _vlanNames = new System.Collections.Generic.List<string>();

      foreach (PcHostGui.Templates.OLT_Templates.OltIgmpVlanTemplate.IgmpVlan v in _t.Olt.IgmpVlans.Vlans)
      {
        ushort vid  = (ushort)(v.NetworkVid & 0x0fff);
        // The top three bits are the priority and the low twelve the VLAN ID; bit 12 goes into
        // neither. For example, 0x6064 gives priority 3 and VID 100.
        ushort prio = (ushort)((v.NetworkVid & 0xe000) >> 13);
        _vlanNames.Add(
          string.Format("{0}: {1}, {2}: {3}", 
          PcHostGui.Localization.Loc.Str("strCos"), prio,
          PcHostGui.Localization.Loc.Str("strVidShort"), vid));
      }
      // The catch-all name is added last, so it lines up with a final counter entry after the
      // named VLANs. Its index equals the number of configured VLANs.
      _vlanNames.Add(PcHostGui.Localization.Loc.Str("strOltIgmpFrmCpyUnkVlans"));

      // The tree is rebuilt at once, so the new names show without waiting for the next stats
      // read.
      RevertWidgets();
    }
    #endregion

    private System.Windows.Forms.TreeView TreeViewMain;
    private System.Windows.Forms.CheckBox CheckBoxClearOnRead;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Our template.
    /// </summary>
    private PcHostGui.Templates.OLT_Templates.OltIgmpFrameCopyStatsTemplate _t;

    /// <summary>
    /// The names of all of the VLANs we can have counters for.
    /// </summary>
    private System.Collections.Generic.List<string> _vlanNames = null;
  }
}
