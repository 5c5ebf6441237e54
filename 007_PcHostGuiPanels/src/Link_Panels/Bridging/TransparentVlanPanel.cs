/*
 * Lets the user add or remove single VLAN IDs, or inclusive ranges of them, in the VlanTags list
 * of the assigned bridging-mode template, and lists those tags. Every add or delete handler edits
 * the template and then calls RefreshControl. RefreshControl rebuilds the list box as hex strings
 * and then recomputes which buttons are enabled from the list box contents. The three VLAN
 * selectors' ValueChanged events only recompute button state. Until Template is set, clicks change
 * nothing and the list stays empty.
 */
#region References
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using PcHostGui.Localization;
using PcHostGui.Templates.Link_Templates;
#endregion

namespace PcHostGui.Panels.Link_Panels.Bridging
{
	/// <summary>
	/// TransparentVlanPanel allows the VLANs crossing a Transparent Bridging Mode Link to be configured.
	/// This panel provides switches for ranges and individual VLAN support, as well as a panel to
	/// list all of the VLANs configured.
	/// </summary>
	/// 
	public class TransparentVlanPanel : UserControl
	{
		#region Member Variables
		private GroupBox GroupBoxList;
		private ListBox ListBoxMain;
		private Utilities.VlanControl VlanSingle;
		private Label LabelSingle;
		private Button ButtonAddSingle;
		private Button ButtonDeleteSingle;
		private Label LabelRange;
		private Utilities.VlanControl VlanRangeBottom;
		private Label LabelBetween;
		private Utilities.VlanControl VlanRangeTop;
		private Label LabelAnd;
		private Button ButtonDeleteRange;
		private Button ButtonAddRange;

		private Container components = null;

		/// <summary>
		/// Template being edited; every handler checks it for null before touching its lists.
		/// </summary>
		private LinkBridgingModeTemplate _t=null;
		#endregion

		#region Properties
		public LinkBridgingModeTemplate Template
		{
			get 
			{
				return _t;
			}
			set 
			{
				_t = value;
			}
		}
		public bool ListVisible
		{
			get { return GroupBoxList.Visible; } set { GroupBoxList.Visible = value; }
		}

		#endregion

