/*
 * Lists the OLT's IGMP multicast groups, either all of them or only those of one VLAN, and lets
 * the user add or delete a group by VLAN tag, IPv4 address and join state. The VID filter decides
 * what DoRevert reads from the device, and RevertWidgets rebuilds the list from the template,
 * showing each group's FIFO bandwidth from the OLT's IgmpFifoBandwidths template. Selecting a row
 * copies its label into the VLAN, IP and join state editors. UpdatePanelEnabledness then enables
 * either the delete controls, when that label is already listed, or the add controls, when the
 * address is in the allowed range. A successful add or delete re-reads the groups.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using SharedControls;
using Utilities;


namespace PcHostGui.Panels.OLT_Panels
{
	public class OltIgmpGroupsPanel : PcHostGui.Panels.TemplatedControl
	{
		/// <summary>
		/// Inclusive bounds on IpControlMain.Address.Address within which adding a group is
		/// allowed.
		/// </summary>
		const uint IP_MIN = 0xE0000100U;
		const uint IP_MAX = 0xEFFFFFFFU;
		/// <summary>
		/// Sentinel returned by GetSelectedVid for the All option; the spinner tops out at 4094, so
		/// it never clashes with a VID typed there.
		/// </summary>
		const ushort ALL_VID = 0xFFFF;
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.ColumnHeader ColumnHeaderNwVid;
		private System.Windows.Forms.ColumnHeader ColumnHeaderEponVid;
		private System.Windows.Forms.ColumnHeader ColumnHeaderMinBw;
		private System.Windows.Forms.ColumnHeader ColumnHeaderMaxBw;
		private System.Windows.Forms.ColumnHeader ColumnHeaderCurrentBw;
		private VlanControl VlanControlMain;
		private System.Windows.Forms.Label LabelGroups;
		private SpinnerWithUnits SpinnerVid;
		private System.Windows.Forms.Label LabelVlan;
		private System.Windows.Forms.Label LabelIp;
		private System.Windows.Forms.Panel PanelAdd;
		private System.Windows.Forms.ComboBox ComboBoxJoinState;
		private System.Windows.Forms.Label LabelJoinState;
		private System.Windows.Forms.Button ButtonAddEntry;
		private System.Windows.Forms.Panel PanelDelete;
		private System.Windows.Forms.CheckBox CheckBoxGenerateLeave;
		private System.Windows.Forms.Button ButtonDeleteEntry;
		private System.Windows.Forms.RadioButton RadioButtonAll;
		private System.Windows.Forms.RadioButton RadioButtonVid;
		private Utilities.CompactIpV4Control IpControlMain;

		private OltIgmpGroupsTemplate _t;
		public OltIgmpGroupsPanel() : base()
		{
			InitializeComponent();
		}
		public OltIgmpGroupsPanel(OltIgmpGroupsTemplate pTemplate) : base()
		{
			// Only stores the template; the controls exist only once FinishConstruction has run.
			_t = pTemplate;
		}
		public override void FinishConstruction()
		{
			InitializeComponent();
		}
    
		private System.ComponentModel.IContainer components = null;
    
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.LabelGroups = new System.Windows.Forms.Label();
			this.RadioButtonAll = new System.Windows.Forms.RadioButton();
			this.RadioButtonVid = new System.Windows.Forms.RadioButton();
			this.SpinnerVid = new SharedControls.SpinnerWithUnits();
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ColumnHeaderNwVid = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderEponVid = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderMinBw = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderMaxBw = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderCurrentBw = new System.Windows.Forms.ColumnHeader();
			this.VlanControlMain = new Utilities.VlanControl();
			this.LabelVlan = new System.Windows.Forms.Label();
			this.IpControlMain = new Utilities.CompactIpV4Control();
			this.LabelIp = new System.Windows.Forms.Label();
			this.PanelAdd = new System.Windows.Forms.Panel();
			this.ComboBoxJoinState = new System.Windows.Forms.ComboBox();
			this.LabelJoinState = new System.Windows.Forms.Label();
			this.ButtonAddEntry = new System.Windows.Forms.Button();
			this.PanelDelete = new System.Windows.Forms.Panel();
			this.CheckBoxGenerateLeave = new System.Windows.Forms.CheckBox();
			this.ButtonDeleteEntry = new System.Windows.Forms.Button();
			this.PanelAdd.SuspendLayout();
			this.PanelDelete.SuspendLayout();
			this.SuspendLayout();
			// 
			// LabelGroups
			// 
			this.LabelGroups.Location = new System.Drawing.Point(8, 8);
			this.LabelGroups.Name = "LabelGroups";
			this.LabelGroups.Size = new System.Drawing.Size(48, 20);
			this.LabelGroups.TabIndex = 0;
			this.LabelGroups.Text = "{strOltIgmpGrpsGrps}";
			this.LabelGroups.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RadioButtonAll
			// 
			this.RadioButtonAll.Checked = true;
			this.RadioButtonAll.Location = new System.Drawing.Point(56, 8);
			this.RadioButtonAll.Name = "RadioButtonAll";
			this.RadioButtonAll.Size = new System.Drawing.Size(40, 20);
			this.RadioButtonAll.TabIndex = 0;
			this.RadioButtonAll.TabStop = true;
			this.RadioButtonAll.Text = "{strAll}";
			this.RadioButtonAll.CheckedChanged += new System.EventHandler(this.CheckBoxAll_CheckedChanged);
			// 
			// RadioButtonVid
			// 
			this.RadioButtonVid.Location = new System.Drawing.Point(96, 8);
			this.RadioButtonVid.Name = "RadioButtonVid";
			this.RadioButtonVid.Size = new System.Drawing.Size(48, 20);
			this.RadioButtonVid.TabIndex = 1;
			this.RadioButtonVid.Text = "{strVidShort}:";
			// 
			// SpinnerVid
			// 
			this.SpinnerVid.Location = new System.Drawing.Point(140, 8);
			this.SpinnerVid.Maximum = new System.Decimal(new int[] {
																	   4094,
																	   0,
																	   0,
																	   0});
			this.SpinnerVid.Minimum = new System.Decimal(new int[] {
																	   0,
																	   0,
																	   0,
																	   0});
			this.SpinnerVid.Multiplier = new System.Decimal(new int[] {
																		  0,
																		  0,
																		  0,
																		  0});
			this.SpinnerVid.Name = "SpinnerVid";
			this.SpinnerVid.Size = new System.Drawing.Size(68, 20);
			this.SpinnerVid.TabIndex = 2;
			this.SpinnerVid.ThousandsSeparator = true;
			this.SpinnerVid.UnitsLabelWidth = 0;
			this.SpinnerVid.Value = new System.Decimal(new int[] {
																	 0,
																	 0,
																	 0,
																	 0});
			this.SpinnerVid.ValueChanged += new System.EventHandler(this.SpinnerVid_ValueChanged);
			// 
			// ListViewMain
			// 
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.ColumnHeaderNwVid,
																							this.ColumnHeaderEponVid,
																							this.ColumnHeaderMinBw,
																							this.ColumnHeaderMaxBw,
																							this.ColumnHeaderCurrentBw});
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.Location = new System.Drawing.Point(4, 32);
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(488, 240);
			this.ListViewMain.TabIndex = 3;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			this.ListViewMain.SelectedIndexChanged += new System.EventHandler(this.ListViewMain_SelectedIndexChanged);
			// 
			// ColumnHeaderNwVid
			// 
			this.ColumnHeaderNwVid.Text = "{strOltIgmpGrpsCol0}";
			this.ColumnHeaderNwVid.Width = 80;
			// 
			// ColumnHeaderEponVid
			// 
			this.ColumnHeaderEponVid.Text = "{strOltIgmpGrpsCol1}";
			this.ColumnHeaderEponVid.Width = 99;
			// 
			// ColumnHeaderMinBw
			// 
			this.ColumnHeaderMinBw.Text = "{strOltIgmpGrpsCol2}";
			this.ColumnHeaderMinBw.Width = 101;
			// 
			// ColumnHeaderMaxBw
			// 
			this.ColumnHeaderMaxBw.Text = "{strOltIgmpGrpsCol3}";
			this.ColumnHeaderMaxBw.Width = 102;
			// 
			// ColumnHeaderCurrentBw
			// 
			this.ColumnHeaderCurrentBw.Text = "{strOltIgmpGrpsCol4}";
			this.ColumnHeaderCurrentBw.Width = 92;
			// 
			// VlanControlMain
			// 
			this.VlanControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.VlanControlMain.IntCos = 0;
			this.VlanControlMain.IntMaxVid = 4095;
			this.VlanControlMain.IntMinVid = 0;
			this.VlanControlMain.IntValue = 0;
			this.VlanControlMain.IntVid = 0;
			this.VlanControlMain.Location = new System.Drawing.Point(328, 280);
			this.VlanControlMain.Name = "VlanControlMain";
			this.VlanControlMain.Size = new System.Drawing.Size(120, 36);
			this.VlanControlMain.TabIndex = 6;
			this.VlanControlMain.ValueChanged += new System.EventHandler(this.VlanControlMain_ValueChanged);
			// 
			// LabelVlan
			// 
			this.LabelVlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.LabelVlan.Location = new System.Drawing.Point(288, 296);
			this.LabelVlan.Name = "LabelVlan";
			this.LabelVlan.Size = new System.Drawing.Size(40, 20);
			this.LabelVlan.TabIndex = 0;
			this.LabelVlan.Text = "{strVlanShort}:";
			this.LabelVlan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// IpControlMain
			// 
			this.IpControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.IpControlMain.Location = new System.Drawing.Point(328, 320);
			this.IpControlMain.Name = "IpControlMain";
			this.IpControlMain.Size = new System.Drawing.Size(120, 20);
			this.IpControlMain.TabIndex = 7;
			this.IpControlMain.Text = "224.000.001.000";
			this.IpControlMain.AddressChanged += new System.EventHandler(this.IpControlMain_AddressChanged);
			// 
			// LabelIp
			// 
			this.LabelIp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.LabelIp.Location = new System.Drawing.Point(288, 320);
			this.LabelIp.Name = "LabelIp";
			this.LabelIp.Size = new System.Drawing.Size(40, 20);
			this.LabelIp.TabIndex = 0;
			this.LabelIp.Text = "{strIpShort}:";
			this.LabelIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PanelAdd
			// 
			this.PanelAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.PanelAdd.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ComboBoxJoinState,
																				   this.LabelJoinState,
																				   this.ButtonAddEntry});
			this.PanelAdd.Location = new System.Drawing.Point(8, 288);
			this.PanelAdd.Name = "PanelAdd";
			this.PanelAdd.Size = new System.Drawing.Size(264, 24);
			this.PanelAdd.TabIndex = 4;
			// 
			// ComboBoxJoinState
			// 
			this.ComboBoxJoinState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxJoinState.Items.AddRange(new object[] {
																	"{strOltIgmpGrpsJoinState0}",
																	"{strOltIgmpGrpsJoinState1}",
																	"{strOltIgmpGrpsJoinState2}"});
			this.ComboBoxJoinState.Location = new System.Drawing.Point(160, 1);
			this.ComboBoxJoinState.Name = "ComboBoxJoinState";
			this.ComboBoxJoinState.Size = new System.Drawing.Size(104, 21);
			this.ComboBoxJoinState.TabIndex = 1;
			// 
			// LabelJoinState
			// 
			this.LabelJoinState.Location = new System.Drawing.Point(96, 0);
			this.LabelJoinState.Name = "LabelJoinState";
			this.LabelJoinState.Size = new System.Drawing.Size(64, 23);
			this.LabelJoinState.TabIndex = 0;
			this.LabelJoinState.Text = "{strOltIgmpGrpsJoinState}";
			this.LabelJoinState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ButtonAddEntry
			// 
			this.ButtonAddEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonAddEntry.Location = new System.Drawing.Point(0, 0);
			this.ButtonAddEntry.Name = "ButtonAddEntry";
			this.ButtonAddEntry.Size = new System.Drawing.Size(88, 23);
			this.ButtonAddEntry.TabIndex = 0;
			this.ButtonAddEntry.Text = "{strOltIgmpGrpsAdd}";
			this.ButtonAddEntry.Click += new System.EventHandler(this.ButtonAddEntry_Click);
			// 
			// PanelDelete
			// 
			this.PanelDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.PanelDelete.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.CheckBoxGenerateLeave,
																					  this.ButtonDeleteEntry});
			this.PanelDelete.Location = new System.Drawing.Point(8, 320);
			this.PanelDelete.Name = "PanelDelete";
			this.PanelDelete.Size = new System.Drawing.Size(264, 24);
			this.PanelDelete.TabIndex = 5;
			// 
			// CheckBoxGenerateLeave
			// 
			this.CheckBoxGenerateLeave.Location = new System.Drawing.Point(96, 1);
			this.CheckBoxGenerateLeave.Name = "CheckBoxGenerateLeave";
			this.CheckBoxGenerateLeave.Size = new System.Drawing.Size(168, 23);
			this.CheckBoxGenerateLeave.TabIndex = 1;
			this.CheckBoxGenerateLeave.Text = "{strOltIgmpGrpsGenLv}";
			// 
			// ButtonDeleteEntry
			// 
			this.ButtonDeleteEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDeleteEntry.Location = new System.Drawing.Point(0, 1);
			this.ButtonDeleteEntry.Name = "ButtonDeleteEntry";
			this.ButtonDeleteEntry.Size = new System.Drawing.Size(88, 23);
			this.ButtonDeleteEntry.TabIndex = 0;
			this.ButtonDeleteEntry.Text = "{strOltIgmpGrpsDel}";
			this.ButtonDeleteEntry.Click += new System.EventHandler(this.ButtonDeleteEntry_Click);
			// 
			// OltIgmpGroupsPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.PanelDelete,
																		  this.PanelAdd,
																		  this.IpControlMain,
																		  this.LabelIp,
																		  this.VlanControlMain,
																		  this.LabelVlan,
																		  this.ListViewMain,
																		  this.SpinnerVid,
																		  this.RadioButtonVid,
																		  this.RadioButtonAll,
																		  this.LabelGroups});
			this.DockPadding.All = 4;
			this.Name = "OltIgmpGroupsPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.Load += new System.EventHandler(this.OltIgmpGroupsPanel_Load);
			this.PanelAdd.ResumeLayout(false);
			this.PanelDelete.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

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
		public override Templates.DeviceTemplate Template
		{
			get
			{
				return _t;
			}
			set
			{
				if(value == null || value is OltIgmpGroupsTemplate)
				{
					_t = value as OltIgmpGroupsTemplate;
				}
			}
		}
		public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
		{
			return pTemplate is OltIgmpGroupsTemplate;
		}
		public override void RevertWidgets()
		{
			if(_t == null)
			{
				return;
			}

			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			ListViewMain.BeginUpdate();
			ListViewMain.Items.Clear();

			ushort checkSelectedVid = GetSelectedVid();

			foreach(OltIgmpGroupsTemplate.IgmpGroup tmpGroup in _t.Groups)
			{
				// Only IPv4 IGMP/MLD labels are listed; groups with other label types are skipped.
				if(tmpGroup.Label.LabelType == MulticastLabelTypes.Ipv4IgmpMld)
				{
					// Only the low 12 bits of the tag are compared with the selected VID. For
					// example, a tag of 0x2064 matches VID 100 (0x064), while the column still
					// shows the full tag.
					ushort gVid = tmpGroup.Label.VlanTag;

					// If it matches the selected VID, or if '*' is selected,
					// add it.
					if((checkSelectedVid == ALL_VID) ||
						((gVid & 0xFFF) == GetSelectedVid()))
					{
						IpAddress gIp = tmpGroup.Label.IpV4Da;
						ushort gFifo = tmpGroup.Fifo;
						IgmpJoinWays joinState = tmpGroup.JoinState;

						long fifoBw = GetFifoBwFor(gFifo);
					
						ListViewItem item = new ListViewItem(new string[]
						{
							"0x" + gVid.ToString("X4"),
							gIp.ToString(),
							gFifo.ToString(),
							fifoBw < 0 ? Loc.Str("strNa") : fifoBw.ToString(),
							PanelCommon.GetNiceName(joinState)
						});
						// The group is kept on the row so that selection and
						// UpdatePanelEnabledness can read its label back.
						item.Tag = tmpGroup;
						ListViewMain.Items.Add(item);
					}
				}
			}
			ListViewMain.EndUpdate();

			// Runs after the rebuild because the add or delete choice depends on which groups are
			// now listed.
			UpdatePanelEnabledness();
		}

		public override void StartPolling()
		{
			base.StartPolling();

			if(_t != null)
			{
				_t.Olt.IgmpFifoBandwidths.ChangeSignaled +=
					new EventHandler(IgmpFifoBandwidths_ChangeSignaled);
			}

			if(_t != null && _t.Dirty)
			{
				DoRevert();
			}
		}
		public override void StopPolling()
		{
			base.StopPolling();
			if(_t != null)
			{
				_t.Olt.IgmpFifoBandwidths.ChangeSignaled -=
					new EventHandler(IgmpFifoBandwidths_ChangeSignaled);
			}
		}

		public override void DoRevert()
		{
			// Does nothing without a connected device. With one VID chosen, only that VLAN's
			// groups are re-read; otherwise all groups are.
			if(Template != null && Template.IsConnected)
			{
				ushort selectedVid = GetSelectedVid();
				if(selectedVid == ALL_VID)
				{
					_t.Revert();
				}
				else
				{
					_t.RevertOneVlan(selectedVid);
				}
				// Also revert FIFO bandwidths.
				_t.Olt.IgmpFifoBandwidths.Revert();
			}
		}

		/// <summary>
		/// Returns -1 if unknown (i.e. FW org badly or haven't reverted yet).
		/// </summary>
		/// <param name="pFifo">idx</param>
		/// <returns>Positive BW or -1 for "unknown".</returns>
		private long GetFifoBwFor(ushort pFifo)
		{
			// pFifo indexes the bandwidth list directly: with 4 entries, FIFO 3 is the last one
			// found and FIFO 4 gives -1.
			if(pFifo < _t.Olt.IgmpFifoBandwidths.FifoBandwidths.Count)
			{
				return _t.Olt.IgmpFifoBandwidths.FifoBandwidths[pFifo];
			}
			else
			{
				return -1;
			}
		}

		private void OltIgmpGroupsPanel_Load(object pSender, EventArgs e)
		{
			// Index 2 maps to PermitAll in GetSelectedJoinWay.
			ComboBoxJoinState.SelectedIndex = 2;
		}

		private void CheckBoxAll_CheckedChanged(object pSender, EventArgs e)
		{
			// Choosing the VID option unchecks this button, so this handler covers both radio
			// buttons and re-reads the groups with the new filter.
			DoRevert();
		}

		private void SpinnerVid_ValueChanged(object pSender, EventArgs e)
		{
			DoRevert();
		}

		private void IgmpFifoBandwidths_ChangeSignaled(object pSender, EventArgs e)
		{
			if(IsHandleCreated)
			{
				RevertWidgets();
			}
		}

		private void ListViewMain_SelectedIndexChanged(object pSender, EventArgs e)
		{
			if(ListViewMain.SelectedItems.Count > 0)
			{
				ListViewItem item = ListViewMain.SelectedItems[0];

				OltIgmpGroupsTemplate.IgmpGroup tmpGroup =
					(OltIgmpGroupsTemplate.IgmpGroup)item.Tag;

				// Copies the row's label into the editors that the add and delete buttons read.
				VlanControlMain.Value = tmpGroup.Label.VlanTag;
				IpControlMain.Address = tmpGroup.Label.IpV4Da;

				string joinStateNiceName = PanelCommon.GetNiceName(tmpGroup.JoinState);
				// Matches by display name, so a combo item must equal the string GetNiceName
				// returns; with no match, the previous join state stays selected.
				foreach(string niceName in ComboBoxJoinState.Items)
				{
					if(joinStateNiceName == niceName)
					{
						ComboBoxJoinState.SelectedItem = niceName;
						break;
					}
				}
			}
		}

		private void ButtonAddEntry_Click(object pSender, EventArgs e)
		{
			// Groups are re-read only when the template reports success, so the new entry then
			// shows in the list.
			if(_t.AddEntry(VlanControlMain.Value,
				IpControlMain.Address,
				GetSelectedJoinWay()))
			{
				DoRevert();
			}
		}

		private void ButtonDeleteEntry_Click(object pSender, EventArgs e)
		{
			if(_t.DeleteEntry(VlanControlMain.Value,
				IpControlMain.Address,
				CheckBoxGenerateLeave.Checked))
			{
				DoRevert();
			}
		}

		private IgmpJoinWays GetSelectedJoinWay()
		{
			// The case order follows the combo items; no selection (-1) or any other index falls
			// back to PermitAll.
			switch(ComboBoxJoinState.SelectedIndex)
			{
				case 0:
					return IgmpJoinWays.DenyAll;
				case 1:
					return IgmpJoinWays.PermitSnoopingOnly;
				case 2:
					return IgmpJoinWays.PermitAll;
				default:
					return IgmpJoinWays.PermitAll;
			}
		}

		private ushort GetSelectedVid()
		{
			if(RadioButtonAll.Checked)
			{
				return ALL_VID;
			}
			else
			{
				// The spinner's bounds of 0 to 4094 keep this cast in range.
				return (ushort) SpinnerVid.Value;
			}
		}

		private MulticastLabel GetCurrentLabel()
		{
			return new MulticastLabel
			{
				LabelType = MulticastLabelTypes.Ipv4IgmpMld,
				VlanTag = VlanControlMain.Value,
				IpV4Da = IpControlMain.Address
			};
		}

		private void UpdatePanelEnabledness()
		{
			MulticastLabel label = GetCurrentLabel();

			// Only rows listed now are checked, so a group hidden by the VID filter counts as
			// absent and the add controls may be enabled for it.
			bool bExists = false;
			
			// See if an item with this Vlan and IP exists
			foreach(ListViewItem itm in ListViewMain.Items)
			{
				OltIgmpGroupsTemplate.IgmpGroup tmpGroup =
					(OltIgmpGroupsTemplate.IgmpGroup)itm.Tag;
				if(tmpGroup.Label.Equals(label))
				{
					bExists = true;
					break;
				}
			}

			if(bExists)
			{
				PanelDelete.Enabled = true;
				PanelAdd.Enabled = false;
			}
			else
			{
				PanelDelete.Enabled = false;

				// An address outside IP_MIN to IP_MAX leaves both panels disabled.
				uint ip = IpControlMain.Address.Address;
				// You can only add if the IP is acceptable.
				PanelAdd.Enabled = (ip >= IP_MIN && ip <= IP_MAX);
			}
		}

		private void VlanControlMain_ValueChanged(object pSender, EventArgs e)
		{
			// Editing the VLAN or the IP re-decides which of the add and delete controls can be
			// used.
			UpdatePanelEnabledness();
		}

		private void IpControlMain_AddressChanged(object pSeender, EventArgs e)
		{
			UpdatePanelEnabledness();
		}
	}
}
