/*
 * Shows soak-time settings for one alarm at a time. The list box holds each AlarmCodes value that
 * PanelCommon.GetNiceName names, and the enable box and two spinners edit that alarm's entry in
 * the OltAlarmSoakTimesTemplate held in _t. Selecting an alarm calls DoRevert, which asks the
 * template to re-read that one alarm, and RevertWidgets then copies the entry into the controls on
 * the GUI thread. Edits to the controls go straight into the entry, and DoApply hands only the
 * selected alarm to the template.
 */
using System;
using System.Windows.Forms;
using PcHostGui;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
	public class OltAlarmSoakTimesPanel : TemplatedControl
	{
		private Label LabelAlarmTypes;
		private ListBox ListBoxMain;
		private Label LabelSet;
		private Label LabelClear;
		private SharedControls.SpinnerWithUnits SpinnerSet;
		private SharedControls.SpinnerWithUnits SpinnerClear;
		private CheckBox CheckBoxEnable;
		private OltAlarmSoakTimesTemplate _t;
		private System.ComponentModel.IContainer components = null;


		public OltAlarmSoakTimesPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Leaves the controls uncreated, so FinishConstruction must run before the panel is
		/// loaded, since every handler reads ListBoxMain.
		/// </summary>
		public OltAlarmSoakTimesPanel(OltAlarmSoakTimesTemplate pTemplate)
		{
			this._t = pTemplate;
		}

		public override void FinishConstruction()
		{
			InitializeComponent();
		}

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

		/// <summary>
		/// Both spinners allow 0 to 65400 steps and scale by a Multiplier of decimal 0.5, which is
		/// 5 with a scale of one decimal place.
		/// </summary>
		private void InitializeComponent()
		{
			this.LabelAlarmTypes = new System.Windows.Forms.Label();
			this.ListBoxMain = new System.Windows.Forms.ListBox();
			this.LabelSet = new System.Windows.Forms.Label();
			this.LabelClear = new System.Windows.Forms.Label();
			this.SpinnerSet = new SharedControls.SpinnerWithUnits();
			this.SpinnerClear = new SharedControls.SpinnerWithUnits();
			this.CheckBoxEnable = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// LabelAlarmTypes
			// 
			this.LabelAlarmTypes.Location = new System.Drawing.Point(4, 4);
			this.LabelAlarmTypes.Name = "LabelAlarmTypes";
			this.LabelAlarmTypes.Size = new System.Drawing.Size(100, 16);
			this.LabelAlarmTypes.TabIndex = 0;
			this.LabelAlarmTypes.Text = "{strOltAlmSoakTypes}:";
			// 
			// ListBoxMain
			// 
			this.ListBoxMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.ListBoxMain.IntegralHeight = false;
			this.ListBoxMain.Location = new System.Drawing.Point(4, 20);
			this.ListBoxMain.Name = "ListBoxMain";
			this.ListBoxMain.Size = new System.Drawing.Size(204, 302);
			this.ListBoxMain.TabIndex = 0;
			this.ListBoxMain.SelectedIndexChanged += new System.EventHandler(this.ListBoxMain_SelectedIndexChanged);
			// 
			// LabelSet
			// 
			this.LabelSet.Location = new System.Drawing.Point(216, 52);
			this.LabelSet.Name = "LabelSet";
			this.LabelSet.Size = new System.Drawing.Size(104, 20);
			this.LabelSet.TabIndex = 0;
			this.LabelSet.Text = "{strOltAlmSoakSet}:";
			this.LabelSet.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelClear
			// 
			this.LabelClear.Location = new System.Drawing.Point(216, 100);
			this.LabelClear.Name = "LabelClear";
			this.LabelClear.Size = new System.Drawing.Size(104, 20);
			this.LabelClear.TabIndex = 0;
			this.LabelClear.Text = "{strOltAlmSoakClr}:";
			this.LabelClear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerSet
			// 
			this.SpinnerSet.LocalizableValues = new string[] {
				"x 500ms = $total:1 sec"};
			this.SpinnerSet.Location = new System.Drawing.Point(220, 72);
			this.SpinnerSet.Maximum = new decimal(new int[] {
				65400,
				0,
				0,
				0});
			this.SpinnerSet.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0});
			this.SpinnerSet.Multiplier = new decimal(new int[] {
				5,
				0,
				0,
				65536});
			this.SpinnerSet.Name = "SpinnerSet";
			this.SpinnerSet.Size = new System.Drawing.Size(216, 20);
			this.SpinnerSet.TabIndex = 2;
			this.SpinnerSet.UnitsLabel = "x 500ms = $total:1 sec";
			this.SpinnerSet.Value = new decimal(new int[] {
				0,
				0,
				0,
				0});
			this.SpinnerSet.ValueChanged += new System.EventHandler(this.SpinnerSet_ValueChanged);
			// 
			// SpinnerClear
			// 
			this.SpinnerClear.LocalizableValues = new string[] {
				"{strOltAlmSoakUnits}"};
			this.SpinnerClear.Location = new System.Drawing.Point(220, 120);
			this.SpinnerClear.Maximum = new decimal(new int[] {
				65400,
				0,
				0,
				0});
			this.SpinnerClear.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0});
			this.SpinnerClear.Multiplier = new decimal(new int[] {
				5,
				0,
				0,
				65536});
			this.SpinnerClear.Name = "SpinnerClear";
			this.SpinnerClear.Size = new System.Drawing.Size(216, 20);
			this.SpinnerClear.TabIndex = 3;
			this.SpinnerClear.UnitsLabel = "{strOltAlmSoakUnits}";
			this.SpinnerClear.Value = new decimal(new int[] {
				0,
				0,
				0,
				0});
			this.SpinnerClear.ValueChanged += new System.EventHandler(this.SpinnerClear_ValueChanged);
			// 
			// CheckBoxEnable
			// 
			this.CheckBoxEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxEnable.Location = new System.Drawing.Point(216, 24);
			this.CheckBoxEnable.Name = "CheckBoxEnable";
			this.CheckBoxEnable.Size = new System.Drawing.Size(104, 20);
			this.CheckBoxEnable.TabIndex = 1;
			this.CheckBoxEnable.Text = "{strOltAlmSoakEn}";
			this.CheckBoxEnable.CheckedChanged += new System.EventHandler(this.CheckBoxEnable_CheckedChanged);
			// 
			// OltAlarmSoakTimesPanel
			// 
			this.Controls.Add(this.CheckBoxEnable);
			this.Controls.Add(this.SpinnerClear);
			this.Controls.Add(this.SpinnerSet);
			this.Controls.Add(this.LabelClear);
			this.Controls.Add(this.LabelSet);
			this.Controls.Add(this.ListBoxMain);
			this.Controls.Add(this.LabelAlarmTypes);
			this.DockPadding.All = 4;
			this.Name = "OltAlarmSoakTimesPanel";
			this.Size = new System.Drawing.Size(488, 326);
			this.Load += new System.EventHandler(this.OltAlarmSoakTimesPanel_Load);
			this.ResumeLayout(false);
		}

		public override bool CanApply { get { return true; } }
		public override bool CanRevert { get { return true; } }

		public override DeviceTemplate Template
		{
			set
			{
				// A template of any other type is ignored and the current _t kept, while null
				// clears it.
				if (value == null || value is OltAlarmSoakTimesTemplate)
				{
					_t = value as OltAlarmSoakTimesTemplate;
				}
			}
			get	{ return _t; }
		}

		public override bool CanEditTemplate(Template pTemplate)
		{
			return (pTemplate is OltAlarmSoakTimesTemplate) ? true : false;
		}


		// Here, the template has been changed, but nothing's shown
		public override void RevertWidgets()
		{
			if (_t == null)  return;
			// Invoke blocks the calling thread until RevertWidgetsGui has run on the control's
			// thread.
			Invoke(new MethodInvoker(RevertWidgetsGui));			// Make sure on GUI thread before writing to a control
		}

		// Now, the values ARE written to the controls
		private void RevertWidgetsGui()
		{
			ListBoxItem item = (ListBoxItem)ListBoxMain.SelectedItem;
			AlarmCodes code = item.Alarm;
			OltAlarmSoakTimesTemplate.Entry entry = _t.GetEntryForAlarm(code);
			if (entry != null)
			{
				CheckBoxEnable.Checked = entry.AlarmOn;
				// Entries hold five times the spinner value, and integer division drops the
				// remainder, so 52 shows as 10. When a spinner's value changes, its ValueChanged
				// handler writes the shown value times five back into the entry, here 50.
				SpinnerSet.Value = entry.SoakTimeUntilSet / 5;
				SpinnerClear.Value = entry.SoakTimeBeforeClear / 5;
			}
		}


		// Start polling the OLT-C
		public override void StartPolling()
		{
			base.StartPolling();
			// Polling begins with a re-read of the selected alarm, so the controls match the
			// template's fresh data.
			this.DoRevert();
		}


		// Save data from the template to the OLT-C
		public override void DoApply()
		{
			if(ListBoxMain.SelectedItem != null)
			{
				AlarmCodes code = ((ListBoxItem)ListBoxMain.SelectedItem).Alarm;
				// Only the selected alarm is sent. Edits to other alarms stay in their entries
				// until each is selected and applied.
				_t.ApplyOneAlarm(code);
			}
		}

	
		// Read the current config from the OLT-C
		public override void DoRevert()
		{
			if (ListBoxMain.SelectedItem != null)
			{
				AlarmCodes code = ((ListBoxItem)ListBoxMain.SelectedItem).Alarm;
				_t.RevertOneAlarm(code);
			}
		}


		// Called after the items have been placed on the panel (or the tab control tab)
		private void OltAlarmSoakTimesPanel_Load(object pSender, EventArgs e)
		{
			ListBoxMain.BeginUpdate();
			foreach(AlarmCodes code in Enum.GetValues(typeof(AlarmCodes)))
			{
				// Alarm codes with no nice name are left out of the list.
				String niceName = PanelCommon.GetNiceName(code);
				if(niceName != null)
				{
					ListBoxMain.Items.Add(new ListBoxItem(code, niceName));
				}
			}
			ListBoxMain.EndUpdate();
			ListBoxMain.SelectedIndex = 0;						// This raises the SelectedIndexChanged event, which copies the data for selected item to the widgets
		}


		//
		// Called when the user changes one of the spinners, which is a change to the template
		//
		private void SpinnerSet_ValueChanged(object pSender, EventArgs e)
		{
			if (ListBoxMain.SelectedItem != null)
			{
				AlarmCodes code = ((ListBoxItem)ListBoxMain.SelectedItem).Alarm;

				OltAlarmSoakTimesTemplate.Entry entry = _t.GetEntryForAlarm(code);
				if (entry != null)
				{
					// The spinner step is multiplied back by five and clamped to fit a ushort:
					// 65400 steps give 327000, which is stored as 65535.
					entry.SoakTimeUntilSet = (ushort)Math.Min(SpinnerSet.Value * 5, ushort.MaxValue);
				}
			}
		}

		private void SpinnerClear_ValueChanged(object pSender, EventArgs e)
		{
			if (ListBoxMain.SelectedItem != null)
			{
				AlarmCodes code = ((ListBoxItem)ListBoxMain.SelectedItem).Alarm;

				OltAlarmSoakTimesTemplate.Entry entry = _t.GetEntryForAlarm(code);
				if (entry != null)
				{
					entry.SoakTimeBeforeClear = (ushort)Math.Min(SpinnerClear.Value * 5, ushort.MaxValue);
				}
			}
		}

		private void CheckBoxEnable_CheckedChanged(object pSender, EventArgs e)
		{
			if (ListBoxMain.SelectedItem != null)
			{
				AlarmCodes code = ((ListBoxItem)ListBoxMain.SelectedItem).Alarm;

				OltAlarmSoakTimesTemplate.Entry entry = _t.GetEntryForAlarm(code);
				if (entry != null)
				{
					entry.AlarmOn = CheckBoxEnable.Checked;
				}
			}
		}

		private void ListBoxMain_SelectedIndexChanged(object pSender, EventArgs e)
		{
			// Changing the selection only asks the template to re-read; the controls change when
			// RevertWidgets runs.
			this.DoRevert();
		}


		// The items put into the ListBox
		private class ListBoxItem
		{
			public AlarmCodes Alarm;
			public String NiceName;

			public ListBoxItem(AlarmCodes pCode, String pNiceName)
			{
				this.Alarm = pCode;
				this.NiceName = pNiceName;
			}

			/// <summary>
			/// The list box shows each item through ToString, so this sets the visible text.
			/// </summary>
			public override String ToString()
			{
				return NiceName;
			}
		}
	}
}
