/*
 * Edits an IGMP snooping parameters template for an ONU in a WinForms panel. It covers robustness
 * and last-member-query counts, the number of port entries, two enum bitmap selectors, a
 * leave-forwarding choice, and a group count and class queue for each port. When built with the
 * template constructor, FinishConstruction must run next: it creates the designer controls, caps
 * the port spinner and builds the per-port boxes. RevertWidgets copies template values into the
 * controls on the UI thread with _suspendEvents set; otherwise each change handler writes its
 * control's value straight back into the template. Three parallel lists hold the per-port
 * controls, indexed like the template's Ports list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using SharedControls;
using VelvaLin.Igmp;

namespace PcHostGui.Panels.ONU_Panels
{
	public class OnuIgmpSnoopingParamsPanel : TemplatedControl
	{
		// Port box constants
		private const int PORT_BOX_HEIGHT = 100;
		/// <summary>
		/// Port box n is placed at y = n * (PORT_BOX_HEIGHT + PORT_BOX_Y_GAP), so box 0 sits at 0,
		/// box 1 at 104 and box 2 at 208.
		/// </summary>
		private const int PORT_BOX_Y_GAP = 4;
		private const int PORT_BOX_X_OFFSET = 5;
		private const int PORT_BOX_Y_OFFSET = 20;

		private const int PORT_BOX_LABEL_WIDTH = 115;
		private const int PORT_BOX_SPINNER_WIDTH = 140;
		private const int PORT_BOX_UNITS_WIDTH = 75;
		private const int PORT_BOX_INNER_Y_GAP = 2;

		/// <summary>
		/// The template being edited, set by the template constructor or the Template setter; every
		/// change handler writes into it.
		/// </summary>
		private Templates.ONU_Templates.OnuIgmpSnoopingParamsTemplate _t;
		private SpinnerWithUnits SpinnerRobustnessCount;
		private Label LabelRobustnessCount;
		private SpinnerWithUnits SpinnerLastMemberQueryCount;
		private Label LabelLastMemberQueryCount;
		private SpinnerWithUnits SpinnerNumPorts;
		private Label LabelNumPorts;
		private GroupBox GroupBoxGroupForwarding;
		private GroupBox GroupBoxAutoForwarding;
		private EnumBitmapSelector EnumBitmapSelectorGroupForwarding;
		private EnumBitmapSelector EnumBitmapSelectorAutoForwarding;
		private Panel PanelPorts;
		private GroupBox GroupBoxLeaveForwarding;
		private RadioButton radAny;
		private RadioButton radNull;
		private RadioButton radStandard;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Raised while code pushes template values into controls, so the ValueChanged and
		/// CheckedChanged handlers skip writing those values back.
		/// </summary>
		private bool _suspendEvents = false;
		/// <summary>
		/// These three lists are parallel: entry i of each belongs to the same port box and matches
		/// _t.Ports[i] when that entry exists.
		/// </summary>
		private List<GroupBox> _groups = new List<GroupBox>();
		private List<SpinnerWithUnits> _numGroups = new List<SpinnerWithUnits>();
		private List<SpinnerWithUnits> _classQs = new List<SpinnerWithUnits>();

		/// <summary>
		/// Builds the controls at once, with no template and no per-port boxes.
		/// </summary>
		public OnuIgmpSnoopingParamsPanel()
			: base()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Only stores the template; the controls are not created until FinishConstruction runs.
		/// </summary>
		public OnuIgmpSnoopingParamsPanel(Templates.ONU_Templates.OnuIgmpSnoopingParamsTemplate pTemplate)
		{
			_t = pTemplate;
		}

		public override void FinishConstruction()
		{
			this.InitializeComponent();

			// The spinner's maximum equals the number of port boxes PopulatePortControls creates.
			// For example, NumPorts 5 gives a maximum of 4 and boxes labelled 1 to 4.
			SpinnerNumPorts.Maximum = _t.Onu.Info.Info.NumPorts - 1;
			this.PopulateEnumControls();
			this.PopulatePortControls();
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SpinnerRobustnessCount = new SpinnerWithUnits();
			this.LabelRobustnessCount = new Label();
			this.SpinnerLastMemberQueryCount = new SpinnerWithUnits();
			this.LabelLastMemberQueryCount = new Label();
			this.SpinnerNumPorts = new SpinnerWithUnits();
			this.LabelNumPorts = new Label();
			this.GroupBoxGroupForwarding = new GroupBox();
			this.EnumBitmapSelectorGroupForwarding = new EnumBitmapSelector();
			this.GroupBoxAutoForwarding = new GroupBox();
			this.EnumBitmapSelectorAutoForwarding = new EnumBitmapSelector();
			this.PanelPorts = new Panel();
			this.GroupBoxLeaveForwarding = new GroupBox();
			this.radStandard = new RadioButton();
			this.radNull = new RadioButton();
			this.radAny = new RadioButton();
			this.GroupBoxGroupForwarding.SuspendLayout();
			this.GroupBoxAutoForwarding.SuspendLayout();
			this.GroupBoxLeaveForwarding.SuspendLayout();
			this.SuspendLayout();
			// 
			// SpinnerRobustnessCount
			// 
			this.SpinnerRobustnessCount.Location = new System.Drawing.Point(144, 4);
			this.SpinnerRobustnessCount.Maximum = 12;
			this.SpinnerRobustnessCount.Minimum = 0;
			this.SpinnerRobustnessCount.Multiplier = 1.0M;
			this.SpinnerRobustnessCount.Name = "SpinnerRobustnessCount";
			this.SpinnerRobustnessCount.Size = new System.Drawing.Size(64, 20);
			this.SpinnerRobustnessCount.TabIndex = 0;
			this.SpinnerRobustnessCount.UnitsLabelWidth = 0;
			this.SpinnerRobustnessCount.Value = 2;
			this.SpinnerRobustnessCount.ValueChanged += new System.EventHandler(this.SpinnerRobustnessCount_ValueChanged);
			// 
			// LabelRobustnessCount
			// 
			this.LabelRobustnessCount.Location = new System.Drawing.Point(4, 4);
			this.LabelRobustnessCount.Name = "LabelRobustnessCount";
			this.LabelRobustnessCount.Size = new System.Drawing.Size(140, 20);
			this.LabelRobustnessCount.TabIndex = 0;
			this.LabelRobustnessCount.Text = "{strOnuIgmpParamsRob}:";
			this.LabelRobustnessCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerLastMemberQueryCount
			// 
			this.SpinnerLastMemberQueryCount.Location = new System.Drawing.Point(144, 28);
			this.SpinnerLastMemberQueryCount.Maximum = 12;
			this.SpinnerLastMemberQueryCount.Minimum = 0;
			this.SpinnerLastMemberQueryCount.Multiplier = 1.0M;
			this.SpinnerLastMemberQueryCount.Name = "SpinnerLastMemberQueryCount";
			this.SpinnerLastMemberQueryCount.Size = new System.Drawing.Size(64, 20);
			this.SpinnerLastMemberQueryCount.TabIndex = 1;
			this.SpinnerLastMemberQueryCount.UnitsLabelWidth = 0;
			this.SpinnerLastMemberQueryCount.Value = 1;
			this.SpinnerLastMemberQueryCount.ValueChanged += new System.EventHandler(this.SpinnerLastMemberQueryCount_ValueChanged);
			// 
			// LabelLastMemberQueryCount
			// 
			this.LabelLastMemberQueryCount.Location = new System.Drawing.Point(4, 28);
			this.LabelLastMemberQueryCount.Name = "LabelLastMemberQueryCount";
			this.LabelLastMemberQueryCount.Size = new System.Drawing.Size(140, 20);
			this.LabelLastMemberQueryCount.TabIndex = 0;
			this.LabelLastMemberQueryCount.Text = "{strOnuIgmpParamsLastMemQry}:";
			this.LabelLastMemberQueryCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerNumPorts
			// 
			this.SpinnerNumPorts.Location = new System.Drawing.Point(144, 52);
			this.SpinnerNumPorts.Maximum = 100;
			this.SpinnerNumPorts.Minimum = 0;
			this.SpinnerNumPorts.Multiplier = 1.0M;
			this.SpinnerNumPorts.Name = "SpinnerNumPorts";
			this.SpinnerNumPorts.Size = new System.Drawing.Size(64, 20);
			this.SpinnerNumPorts.TabIndex = 2;
			this.SpinnerNumPorts.UnitsLabelWidth = 0;
			this.SpinnerNumPorts.Value = 0;
			this.SpinnerNumPorts.ValueChanged += new System.EventHandler(this.SpinnerNumPorts_ValueChanged);
			// 
			// LabelNumPorts
			// 
			this.LabelNumPorts.Location = new System.Drawing.Point(4, 52);
			this.LabelNumPorts.Name = "LabelNumPorts";
			this.LabelNumPorts.Size = new System.Drawing.Size(140, 20);
			this.LabelNumPorts.TabIndex = 0;
			this.LabelNumPorts.Text = "{strOnuIgmpParamsNumPrts}:";
			this.LabelNumPorts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// GroupBoxGroupForwarding
			// 
			this.GroupBoxGroupForwarding.Controls.Add(this.EnumBitmapSelectorGroupForwarding);
			this.GroupBoxGroupForwarding.FlatStyle = FlatStyle.System;
			this.GroupBoxGroupForwarding.Location = new System.Drawing.Point(4, 76);
			this.GroupBoxGroupForwarding.Name = "GroupBoxGroupForwarding";
			this.GroupBoxGroupForwarding.Size = new System.Drawing.Size(204, 84);
			this.GroupBoxGroupForwarding.TabIndex = 3;
			this.GroupBoxGroupForwarding.TabStop = false;
			this.GroupBoxGroupForwarding.Text = "{strOnuIgmpParamsGrpFrwrd}";
			// 
			// EnumBitmapSelectorGroupForwarding
			// 
			this.EnumBitmapSelectorGroupForwarding.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.EnumBitmapSelectorGroupForwarding.AutoScroll = true;
			this.EnumBitmapSelectorGroupForwarding.Location = new System.Drawing.Point(4, 16);
			this.EnumBitmapSelectorGroupForwarding.Name = "EnumBitmapSelectorGroupForwarding";
			this.EnumBitmapSelectorGroupForwarding.Size = new System.Drawing.Size(196, 64);
			this.EnumBitmapSelectorGroupForwarding.TabIndex = 0;
			this.EnumBitmapSelectorGroupForwarding.ValueChanged += new System.EventHandler(this.EnumBitmapSelectorGroupForwarding_ValueChanged);
			// 
			// GroupBoxAutoForwarding
			// 
			this.GroupBoxAutoForwarding.Controls.Add(this.EnumBitmapSelectorAutoForwarding);
			this.GroupBoxAutoForwarding.FlatStyle = FlatStyle.System;
			this.GroupBoxAutoForwarding.Location = new System.Drawing.Point(4, 166);
			this.GroupBoxAutoForwarding.Name = "GroupBoxAutoForwarding";
			this.GroupBoxAutoForwarding.Size = new System.Drawing.Size(204, 72);
			this.GroupBoxAutoForwarding.TabIndex = 4;
			this.GroupBoxAutoForwarding.TabStop = false;
			this.GroupBoxAutoForwarding.Text = "{strOnuIgmpParamsAutoFrwrd}";
			// 
			// EnumBitmapSelectorAutoForwarding
			// 
			this.EnumBitmapSelectorAutoForwarding.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.EnumBitmapSelectorAutoForwarding.AutoScroll = true;
			this.EnumBitmapSelectorAutoForwarding.Location = new System.Drawing.Point(4, 16);
			this.EnumBitmapSelectorAutoForwarding.Name = "EnumBitmapSelectorAutoForwarding";
			this.EnumBitmapSelectorAutoForwarding.Size = new System.Drawing.Size(196, 52);
			this.EnumBitmapSelectorAutoForwarding.TabIndex = 0;
			this.EnumBitmapSelectorAutoForwarding.ValueChanged += new System.EventHandler(this.EnumBitmapSelectorAutoForwarding_ValueChanged);
			// 
			// PanelPorts
			// 
			this.PanelPorts.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.PanelPorts.AutoScroll = true;
			this.PanelPorts.Location = new System.Drawing.Point(212, 4);
			this.PanelPorts.Name = "PanelPorts";
			this.PanelPorts.Size = new System.Drawing.Size(280, 344);
			this.PanelPorts.TabIndex = 5;
			// 
			// GroupBoxLeaveForwarding
			// 
			this.GroupBoxLeaveForwarding.Controls.Add(this.radAny);
			this.GroupBoxLeaveForwarding.Controls.Add(this.radNull);
			this.GroupBoxLeaveForwarding.Controls.Add(this.radStandard);
			this.GroupBoxLeaveForwarding.Location = new System.Drawing.Point(4, 244);
			this.GroupBoxLeaveForwarding.Name = "GroupBoxLeaveForwarding";
			this.GroupBoxLeaveForwarding.Size = new System.Drawing.Size(204, 101);
			this.GroupBoxLeaveForwarding.TabIndex = 6;
			this.GroupBoxLeaveForwarding.TabStop = false;
			this.GroupBoxLeaveForwarding.Text = "IGMP Leave Forwarding";
			// 
			// radStandard
			// 
			this.radStandard.AutoSize = true;
			this.radStandard.Location = new System.Drawing.Point(6, 19);
			this.radStandard.Name = "radStandard";
			this.radStandard.Size = new System.Drawing.Size(134, 17);
			this.radStandard.TabIndex = 0;
			this.radStandard.TabStop = true;
			this.radStandard.Text = "Drop Unknown Groups";
			this.radStandard.UseVisualStyleBackColor = true;
			this.radStandard.CheckedChanged += new System.EventHandler(this.radStandard_CheckedChanged);
			// 
			// radNull
			// 
			this.radNull.AutoSize = true;
			this.radNull.Location = new System.Drawing.Point(6, 42);
			this.radNull.Name = "radNull";
			this.radNull.Size = new System.Drawing.Size(116, 17);
			this.radNull.TabIndex = 1;
			this.radNull.TabStop = true;
			this.radNull.Text = "Forward Null Group";
			this.radNull.UseVisualStyleBackColor = true;
			this.radNull.CheckedChanged += new System.EventHandler(this.radNull_CheckedChanged);
			// 
			// radAny
			// 
			this.radAny.AutoSize = true;
			this.radAny.Location = new System.Drawing.Point(6, 65);
			this.radAny.Name = "radAny";
			this.radAny.Size = new System.Drawing.Size(114, 17);
			this.radAny.TabIndex = 2;
			this.radAny.TabStop = true;
			this.radAny.Text = "Forward All Groups";
			this.radAny.UseVisualStyleBackColor = true;
			this.radAny.CheckedChanged += new System.EventHandler(this.radAny_CheckedChanged);
			// 
			// OnuIgmpSnoopingParamsPanel
			// 
			this.Controls.Add(this.GroupBoxLeaveForwarding);
			this.Controls.Add(this.PanelPorts);
			this.Controls.Add(this.GroupBoxAutoForwarding);
			this.Controls.Add(this.GroupBoxGroupForwarding);
			this.Controls.Add(this.SpinnerNumPorts);
			this.Controls.Add(this.LabelNumPorts);
			this.Controls.Add(this.SpinnerLastMemberQueryCount);
			this.Controls.Add(this.LabelLastMemberQueryCount);
			this.Controls.Add(this.SpinnerRobustnessCount);
			this.Controls.Add(this.LabelRobustnessCount);
			this.Name = "OnuIgmpSnoopingParamsPanel";
			this.Padding = new Padding(4);
			this.Size = new System.Drawing.Size(496, 352);
			this.GroupBoxGroupForwarding.ResumeLayout(false);
			this.GroupBoxAutoForwarding.ResumeLayout(false);
			this.GroupBoxLeaveForwarding.ResumeLayout(false);
			this.GroupBoxLeaveForwarding.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		public override bool CanApply
		{
			get { return true; }
		}

		public override bool CanRevert
		{
			get { return true; }
		}

		public override DeviceTemplate Template
		{
			get { return _t; }
			// A value of any other template type is ignored and _t stays as it was; null clears
			// it.
			set {
				if (value == null || value is Templates.ONU_Templates.OnuIgmpSnoopingParamsTemplate) {
					_t = value as Templates.ONU_Templates.OnuIgmpSnoopingParamsTemplate;
				}
			}
		}

		public override bool CanEditTemplate(Templates.Template pTemplate)
		{
			return pTemplate is Templates.ONU_Templates.OnuIgmpSnoopingParamsTemplate;
		}

		public override void RevertWidgets()
		{
			// With no template there is nothing to show, so the controls keep their current
			// values.
			if (_t == null) {
				return;
			}
			// Invoke runs the update on the control's UI thread and waits for it to finish.
			Invoke(new MethodInvoker(this.RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			_suspendEvents = true;

			SpinnerRobustnessCount.Value = _t.RobustnessCount;
			SpinnerLastMemberQueryCount.Value = _t.LastMemberQueryCount;
			// The port-count spinner shows how many entries Ports holds, not the device's port
			// count.
			SpinnerNumPorts.Value = _t.Ports.Count;
			EnumBitmapSelectorGroupForwarding.Value = _t.ForwardingBmp;
			EnumBitmapSelectorAutoForwarding.Value = _t.Options;
			this.UpdateLeaveForwarding(_t.LeaveForwarding);
			// Runs while events are still suspended, so setting the per-port spinners does not
			// write back into the template.
			RefreshPortControls();

			_suspendEvents = false;
		}

		public override void StartPolling()
		{
			base.StartPolling();

			// When the device is connected and the template holds unapplied edits, starting to
			// poll discards those edits through Revert.
			if (_t != null && _t.IsConnected) {
				if (_t.Dirty) {
					_t.Revert();
				}
			}
		}

		public override void DoApply()
		{
			base.DoApply();
			// After applying, the template is reverted so the controls show the applied state.
			this.DoRevert();
		}

		private void UpdateLeaveForwarding(TkOnuIgmpUnknownLeaveForwarding fwd)
		{
			// Any value other than the three known ones throws NotSupportedException.
			switch (fwd) {
				case TkOnuIgmpUnknownLeaveForwarding.Standard:
					this.radStandard.Checked = true;
					break;
				case TkOnuIgmpUnknownLeaveForwarding.Null:
					this.radNull.Checked = true;
					break;
				case TkOnuIgmpUnknownLeaveForwarding.Any:
					this.radAny.Checked = true;
					break;
				default:
					throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// Boxes with a matching template entry are enabled and show that port's values; the rest
		/// are disabled and zeroed. For example, with 4 boxes and 2 entries, boxes 0 and 1 show
		/// data while boxes 2 and 3 show 0.
		/// </summary>
		private void RefreshPortControls()
		{
			for (int i = 0; i < _groups.Count; i++) {
				if (i < _t.Ports.Count) {
					_groups[i].Enabled = true;
					_numGroups[i].Value = _t.Ports[i].NumGroups;
					_classQs[i].Value = _t.Ports[i].Queue;
				} else {
					_groups[i].Enabled = false;
					_numGroups[i].Value = 0;
					_classQs[i].Value = 0;
				}
			}
		}

		private void PopulateEnumControls()
		{
			// EnumType and NameGetter are set before Populate, which builds the selector's entries
			// from them.
			EnumBitmapSelectorGroupForwarding.EnumType = typeof(Templates.ONU_Templates.OnuIgmpSnoopingParamsGroupForwarding);
			EnumBitmapSelectorGroupForwarding.NameGetter = this.GetGroupForwardingName;
			EnumBitmapSelectorGroupForwarding.Populate();

			EnumBitmapSelectorAutoForwarding.EnumType = typeof(Templates.ONU_Templates.OnuIgmpSnoopingParamsOptions);
			EnumBitmapSelectorAutoForwarding.NameGetter = this.GetAtuoForwardingName;
			EnumBitmapSelectorAutoForwarding.Populate();
		}

		private void PopulatePortControls()
		{
			if (_t == null) {
				return;
			}
			this.SuspendLayout();
			int y = 0;
			// The loop runs for ports 1 to NumPorts-1, so the box labelled i is stored at list
			// index i-1.
			for (int i = 1; i <= _t.Onu.Info.Info.NumPorts - 1; i++) {
				GroupBox port = new GroupBox();
				port.FlatStyle = FlatStyle.System;
				port.Text = Loc.Str("strPrt") + " " + i;
				// The width leaves room for the panel's vertical scroll bar.
				port.Bounds = new Rectangle(0, y, this.PanelPorts.Width - SystemInformation.VerticalScrollBarWidth, PORT_BOX_HEIGHT);
				port.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
				// Boxes start disabled; RefreshPortControls enables only those that have a
				// template entry.
				port.Enabled = false;
				_groups.Add(port);
				SpinnerWithUnits newgroups = new SpinnerWithUnits();
				newgroups.Maximum = _t.Onu.Info.Info.MaxIgmpGroupsPerPort;
				newgroups.UnitsLabelWidth = PORT_BOX_UNITS_WIDTH;
				newgroups.UnitsLabel = " " + Loc.Str("strOnuIgmpParams0Disabled");
				newgroups.Location = new Point(PORT_BOX_X_OFFSET + PORT_BOX_LABEL_WIDTH, PORT_BOX_Y_OFFSET);
				newgroups.Width = PORT_BOX_SPINNER_WIDTH;
				newgroups.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
				newgroups.ValueChanged += new System.EventHandler(this.NumGroups_ValueChanged);
				_numGroups.Add(newgroups);
				Label NumLabel = new Label();
				NumLabel.Text = Loc.Str("strOnuIgmpParamsNumGrps") + ":";
				NumLabel.TextAlign = ContentAlignment.MiddleLeft;
				NumLabel.Location = new Point(PORT_BOX_X_OFFSET, PORT_BOX_Y_OFFSET);
				NumLabel.Size = new Size(PORT_BOX_LABEL_WIDTH, newgroups.Height);

				SpinnerWithUnits newqueue = new SpinnerWithUnits();
				newqueue.Maximum = _t.Onu.Info.Info.NumDnQueuesPerPort;
				newqueue.UnitsLabelWidth = PORT_BOX_UNITS_WIDTH;
				newqueue.UnitsLabel = "";
				// The queue row sits below the group-count row, at y = PORT_BOX_INNER_Y_GAP +
				// PORT_BOX_Y_OFFSET + the spinner height.
				newqueue.Location = new Point(PORT_BOX_X_OFFSET + PORT_BOX_LABEL_WIDTH, PORT_BOX_INNER_Y_GAP + PORT_BOX_Y_OFFSET + newgroups.Height);
				newqueue.Width = newgroups.Width;
				newqueue.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
				newqueue.ValueChanged += new System.EventHandler(this.ClassQueue_ValueChanged);
				_classQs.Add(newqueue);
				Label ClassQLabel = new Label();
				ClassQLabel.Text = Loc.Str("strOnuIgmpParamsClassQ") + ":";
				ClassQLabel.TextAlign = ContentAlignment.MiddleLeft;
				ClassQLabel.Location = new Point(PORT_BOX_X_OFFSET, PORT_BOX_INNER_Y_GAP + PORT_BOX_Y_OFFSET + newgroups.Height);
				ClassQLabel.Size = new Size(PORT_BOX_LABEL_WIDTH, newqueue.Height);

				port.Controls.AddRange(new Control[] {
					NumLabel,
					newgroups,
					ClassQLabel,
					newqueue
				});

				this.PanelPorts.Controls.Add(port);
				y += PORT_BOX_HEIGHT + PORT_BOX_Y_GAP;
			}

			this.ResumeLayout();
		}

		private string GetGroupForwardingName(object pEnumVal)
		{
			switch ((Templates.ONU_Templates.OnuIgmpSnoopingParamsGroupForwarding)pEnumVal) {
				case Templates.ONU_Templates.OnuIgmpSnoopingParamsGroupForwarding.L2Da:
					return Loc.Str("strOnuIgmpParamsGrpFrwrd0");
				case Templates.ONU_Templates.OnuIgmpSnoopingParamsGroupForwarding.Vid:
					return Loc.Str("strOnuIgmpParamsGrpFrwrd1");
				case Templates.ONU_Templates.OnuIgmpSnoopingParamsGroupForwarding.IpDa:
					// The IP destination address option gets a name only when a template is
					// present and its ONU reports Is3713Plus; otherwise null is returned for it.
					if (_t != null) {
						if (_t.Onu.Info.Info.Is3713Plus) {
							return Loc.Str("strOnuIgmpParamsGrpFrwrd2");
						}
					}
					return null;
				default:
					return null;
			}
		}

		private string GetAtuoForwardingName(object pEnumVal)
		{
			switch ((Templates.ONU_Templates.OnuIgmpSnoopingParamsOptions)pEnumVal) {
				case Templates.ONU_Templates.OnuIgmpSnoopingParamsOptions.DisableAutoForwardingDownstream:
					return Loc.Str("strOnuIgmpParamsAutoFrwrd0");
				case Templates.ONU_Templates.OnuIgmpSnoopingParamsOptions.DisableAutoForwardingUpstream:
					return Loc.Str("strOnuIgmpParamsAutoFrwrd1");
				default:
					return null;
			}
		}

		private void SpinnerRobustnessCount_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			_t.RobustnessCount = (byte)SpinnerRobustnessCount.Value;
		}

		private void SpinnerLastMemberQueryCount_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			_t.LastMemberQueryCount = (byte)SpinnerLastMemberQueryCount.Value;
		}

		private void SpinnerNumPorts_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			// The Ports list is rebuilt to the new length. The first min(new, old) entries are
			// kept and default Port entries are added for the rest. For example, going from 3 to 5
			// keeps 3 and adds 2, and going from 3 to 1 keeps only the first.
			int newCount = (int)SpinnerNumPorts.Value;
			List<Templates.ONU_Templates.OnuIgmpSnoopingParamsTemplate.Port> newPorts = new List<Templates.ONU_Templates.OnuIgmpSnoopingParamsTemplate.Port>();
			int i;
			for (i = 0; i < System.Math.Min(newCount, _t.Ports.Count); i++) {
				newPorts.Add(_t.Ports[i]);
			}
			for (i = _t.Ports.Count; i < newCount; i++) {
				newPorts.Add(new Templates.ONU_Templates.OnuIgmpSnoopingParamsTemplate.Port());
			}
			_t.Ports = newPorts;

			// Refreshing sets per-port spinner values, so events are suspended to keep those
			// values from being written back.
			_suspendEvents = true;
			RefreshPortControls();
			_suspendEvents = false;
		}

		private void EnumBitmapSelectorGroupForwarding_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			_t.ForwardingBmp = (Templates.ONU_Templates.OnuIgmpSnoopingParamsGroupForwarding)EnumBitmapSelectorGroupForwarding.Value;
		}

		private void EnumBitmapSelectorAutoForwarding_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			_t.Options = (Templates.ONU_Templates.OnuIgmpSnoopingParamsOptions)EnumBitmapSelectorAutoForwarding.Value;
		}

		private void NumGroups_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			SpinnerWithUnits spinner = pSender as SpinnerWithUnits;
			// The port is found by the spinner's position in _numGroups. A disabled box, whose
			// index is past the end of Ports, changes nothing.
			int index = _numGroups.IndexOf(spinner);
			if (index < 0 || index >= _t.Ports.Count) {
				return;
			}

			// The spinner value is cast to byte to fit the port's NumGroups field.
			_t.Ports[index].NumGroups = (byte)spinner.Value;
		}

		private void ClassQueue_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			SpinnerWithUnits spinner = pSender as SpinnerWithUnits;
			// The port is found the same way as for group counts, but through the _classQs list.
			int index = _classQs.IndexOf(spinner);
			if (index < 0 || index >= _t.Ports.Count) {
				return;
			}

			_t.Ports[index].Queue = (byte)spinner.Value;
		}

		private void radStandard_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			// CheckedChanged fires on both the radio being cleared and the one being set, so only
			// the newly checked button writes its value.
			if (radStandard.Checked) {
				_t.LeaveForwarding = TkOnuIgmpUnknownLeaveForwarding.Standard;
			}
		}

		private void radNull_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			if (radNull.Checked) {
				_t.LeaveForwarding = TkOnuIgmpUnknownLeaveForwarding.Null;
			}
		}

		private void radAny_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_suspendEvents) {
				return;
			}

			if (radAny.Checked) {
				_t.LeaveForwarding = TkOnuIgmpUnknownLeaveForwarding.Any;
			}
		}
	}
}
