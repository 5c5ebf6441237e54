/*
 * Lets the user view and edit per-port ingress policing settings of an ONU template. A port combo
 * box picks one entry of the template's port collection, and GetRealTemplate resolves it to that
 * port's policing template. A units combo box and a level-count spinner edit that template
 * directly, and one tab per rate level selects which level the shared max-rate spinner and
 * traffic-type selector read and write. Every GUI handler returns early while _suspendEvents is
 * set, so code that loads template values into controls does not write them straight back. The
 * template must be assigned and the controls created before the Load event, which reads the port
 * count from the template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using SharedControls;
using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
    public class OnuPortIngressPolicingPanel : TemplatedControl
    {
        #region Private Member Data

        /// <summary>
        /// ONU template supplying the port collection. It is null until set by the constructor or
        /// the Template setter, and every template lookup returns null while it is null.
        /// </summary>
        private OnuTemplate _t = null;

        private Label LabelPort;
        private ComboBox ComboBoxPort;
        private ComboBox ComboBoxUnits;
        private Label LabelUnits;
        private Label LabelNumShapers;
        private SpinnerWithUnits SpinnerMaxRate;
        private Label LabelMaxRate;
        private GroupBox GroupBoxRateLevels;
        private Panel PanelRateLevelControls;
        private TabControl TabControlRateLevels;
        private SpinnerWithUnits SpinnerNumRateLevels;
        private Label LabelTrafficTypes;
        private EnumBitmapSelector EnumBitmapSelectorMain;
        private IContainer components = null;

        // Suppress events when we are updating controls to match the poll results
        private bool _suspendEvents = false;

        #endregion

        #region Constructors

        public OnuPortIngressPolicingPanel()
        {
            // Creates the controls at once, unlike the template constructor, which leaves that to
            // FinishConstruction.
            InitializeComponent();
        }

        public OnuPortIngressPolicingPanel(OnuTemplate pTemplate)
        {
            // Controls are not created here, so FinishConstruction must run before the panel is
            // shown or used.
            _t = pTemplate;
        }

        #endregion

        #region Overridden TemplatedControl Member Functions

        public override void FinishConstruction()
        {
            // Builds the controls that the template constructor skipped.
            InitializeComponent();

            // Some stuff that has to be done here (after the form constructor is initialized)
            PanelRateLevelControls.BackColor = SharedControlCommon.GetTabBackgroundColor();
            LabelTrafficTypes.BackColor = SharedControlCommon.GetTabBackgroundColor();
            EnumBitmapSelectorMain.BackColor = SharedControlCommon.GetTabBackgroundColor();

            // Configure the types bitmap selector
            EnumBitmapSelectorMain.EnumType = typeof(TrafficToControlType);
            EnumBitmapSelectorMain.NameGetter = new EnumBitmapSelector.NameGetterDelegate(GetEnumName);
            EnumBitmapSelectorMain.Populate();
        }

        //---------------------------------------------------------------------

        // Handles unmanaged resource cleanup and calls parent's Dispose function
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

        // Fills in the control dialog components
        private void InitializeComponent()
        {
            this.LabelPort = new System.Windows.Forms.Label();
            this.ComboBoxPort = new System.Windows.Forms.ComboBox();
            this.ComboBoxUnits = new System.Windows.Forms.ComboBox();
            this.LabelUnits = new System.Windows.Forms.Label();
            this.LabelNumShapers = new System.Windows.Forms.Label();
            this.SpinnerNumRateLevels = new SharedControls.SpinnerWithUnits();
            this.GroupBoxRateLevels = new System.Windows.Forms.GroupBox();
            this.PanelRateLevelControls = new System.Windows.Forms.Panel();
            this.SpinnerMaxRate = new SharedControls.SpinnerWithUnits();
            this.LabelMaxRate = new System.Windows.Forms.Label();
            this.LabelTrafficTypes = new System.Windows.Forms.Label();
            this.EnumBitmapSelectorMain = new SharedControls.EnumBitmapSelector();
            this.TabControlRateLevels = new System.Windows.Forms.TabControl();
            this.GroupBoxRateLevels.SuspendLayout();
            this.PanelRateLevelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelPort
            // 
            this.LabelPort.Location = new System.Drawing.Point(4, 4);
            this.LabelPort.Name = "LabelPort";
            this.LabelPort.Size = new System.Drawing.Size(40, 21);
            this.LabelPort.TabIndex = 0;
            this.LabelPort.Text = "{strPrt}:";
            this.LabelPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ComboBoxPort
            // 
            this.ComboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxPort.Location = new System.Drawing.Point(44, 4);
            this.ComboBoxPort.Name = "ComboBoxPort";
            this.ComboBoxPort.Size = new System.Drawing.Size(100, 21);
            this.ComboBoxPort.TabIndex = 0;
            this.ComboBoxPort.SelectedIndexChanged += new System.EventHandler(this.ComboBoxPort_SelectedIndexChanged);
            // 
            // ComboBoxUnits
            // 
            this.ComboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxUnits.Items.AddRange(new object[] {
            "{strKbps}",
            "{strFps}"});
            this.ComboBoxUnits.Location = new System.Drawing.Point(44, 32);
            this.ComboBoxUnits.Name = "ComboBoxUnits";
            this.ComboBoxUnits.Size = new System.Drawing.Size(100, 21);
            this.ComboBoxUnits.TabIndex = 2;
            this.ComboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.ComboBoxUnits_SelectedIndexChanged);
            // 
            // LabelUnits
            // 
            this.LabelUnits.Location = new System.Drawing.Point(4, 32);
            this.LabelUnits.Name = "LabelUnits";
            this.LabelUnits.Size = new System.Drawing.Size(40, 21);
            this.LabelUnits.TabIndex = 0;
            this.LabelUnits.Text = "{strUnits}:";
            this.LabelUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelNumShapers
            // 
            this.LabelNumShapers.Location = new System.Drawing.Point(156, 32);
            this.LabelNumShapers.Name = "LabelNumShapers";
            this.LabelNumShapers.Size = new System.Drawing.Size(124, 21);
            this.LabelNumShapers.TabIndex = 0;
            this.LabelNumShapers.Text = "{strOnuPrtIngPolNumRtLvls}:";
            this.LabelNumShapers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerNumRateLevels
            // 
            this.SpinnerNumRateLevels.LocalizableValues = new string[] {
        ""};
            this.SpinnerNumRateLevels.Location = new System.Drawing.Point(280, 32);
            this.SpinnerNumRateLevels.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.SpinnerNumRateLevels.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerNumRateLevels.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerNumRateLevels.Name = "SpinnerNumRateLevels";
            this.SpinnerNumRateLevels.Size = new System.Drawing.Size(84, 20);
            this.SpinnerNumRateLevels.TabIndex = 3;
            this.SpinnerNumRateLevels.UnitsLabelWidth = 0;
            this.SpinnerNumRateLevels.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerNumRateLevels.ValueChanged += new System.EventHandler(this.SpinnerNumRateLevels_ValueChanged);
            // 
            // GroupBoxRateLevels
            // 
            this.GroupBoxRateLevels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxRateLevels.Controls.Add(this.PanelRateLevelControls);
            this.GroupBoxRateLevels.Controls.Add(this.TabControlRateLevels);
            this.GroupBoxRateLevels.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxRateLevels.Location = new System.Drawing.Point(4, 56);
            this.GroupBoxRateLevels.Name = "GroupBoxRateLevels";
            this.GroupBoxRateLevels.Size = new System.Drawing.Size(484, 292);
            this.GroupBoxRateLevels.TabIndex = 5;
            this.GroupBoxRateLevels.TabStop = false;
            this.GroupBoxRateLevels.Text = "{strOnuPrtIngPolRtLvls}";
            // 
            // PanelRateLevelControls
            // 
            this.PanelRateLevelControls.BackColor = System.Drawing.SystemColors.Window;
            this.PanelRateLevelControls.Controls.Add(this.SpinnerMaxRate);
            this.PanelRateLevelControls.Controls.Add(this.LabelMaxRate);
            this.PanelRateLevelControls.Controls.Add(this.LabelTrafficTypes);
            this.PanelRateLevelControls.Controls.Add(this.EnumBitmapSelectorMain);
            this.PanelRateLevelControls.Location = new System.Drawing.Point(16, 40);
            this.PanelRateLevelControls.Name = "PanelRateLevelControls";
            this.PanelRateLevelControls.Size = new System.Drawing.Size(452, 236);
            this.PanelRateLevelControls.TabIndex = 1;
            this.PanelRateLevelControls.Visible = false;
            // 
            // SpinnerMaxRate
            // 
            this.SpinnerMaxRate.LocalizableValues = new string[] {
        "{strKbps}"};
            this.SpinnerMaxRate.Location = new System.Drawing.Point(64, 4);
            this.SpinnerMaxRate.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.SpinnerMaxRate.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxRate.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMaxRate.Name = "SpinnerMaxRate";
            this.SpinnerMaxRate.Size = new System.Drawing.Size(168, 20);
            this.SpinnerMaxRate.TabIndex = 10;
            this.SpinnerMaxRate.UnitsLabel = "{strKbps}";
            this.SpinnerMaxRate.UnitsLabelWidth = 64;
            this.SpinnerMaxRate.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxRate.ValueChanged += new System.EventHandler(this.SpinnerMaxRate_ValueChanged);
            // 
            // LabelMaxRate
            // 
            this.LabelMaxRate.Location = new System.Drawing.Point(4, 4);
            this.LabelMaxRate.Name = "LabelMaxRate";
            this.LabelMaxRate.Size = new System.Drawing.Size(60, 20);
            this.LabelMaxRate.TabIndex = 9;
            this.LabelMaxRate.Text = "{strOnuPrtIngPolMaxRt}:";
            this.LabelMaxRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelTrafficTypes
            // 
            this.LabelTrafficTypes.BackColor = System.Drawing.SystemColors.Window;
            this.LabelTrafficTypes.Location = new System.Drawing.Point(4, 32);
            this.LabelTrafficTypes.Name = "LabelTrafficTypes";
            this.LabelTrafficTypes.Size = new System.Drawing.Size(140, 21);
            this.LabelTrafficTypes.TabIndex = 0;
            this.LabelTrafficTypes.Text = "{strOnuPrtIngPolTypes}:";
            this.LabelTrafficTypes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EnumBitmapSelectorMain
            // 
            this.EnumBitmapSelectorMain.AutoScroll = true;
            this.EnumBitmapSelectorMain.BackColor = System.Drawing.SystemColors.Window;
            this.EnumBitmapSelectorMain.DependencyGetter = null;
            this.EnumBitmapSelectorMain.EnumType = null;
            this.EnumBitmapSelectorMain.Location = new System.Drawing.Point(8, 56);
            this.EnumBitmapSelectorMain.Name = "EnumBitmapSelectorMain";
            this.EnumBitmapSelectorMain.NameGetter = null;
            this.EnumBitmapSelectorMain.Size = new System.Drawing.Size(436, 176);
            this.EnumBitmapSelectorMain.TabIndex = 4;
            this.EnumBitmapSelectorMain.ValueChanged += new System.EventHandler(this.EnumBitmapSelectorMain_ValueChanged);
            // 
            // TabControlRateLevels
            // 
            this.TabControlRateLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TabControlRateLevels.Location = new System.Drawing.Point(8, 16);
            this.TabControlRateLevels.Name = "TabControlRateLevels";
            this.TabControlRateLevels.SelectedIndex = 0;
            this.TabControlRateLevels.Size = new System.Drawing.Size(468, 268);
            this.TabControlRateLevels.TabIndex = 0;
            this.TabControlRateLevels.SelectedIndexChanged += new System.EventHandler(this.TabControlRateLevels_SelectedIndexChanged);
            // 
            // OnuPortIngressPolicingPanel
            // 
            this.Controls.Add(this.GroupBoxRateLevels);
            this.Controls.Add(this.SpinnerNumRateLevels);
            this.Controls.Add(this.LabelNumShapers);
            this.Controls.Add(this.ComboBoxUnits);
            this.Controls.Add(this.LabelUnits);
            this.Controls.Add(this.ComboBoxPort);
            this.Controls.Add(this.LabelPort);
            this.DockPadding.All = 4;
            this.Name = "OnuPortIngressPolicingPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.Load += new System.EventHandler(this.OnuPortEgressShapingPanel_Load);
            this.GroupBoxRateLevels.ResumeLayout(false);
            this.PanelRateLevelControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        //---------------------------------------------------------------------

        // Flag that this panel changes triggers the "Apply" button be enabled
        public override bool CanApply { get { return true; } }

        //---------------------------------------------------------------------

        // Flag that this panel changes triggers the "Revert" button be enabled
        public override bool CanRevert { get { return true; } }

        //---------------------------------------------------------------------

        // Template assigned to this panel.
        public override DeviceTemplate Template
        {
            get { return _t; }
            set
            {
                // Values of any other template type are ignored and leave the current template in
                // place, while null clears it.
                if (value == null || value is OnuTemplate)
                {
                    _t = value as OnuTemplate;
                }
            }
        }

        //---------------------------------------------------------------------

        // Checks to see if this panel can display/edit a given template
        public override bool CanEditTemplate(Template pTemplate)
        {
            // Returns false for every template passed in.
            return false;
        }

        //---------------------------------------------------------------------

        // Updates the widgets in this panel to match their associated template
        public override void RevertWidgets()
        {
            if (_t == null)
            {
                return;
            }

            // Invoke runs the widget update on the thread that owns the control, so RevertWidgets
            // may be called from another thread.
            this.Invoke(new MethodInvoker(RevertWidgetsGui));
        }
        void RevertWidgetsGui()
        {
            OnuPortIngressPolicingTemplate t = GetRealTemplate();
            if (t != null)
            {
                // Suppression stops the index and value assignments below from firing handlers
                // that would rewrite the template or rebuild the level list.
                _suspendEvents = true;

                // Fill in general info
                this.ComboBoxUnits.SelectedIndex = (int)t.RateUnits;
                this.SpinnerNumRateLevels.Value = t.RateLevels.Count;
                this.PopulateTabControl();
                this.UpdateOnUnitsChange();

                _suspendEvents = false;
            }
        }

        //---------------------------------------------------------------------

        // Call before doing any polls
        public override void StartPolling()
        {
            base.StartPolling();

            OnuPortIngressPolicingTemplate t = GetRealTemplate();

            // Pending, unapplied edits for the selected port are discarded before polling starts.
            if (t != null && t.Dirty)
            {
                t.Revert();
            }

        }

        //=====================================================================

        /// <summary>
        /// Sends the current settings to the device.
        /// </summary>
        public override void DoApply()
        {
            if (Template != null && Template.IsConnected)
            {
                OnuPortIngressPolicingTemplate t = GetRealTemplate();
                if (t != null)
                {
                    t.Apply();
                }
            }

            // After sending, or when not connected, the template is reverted, so the panel holds
            // the device's state rather than the edited copy.
            DoRevert();
        }
        public override void DoRevert()
        {
            if (Template == null || !Template.IsConnected)
            {
                return;
            }

            OnuPortIngressPolicingTemplate t = GetRealTemplate();
            if (t != null)
            {
                t.Revert();
            }
        }

        #endregion

        #region Private Helper Functions

        // Gets the OnuPortIngressPolicingTemplate associated with the currently selected port, or null if none
        private OnuPortIngressPolicingTemplate GetRealTemplate()
        {
            if (_t == null)
            {
                return null;
            }

            // A negative index means no port is selected yet, as before Load has filled the list.
            int lPortIdx = this.ComboBoxPort.SelectedIndex;
            if (lPortIdx < 0)
            {
                return null;
            }

            // Combo box index 0 maps to port entry 1. For example, NumPorts of 5 gives four items,
            // with indexes 0 to 3 mapping to Ports[1] to Ports[4].
            return _t.Ports[lPortIdx + 1].IngressPolicing;
        }

        //---------------------------------------------------------------------

        private OnuPortIngressPolicingTemplate.RateLevel GetCurrentRateLevel()
        {
            OnuPortIngressPolicingTemplate t = GetRealTemplate();

            if (t != null)
            {
                // The tab index is used directly as the rate level index. This relies on
                // PopulateTabControl keeping the tab count equal to RateLevels.Count.
                int lTabIdx = this.TabControlRateLevels.SelectedIndex;
                if (lTabIdx >= 0 && lTabIdx < this.TabControlRateLevels.TabCount)
                {
                    return t.RateLevels[lTabIdx];
                }
            }
            return null;
        }

        //---------------------------------------------------------------------

        private void PopulateTabControl()
        {
            OnuPortIngressPolicingTemplate t = GetRealTemplate();
            if (t != null)
            {
                // Create the required tab pages
                this.PanelRateLevelControls.Visible = (t.RateLevels.Count > 0);
                // Tabs are trimmed or added only at the end, so the existing pages and the current
                // selection stay in place when the count changes.
                while (this.TabControlRateLevels.TabCount > t.RateLevels.Count)
                {
                    this.TabControlRateLevels.TabPages.RemoveAt(this.TabControlRateLevels.TabCount - 1);
                }
                while (this.TabControlRateLevels.TabCount < t.RateLevels.Count)
                {
                    // Tab captions count from 1. For example, going from 2 tabs to 4 levels adds
                    // tabs captioned with 3 and 4.
                    TabPage tp = new TabPage(Loc.Str("strOnuPrtIngPolRtLvl", this.TabControlRateLevels.TabCount + 1));
                    tp.BackColor = SharedControlCommon.GetTabBackgroundColor();
                    this.TabControlRateLevels.TabPages.Add(tp);
                }

                // Refresh the values
                this.RefreshRateLevelPanel();
            }
        }

        //---------------------------------------------------------------------

        private void RefreshRateLevelPanel()
        {
            OnuPortIngressPolicingTemplate.RateLevel t = GetCurrentRateLevel();

            if (t != null)
            {
                // Loads the selected level into the shared controls. Callers suspend events so
                // these assignments do not trigger the write-back handlers.
                this.SpinnerMaxRate.Value = t.MaxRate;
                this.EnumBitmapSelectorMain.Value = t.TypesToControl;
            }
        }

        //---------------------------------------------------------------------

        // Updates labels and other state information based on the current selection of the On Units list
        private void UpdateOnUnitsChange()
        {
            // Copies the selected unit's text onto the max-rate spinner. It needs a selected item,
            // which RevertWidgetsGui and the units handler both provide.
            this.SpinnerMaxRate.UnitsLabel = this.ComboBoxUnits.SelectedItem.ToString();
        }

        //---------------------------------------------------------------------

        // Gets the name to display for an enum value
        private string GetEnumName(object pEnumVal)
        {
            switch ((TrafficToControlType)pEnumVal)
            {
                case TrafficToControlType.Broadcast:
                    return Loc.Str("strOnuPrtIngPolBcast");
                case TrafficToControlType.Multicast:
                    return Loc.Str("strOnuPrtIngPolMcast");
                case TrafficToControlType.ReservedMulticast:
                    return Loc.Str("strOnuPrtIngPolResMcast");
                case TrafficToControlType.Unicast:
                    return Loc.Str("strOnuPrtIngPolUcast");
                case TrafficToControlType.UnknownUnicast:
                    return Loc.Str("strOnuPrtIngPolUnkUcast");
                // Values not listed here get a null name.
                default:
                    return null;
            }
        }

        #endregion

        #region GUI Event Handlers

        // Fills in the sub-controls during first display
        private void OnuPortEgressShapingPanel_Load(object pSender, EventArgs e)
        {
            // Suspended so that setting the initial selections below does not trigger a revert or
            // a units write into the template.
            _suspendEvents = true;
            this.ComboBoxUnits.SelectedIndex = 0;

            this.ComboBoxPort.BeginUpdate();
            // The loop starts at 1 and stops before NumPorts, so the list has NumPorts minus 1
            // entries, numbered from 1.
            for (int i = 1; i < _t.Info.Info.NumPorts; i++)
            {
                this.ComboBoxPort.Items.Add(Loc.Str("strOnuUserPort", i));
            }
            this.ComboBoxPort.EndUpdate();
            this.ComboBoxPort.SelectedIndex = 0;

            _suspendEvents = false;
        }

        //---------------------------------------------------------------------

        // Called when a port selection changes
        private void ComboBoxPort_SelectedIndexChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
            {
                return;
            }

            // Switching ports reloads the newly selected port's policing template from its stored
            // state.
            DoRevert();
        }

        //---------------------------------------------------------------------

        // Called when a units selection changes
        private void ComboBoxUnits_SelectedIndexChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
            {
                return;
            }

            OnuPortIngressPolicingTemplate t = GetRealTemplate();
            if (t != null)
            {
                // The reverse of the cast in RevertWidgetsGui: the combo box index becomes the
                // units enum value through a byte.
                t.RateUnits = (PortShapingRateUnits)(byte)this.ComboBoxUnits.SelectedIndex;

                this.UpdateOnUnitsChange();
            }
        }

        //---------------------------------------------------------------------

        // Called when the number of rate levels changes
        private void SpinnerNumRateLevels_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
            {
                return;
            }

            OnuPortIngressPolicingTemplate t = GetRealTemplate();
            if (t != null)
            {
                // The spinner is limited to 0 to 255, so the cast to int cannot overflow.
                int lNumLevels = (int)this.SpinnerNumRateLevels.Value;
                List<OnuPortIngressPolicingTemplate.RateLevel> lNewLevels = new List<OnuPortIngressPolicingTemplate.RateLevel>();
                // Existing levels are kept up to the new count, and new default levels are
                // appended after them. For example, going from 3 levels to 5 keeps all three and
                // adds two, while going to 1 keeps only the first.
                for (int i = 0; i < (Math.Min(lNumLevels, t.RateLevels.Count)); i++)
                {
                    lNewLevels.Add(t.RateLevels[i]);
                }
                for (int i = t.RateLevels.Count; i < lNumLevels; i++)
                {
                    lNewLevels.Add(new OnuPortIngressPolicingTemplate.RateLevel());
                }
                // A new list is assigned rather than the current one being changed in place.
                t.RateLevels = lNewLevels;

                // Rebuilding tabs can change the selected tab and reload the shared controls.
                // Suppression keeps those changes from running the handlers.
                _suspendEvents = true;
                this.PopulateTabControl();
                _suspendEvents = false;
            }
        }

        //---------------------------------------------------------------------

        // Called when the traffic type selection changes
        private void EnumBitmapSelectorMain_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
            {
                return;
            }
            OnuPortIngressPolicingTemplate.RateLevel t = this.GetCurrentRateLevel();

            if (t != null)
            {
                // The selector's value is treated as a combined TrafficToControlType value for the
                // level on the current tab.
                t.TypesToControl = (TrafficToControlType)this.EnumBitmapSelectorMain.Value;
            }
        }

        //---------------------------------------------------------------------

        // Called when the max rate changes
        private void SpinnerMaxRate_ValueChanged(object pSender, System.EventArgs e)
        {
            if (_suspendEvents)
            {
                return;
            }

            OnuPortIngressPolicingTemplate.RateLevel t = this.GetCurrentRateLevel();

            if (t != null)
            {
                // The cast to uint drops any fractional part of the spinner value. The spinner
                // range of 0 to 1,000,000 fits within uint.
                t.MaxRate = (uint)this.SpinnerMaxRate.Value;
            }
        }

        //---------------------------------------------------------------------

        // Called when the tab selection changes
        private void TabControlRateLevels_SelectedIndexChanged(object pSender, System.EventArgs e)
        {
            // Returns early when the selection changed during PopulateTabControl, which refreshes
            // the panel itself after adjusting the tabs.
            if (_suspendEvents)
            {
                return;
            }
            // Shows the newly selected level's values without writing them back into that level
            // through the spinner and selector handlers.
            _suspendEvents = true;

            this.RefreshRateLevelPanel();

            _suspendEvents = false;
        }

        #endregion
    }
}
