/*
 * Edits two lists on a bridging template, VLAN tags and their translated tags, kept as pairs by
 * index. Add appends to both lists and Delete removes the same index from both. Each of them then
 * calls RefreshControl, which rebuilds the list view from the template. UpdateButtonEnabledness
 * then compares VlanMain's value with the first column to decide which button works. With no
 * template set, the list stays empty and the buttons do not change it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Panels.Link_Panels.Bridging
{
  public class TranslatedVlanPanel : System.Windows.Forms.UserControl
	{
    #region Properties
    // Our template.
    public LinkBridgingModeTemplate Template
    {
      get { return _t; }
      set { _t = value; }
    }

    // Indicates if our list is visible.
    public bool ListVisible
    {
      get { return GroupBoxList.Visible; }
      set { GroupBoxList.Visible = value; }
    }
    #endregion

		private System.ComponentModel.Container components = null;
    /// <summary>
    /// Shared by RefreshControl and both button handlers; each of them skips template access while
    /// it is null.
    /// </summary>
    private Templates.Link_Templates.LinkBridgingModeTemplate _t = null;
		private Utilities.VlanControl VlanMain;
		private System.Windows.Forms.Label LabelVlan;
		private System.Windows.Forms.Label LabelHexTag;
		private System.Windows.Forms.GroupBox GroupBoxList;
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.ColumnHeader ColumnHeaderVlan;
		private System.Windows.Forms.ColumnHeader ColumnHeaderTrans;
		private System.Windows.Forms.Label LabelTransHexTag;
		private System.Windows.Forms.Label LabelTransVlan;
		private Utilities.VlanControl VlanTrans;
		private System.Windows.Forms.Button ButtonAdd;
		private System.Windows.Forms.Button ButtonDelete;

    public TranslatedVlanPanel()
    {
      InitializeComponent();
    }
    #region Disposal
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
    #endregion
    #region Device-designer code
		private void InitializeComponent()
		{
      this.VlanMain = new Utilities.VlanControl();
      this.LabelVlan = new System.Windows.Forms.Label();
      this.LabelHexTag = new System.Windows.Forms.Label();
      this.ButtonAdd = new System.Windows.Forms.Button();
      this.GroupBoxList = new System.Windows.Forms.GroupBox();
      this.ListViewMain = new System.Windows.Forms.ListView();
      this.ColumnHeaderVlan = new System.Windows.Forms.ColumnHeader();
      this.ColumnHeaderTrans = new System.Windows.Forms.ColumnHeader();
      this.LabelTransHexTag = new System.Windows.Forms.Label();
      this.LabelTransVlan = new System.Windows.Forms.Label();
      this.VlanTrans = new Utilities.VlanControl();
      this.ButtonDelete = new System.Windows.Forms.Button();
      this.GroupBoxList.SuspendLayout();
      this.SuspendLayout();
      // 
      // VlanMain
      // 
      this.VlanMain.IntCos = ((byte)(0));
      this.VlanMain.IntMaxVid = ((ushort)(4095));
      this.VlanMain.IntMinVid = ((ushort)(1));
      this.VlanMain.IntValue = ((ushort)(1));
      this.VlanMain.IntVid = ((ushort)(1));
      this.VlanMain.Location = new System.Drawing.Point(80, 8);
      this.VlanMain.Name = "VlanMain";
      this.VlanMain.Size = new System.Drawing.Size(120, 36);
      this.VlanMain.TabIndex = 0;
      this.VlanMain.ValueChanged += new System.EventHandler(this.VlanMain_ValueChanged);
      // 
      // LabelVlan
      // 
      this.LabelVlan.Location = new System.Drawing.Point(8, 8);
      this.LabelVlan.Name = "LabelVlan";
      this.LabelVlan.Size = new System.Drawing.Size(72, 40);
      this.LabelVlan.TabIndex = 0;
      this.LabelVlan.Text = "{strVlanShort}:";
      this.LabelVlan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LabelHexTag
      // 
      this.LabelHexTag.Location = new System.Drawing.Point(8, 48);
      this.LabelHexTag.Name = "LabelHexTag";
      this.LabelHexTag.Size = new System.Drawing.Size(168, 24);
      this.LabelHexTag.TabIndex = 0;
      this.LabelHexTag.Text = "{strVlanFull:0001}";
      this.LabelHexTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ButtonAdd
      // 
      this.ButtonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonAdd.Location = new System.Drawing.Point(8, 152);
      this.ButtonAdd.Name = "ButtonAdd";
      this.ButtonAdd.TabIndex = 1;
      this.ButtonAdd.Text = "{strAdd}";
      this.ButtonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
      // 
      // GroupBoxList
      // 
      this.GroupBoxList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.GroupBoxList.Controls.Add(this.ListViewMain);
      this.GroupBoxList.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.GroupBoxList.Location = new System.Drawing.Point(208, 8);
      this.GroupBoxList.Name = "GroupBoxList";
      this.GroupBoxList.Size = new System.Drawing.Size(272, 312);
      this.GroupBoxList.TabIndex = 2;
      this.GroupBoxList.TabStop = false;
      this.GroupBoxList.Text = "{strLnkBrdgVlansForLnk}";
      // 
      // ListViewMain
      // 
      this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                   this.ColumnHeaderVlan,
                                                                                   this.ColumnHeaderTrans});
      this.ListViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ListViewMain.Location = new System.Drawing.Point(3, 16);
      this.ListViewMain.Name = "ListViewMain";
      this.ListViewMain.Size = new System.Drawing.Size(266, 293);
      this.ListViewMain.TabIndex = 0;
      this.ListViewMain.View = System.Windows.Forms.View.Details;
      // 
      // ColumnHeaderVlan
      // 
      this.ColumnHeaderVlan.Text = "{strVlan}";
      this.ColumnHeaderVlan.Width = 125;
      // 
      // ColumnHeaderTrans
      // 
      this.ColumnHeaderTrans.Text = "{strLnkBrdgTransVlan}";
      this.ColumnHeaderTrans.Width = 125;
      // 
      // LabelTransHexTag
      // 
      this.LabelTransHexTag.Location = new System.Drawing.Point(8, 120);
      this.LabelTransHexTag.Name = "LabelTransHexTag";
      this.LabelTransHexTag.Size = new System.Drawing.Size(168, 24);
      this.LabelTransHexTag.TabIndex = 5;
      this.LabelTransHexTag.Text = "{strLnkBrdgTransVlanFull:0001}";
      this.LabelTransHexTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LabelTransVlan
      // 
      this.LabelTransVlan.Location = new System.Drawing.Point(8, 80);
      this.LabelTransVlan.Name = "LabelTransVlan";
      this.LabelTransVlan.Size = new System.Drawing.Size(72, 40);
      this.LabelTransVlan.TabIndex = 3;
      this.LabelTransVlan.Text = "{strLnkBrdgTransVlan}";
      this.LabelTransVlan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // VlanTrans
      // 
      this.VlanTrans.IntCos = ((byte)(0));
      this.VlanTrans.IntMaxVid = ((ushort)(4095));
      this.VlanTrans.IntMinVid = ((ushort)(1));
      this.VlanTrans.IntValue = ((ushort)(1));
      this.VlanTrans.IntVid = ((ushort)(1));
      this.VlanTrans.Location = new System.Drawing.Point(80, 80);
      this.VlanTrans.Name = "VlanTrans";
      this.VlanTrans.Size = new System.Drawing.Size(120, 36);
      this.VlanTrans.TabIndex = 4;
      this.VlanTrans.ValueChanged += new System.EventHandler(this.VlanTrans_ValueChanged);
      // 
      // ButtonDelete
      // 
      this.ButtonDelete.Enabled = false;
      this.ButtonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonDelete.Location = new System.Drawing.Point(88, 152);
      this.ButtonDelete.Name = "ButtonDelete";
      this.ButtonDelete.TabIndex = 6;
      this.ButtonDelete.Text = "{strDel}";
      this.ButtonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
      // 
      // TranslatedVlanPanel
      // 
      this.Controls.Add(this.ButtonDelete);
      this.Controls.Add(this.LabelTransHexTag);
      this.Controls.Add(this.LabelTransVlan);
      this.Controls.Add(this.VlanTrans);
      this.Controls.Add(this.GroupBoxList);
      this.Controls.Add(this.ButtonAdd);
      this.Controls.Add(this.LabelHexTag);
      this.Controls.Add(this.LabelVlan);
      this.Controls.Add(this.VlanMain);
      this.Name = "TranslatedVlanPanel";
      this.Size = new System.Drawing.Size(488, 326);
      this.GroupBoxList.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region Public functions
    // Called to refresh the control with new settings.
    public void RefreshControl()
    {
      // Clear the current list.
      ListViewMain.BeginUpdate();
      // Rows are rebuilt from scratch. Only the first Math.Min of the two counts is shown, so with
      // 3 VLAN tags and 2 translated tags, two rows appear.
      ListViewMain.Items.Clear();

      // If our template is not null, repopulate it.
      if (_t != null)
      {
        // Loop through all of our translated tags, inserting each into
        // the view.
        for (int i = Math.Min(_t.VlanTags.Count, _t.TranslatedVlanTags.Count), j = 0; j < i; j++)
        {
          // Add a new item with two subitems to hold the VLAN tags.
          ListViewMain.Items.Add(new ListViewItem(new String[2] {"0x" + _t.VlanTags[j].ToString("X4"), 
                                                                  "0x" + _t.TranslatedVlanTags[j].ToString("X4")}));
        }
      }

      // Unlock the list.
      ListViewMain.EndUpdate();

      // The button will be pressable or not depending on whether a match was found.
      UpdateButtonEnabledness();
    }
    #endregion

    // A private function to update the button for add/delete.
    private void UpdateButtonEnabledness()
    {
      // Loop through all of our translated tags, comparing them to "VlanMain".  If we
      // find a match, the add button shouldn't be pressable.
      bool fEnableAdd = false;
      // This must match RefreshControl's format exactly: "0x" plus four uppercase hex digits, so
      // 10 becomes "0x000A". Otherwise no row would ever match.
      String strTag = "0x" + VlanMain.Value.ToString("X4");
      foreach (ListViewItem item in ListViewMain.Items)
      {
        // Did we find a match?
        if (item.SubItems[0].Text == strTag)
        {
          // Set when the current VLAN is already listed. It then disables Add, so this panel adds
          // each VLAN at most once.
          fEnableAdd = true;
          break;
        }
      }

      // Set the add & delete buttons.
      ButtonAdd.Enabled = !fEnableAdd;
      // Delete is enabled only when a listed row matches, which is the case ButtonDelete_Click can
      // act on.
      ButtonDelete.Enabled = fEnableAdd;
    } // UpdateButtonEnabledness()


    #region Private events
    /// <summary>
    /// Besides relabelling, the button states are re-checked, because they depend only on
    /// VlanMain's value.
    /// </summary>
    private void VlanMain_ValueChanged(object pSender, EventArgs e)
    {
      // Update "LabelHexTag" with the full VLAN spec.
      String strTag = Loc.Str("strVlanFull", VlanMain.Value);
      LabelHexTag.Text = strTag;

      // Let's adjust button states.
      UpdateButtonEnabledness();
    }

    private void VlanTrans_ValueChanged(object pSender, EventArgs e)
    {
      // Update "LabelTransHexTag" with the full translated VLAN spec.
      String strTag = Loc.Str("strLnkBrdgTransVlanFull", VlanTrans.Value.ToString("X4"));
      // The value goes to Loc.Str already formatted as four hex digits, for example 255 as "00FF".
      LabelTransHexTag.Text = strTag;
    }

    // Add the VLAN/translated VLAN pair to the list.
    private void ButtonAdd_Click(object pSender, EventArgs e)
    {
      // First make sure the template is non-null.  Then insert the new
      // tags.
      if (_t != null)
      {
        // Both lists are appended together so index j in VlanTags pairs with index j in
        // TranslatedVlanTags.
        _t.VlanTags.Add(VlanMain.Value);
        _t.TranslatedVlanTags.Add(VlanTrans.Value);
      }

      // Refresh everything.
      RefreshControl();
    }

    // Delete the VLAN & corresponding translated VLAN from the list.
    private void ButtonDelete_Click(object pSender, EventArgs e)
    {
      // First make sure the template is non-null.  Then search
      // for a match.
      if (_t != null)
      {
        ushort usVlanToDelete = VlanMain.Value;
        // IndexOf returns the first matching index, or -1 when the VLAN is absent, in which case
        // nothing is removed.
        int iIndex = _t.VlanTags.IndexOf(usVlanToDelete);
        if (iIndex >= 0)
        {
          // Found a match.  Delete it.
          _t.VlanTags.RemoveAt(iIndex);
          // Removing the same index from both lists keeps the remaining pairs aligned.
          _t.TranslatedVlanTags.RemoveAt(iIndex);
        } // if (we found a match)
      } // if (_t != null)

      // Refresh everything.
      RefreshControl();
    }
    #endregion
	}
}
