/*
 * Lists a device's layer-3 entries (IP, MAC, VID, lease time and lease age) held by a
 * LinkL3EntriesTemplate. For a static table, it also lets the user add or delete one entry keyed
 * by IP and VID, or clear them all. When built with a template, the widgets are only created once
 * FinishConstruction calls InitializeComponent. RevertWidgets refills the list on the control's
 * thread. Changes to the list, the IP box or the VID spinner relabel the add/delete button, and a
 * click picks add or delete by reading that label. Both actions run through PostActionDesired, and
 * each calls the template's Revert after it succeeds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SharedControls;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using Utilities;
using PcHostGui.Localization;

namespace PcHostGui.Panels.Link_Panels
{
	public class LinkL3EntriesPanel : TemplatedControl
	{
		private System.Windows.Forms.ColumnHeader ColumnHeaderIp;
		private System.Windows.Forms.ColumnHeader ColumnHeaderMac;
		private System.Windows.Forms.ColumnHeader ColumnHeaderVid;
		private System.Windows.Forms.ColumnHeader ColumnHeaderLeaseTime;
		private System.Windows.Forms.ColumnHeader ColumnHeaderLeaseAge;

		// Form Designer controls
		private System.Windows.Forms.Panel PanelAddDelete;
		private SharedControls.SpinnerWithUnits SpinnerVid;
		private System.Windows.Forms.Label LabelVid;
		private System.Windows.Forms.Label LabelIp;
		private System.Windows.Forms.Button ButtonAddDelete;
		private Utilities.CompactIpV4Control IpCtrlMain;
		private System.Windows.Forms.GroupBox GroupBoxEntries;
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.LinkLabel LinkLabelClear;

		private PcHostGui.Templates.Link_Templates.LinkL3EntriesTemplate _t = null;

		private System.ComponentModel.Container components = null;

		#region Constructor & destructor.

		public LinkL3EntriesPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// No InitializeComponent call here, so every control field stays null until
		/// FinishConstruction runs.
		/// </summary>
		public LinkL3EntriesPanel(LinkL3EntriesTemplate pTemplate)
		{
			_t = pTemplate;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region FinishConstruction, InitializeComponent

		public override void FinishConstruction()
		{
			InitializeComponent();

			// Text isn't set at all for GroupBoxEntries if set in the designer.
			// If text set here instead, works fine.
			GroupBoxEntries.Text = _t.Dynamic ? Loc.Str("strLnkL3EntsPnlDynEnts") : Loc.Str("strLnkL3EntsPnlStaEnts");
			if (_t.Dynamic)
			{
				PanelAddDelete.Visible = false;
				// The list grows to fill the hidden panel's space. Example: the list bottom is
				// 16+248=264 and the panel top is 272 with height 24, so the height rises by
				// 272-264+24=32, from 248 to 280.
				ListViewMain.Height += PanelAddDelete.Top - ListViewMain.Bottom + PanelAddDelete.Height;
			}
			UpdateAddDeleteButton();
		}

		private void InitializeComponent()
		{
			IpAddress ipaDefaultAddress = new IpAddress();
			this.GroupBoxEntries = new System.Windows.Forms.GroupBox();
			this.PanelAddDelete = new System.Windows.Forms.Panel();
			this.SpinnerVid = new SharedControls.SpinnerWithUnits();
			this.LabelVid = new System.Windows.Forms.Label();
			this.LabelIp = new System.Windows.Forms.Label();
			this.ButtonAddDelete = new System.Windows.Forms.Button();
			this.IpCtrlMain = new Utilities.CompactIpV4Control();
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ColumnHeaderIp = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderMac = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderVid = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderLeaseTime = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderLeaseAge = new System.Windows.Forms.ColumnHeader();
			this.LinkLabelClear = new System.Windows.Forms.LinkLabel();
			this.GroupBoxEntries.SuspendLayout();
			this.PanelAddDelete.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroupBoxEntries
			// 
			this.GroupBoxEntries.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.GroupBoxEntries.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.PanelAddDelete,
																						  this.ListViewMain});
			this.GroupBoxEntries.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxEntries.Location = new System.Drawing.Point(8, 8);
			this.GroupBoxEntries.Name = "GroupBoxEntries";
			this.GroupBoxEntries.Size = new System.Drawing.Size(480, 304);
			this.GroupBoxEntries.TabIndex = 0;
			this.GroupBoxEntries.TabStop = false;
			this.GroupBoxEntries.Text = "{strLnkL3EntsPnlEnts}";
			// 
			// PanelAddDelete
			// 
			this.PanelAddDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.PanelAddDelete.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.SpinnerVid,
																						  this.LabelVid,
																						  this.LabelIp,
																						  this.ButtonAddDelete,
																						  this.IpCtrlMain});
			this.PanelAddDelete.Location = new System.Drawing.Point(8, 272);
			this.PanelAddDelete.Name = "PanelAddDelete";
			this.PanelAddDelete.Size = new System.Drawing.Size(344, 24);
			this.PanelAddDelete.TabIndex = 1;
			// 
			// SpinnerVid
			// 
			this.SpinnerVid.Location = new System.Drawing.Point(256, 0);
			this.SpinnerVid.Maximum = new System.Decimal(new int[] {
				65535,
				0,
				0,
				0});
			this.SpinnerVid.Minimum = new System.Decimal(new int[] {
				0,
				0,
				0,
				0});
			this.SpinnerVid.Multiplier = new System.Decimal(new int[] {
				10,
				0,
				0,
				65536});
			this.SpinnerVid.Name = "SpinnerVid";
			this.SpinnerVid.Size = new System.Drawing.Size(84, 20);
			this.SpinnerVid.TabIndex = 2;
			this.SpinnerVid.UnitsLabelWidth = 0;
			this.SpinnerVid.Value = new System.Decimal(new int[] {
																	 0,
																	 0,
																	 0,
																	 0});
			this.SpinnerVid.ValueChanged += new System.EventHandler(this.SpinnerVid_ValueChanged);
			// 
			// LabelVid
			// 
			this.LabelVid.Location = new System.Drawing.Point(224, 0);
			this.LabelVid.Name = "LabelVid";
			this.LabelVid.Size = new System.Drawing.Size(28, 20);
			this.LabelVid.TabIndex = 0;
			this.LabelVid.Text = "{strVidShort}:";
			this.LabelVid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelIp
			// 
			this.LabelIp.Location = new System.Drawing.Point(96, 0);
			this.LabelIp.Name = "LabelIp";
			this.LabelIp.Size = new System.Drawing.Size(20, 20);
			this.LabelIp.TabIndex = 0;
			this.LabelIp.Text = "{strIpShort}:";
			this.LabelIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ButtonAddDelete
			// 
			this.ButtonAddDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonAddDelete.Location = new System.Drawing.Point(0, 0);
			this.ButtonAddDelete.Name = "ButtonAddDelete";
			this.ButtonAddDelete.Size = new System.Drawing.Size(88, 24);
			this.ButtonAddDelete.TabIndex = 0;
			this.ButtonAddDelete.Text = "{strLnkL3EntsPnlDelEnt}";
			this.ButtonAddDelete.Click += new System.EventHandler(this.ButtonAddDelete_Click);
			// 
			// IpCtrlMain
			// 
			ipaDefaultAddress.Address = ((System.UInt32)(0));
			this.IpCtrlMain.Address = ipaDefaultAddress;
			this.IpCtrlMain.Location = new System.Drawing.Point(120, 0);
			this.IpCtrlMain.Name = "IpCtrlMain";
			this.IpCtrlMain.Size = new System.Drawing.Size(92, 20);
			this.IpCtrlMain.TabIndex = 1;
			this.IpCtrlMain.AddressChanged += new System.EventHandler(this.IpCtrlMain_AddressChanged);
			// 
			// ListViewMain
			// 
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.ColumnHeaderIp,
																							this.ColumnHeaderMac,
																							this.ColumnHeaderVid,
																							this.ColumnHeaderLeaseTime,
																							this.ColumnHeaderLeaseAge});
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.Location = new System.Drawing.Point(8, 16);
			this.ListViewMain.MultiSelect = false;
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(460, 248);
			this.ListViewMain.TabIndex = 0;
			this.ListViewMain.UseCompatibleStateImageBehavior = false;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			this.ListViewMain.SelectedIndexChanged += new System.EventHandler(this.ListViewMain_SelectedIndexChanged);
			// 
			// ColumnHeaderIp
			// 
			this.ColumnHeaderIp.Text = "{strIp}";
			this.ColumnHeaderIp.Width = 90;
			// 
			// ColumnHeaderMac
			// 
			this.ColumnHeaderMac.Text = "{strMac}";
			this.ColumnHeaderMac.Width = 93;
			// 
			// ColumnHeaderVid
			// 
			this.ColumnHeaderVid.Text = "{strVid}";
			this.ColumnHeaderVid.Width = 62;
			// 
			// ColumnHeaderLeaseTime
			// 
			this.ColumnHeaderLeaseTime.Text = "{strLnkL3EntsPnlLeaseTime}";
			this.ColumnHeaderLeaseTime.Width = 75;
			// 
			// ColumnHeaderLeaseAge
			// 
			this.ColumnHeaderLeaseAge.Text = "{strLnkL3EntsPnlLeaseAge}";
			this.ColumnHeaderLeaseAge.Width = 68;
			// 
			// LinkLabelClear
			// 
			this.LinkLabelClear.ActiveLinkColor = System.Drawing.Color.Green;
			this.LinkLabelClear.AutoSize = true;
			this.LinkLabelClear.Location = new System.Drawing.Point(100, 7);
			this.LinkLabelClear.Name = "LinkLabelClear";
			this.LinkLabelClear.Size = new System.Drawing.Size(104, 13);
			this.LinkLabelClear.TabIndex = 1;
			this.LinkLabelClear.TabStop = true;
			this.LinkLabelClear.Text = "{strLnkL3EntsPnlClr}";
			this.LinkLabelClear.VisitedLinkColor = System.Drawing.Color.Blue;
			this.LinkLabelClear.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelClear_LinkClicked);
			// 
			// LinkL3EntriesPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.LinkLabelClear,
																		  this.GroupBoxEntries});
			this.Name = "LinkL3EntriesPanel";
			this.Size = new System.Drawing.Size(496, 324);
			this.GroupBoxEntries.ResumeLayout(false);
			this.PanelAddDelete.ResumeLayout(false);
			this.PanelAddDelete.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public override bool CanApply
		{
			get {return false;}	// Controls apply immediately.
		}

		public override bool CanRevert
		{
			get {return true;}	// Revert = re-download.
		}

		public override DeviceTemplate Template
		{
			get {return _t;}
			// A template of any other type is ignored and the current one is kept, while null
			// clears it.
			set {if (value == null || value is LinkL3EntriesTemplate) _t = value as LinkL3EntriesTemplate;}
		}

		public override bool CanEditTemplate(Template pTemplate)
		{
			return pTemplate is LinkL3EntriesTemplate;
		}

		#region RevertWidgets

		public override void RevertWidgets()
		{
			if (_t == null)
				return;

			// Invoke runs the refill on the thread that owns the control and waits for it to
			// finish, since the list must only be touched there.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			ListViewMain.BeginUpdate();
			ListViewMain.Items.Clear();
			ListViewItem lviOne;
			foreach (LinkL3EntriesTemplate.Entry entOne in _t.Entries)
			{
				lviOne = new ListViewItem(new string[] {entOne.Ip.ToString(), entOne.Mac.ToString().ToUpper(), entOne.Vid.ToString(),
					entOne.LeaseTime.ToString(), entOne.LeaseAge.ToString()});
				// The entry kept in Tag is what UpdateAddDeleteButton and UpdateAddDeleteControls
				// later read the IP and VID from.
				lviOne.Tag = entOne;
				ListViewMain.Items.Add(lviOne);
			}
			ListViewMain.EndUpdate();
			UpdateAddDeleteButton();
		}

		#endregion

		#region Misc event handlers

		public override void StartPolling()
		{
			base.StartPolling ();
			// If the template is marked Dirty when polling starts, DoRevert is called at once.
			if (_t != null && _t.Dirty)
				DoRevert();
		}

		private void LinkLabelClear_LinkClicked(object pSender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Clearing passes false as the first argument, unlike add and delete, which pass true.
			PostActionDesired(false, new MethodInvoker(_t.Clear));
		}

		private void ListViewMain_SelectedIndexChanged(object pSender, System.EventArgs e)
		{
			UpdateAddDeleteControls();
		}

		/// <summary>
		/// The button's current label is the only state deciding add or delete, so its text must
		/// match the string UpdateAddDeleteButton sets.
		/// </summary>
		private void ButtonAddDelete_Click(object pSender, System.EventArgs e)
		{
			// Static only.
			if (ButtonAddDelete.Text == Loc.Str("strLnkL3EntsPnlDelEnt"))
				PostActionDesired(true, new MethodInvoker(DoDel));
			else
				PostActionDesired(true, new MethodInvoker(DoAdd));
		}

		private void IpCtrlMain_AddressChanged(object pSender, System.EventArgs e)
		{
			UpdateAddDeleteButton();
		}

		private void SpinnerVid_ValueChanged(object pSender, System.EventArgs e)
		{
			UpdateAddDeleteButton();
		}

		private void UpdateAddDeleteButton()
		{
			// If this is on the list, set button to 'Delete'.
			foreach (ListViewItem lviOne in ListViewMain.Items)
			{
				LinkL3EntriesTemplate.Entry entOne = (LinkL3EntriesTemplate.Entry)lviOne.Tag;
				// A row matches only when both IP and VID are equal. The spinner's 0 to 65535
				// range keeps the ushort cast in bounds.
				if (IpCtrlMain.Address == entOne.Ip && (ushort)SpinnerVid.Value == entOne.Vid)
				{
					ButtonAddDelete.Text = Loc.Str("strLnkL3EntsPnlDelEnt");
					return;
				}
			}
			ButtonAddDelete.Text = Loc.Str("strLnkL3EntsPnlAddEnt");
		}

		private void UpdateAddDeleteControls()
		{
			// IP matches a selected entry's IP.
			if (ListViewMain.SelectedItems.Count != 0)
			{
				// MultiSelect is off, so at most one item is selected. Selecting it copies its IP
				// and VID into the inputs.
				ListViewItem lviOne = ListViewMain.SelectedItems[0];
				LinkL3EntriesTemplate.Entry entOne = (LinkL3EntriesTemplate.Entry)lviOne.Tag;
				IpCtrlMain.Address = entOne.Ip;
				SpinnerVid.Value = entOne.Vid;
			}
		}

		private void DoAdd()
		{
			if (_t != null && _t.IsConnected)
			{
				// The template's Revert runs only if the set call reports success. When
				// disconnected or on failure, nothing changes in the list.
				if (_t.SetStaticEntry(IpCtrlMain.Address, (ushort)SpinnerVid.Value))
					_t.Revert();
			}
		}

		private void DoDel()
		{
			if (_t != null && _t.IsConnected)
			{
				// Deletion uses the IP and VID currently in the inputs, not the selected row.
				if (_t.DeleteStaticEntry(IpCtrlMain.Address, (ushort)SpinnerVid.Value))
					_t.Revert();
			}
		}

		#endregion
	}
}
