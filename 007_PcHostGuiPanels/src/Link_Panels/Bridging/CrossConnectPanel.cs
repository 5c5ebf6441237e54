/*
 * Shows and edits the cross-connect settings of a LinkBridgingModeTemplate: two radio buttons
 * choose whether the link is cross-connected, and a link selector picks the peer. RefreshControl
 * copies template values into the controls, and Control_Changed copies them back on user edits.
 */
using System;
using System.Windows.Forms;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Panels.Link_Panels.Bridging
{
	/// <summary>
	/// Cross-connect sub-panel of LinkBridgingPanel: whether the link is cross-connected and to
	/// which link (CrossConnected, CrossConnect of the template).
	/// </summary>
	public class CrossConnectPanel : UserControl
	{
		private LinkBridgingModeTemplate _t = null;
		private RadioButton RadioButtonSet = new RadioButton();
		private RadioButton RadioButtonNotSet = new RadioButton();
		private Label LabelLink = new Label();
		private LinkSelectorCombo LinkSelectorComboMain = new LinkSelectorCombo();
		private bool _suspendEvents = false;

		public CrossConnectPanel()
		{
			RadioButtonSet.SetBounds(8, 8, 96, 24);
			RadioButtonSet.Text = "{strSet}";
			RadioButtonNotSet.SetBounds(112, 8, 96, 24);
			RadioButtonNotSet.Text = "{strNotSet}";
			RadioButtonNotSet.Checked = true;
			LabelLink.SetBounds(8, 44, 72, 20);
			LabelLink.Text = "{strLink}:";
			LinkSelectorComboMain.SetBounds(80, 40, 160, 21);
			LinkSelectorComboMain.Enabled = false;
			// Only RadioButtonSet is subscribed; checking RadioButtonNotSet unchecks it in the
			// same container, which raises its CheckedChanged too.
			RadioButtonSet.CheckedChanged += new EventHandler(Control_Changed);
			LinkSelectorComboMain.SelectedIndexChanged += new EventHandler(Control_Changed);
			Controls.AddRange(new Control[] { RadioButtonSet, RadioButtonNotSet, LabelLink, LinkSelectorComboMain });
			Name = "CrossConnectPanel";
			Size = new System.Drawing.Size(488, 292);
		}

		public LinkBridgingModeTemplate Template
		{
			get { return _t; }
			set { _t = value; }
		}

		public StateManager StateMan
		{
			get { return LinkSelectorComboMain.StateManager; }
			set { LinkSelectorComboMain.StateManager = value; }
		}

		public void RefreshControl()
		{
			// The flag keeps Control_Changed from writing to the template while the template is
			// being loaded into the controls.
			_suspendEvents = true;
			if (_t != null)
			{
				RadioButtonSet.Checked = _t.CrossConnected;
				RadioButtonNotSet.Checked = !_t.CrossConnected;
				LinkSelectorComboMain.Enabled = _t.CrossConnected;
				LinkSelectorComboMain.SelectedMac = _t.CrossConnect;
			}
			_suspendEvents = false;
		}

		private void Control_Changed(object pSender, EventArgs e)
		{
			// The combo's enabled state follows the radio buttons even during a refresh, because
			// this line runs before the guard below.
			LinkSelectorComboMain.Enabled = RadioButtonSet.Checked;
			if (_suspendEvents || _t == null)
				return;
			_t.CrossConnected = RadioButtonSet.Checked;
			// With no link selected, the template keeps its previous CrossConnect.
			if (LinkSelectorComboMain.SelectedMac != null)
				_t.CrossConnect = LinkSelectorComboMain.SelectedMac;
		}
	}
}
