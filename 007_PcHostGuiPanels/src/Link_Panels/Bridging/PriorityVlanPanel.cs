/*
 * Shows and edits the priority-VLAN settings of a LinkBridgingModeTemplate and, when the list is
 * visible and the device is connected, lists the links the OLT reports for that VLAN.
 * RefreshControl loads the template into the controls under a suspend flag, and Control_Changed
 * writes every control back on each edit. RefreshList queries the device separately, so callers
 * decide when the list is fetched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Utilities;
using PcHostGui.Localization;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Panels.Link_Panels.Bridging
{
	/// <summary>
	/// Priority sub-panel of LinkBridgingPanel: the priority VLAN (PriVlanSet, PriVid), its CoS
	/// (PriCos) or TOS (PriTosInsteadOfCos), and optionally the links that share the VLAN.
	/// </summary>
	public class PriorityVlanPanel : UserControl
	{
		private LinkBridgingModeTemplate _t = null;
		private RadioButton RadioButtonSet = new RadioButton();
		private RadioButton RadioButtonNotSet = new RadioButton();
		private Label LabelVlan = new Label();
		private NumericUpDown SpinnerVid = new NumericUpDown();
		private Label LabelCos = new Label();
		private NumericUpDown SpinnerCos = new NumericUpDown();
		private CheckBox CheckBoxTos = new CheckBox();
		private GroupBox GroupBoxList = new GroupBox();
		private ListBox ListBoxMain = new ListBox();
		private bool _suspendEvents = false;

		public PriorityVlanPanel()
		{
			RadioButtonSet.SetBounds(8, 8, 96, 24);
			RadioButtonSet.Text = "{strSet}";
			RadioButtonNotSet.SetBounds(112, 8, 96, 24);
			RadioButtonNotSet.Text = "{strNotSet}";
			RadioButtonNotSet.Checked = true;
			LabelVlan.SetBounds(8, 44, 72, 20);
			LabelVlan.Text = "{strVlanShort}:";
			SpinnerVid.SetBounds(80, 40, 72, 20);
			// The spinner limits bound what Control_Changed can write, VIDs 0 to 4095 here and CoS
			// 0 to 7 below, so the later casts cannot overflow.
			SpinnerVid.Maximum = 4095;
			LabelCos.SetBounds(8, 72, 72, 20);
			LabelCos.Text = "{strCos}:";
			SpinnerCos.SetBounds(80, 68, 72, 20);
			SpinnerCos.Maximum = 7;
			CheckBoxTos.SetBounds(160, 68, 160, 20);
			CheckBoxTos.Text = "TOS";
			GroupBoxList.SetBounds(8, 100, 472, 184);
			GroupBoxList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ListBoxMain.Dock = DockStyle.Fill;
			GroupBoxList.Controls.Add(ListBoxMain);
			RadioButtonSet.CheckedChanged += new EventHandler(Control_Changed);
			SpinnerVid.ValueChanged += new EventHandler(Control_Changed);
			SpinnerCos.ValueChanged += new EventHandler(Control_Changed);
			CheckBoxTos.CheckedChanged += new EventHandler(Control_Changed);
			Controls.AddRange(new Control[] { RadioButtonSet, RadioButtonNotSet, LabelVlan, SpinnerVid, LabelCos, SpinnerCos, CheckBoxTos, GroupBoxList });
			Name = "PriorityVlanPanel";
			Size = new System.Drawing.Size(488, 292);
		}

		public LinkBridgingModeTemplate Template
		{
			get { return _t; }
			set { _t = value; }
		}

		public bool ListVisible
		{
			get { return GroupBoxList.Visible; }
			set { GroupBoxList.Visible = value; }
		}

		public bool VlanSelectVisible
		{
			get { return SpinnerVid.Visible; }
			// Hides the label together with the spinner; the hidden spinner still supplies PriVid
			// on every edit.
			set { SpinnerVid.Visible = value; LabelVlan.Visible = value; }
		}

		public void RefreshControl()
		{
			_suspendEvents = true;
			if (_t != null)
			{
				RadioButtonSet.Checked = _t.PriVlanSet;
				RadioButtonNotSet.Checked = !_t.PriVlanSet;
				// NumericUpDown.Value throws above Maximum, so template values are clamped: a
				// PriCos of 9 shows as 7, and the template keeps 9 until another control changes.
				SpinnerVid.Value = Math.Min((decimal)_t.PriVid, SpinnerVid.Maximum);
				SpinnerCos.Value = Math.Min((decimal)_t.PriCos, SpinnerCos.Maximum);
				CheckBoxTos.Checked = _t.PriTosInsteadOfCos;
				// The group box title is built from PriVid when the controls load, not when the
				// spinner changes.
				GroupBoxList.Text = Loc.Str("strLnkBrdgLnksForVlan", _t.PriVid);
			}
			_suspendEvents = false;
		}

		public void RefreshList()
		{
			// When any condition fails or the device returns null, the list keeps its previous
			// entries.
			if (ListVisible && _t != null && _t.IsConnected && _t.PriVlanSet)
			{
				List<MacAddress> links = _t.FirstClassDevice.Olt.Functions.GetLinksForVlan(_t.PriVid);
				if (links != null)
				{
					ListBoxMain.BeginUpdate();
					ListBoxMain.Items.Clear();
					foreach (MacAddress address in links)
						ListBoxMain.Items.Add(address.ToString());
					ListBoxMain.EndUpdate();
				}
			}
		}

		private void Control_Changed(object pSender, EventArgs e)
		{
			if (_suspendEvents || _t == null)
				return;
			// All four values are written on any single change, so one edit also stores the other
			// controls' current values.
			_t.PriVlanSet = RadioButtonSet.Checked;
			_t.PriVid = (ushort)SpinnerVid.Value;
			_t.PriCos = (byte)SpinnerCos.Value;
			_t.PriTosInsteadOfCos = CheckBoxTos.Checked;
		}
	}
}
