/*
 * A Windows Forms panel for editing an ONU's IGMP group template. A list view shows each group's
 * IP address and joined ports, while an IP box and eight port check boxes drive the add, delete
 * and clear buttons. Edits go through the template's AddGroup and DeleteGroup; after a successful
 * edit the panel calls DoRevert, and RevertWidgets rebuilds the list from the template's Groups on
 * the GUI thread. Ports map to bits of a byte, with port 1 as bit 0. The load handler hides the
 * port boxes above the ONU's port count.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
	/// <summary>
	/// The panel that lets the user look at and manipulate the IGMP groups joined by an ONU.
	/// </summary>
	public class OnuIgmpGroupsPanel : TemplatedControl
	{
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.ColumnHeader ColumnHeaderGroupId;
		private System.Windows.Forms.ColumnHeader ColumnHeaderPortsJoined;
		private System.Windows.Forms.Label LabelAddRemove;
		private Utilities.CompactIpV4Control IpControlMain;
		private System.Windows.Forms.Label LabelPorts;
		private System.Windows.Forms.CheckBox CheckBoxPort7;
		private System.Windows.Forms.CheckBox CheckBoxPort6;
		private System.Windows.Forms.CheckBox CheckBoxPort5;
		private System.Windows.Forms.CheckBox CheckBoxPort4;
		private System.Windows.Forms.CheckBox CheckBoxPort3;
		private System.Windows.Forms.CheckBox CheckBoxPort1;
		private System.Windows.Forms.CheckBox CheckBoxPort8;
		private System.Windows.Forms.CheckBox CheckBoxPort2;
		private System.Windows.Forms.Label LabelPort8;
		private System.Windows.Forms.Label LabelPort1;
		private System.Windows.Forms.Label LabelPort3;
		private System.Windows.Forms.Label LabelPort2;
		private System.Windows.Forms.Label LabelPort4;
		private System.Windows.Forms.Label LabelPort5;
		private System.Windows.Forms.Label LabelPort6;
		private System.Windows.Forms.Label LabelPort7;
		private System.Windows.Forms.Button ButtonAdd;
		private System.Windows.Forms.Button ButtonDelete;
		private System.Windows.Forms.Label LabelIp;
		private System.Windows.Forms.Button ButtonClear;
		/// <summary>
		/// A reference to the template that we are editing.
		/// </summary>
		private OnuIgmpGroupsTemplate _t;

		/// <summary>
		/// The usual container.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public OnuIgmpGroupsPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pTemplate">The template that we are to edit.</param>
		public OnuIgmpGroupsPanel(OnuIgmpGroupsTemplate pTemplate)
		{
			// Controls are not created here, so FinishConstruction must run before the panel is
			// shown or any handler touches its widgets.
			_t = pTemplate;
		}

		public override void FinishConstruction()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Frees all the resources we are using.
		/// </summary>
		/// <param name="disposing"><c>true</c> if this was called directly by the user, <c>false</c> if it
		/// was auto-called due to deallocation.</param>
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

		private void InitializeComponent()
		{
			this.ColumnHeaderGroupId = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderPortsJoined = new System.Windows.Forms.ColumnHeader();
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.LabelAddRemove = new System.Windows.Forms.Label();
			this.IpControlMain = new Utilities.CompactIpV4Control();
			this.LabelPorts = new System.Windows.Forms.Label();
			this.CheckBoxPort7 = new System.Windows.Forms.CheckBox();
			this.CheckBoxPort6 = new System.Windows.Forms.CheckBox();
			this.CheckBoxPort5 = new System.Windows.Forms.CheckBox();
			this.CheckBoxPort4 = new System.Windows.Forms.CheckBox();
			this.CheckBoxPort3 = new System.Windows.Forms.CheckBox();
			this.CheckBoxPort1 = new System.Windows.Forms.CheckBox();
			this.CheckBoxPort8 = new System.Windows.Forms.CheckBox();
			this.CheckBoxPort2 = new System.Windows.Forms.CheckBox();
			this.LabelPort8 = new System.Windows.Forms.Label();
			this.LabelPort1 = new System.Windows.Forms.Label();
			this.LabelPort3 = new System.Windows.Forms.Label();
			this.LabelPort2 = new System.Windows.Forms.Label();
			this.LabelPort4 = new System.Windows.Forms.Label();
			this.LabelPort5 = new System.Windows.Forms.Label();
			this.LabelPort6 = new System.Windows.Forms.Label();
			this.LabelPort7 = new System.Windows.Forms.Label();
			this.ButtonAdd = new System.Windows.Forms.Button();
			this.ButtonDelete = new System.Windows.Forms.Button();
			this.LabelIp = new System.Windows.Forms.Label();
			this.ButtonClear = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ColumnHeaderGroupId
			// 
			this.ColumnHeaderGroupId.Text = "{strOnuIgmpGrpsGrpId}";
			this.ColumnHeaderGroupId.Width = 146;
			// 
			// ColumnHeaderPortsJoined
			// 
			this.ColumnHeaderPortsJoined.Text = "{strOnuIgmpGrpsPrts}";
			this.ColumnHeaderPortsJoined.Width = 181;
			// 
			// ListViewMain
			// 
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.ColumnHeaderGroupId,
																						   this.ColumnHeaderPortsJoined});
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.Location = new System.Drawing.Point(4, 4);
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(488, 280);
			this.ListViewMain.TabIndex = 0;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			this.ListViewMain.SelectedIndexChanged += new System.EventHandler(this.ListViewMain_SelectedIndexChanged);
			// 
			// LabelAddRemove
			// 
			this.LabelAddRemove.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelAddRemove.Location = new System.Drawing.Point(8, 288);
			this.LabelAddRemove.Name = "LabelAddRemove";
			this.LabelAddRemove.Size = new System.Drawing.Size(168, 16);
			this.LabelAddRemove.TabIndex = 0;
			this.LabelAddRemove.Text = "{strOnuIgmpGrpsAddDelLbl}:";
			this.LabelAddRemove.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// IpControlMain
			// 
			this.IpControlMain.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.IpControlMain.Location = new System.Drawing.Point(108, 304);
			this.IpControlMain.Name = "IpControlMain";
			this.IpControlMain.TabIndex = 1;
			this.IpControlMain.Text = "224.000.001.000";
			// 
			// LabelPorts
			// 
			this.LabelPorts.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelPorts.Location = new System.Drawing.Point(216, 308);
			this.LabelPorts.Name = "LabelPorts";
			this.LabelPorts.Size = new System.Drawing.Size(108, 16);
			this.LabelPorts.TabIndex = 0;
			this.LabelPorts.Text = "{strOnuIgmpGrpsAffPrts}:";
			this.LabelPorts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CheckBoxPort7
			// 
			this.CheckBoxPort7.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.CheckBoxPort7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxPort7.Location = new System.Drawing.Point(420, 308);
			this.CheckBoxPort7.Name = "CheckBoxPort7";
			this.CheckBoxPort7.Size = new System.Drawing.Size(16, 16);
			this.CheckBoxPort7.TabIndex = 8;
			// 
			// CheckBoxPort6
			// 
			this.CheckBoxPort6.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.CheckBoxPort6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxPort6.Location = new System.Drawing.Point(404, 308);
			this.CheckBoxPort6.Name = "CheckBoxPort6";
			this.CheckBoxPort6.Size = new System.Drawing.Size(16, 16);
			this.CheckBoxPort6.TabIndex = 7;
			// 
			// CheckBoxPort5
			// 
			this.CheckBoxPort5.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.CheckBoxPort5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxPort5.Location = new System.Drawing.Point(388, 308);
			this.CheckBoxPort5.Name = "CheckBoxPort5";
			this.CheckBoxPort5.Size = new System.Drawing.Size(16, 16);
			this.CheckBoxPort5.TabIndex = 6;
			// 
			// CheckBoxPort4
			// 
			this.CheckBoxPort4.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.CheckBoxPort4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxPort4.Location = new System.Drawing.Point(372, 308);
			this.CheckBoxPort4.Name = "CheckBoxPort4";
			this.CheckBoxPort4.Size = new System.Drawing.Size(16, 16);
			this.CheckBoxPort4.TabIndex = 5;
			// 
			// CheckBoxPort3
			// 
			this.CheckBoxPort3.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.CheckBoxPort3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxPort3.Location = new System.Drawing.Point(356, 308);
			this.CheckBoxPort3.Name = "CheckBoxPort3";
			this.CheckBoxPort3.Size = new System.Drawing.Size(16, 16);
			this.CheckBoxPort3.TabIndex = 4;
			// 
			// CheckBoxPort1
			// 
			this.CheckBoxPort1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.CheckBoxPort1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxPort1.Location = new System.Drawing.Point(324, 308);
			this.CheckBoxPort1.Name = "CheckBoxPort1";
			this.CheckBoxPort1.Size = new System.Drawing.Size(16, 16);
			this.CheckBoxPort1.TabIndex = 2;
			// 
			// CheckBoxPort8
			// 
			this.CheckBoxPort8.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.CheckBoxPort8.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxPort8.Location = new System.Drawing.Point(436, 308);
			this.CheckBoxPort8.Name = "CheckBoxPort8";
			this.CheckBoxPort8.Size = new System.Drawing.Size(16, 16);
			this.CheckBoxPort8.TabIndex = 9;
			// 
			// CheckBoxPort2
			// 
			this.CheckBoxPort2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.CheckBoxPort2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxPort2.Location = new System.Drawing.Point(340, 308);
			this.CheckBoxPort2.Name = "CheckBoxPort2";
			this.CheckBoxPort2.Size = new System.Drawing.Size(16, 16);
			this.CheckBoxPort2.TabIndex = 3;
			// 
			// LabelPort8
			// 
			this.LabelPort8.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelPort8.Location = new System.Drawing.Point(436, 292);
			this.LabelPort8.Name = "LabelPort8";
			this.LabelPort8.Size = new System.Drawing.Size(12, 16);
			this.LabelPort8.TabIndex = 0;
			this.LabelPort8.Text = "8";
			this.LabelPort8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LabelPort1
			// 
			this.LabelPort1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelPort1.Location = new System.Drawing.Point(324, 292);
			this.LabelPort1.Name = "LabelPort1";
			this.LabelPort1.Size = new System.Drawing.Size(12, 16);
			this.LabelPort1.TabIndex = 0;
			this.LabelPort1.Text = "1";
			this.LabelPort1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LabelPort3
			// 
			this.LabelPort3.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelPort3.Location = new System.Drawing.Point(356, 292);
			this.LabelPort3.Name = "LabelPort3";
			this.LabelPort3.Size = new System.Drawing.Size(12, 16);
			this.LabelPort3.TabIndex = 0;
			this.LabelPort3.Text = "3";
			this.LabelPort3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LabelPort2
			// 
			this.LabelPort2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelPort2.Location = new System.Drawing.Point(340, 292);
			this.LabelPort2.Name = "LabelPort2";
			this.LabelPort2.Size = new System.Drawing.Size(12, 16);
			this.LabelPort2.TabIndex = 0;
			this.LabelPort2.Text = "2";
			this.LabelPort2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LabelPort4
			// 
			this.LabelPort4.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelPort4.Location = new System.Drawing.Point(372, 292);
			this.LabelPort4.Name = "LabelPort4";
			this.LabelPort4.Size = new System.Drawing.Size(12, 16);
			this.LabelPort4.TabIndex = 0;
			this.LabelPort4.Text = "4";
			this.LabelPort4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LabelPort5
			// 
			this.LabelPort5.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelPort5.Location = new System.Drawing.Point(388, 292);
			this.LabelPort5.Name = "LabelPort5";
			this.LabelPort5.Size = new System.Drawing.Size(12, 16);
			this.LabelPort5.TabIndex = 0;
			this.LabelPort5.Text = "5";
			this.LabelPort5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LabelPort6
			// 
			this.LabelPort6.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelPort6.Location = new System.Drawing.Point(404, 292);
			this.LabelPort6.Name = "LabelPort6";
			this.LabelPort6.Size = new System.Drawing.Size(12, 16);
			this.LabelPort6.TabIndex = 0;
			this.LabelPort6.Text = "6";
			this.LabelPort6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LabelPort7
			// 
			this.LabelPort7.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelPort7.Location = new System.Drawing.Point(420, 292);
			this.LabelPort7.Name = "LabelPort7";
			this.LabelPort7.Size = new System.Drawing.Size(12, 16);
			this.LabelPort7.TabIndex = 0;
			this.LabelPort7.Text = "7";
			this.LabelPort7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ButtonAdd
			// 
			this.ButtonAdd.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.ButtonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonAdd.Location = new System.Drawing.Point(8, 328);
			this.ButtonAdd.Name = "ButtonAdd";
			this.ButtonAdd.Size = new System.Drawing.Size(75, 20);
			this.ButtonAdd.TabIndex = 10;
			this.ButtonAdd.Text = "{strAdd}";
			this.ButtonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
			// 
			// ButtonDelete
			// 
			this.ButtonDelete.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.ButtonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDelete.Location = new System.Drawing.Point(88, 328);
			this.ButtonDelete.Name = "ButtonDelete";
			this.ButtonDelete.Size = new System.Drawing.Size(75, 20);
			this.ButtonDelete.TabIndex = 11;
			this.ButtonDelete.Text = "{strDel}";
			this.ButtonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
			// 
			// LabelIp
			// 
			this.LabelIp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelIp.Location = new System.Drawing.Point(8, 308);
			this.LabelIp.Name = "LabelIp";
			this.LabelIp.Size = new System.Drawing.Size(100, 16);
			this.LabelIp.TabIndex = 0;
			this.LabelIp.Text = "{strOnuIgmpGrpsGrpIp}:";
			this.LabelIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ButtonClear
			// 
			this.ButtonClear.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.ButtonClear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonClear.Location = new System.Drawing.Point(168, 328);
			this.ButtonClear.Name = "ButtonClear";
			this.ButtonClear.Size = new System.Drawing.Size(75, 20);
			this.ButtonClear.TabIndex = 12;
			this.ButtonClear.Text = "{strClr}";
			this.ButtonClear.Click += new System.EventHandler(this.ButtonClear_Click);
			// 
			// OnuIgmpGroupsPanel
			// 
			this.Controls.Add(this.ButtonClear);
			this.Controls.Add(this.LabelIp);
			this.Controls.Add(this.ButtonAdd);
			this.Controls.Add(this.ButtonDelete);
			this.Controls.Add(this.LabelPort7);
			this.Controls.Add(this.LabelPort6);
			this.Controls.Add(this.LabelPort5);
			this.Controls.Add(this.LabelPort4);
			this.Controls.Add(this.LabelPort3);
			this.Controls.Add(this.LabelPort1);
			this.Controls.Add(this.LabelPort8);
			this.Controls.Add(this.CheckBoxPort7);
			this.Controls.Add(this.CheckBoxPort6);
			this.Controls.Add(this.CheckBoxPort5);
			this.Controls.Add(this.CheckBoxPort4);
			this.Controls.Add(this.CheckBoxPort3);
			this.Controls.Add(this.CheckBoxPort1);
			this.Controls.Add(this.CheckBoxPort8);
			this.Controls.Add(this.CheckBoxPort2);
			this.Controls.Add(this.LabelPorts);
			this.Controls.Add(this.IpControlMain);
			this.Controls.Add(this.LabelAddRemove);
			this.Controls.Add(this.ListViewMain);
			this.Controls.Add(this.LabelPort2);
			this.Name = "OnuIgmpGroupsPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.Load += new System.EventHandler(this.OnuIgmpGroupsPanel_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Template Panel stuff

		/// <summary>
		/// Implements all the abstract members of the <see cref="TemplatedControl"/> class.
		/// </summary>

		public override bool CanApply
		{
			get
			{
				// Returns false because the button handlers write each edit into the template at
				// once.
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

		public override DeviceTemplate Template
		{
			get
			{
				return _t;
			}
			set
			{
				// A template of any other type is ignored and leaves _t unchanged, while null
				// clears it.
				if (value == null || value is OnuIgmpGroupsTemplate)
				{
					_t = value as OnuIgmpGroupsTemplate;
				}
			}
		}

		public override bool CanEditTemplate(Template pTemplate)
		{
			return pTemplate is OnuIgmpGroupsTemplate;
		}

		public override void RevertWidgets()
		{
			if (_t == null)
			{
				return;
			}
			// Invoke runs the rebuild on the control's UI thread and waits for it to finish, which
			// requires the window handle to exist.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			// Redraw is suspended while the list is emptied and refilled, and resumes at
			// EndUpdate.
			ListViewMain.BeginUpdate();
			ListViewMain.Items.Clear();
			foreach (OnuIgmpGroupsTemplate.Group g in _t.Groups)
			{
				ListViewItem li = new ListViewItem(new string[] { g.IpAddress.ToString(),
								  GetPortRepresentation(g.PortBmp) });
				// The Group is kept in Tag so that selection and Clear can read its IP and bitmap
				// back without parsing the displayed text.
				li.Tag = g;
				ListViewMain.Items.Add(li);
			}
			ListViewMain.EndUpdate();
		}

		public override void StartPolling()
		{
			base.StartPolling();
			// The widgets are rebuilt only when the template is flagged dirty.
			if (_t != null && _t.Dirty)
			{
				DoRevert();
			}
		}

		#endregion

		#region Event Handlers

		private void OnuIgmpGroupsPanel_Load(object pSender, EventArgs e)
		{
			if (_t != null)
			{
				// Ports above num are hidden. For example, NumPorts 5 gives num 4, which hides
				// ports 5 to 8 and leaves ports 1 to 4.
				int num = _t.Onu.Info.Info.NumPorts - 1;
				if (num < 8)
				{
					CheckBoxPort8.Visible = false;
					LabelPort8.Visible = false;
				}
				if (num < 7)
				{
					CheckBoxPort7.Visible = false;
					LabelPort7.Visible = false;
				}
				if (num < 6)
				{
					CheckBoxPort6.Visible = false;
					LabelPort6.Visible = false;
				}
				if (num < 5)
				{
					CheckBoxPort5.Visible = false;
					LabelPort5.Visible = false;
				}
				if (num < 4)
				{
					CheckBoxPort4.Visible = false;
					LabelPort4.Visible = false;
				}
				if (num < 3)
				{
					CheckBoxPort3.Visible = false;
					LabelPort3.Visible = false;
				}
				if (num < 2)
				{
					CheckBoxPort2.Visible = false;
					LabelPort2.Visible = false;
				}
				if (num < 1)
				{
					CheckBoxPort1.Visible = false;
					LabelPort1.Visible = false;
				}
			}
		}

		private void ListViewMain_SelectedIndexChanged(object pSender, EventArgs e)
		{
			if (ListViewMain.SelectedItems.Count > 0)
			{
				ListViewItem li = ListViewMain.SelectedItems[0];
				// The cast relies on every item's Tag being a Group, as RevertWidgetsGui sets it.
				OnuIgmpGroupsTemplate.Group g = (OnuIgmpGroupsTemplate.Group)li.Tag;
				IpControlMain.Address = g.IpAddress;
				SetBmp(g.PortBmp);
			}
		}

		private void ButtonAdd_Click(object pSender, EventArgs e)
		{
			if (_t != null)
			{
				// The list is refreshed only when the template reports that the group was added.
				if (_t.AddGroup(IpControlMain.Address, GetBmp()))
				{
					DoRevert();
				}
			}
		}

		private void ButtonDelete_Click(object pSender, EventArgs e)
		{
			if (_t != null)
			{
				// The group to delete comes from the current IP box and port boxes, not from the
				// selected row.
				if (_t.DeleteGroup(IpControlMain.Address, GetBmp()))
				{
					DoRevert();
				}
			}
		}
		private void ButtonClear_Click(object pSender, EventArgs e)
		{
			if (_t != null)
			{
				if (ListViewMain.Items.Count > 0)
				{
					// The loop walks the list rather than the template, deleting each shown group
					// with its own bitmap. Each DeleteGroup result is ignored, and the list is
					// rebuilt once at the end.
					foreach (ListViewItem li in ListViewMain.Items)
					{
						OnuIgmpGroupsTemplate.Group g = (OnuIgmpGroupsTemplate.Group)li.Tag;
						_t.DeleteGroup(g.IpAddress, g.PortBmp);
					}
					DoRevert();
				}
			}
		}


		/// <summary>
		/// Decodes a port bitmap.
		/// </summary>
		/// <returns>A list of port numbers belonging to the bitmap</returns>
		private static string GetPortRepresentation(byte pPortBmp)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 8; i++)
			{
				// Bit i stands for port i+1. For example, 0x05 sets bits 0 and 2 and yields "1",
				// the localized strAnd word, then "3". A zero bitmap gives an empty string.
				if ((pPortBmp & (1 << i)) != 0)
				{
					if (sb.Length > 0)
					{
						sb.Append(" " + Localization.Loc.Str("strAnd") + " ");
					}
					sb.Append((i + 1).ToString());
				}
			}
			return sb.ToString();
		}

		private byte GetBmp()
		{
			// Port n sets bit n-1, so checking ports 2 and 4 gives 2|8 = 10.
			byte bmp = 0;
			if (CheckBoxPort1.Checked)
			{
				bmp |= 1;
			}
			if (CheckBoxPort2.Checked)
			{
				bmp |= 2;
			}
			if (CheckBoxPort3.Checked)
			{
				bmp |= 4;
			}
			if (CheckBoxPort4.Checked)
			{
				bmp |= 8;
			}
			if (CheckBoxPort5.Checked)
			{
				bmp |= 16;
			}
			if (CheckBoxPort6.Checked)
			{
				bmp |= 32;
			}
			if (CheckBoxPort7.Checked)
			{
				bmp |= 64;
			}
			if (CheckBoxPort8.Checked)
			{
				bmp |= 128;
			}
			return bmp;
		}

		private void SetBmp(byte pBmp)
		{
			// This is the inverse of GetBmp: every box is assigned, so ports missing from the
			// bitmap are unchecked.
			CheckBoxPort1.Checked = ((pBmp & 1) != 0);
			CheckBoxPort2.Checked = ((pBmp & 2) != 0);
			CheckBoxPort3.Checked = ((pBmp & 4) != 0);
			CheckBoxPort4.Checked = ((pBmp & 8) != 0);
			CheckBoxPort5.Checked = ((pBmp & 16) != 0);
			CheckBoxPort6.Checked = ((pBmp & 32) != 0);
			CheckBoxPort7.Checked = ((pBmp & 64) != 0);
			CheckBoxPort8.Checked = ((pBmp & 128) != 0);
		}

		#endregion

	}
}
