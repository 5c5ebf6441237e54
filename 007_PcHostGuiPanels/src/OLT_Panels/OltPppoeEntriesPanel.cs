/*
 * Shows a device template's PPPoE sessions as a list of client MAC, session ID and VID, for either
 * all links or the one link chosen in the selector. Refreshing takes two steps. DoRevert asks the
 * template to re-read the entries for the current filter, and RevertWidgets rebuilds the list on
 * the UI thread from what the template holds. Clearing deletes the entries for the same filter and
 * then refreshes. A shared flag stops the code's own selection changes from starting another
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PcHostGui.Panels.OLT_Panels
{
	public class OltPppoeEntriesPanel : TemplatedControl
	{
		private System.Windows.Forms.ColumnHeader ColumnHeaderMac;
		private System.Windows.Forms.ColumnHeader ColumnHeaderSessionId;
		private System.Windows.Forms.ColumnHeader ColumnHeaderVid;
		private LinkSelectorCombo LinkSelectorComboMain;
		private System.Windows.Forms.Label LabelLnk;
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.LinkLabel LinkLabelClear;
		private PcHostGui.Templates.OLT_Templates.OltPppoeEntriesTemplate _t;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Set while the panel changes the selector itself. Both event handlers return at once
		/// while it is true.
		/// </summary>
		private bool _supressEvents = false;

		public OltPppoeEntriesPanel()
		{
			InitializeComponent();

			return;
		}

		/// <summary>
		/// Only stores the template. The child controls are created later, by FinishConstruction.
		/// </summary>
		public OltPppoeEntriesPanel(PcHostGui.Templates.OLT_Templates.OltPppoeEntriesTemplate pTemplate)
		{
			_t = pTemplate;
		}

		public override void FinishConstruction()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(this.components!=null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.LinkSelectorComboMain = new LinkSelectorCombo();
			this.LabelLnk = new System.Windows.Forms.Label();
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ColumnHeaderMac = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderSessionId = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderVid = new System.Windows.Forms.ColumnHeader();
			this.LinkLabelClear = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// LinkSelectorComboMain
			// 
			this.LinkSelectorComboMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LinkSelectorComboMain.Items.AddRange(new object[] {
                                                                       "{strOltPppoeAllLnks}"});
			this.LinkSelectorComboMain.LimitToOnus = null;
			this.LinkSelectorComboMain.LinkPrefix = "{strLnk}: ";
			this.LinkSelectorComboMain.LocalizableValues = new string[] {
                                                                            "{strOltPppoeAllLnks}",
                                                                            "{strLnk}: "};
			this.LinkSelectorComboMain.Location = new System.Drawing.Point(80, 8);
			this.LinkSelectorComboMain.Name = "LinkSelectorComboMain";
			this.LinkSelectorComboMain.PrependedOptions = new string[] {
                                                                           "{strOltPppoeAllLnks}"};
			this.LinkSelectorComboMain.SelectedMac = null;
			this.LinkSelectorComboMain.Size = new System.Drawing.Size(120, 21);
			this.LinkSelectorComboMain.StateManager = null;
			this.LinkSelectorComboMain.TabIndex = 0;
			this.LinkSelectorComboMain.SelectedIndexChanged += new System.EventHandler(this.LinkSelectorComboMain_SelectedIndexChanged);
			// 
			// LabelLnk
			// 
			this.LabelLnk.Location = new System.Drawing.Point(8, 8);
			this.LabelLnk.Name = "LabelLnk";
			this.LabelLnk.Size = new System.Drawing.Size(72, 20);
			this.LabelLnk.TabIndex = 0;
			this.LabelLnk.Text = "{strLogLnk}:";
			this.LabelLnk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ListViewMain
			// 
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                            this.ColumnHeaderMac,
                                                                                            this.ColumnHeaderSessionId,
                                                                                            this.ColumnHeaderVid});
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.Location = new System.Drawing.Point(8, 32);
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(480, 312);
			this.ListViewMain.TabIndex = 2;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			// 
			// ColumnHeaderMac
			// 
			this.ColumnHeaderMac.Text = "{strOltPppoeClientMac}";
			this.ColumnHeaderMac.Width = 150;
			// 
			// ColumnHeaderSessionId
			// 
			this.ColumnHeaderSessionId.Text = "{strOltPppoeSessionId}";
			this.ColumnHeaderSessionId.Width = 90;
			// 
			// ColumnHeaderVid
			// 
			this.ColumnHeaderVid.Text = "{strVid}";
			this.ColumnHeaderVid.Width = 90;
			// 
			// LinkLabelClear
			// 
			this.LinkLabelClear.ActiveLinkColor = System.Drawing.Color.Green;
			this.LinkLabelClear.Location = new System.Drawing.Point(208, 8);
			this.LinkLabelClear.Name = "LinkLabelClear";
			this.LinkLabelClear.Size = new System.Drawing.Size(128, 20);
			this.LinkLabelClear.TabIndex = 1;
			this.LinkLabelClear.TabStop = true;
			this.LinkLabelClear.Text = "{strOltPppoeClrEntries}";
			this.LinkLabelClear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.LinkLabelClear.VisitedLinkColor = System.Drawing.Color.Blue;
			this.LinkLabelClear.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelClear_LinkClicked);
			// 
			// OltPppoeEntriesPanel
			// 
			this.Controls.Add(this.LinkLabelClear);
			this.Controls.Add(this.ListViewMain);
			this.Controls.Add(this.LinkSelectorComboMain);
			this.Controls.Add(this.LabelLnk);
			this.DockPadding.All = 4;
			this.Name = "OltPppoeEntriesPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.Load += new System.EventHandler(this.OltPppoeEntriesPanel_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Entries can be viewed and cleared but not edited, so there is nothing to apply.
		/// </summary>
		public override bool CanApply
		{
			get
			{
				return false;
			}
		}

		public override bool CanRevert
		{
			get
			{
				return true;
			}
		}

		public override PcHostGui.Templates.DeviceTemplate Template
		{
			get
			{
				return _t;
			}
			// A template of any other type is ignored and the old one is kept. Null is accepted
			// and leaves the panel with no template.
			set
			{
				if(value == null || value is PcHostGui.Templates.OLT_Templates.OltPppoeEntriesTemplate)
					_t = value as PcHostGui.Templates.OLT_Templates.OltPppoeEntriesTemplate;
			}
		}

		public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
		{
			return pTemplate is PcHostGui.Templates.OLT_Templates.OltPppoeEntriesTemplate;
		}

		public override void RevertWidgets()
		{
			if(_t == null) return;

			// Invoke runs the rebuild synchronously on the thread that owns the control, because
			// the caller may be on another thread.
			this.Invoke(new MethodInvoker(this.RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			_supressEvents = true;

			List<PcHostGui.Templates.OLT_Templates.OltPppoeEntriesTemplate.PppoeEntry> lEntries;

			// Index 0 is the prepended all-links option. Any other index uses the MAC of the
			// selected link.
			if(LinkSelectorComboMain.SelectedIndex == 0)
				lEntries = _t.GetAllEntries();
			else
				lEntries = _t.GetEntriesForLink(LinkSelectorComboMain.SelectedMac);

			PopulateList(lEntries);

			_supressEvents = false;

			return;
		}

		private void PopulateList(List<PcHostGui.Templates.OLT_Templates.OltPppoeEntriesTemplate.PppoeEntry> pEntries)
		{
			// The list is redrawn only at EndUpdate. Old rows are cleared first, so a refresh
			// never duplicates entries.
			this.ListViewMain.BeginUpdate();

			this.ListViewMain.Items.Clear();

			foreach(PcHostGui.Templates.OLT_Templates.OltPppoeEntriesTemplate.PppoeEntry lEntry in pEntries)
			{
				ListViewItem lListViewItem = new ListViewItem(new string[] 
				{ lEntry.ClientMac.ToString().ToUpper(), lEntry.SessionId.ToString(), lEntry.Vid.ToString() });

				this.ListViewMain.Items.Add(lListViewItem);
			}

			this.ListViewMain.EndUpdate();

			return;
		}

		public override void StartPolling()
		{
			base.StartPolling();

			if(_t != null && _t.Dirty)
				this.DoRevert();

			return;
		}

		public override void DoRevert()
		{
			if(LinkSelectorComboMain.SelectedIndex == 0)
				_t.RevertAllEntries();
			else
				_t.RevertEntriesForLink(LinkSelectorComboMain.SelectedMac);

			return;
		}

		private void OltPppoeEntriesPanel_Load(object pSender, System.EventArgs e)
		{
			_supressEvents = true;

			// The selector gets the panel's state manager before its first selection is made.
			LinkSelectorComboMain.StateManager = this.StateManager;

			if(LinkSelectorComboMain.Items.Count > 0)
				LinkSelectorComboMain.SelectedIndex = 0;

			_supressEvents = false;

			return;
		}

		private void LinkLabelClear_LinkClicked(object pSender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(_supressEvents) return;

			if(LinkSelectorComboMain.SelectedIndex == 0)
				_t.DeleteAllEntries();
			else
				_t.DeleteEntriesForLink(LinkSelectorComboMain.SelectedMac);

			// Reads the entries again after the delete, so the list shows what remains.
			DoRevert();

			return;
		}

		private void LinkSelectorComboMain_SelectedIndexChanged(object pSender, System.EventArgs e)
		{
			if(_supressEvents) return;

			DoRevert();

			return;
		}
	} //end of class
} //end of namespace
