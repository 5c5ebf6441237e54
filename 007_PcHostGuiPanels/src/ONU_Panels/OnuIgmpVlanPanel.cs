/*
 * Edits an ONU IGMP VLAN template. A drop-down sets the action for unknown groups, and a spinner
 * sets how many VLAN entries exist. One tab per entry chooses which entry the shared EPON VID,
 * user VID and max-groups spinners show and edit. RevertWidgets loads the template into the
 * widgets on the UI thread, and the change handlers write user edits straight back into the
 * template. The _suspendEvents flag is raised whenever code sets widget values, so those loads are
 * not written back as edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SharedControls;

using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
    public class OnuIgmpVlanPanel : TemplatedControl
    {
        /// <summary>
        /// Template being edited; while it is null most handlers do nothing.
        /// </summary>
        private OnuIgmpVlanTemplate _t;
        private Label LabelResult;
        private Label LabelEponVid;
        private ComboBox ComboBoxAction;
        private Label LabelAction;
        private Label LabelNumVlans;
        private GroupBox GroupBoxMain;
        private Panel PanelMain;
        private SpinnerWithUnits SpinnerUserVid;
        private SpinnerWithUnits SpinnerEponVid;
        private Label LabelUserVid;
        private SpinnerWithUnits SpinnerMaxGroups;
        private Label LabelMaxGroups;
        private TabControl TabControlMain;
        private SpinnerWithUnits SpinnerNumVlans;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Raised while code fills widgets; the value-changed handlers check it and skip writing
        /// into the template.
        /// </summary>
        private bool _suspendEvents = false;

        public OnuIgmpVlanPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This constructor does not build the widgets, so FinishConstruction must run before
        /// anything touches them.
        /// </summary>
        public OnuIgmpVlanPanel(OnuIgmpVlanTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();

            PanelMain.BackColor = SharedControlCommon.GetTabBackgroundColor();
            // Gives the drop-down list a selection so it does not show blank.
            ComboBoxAction.SelectedIndex = 0;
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.ComboBoxAction = new System.Windows.Forms.ComboBox();
            this.LabelAction = new System.Windows.Forms.Label();
            this.SpinnerNumVlans = new SharedControls.SpinnerWithUnits();
            this.LabelNumVlans = new System.Windows.Forms.Label();
            this.GroupBoxMain = new System.Windows.Forms.GroupBox();
            this.PanelMain = new System.Windows.Forms.Panel();
            this.SpinnerUserVid = new SharedControls.SpinnerWithUnits();
            this.SpinnerEponVid = new SharedControls.SpinnerWithUnits();
            this.LabelResult = new System.Windows.Forms.Label();
            this.LabelEponVid = new System.Windows.Forms.Label();
            this.LabelUserVid = new System.Windows.Forms.Label();
            this.SpinnerMaxGroups = new SharedControls.SpinnerWithUnits();
            this.LabelMaxGroups = new System.Windows.Forms.Label();
            this.TabControlMain = new System.Windows.Forms.TabControl();
            this.GroupBoxMain.SuspendLayout();
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // ComboBoxAction
            // 
            this.ComboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxAction.Items.AddRange(new object[] {
            "{strOnuIgmpVlanAction0}",
            "{strOnuIgmpVlanAction1}"});
            this.ComboBoxAction.Location = new System.Drawing.Point(164, 4);
            this.ComboBoxAction.Name = "ComboBoxAction";
            this.ComboBoxAction.Size = new System.Drawing.Size(172, 21);
            this.ComboBoxAction.TabIndex = 0;
            this.ComboBoxAction.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAction_SelectedIndexChanged);
            // 
            // LabelAction
            // 
            this.LabelAction.Location = new System.Drawing.Point(4, 4);
            this.LabelAction.Name = "LabelAction";
            this.LabelAction.Size = new System.Drawing.Size(160, 21);
            this.LabelAction.TabIndex = 0;
            this.LabelAction.Text = "{strOnuIgmpVlanAction}";
            this.LabelAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerNumVlans
            // 
            this.SpinnerNumVlans.Location = new System.Drawing.Point(164, 32);
            this.SpinnerNumVlans.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.SpinnerNumVlans.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerNumVlans.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerNumVlans.Name = "SpinnerNumVlans";
            this.SpinnerNumVlans.Size = new System.Drawing.Size(84, 20);
            this.SpinnerNumVlans.TabIndex = 1;
            this.SpinnerNumVlans.UnitsLabelWidth = 0;
            this.SpinnerNumVlans.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerNumVlans.ValueChanged += new System.EventHandler(this.SpinnerNumVlans_ValueChanged);
            // 
            // LabelNumVlans
            // 
            this.LabelNumVlans.Location = new System.Drawing.Point(4, 32);
            this.LabelNumVlans.Name = "LabelNumVlans";
            this.LabelNumVlans.Size = new System.Drawing.Size(160, 20);
            this.LabelNumVlans.TabIndex = 0;
            this.LabelNumVlans.Text = "{strOnuIgmpVlanNumVlans}:";
            this.LabelNumVlans.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupBoxMain
            // 
            this.GroupBoxMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxMain.Controls.Add(this.PanelMain);
            this.GroupBoxMain.Controls.Add(this.TabControlMain);
            this.GroupBoxMain.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxMain.Location = new System.Drawing.Point(6, 56);
            this.GroupBoxMain.Name = "GroupBoxMain";
            this.GroupBoxMain.Size = new System.Drawing.Size(484, 292);
            this.GroupBoxMain.TabIndex = 2;
            this.GroupBoxMain.TabStop = false;
            this.GroupBoxMain.Text = "{strOnuIgmpVlanVlans}";
            // 
            // PanelMain
            // 
            this.PanelMain.BackColor = System.Drawing.SystemColors.Window;
            this.PanelMain.Controls.Add(this.SpinnerUserVid);
            this.PanelMain.Controls.Add(this.SpinnerEponVid);
            this.PanelMain.Controls.Add(this.LabelResult);
            this.PanelMain.Controls.Add(this.LabelEponVid);
            this.PanelMain.Controls.Add(this.LabelUserVid);
            this.PanelMain.Controls.Add(this.SpinnerMaxGroups);
            this.PanelMain.Controls.Add(this.LabelMaxGroups);
            this.PanelMain.Location = new System.Drawing.Point(16, 40);
            this.PanelMain.Name = "PanelMain";
            this.PanelMain.Size = new System.Drawing.Size(452, 236);
            this.PanelMain.TabIndex = 1;
            this.PanelMain.Visible = false;
            // 
            // SpinnerUserVid
            // 
            this.SpinnerUserVid.Location = new System.Drawing.Point(236, 4);
            this.SpinnerUserVid.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.SpinnerUserVid.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUserVid.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerUserVid.Name = "SpinnerUserVid";
            this.SpinnerUserVid.Size = new System.Drawing.Size(92, 20);
            this.SpinnerUserVid.TabIndex = 1;
            this.SpinnerUserVid.UnitsLabelWidth = 0;
            this.SpinnerUserVid.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerUserVid.ValueChanged += new System.EventHandler(this.SpinnerUserVid_ValueChanged);
            // 
            // SpinnerEponVid
            // 
            this.SpinnerEponVid.Location = new System.Drawing.Point(76, 4);
            this.SpinnerEponVid.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.SpinnerEponVid.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerEponVid.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerEponVid.Name = "SpinnerEponVid";
            this.SpinnerEponVid.Size = new System.Drawing.Size(92, 20);
            this.SpinnerEponVid.TabIndex = 0;
            this.SpinnerEponVid.UnitsLabelWidth = 0;
            this.SpinnerEponVid.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerEponVid.ValueChanged += new System.EventHandler(this.SpinnerEponVid_ValueChanged);
            // 
            // LabelResult
            // 
            this.LabelResult.Location = new System.Drawing.Point(4, 28);
            this.LabelResult.Name = "LabelResult";
            this.LabelResult.Size = new System.Drawing.Size(384, 20);
            this.LabelResult.TabIndex = 0;
            this.LabelResult.Text = "Result: Untagged frames are passed through the ONU";
            this.LabelResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelEponVid
            // 
            this.LabelEponVid.Location = new System.Drawing.Point(4, 4);
            this.LabelEponVid.Name = "LabelEponVid";
            this.LabelEponVid.Size = new System.Drawing.Size(72, 20);
            this.LabelEponVid.TabIndex = 0;
            this.LabelEponVid.Text = "{strOnuIgmpVlanEponVid}:";
            this.LabelEponVid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelUserVid
            // 
            this.LabelUserVid.Location = new System.Drawing.Point(172, 4);
            this.LabelUserVid.Name = "LabelUserVid";
            this.LabelUserVid.Size = new System.Drawing.Size(64, 20);
            this.LabelUserVid.TabIndex = 0;
            this.LabelUserVid.Text = "{strOnuIgmpVlanUserVid}:";
            this.LabelUserVid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerMaxGroups
            // 
            this.SpinnerMaxGroups.Location = new System.Drawing.Point(116, 56);
            this.SpinnerMaxGroups.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.SpinnerMaxGroups.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxGroups.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMaxGroups.Name = "SpinnerMaxGroups";
            this.SpinnerMaxGroups.Size = new System.Drawing.Size(136, 20);
            this.SpinnerMaxGroups.TabIndex = 2;
            this.SpinnerMaxGroups.UnitsLabel = " {strOnuIgmpVlanGrps}";
            this.SpinnerMaxGroups.UnitsLabelWidth = 64;
            this.SpinnerMaxGroups.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxGroups.ValueChanged += new System.EventHandler(this.SpinnerMaxGroups_ValueChanged);
            // 
            // LabelMaxGroups
            // 
            this.LabelMaxGroups.Location = new System.Drawing.Point(4, 56);
            this.LabelMaxGroups.Name = "LabelMaxGroups";
            this.LabelMaxGroups.Size = new System.Drawing.Size(112, 20);
            this.LabelMaxGroups.TabIndex = 0;
            this.LabelMaxGroups.Text = "{strOnuIgmpVlanMaxGrps}:";
            this.LabelMaxGroups.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TabControlMain
            // 
            this.TabControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TabControlMain.Location = new System.Drawing.Point(8, 16);
            this.TabControlMain.Name = "TabControlMain";
            this.TabControlMain.SelectedIndex = 0;
            this.TabControlMain.Size = new System.Drawing.Size(468, 268);
            this.TabControlMain.TabIndex = 0;
            this.TabControlMain.SelectedIndexChanged += new System.EventHandler(this.TabControlMain_SelectedIndexChanged);
            // 
            // OnuIgmpVlanPanel
            // 
            this.Controls.Add(this.GroupBoxMain);
            this.Controls.Add(this.SpinnerNumVlans);
            this.Controls.Add(this.LabelNumVlans);
            this.Controls.Add(this.ComboBoxAction);
            this.Controls.Add(this.LabelAction);
            this.Name = "OnuIgmpVlanPanel";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(496, 352);
            this.GroupBoxMain.ResumeLayout(false);
            this.PanelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public override bool CanApply { get { return true; } }
        public override bool CanRevert { get { return true; } }

        public override DeviceTemplate Template
        {
            get { return _t; }
            set
            {
                // A template of another type is ignored without error and the current one stays;
                // null clears it.
                if (value == null || value is OnuIgmpVlanTemplate)
                    _t = value as OnuIgmpVlanTemplate;
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return (pTemplate is OnuIgmpVlanTemplate);
        }

        public override void RevertWidgets()
        {
            if (_t == null) return;
            // Invoke runs the widget updates on the thread that owns the control, so callers on
            // other threads are handled.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            _suspendEvents = true;

            // The enum value is used directly as the list index, so the drop-down items must stay
            // in enum order.
            ComboBoxAction.SelectedIndex = (int)_t.ActionForUnkownGroups;
            SpinnerNumVlans.Value = (decimal)_t.Vlans.Count;
            PopulateTabControl();

            _suspendEvents = false;
        }

        public override void StartPolling()
        {
            base.StartPolling();

            if (_t != null && _t.IsConnected)
            {
                // Unapplied edits are discarded by reverting the template when polling starts on a
                // connected device.
                if (_t.Dirty)
                {
                    _t.Revert();
                }
            }
        }

        public override void DoApply()
        {
            base.DoApply();
            DoRevert();
        }

        private OnuIgmpVlanTemplate.IgmpVlan GetCurrentVlanTemplate()
        {
            if (_t != null)
            {
                // PopulateTabControl keeps tabs and template entries one-to-one, so the tab index
                // is the entry index; it is -1 when there are no tabs.
                int index = TabControlMain.SelectedIndex;

                if (index >= 0 && index < TabControlMain.TabCount)
                    return _t.Vlans[index];
            }

            return null;
        }

        private void PopulateTabControl()
        {
            if (_t != null)
            {
                // PanelMain sits over the tab control rather than on any page, so one set of
                // spinners serves every tab; it is hidden when there are no entries.
                PanelMain.Visible = (_t.Vlans.Count > 0);

                // Tabs are trimmed or added only at the end, so earlier tabs stay in place. For
                // example, 2 tabs and 4 entries adds pages numbered 3 and 4.
                while (TabControlMain.TabCount > _t.Vlans.Count)
                    TabControlMain.TabPages.RemoveAt(TabControlMain.TabCount - 1);

                while (TabControlMain.TabCount < _t.Vlans.Count)
                {
                    TabPage page = new TabPage(Loc.Str("strOnuIgmpVlanVlan",
                                                       TabControlMain.TabCount + 1));
                    page.BackColor = SharedControlCommon.GetTabBackgroundColor();
                    TabControlMain.TabPages.Add(page);
                }

                RefreshPanel();
            }
        }

        private void RefreshPanel()
        {
            OnuIgmpVlanTemplate.IgmpVlan vlan = GetCurrentVlanTemplate();

            // With no tab selected, the spinners keep their previous values.
            if (vlan != null)
            {
                SpinnerEponVid.Value = (decimal)vlan.EponVid;
                SpinnerUserVid.Value = (decimal)vlan.UserVid;
                SpinnerMaxGroups.Value = (decimal)vlan.MaxAllowedGroups;
            }
        }

        private void UpdateResultsLabel()
        {
            ushort EponVid = (ushort)SpinnerEponVid.Value;
            ushort UserVid = (ushort)SpinnerUserVid.Value;

            string Text = Loc.Str("strNa");
            // For example, EponVid 100 with UserVid 100 picks Res3, and 100 with 200 picks Res4; a
            // zero on either side picks Res0 to Res2.
            if (EponVid == 0 && UserVid == 0)
                Text = Loc.Str("strOnuIgmpVlanRes0");
            else if (EponVid == 0 && UserVid != 0)
                Text = Loc.Str("strOnuIgmpVlanRes1");
            else if (EponVid != 0 && UserVid == 0)
                Text = Loc.Str("strOnuIgmpVlanRes2");
            else if (EponVid != 0 && UserVid == EponVid)
                Text = Loc.Str("strOnuIgmpVlanRes3");
            else if (EponVid != 0 && UserVid != EponVid)
                Text = Loc.Str("strOnuIgmpVlanRes4");

            LabelResult.Text = Text;
        }

        private void SpinnerNumVlans_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;

            if (_t != null)
            {
                int vlanCount = (int)SpinnerNumVlans.Value;

                // Builds a new list that keeps existing entries up to the new count and pads it
                // with default entries. Going from 3 to 5 keeps 3 and adds 2; going from 5 to 2
                // keeps the first 2.
                List<OnuIgmpVlanTemplate.IgmpVlan> vlans = new List<OnuIgmpVlanTemplate.IgmpVlan>();

                for (int i = 0; i < Math.Min(vlanCount, _t.Vlans.Count); i++)
                    vlans.Add(_t.Vlans[i]);

                for (int i = _t.Vlans.Count; i < vlanCount; i++)
                    vlans.Add(new OnuIgmpVlanTemplate.IgmpVlan());

                _t.Vlans = vlans;

                // Suspended so RefreshPanel's spinner loads are not written back into the selected
                // entry.
                _suspendEvents = true;
                PopulateTabControl();
                _suspendEvents = false;
            }
        }

        private void SpinnerEponVid_ValueChanged(object pSender, EventArgs e)
        {
            // Runs before the suspend check, so the result text also follows values loaded by
            // code.
            UpdateResultsLabel();

            if (_suspendEvents) return;

            OnuIgmpVlanTemplate.IgmpVlan vlan = GetCurrentVlanTemplate();

            if (vlan != null)
                vlan.EponVid = (ushort)SpinnerEponVid.Value;
        }

        private void SpinnerUserVid_ValueChanged(object pSender, EventArgs e)
        {
            UpdateResultsLabel();

            if (_suspendEvents) return;

            OnuIgmpVlanTemplate.IgmpVlan vlan = GetCurrentVlanTemplate();

            if (vlan != null)
                vlan.UserVid = (ushort)SpinnerUserVid.Value;
        }

        private void SpinnerMaxGroups_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;

            OnuIgmpVlanTemplate.IgmpVlan vlan = GetCurrentVlanTemplate();

            // The spinner's maximum of 255 keeps the byte cast in range.
            if (vlan != null)
                vlan.MaxAllowedGroups = (byte)SpinnerMaxGroups.Value;
        }

        private void TabControlMain_SelectedIndexChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;

            // Suspended so loading the newly selected entry's values into the spinners is not
            // treated as an edit of that entry.
            _suspendEvents = true;
            RefreshPanel();
            _suspendEvents = false;
        }

        private void ComboBoxAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_suspendEvents) return;

            if (_t != null)
            {
                // Cast through byte, so list index n maps to the enum value n.
                _t.ActionForUnkownGroups = (OnuIgmpActionsForUnkownGroups)(byte)ComboBoxAction.SelectedIndex;
            }
        }
    }
}
