/*
 * A panel that lets the user set or clear a single VLAN tag on a bridging template and optionally
 * lists the links using that VLAN. RefreshControl copies the template into the controls with
 * _suspendEvents raised, so the change handlers it triggers only update labels and do not write
 * back. User edits flow the other way: VlanMain_ValueChanged writes the template, and
 * RadioButtonSet_CheckedChanged pushes the radio choice through it and then re-reads. RefreshList
 * is called separately and needs a connected template.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using Utilities;
using PcHostGui.Localization;
using PcHostGui.Templates.Link_Templates;


namespace PcHostGui.Panels.Link_Panels.Bridging
{
	public class StandardVlanPanel : UserControl
	{
		private Utilities.VlanControl VlanMain;

		private System.Windows.Forms.Label LabelVlan;

		private LinkBridgingModeTemplate _t = null;

		private System.Windows.Forms.Label LabelHexTag;

		private System.Windows.Forms.ListBox ListBoxMain;

		private System.Windows.Forms.GroupBox GroupBoxList;

		private System.Windows.Forms.Label LabelCurrentStatus;

		private System.Windows.Forms.RadioButton RadioButtonSet;

		private System.Windows.Forms.RadioButton RadioButtonNotSet;


		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// While true, the control event handlers skip writing to the template so that programmatic
		/// updates are not echoed back into it.
		/// </summary>
		bool _suspendEvents = false;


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
			get
			{
				return GroupBoxList.Visible;
			}
			set
			{
				GroupBoxList.Visible = value;
			}
		}


		public StandardVlanPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public void RefreshControl()
		{
			_suspendEvents = true;

			// With no template, the controls keep whatever state they already had.
			if (_t != null)
			{
				if (_t.VlanTags.Count > 0)
				{
					RadioButtonSet.Checked = true;
					VlanMain.Value = _t.VlanTags[0];
					VlanMain.Enabled = true;
				}
				else
				{
					RadioButtonNotSet.Checked = true;
					VlanMain.Enabled = false;
				}
			}

			_suspendEvents = false;
		}


		public void RefreshList()
		{
			// Only the first tag is queried. A null result from GetLinksForVlan leaves the
			// previous list contents in place.
			if (ListVisible && _t != null && _t.IsConnected)
			{
				if (_t.VlanTags.Count > 0)
				{
					List<MacAddress> linksToVlan = _t.FirstClassDevice.Olt.Functions.GetLinksForVlan(_t.VlanTags[0]);

					if (linksToVlan != null)
					{
						ListBoxMain.BeginUpdate();

						ListBoxMain.Visible = true;
						ListBoxMain.Items.Clear();
						foreach (MacAddress address in linksToVlan)
						{
							ListBoxMain.Items.Add(address.ToString());
						}

						ListBoxMain.EndUpdate();
					}
				}
				else
				{
					ListBoxMain.Visible = false;
					ListBoxMain.Items.Clear();
				}
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.VlanMain = new Utilities.VlanControl();
			this.LabelVlan = new System.Windows.Forms.Label();
			this.LabelHexTag = new System.Windows.Forms.Label();
			this.ListBoxMain = new System.Windows.Forms.ListBox();
			this.GroupBoxList = new System.Windows.Forms.GroupBox();
			this.LabelCurrentStatus = new System.Windows.Forms.Label();
			this.RadioButtonSet = new System.Windows.Forms.RadioButton();
			this.RadioButtonNotSet = new System.Windows.Forms.RadioButton();
			this.GroupBoxList.SuspendLayout();
			this.SuspendLayout();
			// 
			// VlanMain
			// 
			this.VlanMain.IntCos = 0;
			this.VlanMain.IntMaxVid = 4095;
			this.VlanMain.IntMinVid = 1;
			this.VlanMain.IntValue = 1;
			this.VlanMain.IntVid = 1;
			this.VlanMain.Location = new System.Drawing.Point(56, 40);
			this.VlanMain.Name = "VlanMain";
			this.VlanMain.Size = new System.Drawing.Size(120, 36);
			this.VlanMain.TabIndex = 2;
			this.VlanMain.ValueChanged += new System.EventHandler(this.VlanMain_ValueChanged);
			// 
			// LabelVlan
			// 
			this.LabelVlan.Location = new System.Drawing.Point(8, 40);
			this.LabelVlan.Name = "LabelVlan";
			this.LabelVlan.Size = new System.Drawing.Size(48, 40);
			this.LabelVlan.TabIndex = 0;
			this.LabelVlan.Text = "{strVlanShort}:";
			this.LabelVlan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelHexTag
			// 
			this.LabelHexTag.Location = new System.Drawing.Point(8, 80);
			this.LabelHexTag.Name = "LabelHexTag";
			this.LabelHexTag.Size = new System.Drawing.Size(168, 24);
			this.LabelHexTag.TabIndex = 0;
			this.LabelHexTag.Text = "{strVlanFull:0001}";
			this.LabelHexTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ListBoxMain
			// 
			this.ListBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ListBoxMain.Location = new System.Drawing.Point(3, 16);
			this.ListBoxMain.Name = "ListBoxMain";
			this.ListBoxMain.Size = new System.Drawing.Size(266, 290);
			this.ListBoxMain.TabIndex = 0;
			// 
			// GroupBoxList
			// 
			this.GroupBoxList.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.GroupBoxList.Controls.Add(this.ListBoxMain);
			this.GroupBoxList.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxList.Location = new System.Drawing.Point(208, 8);
			this.GroupBoxList.Name = "GroupBoxList";
			this.GroupBoxList.Size = new System.Drawing.Size(272, 312);
			this.GroupBoxList.TabIndex = 3;
			this.GroupBoxList.TabStop = false;
			this.GroupBoxList.Text = "{strLnkBrdgLnksForVlan:0001}";
			this.GroupBoxList.Visible = false;
			// 
			// LabelCurrentStatus
			// 
			this.LabelCurrentStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelCurrentStatus.Location = new System.Drawing.Point(8, 8);
			this.LabelCurrentStatus.Name = "LabelCurrentStatus";
			this.LabelCurrentStatus.Size = new System.Drawing.Size(56, 24);
			this.LabelCurrentStatus.TabIndex = 0;
			this.LabelCurrentStatus.Text = "{strStatus}:";
			this.LabelCurrentStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RadioButtonSet
			// 
			this.RadioButtonSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.RadioButtonSet.Location = new System.Drawing.Point(64, 8);
			this.RadioButtonSet.Name = "RadioButtonSet";
			this.RadioButtonSet.Size = new System.Drawing.Size(48, 24);
			this.RadioButtonSet.TabIndex = 0;
			this.RadioButtonSet.Text = "{strSet}";
			this.RadioButtonSet.CheckedChanged += new System.EventHandler(this.RadioButtonSet_CheckedChanged);
			// 
			// RadioButtonNotSet
			// 
			this.RadioButtonNotSet.Checked = true;
			this.RadioButtonNotSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.RadioButtonNotSet.Location = new System.Drawing.Point(112, 8);
			this.RadioButtonNotSet.Name = "RadioButtonNotSet";
			this.RadioButtonNotSet.Size = new System.Drawing.Size(72, 24);
			this.RadioButtonNotSet.TabIndex = 1;
			this.RadioButtonNotSet.TabStop = true;
			this.RadioButtonNotSet.Text = "{strNotSet}";
			// 
			// StandardVlanPanel
			// 
			this.Controls.Add(this.RadioButtonSet);
			this.Controls.Add(this.LabelCurrentStatus);
			this.Controls.Add(this.GroupBoxList);
			this.Controls.Add(this.LabelHexTag);
			this.Controls.Add(this.LabelVlan);
			this.Controls.Add(this.VlanMain);
			this.Controls.Add(this.RadioButtonNotSet);
			this.Name = "StandardVlanPanel";
			this.Size = new System.Drawing.Size(488, 326);
			this.GroupBoxList.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		private void VlanMain_ValueChanged(object pSender, System.EventArgs e)
		{
			// Labels are refreshed before the suspend check so they track the value even during
			// RefreshControl.
			LabelHexTag.Text = Loc.Str("strVlanFull", VlanMain.Value);
			GroupBoxList.Text = Loc.Str("strLnkBrdgLnksForVlan", VlanMain.Value);

			if (_suspendEvents)
			{
				return;
			}

			if (_t != null)
			{
				if (RadioButtonSet.Checked)
				{
					// The template is reduced to exactly one tag, e.g. value 100 gives VlanTags
					// [100] and TranslatedVlanTags [0].
					_t.VlanTags = new List<ushort>(new ushort[]{ VlanMain.Value });
					_t.TranslatedVlanTags = new List<ushort>(new ushort[]{ 0 });
				}
				else
				{
					_t.VlanTags.Clear();
					_t.TranslatedVlanTags.Clear();
				}
			}
		}

		/// <summary>
		/// This handler is wired only to the Set button, but checking Not Set unchecks Set, so it
		/// fires on both choices.
		/// </summary>
		private void RadioButtonSet_CheckedChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents)
			{
				return;
			}

			VlanMain.Enabled = RadioButtonSet.Checked;
			VlanMain_ValueChanged(this, System.EventArgs.Empty);

			// This re-reads the template just written, so the controls match what was stored.
			RefreshControl();
		}
	}
}