		#region Construction/Destruction
		public TransparentVlanPanel()
		{
			InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region GUI Initializaion
		private void InitializeComponent()
		{
			this.VlanSingle = new Utilities.VlanControl();
			this.LabelSingle = new System.Windows.Forms.Label();
			this.ButtonAddSingle = new System.Windows.Forms.Button();
			this.ButtonDeleteSingle = new System.Windows.Forms.Button();
			this.LabelRange = new System.Windows.Forms.Label();
			this.VlanRangeBottom = new Utilities.VlanControl();
			this.LabelBetween = new System.Windows.Forms.Label();
			this.VlanRangeTop = new Utilities.VlanControl();
			this.LabelAnd = new System.Windows.Forms.Label();
			this.ButtonDeleteRange = new System.Windows.Forms.Button();
			this.ButtonAddRange = new System.Windows.Forms.Button();
			this.GroupBoxList = new System.Windows.Forms.GroupBox();
			this.ListBoxMain = new System.Windows.Forms.ListBox();
			this.GroupBoxList.SuspendLayout();
			this.SuspendLayout();
			// 
			// VlanSingle
			// 
			this.VlanSingle.IntCos = 0;
			this.VlanSingle.IntMaxVid = 4095;
			this.VlanSingle.IntMinVid = 1;
			this.VlanSingle.IntValue = 1;
			this.VlanSingle.IntVid = 1;
			this.VlanSingle.Location = new System.Drawing.Point(80, 8);
			this.VlanSingle.Name = "VlanSingle";
			this.VlanSingle.Size = new System.Drawing.Size(120, 36);
			this.VlanSingle.TabIndex = 0;
			this.VlanSingle.ValueChanged += new System.EventHandler(this.VlanSingle_ValueChanged);
			// 
			// LabelSingle
			// 
			this.LabelSingle.Location = new System.Drawing.Point(8, 8);
			this.LabelSingle.Name = "LabelSingle";
			this.LabelSingle.Size = new System.Drawing.Size(72, 40);
			this.LabelSingle.TabIndex = 0;
			this.LabelSingle.Text = "{strLnkBrdgSingleVlan}:";
			this.LabelSingle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ButtonAddSingle
			// 
			this.ButtonAddSingle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonAddSingle.Location = new System.Drawing.Point(16, 48);
			this.ButtonAddSingle.Name = "ButtonAddSingle";
			this.ButtonAddSingle.TabIndex = 1;
			this.ButtonAddSingle.Text = "{strAdd}";
			this.ButtonAddSingle.Click += new System.EventHandler(this.ButtonAddSingle_Click);
			// 
			// ButtonDeleteSingle
			// 
			this.ButtonDeleteSingle.Enabled = false;
			this.ButtonDeleteSingle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDeleteSingle.Location = new System.Drawing.Point(96, 48);
			this.ButtonDeleteSingle.Name = "ButtonDeleteSingle";
			this.ButtonDeleteSingle.TabIndex = 2;
			this.ButtonDeleteSingle.Text = "{strDel}";
			this.ButtonDeleteSingle.Click += new System.EventHandler(this.ButtonDeleteSingle_Click);
			// 
			// LabelRange
			// 
			this.LabelRange.Location = new System.Drawing.Point(8, 88);
			this.LabelRange.Name = "LabelRange";
			this.LabelRange.Size = new System.Drawing.Size(104, 16);
			this.LabelRange.TabIndex = 0;
			this.LabelRange.Text = "{strLnkBrdgRange}:";
			this.LabelRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// VlanRangeBottom
			// 
			this.VlanRangeBottom.IntCos = 0;
			this.VlanRangeBottom.IntMaxVid = 4095;
			this.VlanRangeBottom.IntMinVid = 1;
			this.VlanRangeBottom.IntValue = 1;
			this.VlanRangeBottom.IntVid = 1;
			this.VlanRangeBottom.Location = new System.Drawing.Point(64, 112);
			this.VlanRangeBottom.Name = "VlanRangeBottom";
			this.VlanRangeBottom.Size = new System.Drawing.Size(120, 36);
			this.VlanRangeBottom.TabIndex = 3;
			this.VlanRangeBottom.ValueChanged += new System.EventHandler(this.VlanRangeBottom_ValueChanged);
			// 
			// LabelBetween
			// 
			this.LabelBetween.Location = new System.Drawing.Point(8, 112);
			this.LabelBetween.Name = "LabelBetween";
			this.LabelBetween.Size = new System.Drawing.Size(56, 40);
			this.LabelBetween.TabIndex = 0;
			this.LabelBetween.Text = "{strLnkBrdgBetween}";
			this.LabelBetween.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// VlanRangeTop
			// 
			this.VlanRangeTop.IntCos = 0;
			this.VlanRangeTop.IntMaxVid = 4095;
			this.VlanRangeTop.IntMinVid = 1;
			this.VlanRangeTop.IntValue = 1;
			this.VlanRangeTop.IntVid = 1;
			this.VlanRangeTop.Location = new System.Drawing.Point(64, 152);
			this.VlanRangeTop.Name = "VlanRangeTop";
			this.VlanRangeTop.Size = new System.Drawing.Size(120, 36);
			this.VlanRangeTop.TabIndex = 4;
			this.VlanRangeTop.ValueChanged += new System.EventHandler(this.VlanRangeTop_ValueChanged);
			// 
			// LabelAnd
			// 
			this.LabelAnd.Location = new System.Drawing.Point(8, 152);
			this.LabelAnd.Name = "LabelAnd";
			this.LabelAnd.Size = new System.Drawing.Size(48, 40);
			this.LabelAnd.TabIndex = 0;
			this.LabelAnd.Text = "{strAnd}";
			this.LabelAnd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ButtonDeleteRange
			// 
			this.ButtonDeleteRange.Enabled = false;
			this.ButtonDeleteRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDeleteRange.Location = new System.Drawing.Point(96, 192);
			this.ButtonDeleteRange.Name = "ButtonDeleteRange";
			this.ButtonDeleteRange.TabIndex = 6;
			this.ButtonDeleteRange.Text = "{strDel}";
			this.ButtonDeleteRange.Click += new System.EventHandler(this.ButtonDeleteRange_Click);
			// 
			// ButtonAddRange
			// 
			this.ButtonAddRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonAddRange.Location = new System.Drawing.Point(16, 192);
			this.ButtonAddRange.Name = "ButtonAddRange";
			this.ButtonAddRange.TabIndex = 5;
			this.ButtonAddRange.Text = "{strAdd}";
			this.ButtonAddRange.Click += new System.EventHandler(this.ButtonAddRange_Click);
			// 
			// GroupBoxList
			// 
			this.GroupBoxList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.GroupBoxList.Controls.Add(this.ListBoxMain);
			this.GroupBoxList.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxList.Location = new System.Drawing.Point(208, 8);
			this.GroupBoxList.Name = "GroupBoxList";
			this.GroupBoxList.Size = new System.Drawing.Size(272, 312);
			this.GroupBoxList.TabIndex = 7;
			this.GroupBoxList.TabStop = false;
			this.GroupBoxList.Text = "{strLnkBrdgVlansForLnk}";
			// 
			// ListBoxMain
			// 
			this.ListBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ListBoxMain.Location = new System.Drawing.Point(3, 16);
			this.ListBoxMain.Name = "ListBoxMain";
			this.ListBoxMain.Size = new System.Drawing.Size(266, 290);
			this.ListBoxMain.TabIndex = 0;
			// 
			// TransparentVlanPanel
			// 
			this.Controls.Add(this.GroupBoxList);
			this.Controls.Add(this.ButtonDeleteRange);
			this.Controls.Add(this.ButtonAddRange);
			this.Controls.Add(this.LabelAnd);
			this.Controls.Add(this.VlanRangeTop);
			this.Controls.Add(this.LabelBetween);
			this.Controls.Add(this.VlanRangeBottom);
			this.Controls.Add(this.LabelRange);
			this.Controls.Add(this.ButtonDeleteSingle);
			this.Controls.Add(this.ButtonAddSingle);
			this.Controls.Add(this.LabelSingle);
			this.Controls.Add(this.VlanSingle);
			this.Name = "TransparentVlanPanel";
			this.Size = new System.Drawing.Size(488, 326);
			this.GroupBoxList.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Update/Refesh
		public void RefreshControl()
		{
			ListBoxMain.BeginUpdate();
			ListBoxMain.Items.Clear();
			// Each tag is shown as "0x" plus four uppercase hex digits, so tag 100 becomes
			// "0x0064"; UpdateButtonEnabledness parses and matches this exact format.
			if (_t!=null) foreach (ushort u in _t.VlanTags) ListBoxMain.Items.Add("0x"+u.ToString("X4"));
			ListBoxMain.EndUpdate();
			UpdateButtonEnabledness();
		}
		private void UpdateButtonEnabledness()
		{
			bool bSinglePresent=false;
			bool bSomeRangeInList=false;
			bool bAllRangeInList=true;

			ushort u;
			foreach (string sItem in ListBoxMain.Items) {
				// Skips the two-character "0x" prefix before parsing the hex digits back into a
				// VLAN ID.
				u=ushort.Parse(sItem.Substring(2),NumberStyles.HexNumber);
				if (u==VlanSingle.Value) bSinglePresent=true;
				if (u>=VlanRangeBottom.Value && u<=VlanRangeTop.Value) bSomeRangeInList=true;
			}
			// The full-range check runs only when both range selectors have the same Cos;
			// otherwise bAllRangeInList stays true and Add Range is disabled.
			if (VlanRangeBottom.Cos==VlanRangeTop.Cos) {
				// If Bottom is above Top the loop never runs, so Add Range is disabled and Delete
				// Range is also off because no item falls in the empty range.
				for (u=VlanRangeBottom.Value;u<=VlanRangeTop.Value;u++) {
					if (!ListBoxMain.Items.Contains("0x"+u.ToString("X4")))	{
						bAllRangeInList=false;
						break;
					}
				}
			}

			// Example: the list holds 0x0005 and the range is 4..6. Then Add Range is enabled
			// because 4 and 6 are missing, and Delete Range is enabled because 5 is present.
			ButtonAddSingle.Enabled=!bSinglePresent;
			ButtonDeleteSingle.Enabled=bSinglePresent;
			ButtonAddRange.Enabled=!bAllRangeInList;
			ButtonDeleteRange.Enabled=bSomeRangeInList;
		}
		#endregion

		#region Event Handlers
		private void ButtonAddSingle_Click(object pSender, EventArgs e)
		{
			if (_t!=null) {
				// No duplicate check here; this relies on Add being disabled whenever the single
				// value is already listed.
				_t.VlanTags.Add(VlanSingle.Value);
				// Appends a zero so TranslatedVlanTags grows with VlanTags, keeping any existing
				// translated values.
				_t.TranslatedVlanTags.Add(0);
			}
			RefreshControl();
		}

		private void ButtonDeleteSingle_Click(object pSender, EventArgs e)
		{
			if (_t!=null) {
				_t.VlanTags.Remove(VlanSingle.Value);
				// Replaces TranslatedVlanTags with an all-zero list of the new VlanTags length,
				// discarding earlier translated values.
				_t.TranslatedVlanTags=new List<ushort>(new ushort[_t.VlanTags.Count]);
			}
			RefreshControl();
		}

		private void ButtonAddRange_Click(object pSender, EventArgs e)
		{
			if (_t!=null) {
				// Existing tags are skipped, so overlapping ranges never create duplicates.
				for (ushort u=VlanRangeBottom.Value;u<=VlanRangeTop.Value;u++) if (!_t.VlanTags.Contains(u)) _t.VlanTags.Add(u);
				_t.TranslatedVlanTags=new List<ushort>(new ushort[_t.VlanTags.Count]);
			}
			RefreshControl();
		}

		private void ButtonDeleteRange_Click(object pSender, EventArgs e)
		{
			if (_t!=null) {
				for (ushort u=VlanRangeBottom.Value;u<=VlanRangeTop.Value;u++) if (_t.VlanTags.Contains(u)) _t.VlanTags.Remove(u);
				_t.TranslatedVlanTags=new List<ushort>(new ushort[_t.VlanTags.Count]);
			}
			RefreshControl();
		}

		private void VlanSingle_ValueChanged(object pSender, EventArgs e)
		{
			UpdateButtonEnabledness();
		}

		private void VlanRangeBottom_ValueChanged(object pSender, EventArgs e)
		{
			UpdateButtonEnabledness();
		}

		private void VlanRangeTop_ValueChanged(object pSender, EventArgs e)
		{
			UpdateButtonEnabledness();
		}
		#endregion
	}
}
