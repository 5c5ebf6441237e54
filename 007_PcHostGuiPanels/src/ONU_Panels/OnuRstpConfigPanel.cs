/*
 * A WinForms panel that edits the RSTP settings held in an OnuRstpConfigTemplate: bridge priority
 * and mode, the three root timers, and priority and path cost for each port. Each widget's change
 * handler writes its value straight into the template unless _suspendEvents is set. RevertWidgets
 * copies template values back into the widgets with that flag raised, so the copy does not echo
 * into the template. The port tabs share one set of port controls, and switching tabs reloads
 * those controls from the selected port.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels
{
	/// <summary>
	/// Summary description for OnuRstpConfigPanel.
	/// </summary>
	public class OnuRstpConfigPanel : TemplatedControl
	{
        /// <summary>
        /// Template being edited. It is null after the parameterless constructor, and Load and
        /// RevertWidgets return early in that case.
        /// </summary>
        private OnuRstpConfigTemplate _t;

        private System.Windows.Forms.Panel PanelPortCtrls;
        private SharedControls.SpinnerWithUnits SpinnerBridgePri;
        private System.Windows.Forms.Label LabelBridgePri;
        private System.Windows.Forms.Label LabelBrigdeMode;
        private System.Windows.Forms.ComboBox ComboBoxBridgeMode;
        private System.Windows.Forms.GroupBox GroupBoxRootControls;
        private System.Windows.Forms.Label LabelMaxAge;
        private System.Windows.Forms.Label LabelHelloTime;
        private System.Windows.Forms.Label LabelForwardDelay;
        private SharedControls.SpinnerWithUnits SpinnerMaxAge;
        private SharedControls.SpinnerWithUnits SpinnerHelloTime;
        private SharedControls.SpinnerWithUnits SpinnerForwardDelay;
        private System.Windows.Forms.GroupBox GroupBoxPorts;
        private SharedControls.SpinnerWithUnits SpinnerPortPri;
        private System.Windows.Forms.Label LabelPortPri;
        private SharedControls.SpinnerWithUnits SpinnerPortPathCost;
        private System.Windows.Forms.Label LabelPortPathCost;
        private System.Windows.Forms.TabControl TabControlPorts;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Raised while code sets widget values, so that the change handlers skip writing those
        /// values back into the template.
        /// </summary>
        private bool _suspendEvents = false;
        /// <summary>
        /// Builds the controls at once but sets no template, so the panel edits nothing until
        /// Template is set.
        /// </summary>
        public OnuRstpConfigPanel()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Does not call InitializeComponent, so no child control exists until FinishConstruction
        /// runs.
        /// </summary>
        public OnuRstpConfigPanel(OnuRstpConfigTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
            PanelPortCtrls.BackColor = SharedControls.SharedControlCommon.GetTabBackgroundColor();
            // Suspended so that the template keeps its own bridge mode.
            _suspendEvents = true;
            ComboBoxBridgeMode.SelectedIndex = 0;
            _suspendEvents = false;
        }

        #region components
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region InitializeComponent
        /// <summary>
        /// Sets bounds on the spinners: bridge priority 0 to 65535 and port priority 0 to 255.
        /// These ranges keep the later ushort and byte casts within range.
        /// </summary>
        private void InitializeComponent()
        {
			this.SpinnerBridgePri = new SharedControls.SpinnerWithUnits();
			this.LabelBridgePri = new System.Windows.Forms.Label();
			this.LabelBrigdeMode = new System.Windows.Forms.Label();
			this.ComboBoxBridgeMode = new System.Windows.Forms.ComboBox();
			this.GroupBoxRootControls = new System.Windows.Forms.GroupBox();
			this.SpinnerForwardDelay = new SharedControls.SpinnerWithUnits();
			this.SpinnerHelloTime = new SharedControls.SpinnerWithUnits();
			this.SpinnerMaxAge = new SharedControls.SpinnerWithUnits();
			this.LabelForwardDelay = new System.Windows.Forms.Label();
			this.LabelHelloTime = new System.Windows.Forms.Label();
			this.LabelMaxAge = new System.Windows.Forms.Label();
			this.GroupBoxPorts = new System.Windows.Forms.GroupBox();
			this.PanelPortCtrls = new System.Windows.Forms.Panel();
			this.LabelPortPathCost = new System.Windows.Forms.Label();
			this.SpinnerPortPri = new SharedControls.SpinnerWithUnits();
			this.LabelPortPri = new System.Windows.Forms.Label();
			this.SpinnerPortPathCost = new SharedControls.SpinnerWithUnits();
			this.TabControlPorts = new System.Windows.Forms.TabControl();
			this.GroupBoxRootControls.SuspendLayout();
			this.GroupBoxPorts.SuspendLayout();
			this.PanelPortCtrls.SuspendLayout();
			this.SuspendLayout();
			// 
			// SpinnerBridgePri
			// 
			this.SpinnerBridgePri.LocalizableValues = new string[] {
            ""};
			this.SpinnerBridgePri.Location = new System.Drawing.Point(88, 8);
			this.SpinnerBridgePri.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.SpinnerBridgePri.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.SpinnerBridgePri.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
			this.SpinnerBridgePri.Name = "SpinnerBridgePri";
			this.SpinnerBridgePri.Size = new System.Drawing.Size(88, 20);
			this.SpinnerBridgePri.TabIndex = 0;
			this.SpinnerBridgePri.UnitsLabelWidth = 0;
			this.SpinnerBridgePri.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.SpinnerBridgePri.ValueChanged += new System.EventHandler(this.SpinnerBridgePri_ValueChanged);
			// 
			// LabelBridgePri
			// 
			this.LabelBridgePri.Location = new System.Drawing.Point(8, 8);
			this.LabelBridgePri.Name = "LabelBridgePri";
			this.LabelBridgePri.Size = new System.Drawing.Size(80, 20);
			this.LabelBridgePri.TabIndex = 0;
			this.LabelBridgePri.Text = "{strOnuRstpCtrlBrgPri}:";
			this.LabelBridgePri.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelBrigdeMode
			// 
			this.LabelBrigdeMode.Location = new System.Drawing.Point(184, 8);
			this.LabelBrigdeMode.Name = "LabelBrigdeMode";
			this.LabelBrigdeMode.Size = new System.Drawing.Size(80, 20);
			this.LabelBrigdeMode.TabIndex = 0;
			this.LabelBrigdeMode.Text = "{strOnuRstpCtrlBrgMode}:";
			this.LabelBrigdeMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxBridgeMode
			// 
			this.ComboBoxBridgeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxBridgeMode.Items.AddRange(new object[] {
            "Disabled",
            "Pass Through",
            "Enabled"});
			this.ComboBoxBridgeMode.Location = new System.Drawing.Point(264, 8);
			this.ComboBoxBridgeMode.Name = "ComboBoxBridgeMode";
			this.ComboBoxBridgeMode.Size = new System.Drawing.Size(104, 21);
			this.ComboBoxBridgeMode.TabIndex = 1;
			this.ComboBoxBridgeMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxBridgeMode_SelectedIndexChanged);
			// 
			// GroupBoxRootControls
			// 
			this.GroupBoxRootControls.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.SpinnerForwardDelay,
            this.SpinnerHelloTime,
            this.SpinnerMaxAge,
            this.LabelForwardDelay,
            this.LabelHelloTime,
            this.LabelMaxAge});
			this.GroupBoxRootControls.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxRootControls.Location = new System.Drawing.Point(8, 40);
			this.GroupBoxRootControls.Name = "GroupBoxRootControls";
			this.GroupBoxRootControls.Size = new System.Drawing.Size(360, 96);
			this.GroupBoxRootControls.TabIndex = 2;
			this.GroupBoxRootControls.TabStop = false;
			this.GroupBoxRootControls.Text = "{strOnuRstpCtrlRootCtrls}";
			// 
			// SpinnerForwardDelay
			// 
			this.SpinnerForwardDelay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.SpinnerForwardDelay.LocalizableValues = new string[] {
            "{strOnuRstpCtrlUnits}"};
			this.SpinnerForwardDelay.Location = new System.Drawing.Point(96, 64);
			this.SpinnerForwardDelay.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
			this.SpinnerForwardDelay.Minimum = new decimal(new int[] {
            400,
            0,
            0,
            0});
			this.SpinnerForwardDelay.Multiplier = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.SpinnerForwardDelay.Name = "SpinnerForwardDelay";
			this.SpinnerForwardDelay.Size = new System.Drawing.Size(256, 20);
			this.SpinnerForwardDelay.TabIndex = 2;
			this.SpinnerForwardDelay.UnitsLabel = "{strOnuRstpCtrlUnits}";
			this.SpinnerForwardDelay.Value = new decimal(new int[] {
            400,
            0,
            0,
            0});
			this.SpinnerForwardDelay.ValueChanged += new System.EventHandler(this.SpinnerForwardDelay_ValueChanged);
			// 
			// SpinnerHelloTime
			// 
			this.SpinnerHelloTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.SpinnerHelloTime.LocalizableValues = new string[] {
            "{strOnuRstpCtrlUnits}"};
			this.SpinnerHelloTime.Location = new System.Drawing.Point(96, 40);
			this.SpinnerHelloTime.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.SpinnerHelloTime.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.SpinnerHelloTime.Multiplier = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.SpinnerHelloTime.Name = "SpinnerHelloTime";
			this.SpinnerHelloTime.Size = new System.Drawing.Size(256, 20);
			this.SpinnerHelloTime.TabIndex = 1;
			this.SpinnerHelloTime.UnitsLabel = "{strOnuRstpCtrlUnits}";
			this.SpinnerHelloTime.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.SpinnerHelloTime.ValueChanged += new System.EventHandler(this.SpinnerHelloTime_ValueChanged);
			// 
			// SpinnerMaxAge
			// 
			this.SpinnerMaxAge.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.SpinnerMaxAge.LocalizableValues = new string[] {
            "{strOnuRstpCtrlUnits}"};
			this.SpinnerMaxAge.Location = new System.Drawing.Point(96, 16);
			this.SpinnerMaxAge.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
			this.SpinnerMaxAge.Minimum = new decimal(new int[] {
            600,
            0,
            0,
            0});
			this.SpinnerMaxAge.Multiplier = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.SpinnerMaxAge.Name = "SpinnerMaxAge";
			this.SpinnerMaxAge.Size = new System.Drawing.Size(256, 20);
			this.SpinnerMaxAge.TabIndex = 0;
			this.SpinnerMaxAge.UnitsLabel = "{strOnuRstpCtrlUnits}";
			this.SpinnerMaxAge.Value = new decimal(new int[] {
            600,
            0,
            0,
            0});
			this.SpinnerMaxAge.ValueChanged += new System.EventHandler(this.SpinnerMaxAge_ValueChanged);
			// 
			// LabelForwardDelay
			// 
			this.LabelForwardDelay.Location = new System.Drawing.Point(8, 64);
			this.LabelForwardDelay.Name = "LabelForwardDelay";
			this.LabelForwardDelay.Size = new System.Drawing.Size(88, 20);
			this.LabelForwardDelay.TabIndex = 0;
			this.LabelForwardDelay.Text = "{strOnuRstpCtrlFrwrdDly}:";
			this.LabelForwardDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelHelloTime
			// 
			this.LabelHelloTime.Location = new System.Drawing.Point(8, 40);
			this.LabelHelloTime.Name = "LabelHelloTime";
			this.LabelHelloTime.Size = new System.Drawing.Size(88, 20);
			this.LabelHelloTime.TabIndex = 0;
			this.LabelHelloTime.Text = "{strOnuRstpCtrlHelloTime}:";
			this.LabelHelloTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelMaxAge
			// 
			this.LabelMaxAge.Location = new System.Drawing.Point(8, 16);
			this.LabelMaxAge.Name = "LabelMaxAge";
			this.LabelMaxAge.Size = new System.Drawing.Size(88, 20);
			this.LabelMaxAge.TabIndex = 0;
			this.LabelMaxAge.Text = "{strOnuRstpCtrlMaxAge}:";
			this.LabelMaxAge.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// GroupBoxPorts
			// 
			this.GroupBoxPorts.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.PanelPortCtrls,
            this.TabControlPorts});
			this.GroupBoxPorts.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxPorts.Location = new System.Drawing.Point(8, 144);
			this.GroupBoxPorts.Name = "GroupBoxPorts";
			this.GroupBoxPorts.Size = new System.Drawing.Size(360, 184);
			this.GroupBoxPorts.TabIndex = 3;
			this.GroupBoxPorts.TabStop = false;
			this.GroupBoxPorts.Text = "{strPrts}";
			// 
			// PanelPortCtrls
			// 
			this.PanelPortCtrls.BackColor = System.Drawing.SystemColors.Window;
			this.PanelPortCtrls.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.LabelPortPathCost,
            this.SpinnerPortPri,
            this.LabelPortPri,
            this.SpinnerPortPathCost});
			this.PanelPortCtrls.Location = new System.Drawing.Point(20, 48);
			this.PanelPortCtrls.Name = "PanelPortCtrls";
			this.PanelPortCtrls.Size = new System.Drawing.Size(152, 48);
			this.PanelPortCtrls.TabIndex = 1;
			// 
			// LabelPortPathCost
			// 
			this.LabelPortPathCost.Location = new System.Drawing.Point(0, 24);
			this.LabelPortPathCost.Name = "LabelPortPathCost";
			this.LabelPortPathCost.Size = new System.Drawing.Size(64, 20);
			this.LabelPortPathCost.TabIndex = 0;
			this.LabelPortPathCost.Text = "{strOnuRstpCtrlPathCost}:";
			this.LabelPortPathCost.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerPortPri
			// 
			this.SpinnerPortPri.LocalizableValues = new string[] {
            ""};
			this.SpinnerPortPri.Location = new System.Drawing.Point(64, 0);
			this.SpinnerPortPri.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.SpinnerPortPri.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.SpinnerPortPri.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
			this.SpinnerPortPri.Name = "SpinnerPortPri";
			this.SpinnerPortPri.Size = new System.Drawing.Size(88, 20);
			this.SpinnerPortPri.TabIndex = 0;
			this.SpinnerPortPri.UnitsLabelWidth = 0;
			this.SpinnerPortPri.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.SpinnerPortPri.ValueChanged += new System.EventHandler(this.SpinnerPortPri_ValueChanged);
			// 
			// LabelPortPri
			// 
			this.LabelPortPri.Location = new System.Drawing.Point(0, 0);
			this.LabelPortPri.Name = "LabelPortPri";
			this.LabelPortPri.Size = new System.Drawing.Size(64, 20);
			this.LabelPortPri.TabIndex = 0;
			this.LabelPortPri.Text = "{strPri}:";
			this.LabelPortPri.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerPortPathCost
			// 
			this.SpinnerPortPathCost.LocalizableValues = new string[] {
            ""};
			this.SpinnerPortPathCost.Location = new System.Drawing.Point(64, 24);
			this.SpinnerPortPathCost.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
			this.SpinnerPortPathCost.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.SpinnerPortPathCost.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
			this.SpinnerPortPathCost.Name = "SpinnerPortPathCost";
			this.SpinnerPortPathCost.Size = new System.Drawing.Size(88, 20);
			this.SpinnerPortPathCost.TabIndex = 1;
			this.SpinnerPortPathCost.UnitsLabelWidth = 0;
			this.SpinnerPortPathCost.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.SpinnerPortPathCost.ValueChanged += new System.EventHandler(this.SpinnerPortPathCost_ValueChanged);
			// 
			// TabControlPorts
			// 
			this.TabControlPorts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TabControlPorts.Location = new System.Drawing.Point(8, 16);
			this.TabControlPorts.Name = "TabControlPorts";
			this.TabControlPorts.SelectedIndex = 0;
			this.TabControlPorts.Size = new System.Drawing.Size(344, 160);
			this.TabControlPorts.TabIndex = 0;
			this.TabControlPorts.SelectedIndexChanged += new System.EventHandler(this.TabControlPorts_SelectedIndexChanged);
			// 
			// OnuRstpConfigPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.GroupBoxPorts,
            this.GroupBoxRootControls,
            this.ComboBoxBridgeMode,
            this.LabelBrigdeMode,
            this.SpinnerBridgePri,
            this.LabelBridgePri});
			this.DockPadding.All = 4;
			this.Name = "OnuRstpConfigPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.Load += new System.EventHandler(this.OnuRstpConfigPanel_Load);
			this.GroupBoxRootControls.ResumeLayout(false);
			this.GroupBoxPorts.ResumeLayout(false);
			this.PanelPortCtrls.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
        #region Properties
        public override bool CanApply 
        {
            get 
            { 
                return true;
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
            get { return _t; }
            set
            {
                // A template of any other type is ignored and the current one is kept. Null clears
                // it.
                if (value == null || value is OnuRstpConfigTemplate)
                    _t = value as OnuRstpConfigTemplate;
            }
        }
        #endregion
        #region Template handling
        public override bool CanEditTemplate(Template pTemplate)
        {
            return pTemplate is OnuRstpConfigTemplate;
        }
        public override void RevertWidgets()
        {
            if (_t == null) return;
            // Marshals the widget updates onto the control's UI thread. This requires the window
            // handle to exist already.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }
        private void RevertWidgetsGui()
        {
            _suspendEvents = true;
            SpinnerBridgePri.Value = _t.BridgePri;
            // The enum value is used as the combo index, so the item order Disabled, Pass Through,
            // Enabled must match the enum. The index handler casts it back the same way.
            ComboBoxBridgeMode.SelectedIndex = (int)_t.BridgeMode;
            SpinnerMaxAge.Value = _t.MaxAgeWhenRoot;
            SpinnerHelloTime.Value = _t.HelloTimeWhenRoot;
            SpinnerForwardDelay.Value = _t.ForwardDelayWhenRoot;
            _suspendEvents = false;
            // Called after the flag is lowered, because RepopulatePortCtrls saves and restores the
            // flag on its own.
            RepopulatePortCtrls();
        }
        public override void StartPolling()
        {
            base.StartPolling();
            // When polling starts on a connected device, unsaved edits in the template are thrown
            // away by Revert.
            if (_t != null && _t.IsConnected)
            {
                if (_t.Dirty)
                    _t.Revert();
            }
        }
        public override void DoApply()
        {
            base.DoApply();
            DoRevert();
        }
        #endregion
        #region Events
        private void OnuRstpConfigPanel_Load(object pSender, EventArgs e)
        {
            if (_t == null) return;
            _suspendEvents = true;
            // Starts at 1, so NumPorts 5 gives four tabs labelled 1 to 4. Tab index 0 to 3 then
            // addresses Ports[0] to Ports[3].
            for (int i = 1; i < _t.Onu.Info.Info.NumPorts; i++)
            {
                TabPage page = new TabPage(Loc.Str("strPrt") + " " + i);
                page.BackColor = SharedControls.SharedControlCommon.GetTabBackgroundColor();
                TabControlPorts.TabPages.Add(page);
            }
            _suspendEvents = false;
        }
        private void SpinnerBridgePri_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // The decimal cast drops any fractional part.
            _t.BridgePri = (ushort)SpinnerBridgePri.Value;
        }
        private void ComboBoxBridgeMode_SelectedIndexChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            int i = ComboBoxBridgeMode.SelectedIndex;
            // SelectedIndex is -1 when nothing is chosen, and that must not become a mode.
            if (i < 0) return;
            _t.BridgeMode = (OnuRstpBridgeModes)(byte)i;
        }
        private void SpinnerMaxAge_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.MaxAgeWhenRoot = (ushort)SpinnerMaxAge.Value;
        }
        private void SpinnerHelloTime_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.HelloTimeWhenRoot = (ushort)SpinnerHelloTime.Value;
        }
        private void SpinnerForwardDelay_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.ForwardDelayWhenRoot = (ushort)SpinnerForwardDelay.Value;
        }
        private void SpinnerPortPri_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            int i = TabControlPorts.SelectedIndex;
            // The tab count comes from NumPorts, not from Ports.Count, so the index is checked
            // against the list before use.
            if (i < 0 || i >= _t.Ports.Count) return;
            _t.Ports[i].Priority = (byte)SpinnerPortPri.Value;
        }
        private void SpinnerPortPathCost_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            int i = TabControlPorts.SelectedIndex;
            if (i < 0 || i >= _t.Ports.Count) return;
            // The selected tab decides which port receives the edit, because one spinner serves
            // every port.
            _t.Ports[i].PathCost = (uint)SpinnerPortPathCost.Value;
        }
        private void TabControlPorts_SelectedIndexChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            RepopulatePortCtrls();
        }
        #endregion
        private void RepopulatePortCtrls()
        {
            // Keeps the caller's flag so it can be restored afterwards, rather than forcing it to
            // false.
            bool suspendEvents = _suspendEvents;
            _suspendEvents = true;
            int i = TabControlPorts.SelectedIndex;
            // With no tab selected, or an index past the port list, the spinners keep the previous
            // port's values.
            if (i >= 0 && i < _t.Ports.Count)
            {
                SpinnerPortPri.Value = _t.Ports[i].Priority;
                SpinnerPortPathCost.Value = _t.Ports[i].PathCost;
            }
            _suspendEvents = suspendEvents;
        }
	}
}
