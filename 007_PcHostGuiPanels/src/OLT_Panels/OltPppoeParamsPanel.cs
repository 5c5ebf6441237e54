/*
 * Edits an OltPppoeParamsTemplate through six unit spinners and a flag selector built from the
 * PppoeParamsMode enum. After the template constructor, FinishConstruction must run to create the
 * controls and fill the selector with localized names. Each widget's ValueChanged handler writes
 * one template property, casting the spinner's decimal to the property's integer type. The spinner
 * ranges set in InitializeComponent keep each value inside that type before the cast.
 * RevertWidgets loads every property back into the widgets on the UI thread, with _suspendEvents
 * set so the handlers do not write those values back to the template.
 */
using System;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using SharedControls;

namespace PcHostGui.Panels.OLT_Panels
{
    public class OltPppoeParamsPanel : TemplatedControl
    {
        #region Construction
        public OltPppoeParamsPanel() {
            InitializeComponent();
        }

        public OltPppoeParamsPanel(OltPppoeParamsTemplate pTemplate) {
            _t = pTemplate;
        }

        public override void FinishConstruction() {
            InitializeComponent();

            // The selector must have its enum type and name getter set before Populate builds its
            // entries.
            EnumBitmapSelectorModeBits.EnumType = typeof(OltPppoeParamsTemplate.PppoeParamsMode);
            EnumBitmapSelectorModeBits.NameGetter = GetEnumName;
            EnumBitmapSelectorModeBits.Populate();
        }

        /// <summary>
        /// Maps each of the three named mode flags to a localized string; null or any other value
        /// yields null.
        /// </summary>
        private static string GetEnumName(object pObj) {
            if (pObj == null || !(pObj is OltPppoeParamsTemplate.PppoeParamsMode)) {
                return null;
            }

            switch ((OltPppoeParamsTemplate.PppoeParamsMode)pObj) {
                case OltPppoeParamsTemplate.PppoeParamsMode.SnoopingEnable:
                    return Loc.Str("strOltPppoeModeBits0");
                case OltPppoeParamsTemplate.PppoeParamsMode.SendPadtToServerOnTimeout:
                    return Loc.Str("strOltPppoeModeBits1");
                case OltPppoeParamsTemplate.PppoeParamsMode.SendPadtToClientOnTimeout:
                    return Loc.Str("strOltPppoeModeBits2");
            }

            return null;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            GroupBoxModeBits = new GroupBox();
            EnumBitmapSelectorModeBits = new EnumBitmapSelector();
            LabelMaxNumLearnedMacs = new Label();
            SpinnerMaxNumLearnedMacs = new SpinnerWithUnits();
            LabelMaxSessionsPerClient = new Label();
            LabelMinGuaranteedClientMacs = new Label();
            LabelTimerInterval = new Label();
            LabelRespTimerTicks = new Label();
            LabelSessionTimeout = new Label();
            SpinnerMinGuaranteedClientMacs = new SpinnerWithUnits();
            SpinnerMaxSessionsPerClient = new SpinnerWithUnits();
            SpinnerTimerInterval = new SpinnerWithUnits();
            SpinnerRespTimerTicks = new SpinnerWithUnits();
            SpinnerSessionTimeout = new SpinnerWithUnits();
            GroupBoxModeBits.SuspendLayout();
            SuspendLayout();
            // 
            // GroupBoxModeBits
            // 
            GroupBoxModeBits.Controls.Add(EnumBitmapSelectorModeBits);
            GroupBoxModeBits.FlatStyle = FlatStyle.System;
            GroupBoxModeBits.Location = new System.Drawing.Point(8, 152);
            GroupBoxModeBits.Name = "GroupBoxModeBits";
            GroupBoxModeBits.Size = new System.Drawing.Size(320, 72);
            GroupBoxModeBits.TabIndex = 6;
            GroupBoxModeBits.TabStop = false;
            GroupBoxModeBits.Text = "{strOltPppoeModeBits}";
            // 
            // EnumBitmapSelectorModeBits
            // 
            EnumBitmapSelectorModeBits.AutoScroll = true;
            EnumBitmapSelectorModeBits.DependencyGetter = null;
            EnumBitmapSelectorModeBits.EnumType = null;
            EnumBitmapSelectorModeBits.Location = new System.Drawing.Point(8, 16);
            EnumBitmapSelectorModeBits.Name = "EnumBitmapSelectorModeBits";
            EnumBitmapSelectorModeBits.NameGetter = null;
            EnumBitmapSelectorModeBits.Size = new System.Drawing.Size(304, 52);
            EnumBitmapSelectorModeBits.TabIndex = 0;
            EnumBitmapSelectorModeBits.ValueChanged += EnumBitmapSelectorModeBits_ValueChanged;
            // 
            // LabelMaxNumLearnedMacs
            // 
            LabelMaxNumLearnedMacs.Location = new System.Drawing.Point(8, 8);
            LabelMaxNumLearnedMacs.Name = "LabelMaxNumLearnedMacs";
            LabelMaxNumLearnedMacs.Size = new System.Drawing.Size(328, 20);
            LabelMaxNumLearnedMacs.TabIndex = 0;
            LabelMaxNumLearnedMacs.Text = "{strOltPppoeMaxNumLearnedMacs}:";
            LabelMaxNumLearnedMacs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerMaxNumLearnedMacs
            // 
            SpinnerMaxNumLearnedMacs.LocalizableValues = new [] { "" };
            SpinnerMaxNumLearnedMacs.Location = new System.Drawing.Point(336, 8);
            SpinnerMaxNumLearnedMacs.Maximum = new decimal(new int[] {
            3839,
            0,
            0,
            0});
            SpinnerMaxNumLearnedMacs.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            SpinnerMaxNumLearnedMacs.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            SpinnerMaxNumLearnedMacs.Name = "SpinnerMaxNumLearnedMacs";
            SpinnerMaxNumLearnedMacs.Size = new System.Drawing.Size(112, 20);
            SpinnerMaxNumLearnedMacs.TabIndex = 0;
            SpinnerMaxNumLearnedMacs.UnitsLabelWidth = 0;
            SpinnerMaxNumLearnedMacs.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            SpinnerMaxNumLearnedMacs.ValueChanged += SpinnerMaxNumLearnedMacs_ValueChanged;
            // 
            // LabelMaxSessionsPerClient
            // 
            LabelMaxSessionsPerClient.Location = new System.Drawing.Point(8, 56);
            LabelMaxSessionsPerClient.Name = "LabelMaxSessionsPerClient";
            LabelMaxSessionsPerClient.Size = new System.Drawing.Size(328, 20);
            LabelMaxSessionsPerClient.TabIndex = 0;
            LabelMaxSessionsPerClient.Text = "{strOltPppoeMaxSessionsPerClient}:";
            LabelMaxSessionsPerClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMinGuaranteedClientMacs
            // 
            LabelMinGuaranteedClientMacs.Location = new System.Drawing.Point(8, 32);
            LabelMinGuaranteedClientMacs.Name = "LabelMinGuaranteedClientMacs";
            LabelMinGuaranteedClientMacs.Size = new System.Drawing.Size(328, 20);
            LabelMinGuaranteedClientMacs.TabIndex = 0;
            LabelMinGuaranteedClientMacs.Text = "{strOltPppoeMinGuaranteedClientMacs}:";
            LabelMinGuaranteedClientMacs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelTimerInterval
            // 
            LabelTimerInterval.Location = new System.Drawing.Point(8, 80);
            LabelTimerInterval.Name = "LabelTimerInterval";
            LabelTimerInterval.Size = new System.Drawing.Size(328, 20);
            LabelTimerInterval.TabIndex = 0;
            LabelTimerInterval.Text = "{strOltPppoeTimerInterval}:";
            LabelTimerInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelRespTimerTicks
            // 
            LabelRespTimerTicks.Location = new System.Drawing.Point(8, 104);
            LabelRespTimerTicks.Name = "LabelRespTimerTicks";
            LabelRespTimerTicks.Size = new System.Drawing.Size(328, 20);
            LabelRespTimerTicks.TabIndex = 0;
            LabelRespTimerTicks.Text = "{strOltPppoeRespTimerTicks}:";
            LabelRespTimerTicks.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelSessionTimeout
            // 
            LabelSessionTimeout.Location = new System.Drawing.Point(8, 128);
            LabelSessionTimeout.Name = "LabelSessionTimeout";
            LabelSessionTimeout.Size = new System.Drawing.Size(328, 20);
            LabelSessionTimeout.TabIndex = 0;
            LabelSessionTimeout.Text = "{strOltPppoeSessionTimeout}:";
            LabelSessionTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerMinGuaranteedClientMacs
            // 
            SpinnerMinGuaranteedClientMacs.LocalizableValues = new [] { "" };
            SpinnerMinGuaranteedClientMacs.Location = new System.Drawing.Point(336, 32);
            SpinnerMinGuaranteedClientMacs.Maximum = new decimal(new int[] {
            3839,
            0,
            0,
            0});
            SpinnerMinGuaranteedClientMacs.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            SpinnerMinGuaranteedClientMacs.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            SpinnerMinGuaranteedClientMacs.Name = "SpinnerMinGuaranteedClientMacs";
            SpinnerMinGuaranteedClientMacs.Size = new System.Drawing.Size(112, 20);
            SpinnerMinGuaranteedClientMacs.TabIndex = 1;
            SpinnerMinGuaranteedClientMacs.UnitsLabelWidth = 0;
            SpinnerMinGuaranteedClientMacs.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            SpinnerMinGuaranteedClientMacs.ValueChanged += SpinnerMinGuaranteedClientMacs_ValueChanged;
            // 
            // SpinnerMaxSessionsPerClient
            // 
            SpinnerMaxSessionsPerClient.LocalizableValues = new [] { "" };
            SpinnerMaxSessionsPerClient.Location = new System.Drawing.Point(336, 56);
            SpinnerMaxSessionsPerClient.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            SpinnerMaxSessionsPerClient.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            SpinnerMaxSessionsPerClient.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            SpinnerMaxSessionsPerClient.Name = "SpinnerMaxSessionsPerClient";
            SpinnerMaxSessionsPerClient.Size = new System.Drawing.Size(112, 20);
            SpinnerMaxSessionsPerClient.TabIndex = 2;
            SpinnerMaxSessionsPerClient.UnitsLabelWidth = 0;
            SpinnerMaxSessionsPerClient.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            SpinnerMaxSessionsPerClient.ValueChanged += SpinnerMaxSessionsPerClient_ValueChanged;
            // 
            // SpinnerTimerInterval
            // 
            SpinnerTimerInterval.LocalizableValues = new [] { " {strSec}" };
            SpinnerTimerInterval.Location = new System.Drawing.Point(336, 80);
            SpinnerTimerInterval.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            SpinnerTimerInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            SpinnerTimerInterval.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            SpinnerTimerInterval.Name = "SpinnerTimerInterval";
            SpinnerTimerInterval.Size = new System.Drawing.Size(152, 20);
            SpinnerTimerInterval.TabIndex = 3;
            SpinnerTimerInterval.UnitsLabel = " {strSec}";
            SpinnerTimerInterval.UnitsLabelWidth = 40;
            SpinnerTimerInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            SpinnerTimerInterval.ValueChanged += SpinnerTimerInterval_ValueChanged;
            // 
            // SpinnerRespTimerTicks
            // 
            SpinnerRespTimerTicks.LocalizableValues = new [] { " {strTicks}" };
            SpinnerRespTimerTicks.Location = new System.Drawing.Point(336, 104);
            SpinnerRespTimerTicks.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            SpinnerRespTimerTicks.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            SpinnerRespTimerTicks.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            SpinnerRespTimerTicks.Name = "SpinnerRespTimerTicks";
            SpinnerRespTimerTicks.Size = new System.Drawing.Size(152, 20);
            SpinnerRespTimerTicks.TabIndex = 4;
            SpinnerRespTimerTicks.UnitsLabel = " {strTicks}";
            SpinnerRespTimerTicks.UnitsLabelWidth = 40;
            SpinnerRespTimerTicks.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            SpinnerRespTimerTicks.ValueChanged += SpinnerRespTimerTicks_ValueChanged;
            // 
            // SpinnerSessionTimeout
            // 
            SpinnerSessionTimeout.LocalizableValues = new [] { " {strMs}" };
            SpinnerSessionTimeout.Location = new System.Drawing.Point(336, 128);
            SpinnerSessionTimeout.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            SpinnerSessionTimeout.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            SpinnerSessionTimeout.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            SpinnerSessionTimeout.Name = "SpinnerSessionTimeout";
            SpinnerSessionTimeout.Size = new System.Drawing.Size(152, 20);
            SpinnerSessionTimeout.TabIndex = 5;
            SpinnerSessionTimeout.UnitsLabel = " {strMs}";
            SpinnerSessionTimeout.UnitsLabelWidth = 40;
            SpinnerSessionTimeout.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            SpinnerSessionTimeout.ValueChanged += SpinnerSessionTimeout_ValueChanged;
            // 
            // OltPppoeParamsPanel
            // 
            Controls.Add(SpinnerSessionTimeout);
            Controls.Add(SpinnerTimerInterval);
            Controls.Add(SpinnerMaxSessionsPerClient);
            Controls.Add(LabelSessionTimeout);
            Controls.Add(LabelRespTimerTicks);
            Controls.Add(LabelTimerInterval);
            Controls.Add(LabelMinGuaranteedClientMacs);
            Controls.Add(LabelMaxSessionsPerClient);
            Controls.Add(SpinnerMaxNumLearnedMacs);
            Controls.Add(LabelMaxNumLearnedMacs);
            Controls.Add(GroupBoxModeBits);
            Controls.Add(SpinnerMinGuaranteedClientMacs);
            Controls.Add(SpinnerRespTimerTicks);
            DockPadding.All = 4;
            Name = "OltPppoeParamsPanel";
            Size = new System.Drawing.Size(496, 352);
            GroupBoxModeBits.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region Public Methods and Properties
        public override bool CanApply {
            get { return true; }
        }

        public override bool CanRevert {
            get { return true; }
        }

        public override DeviceTemplate Template {
            get { return _t; }
            set {
                // The setter accepts null or an OltPppoeParamsTemplate; any other type is ignored
                // and the current template is kept.
                if (value == null || value is OltPppoeParamsTemplate) {
                    _t = (value as OltPppoeParamsTemplate);
                }
            }
        }

        public override bool CanEditTemplate(Template pTemplate) {
            return pTemplate is OltPppoeParamsTemplate;
        }

        public override void RevertWidgets() {
            if (_t == null)
                return;

            // Invoke runs RevertWidgetsGui on the thread that owns the control's handle and waits
            // for it to finish.
            Invoke(new System.Windows.Forms.MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui() {
            // Each assignment below raises ValueChanged, and the flag makes the handlers return
            // early instead of echoing the value back to the template.
            _suspendEvents = true;
            SpinnerMaxNumLearnedMacs.Value = _t.MaxNumLearnedMacs;
            SpinnerMinGuaranteedClientMacs.Value = _t.MinGuaranteedClientMacs;
            SpinnerMaxSessionsPerClient.Value = _t.MaxSessionsPerClient;
            SpinnerTimerInterval.Value = _t.TimerInterval;
            SpinnerRespTimerTicks.Value = _t.RespTimerTicks;
            SpinnerSessionTimeout.Value = _t.SessionTimeout;
            EnumBitmapSelectorModeBits.Value = _t.ModeBits;

            _suspendEvents = false;
        }

        public override void StartPolling() {
            base.StartPolling();
            // Unapplied edits are dropped through DoRevert before polling.
            if (_t != null && _t.Dirty) {
                DoRevert();
            }
        }

        public override void DoApply() {
            base.DoApply();
            // Reloads the widgets from the template after the apply.
            DoRevert();
        }
        #endregion

        #region Private GUI Methods

        private void SpinnerMaxNumLearnedMacs_ValueChanged(object pSender, EventArgs e) {
            if (_suspendEvents)
                return;
            // The spinner range of 0 to 3839 keeps this cast within ushort.
            _t.MaxNumLearnedMacs = (ushort)SpinnerMaxNumLearnedMacs.Value;
        }

        private void SpinnerMinGuaranteedClientMacs_ValueChanged(object pSender, EventArgs e) {
            if (_suspendEvents)
                return;
            _t.MinGuaranteedClientMacs = (ushort)SpinnerMinGuaranteedClientMacs.Value;
        }

        private void SpinnerMaxSessionsPerClient_ValueChanged(object pSender, EventArgs e) {
            if (_suspendEvents)
                return;
            // The spinner allows only 1 to 4 sessions, so the template never receives 0 from here.
            _t.MaxSessionsPerClient = (ushort)SpinnerMaxSessionsPerClient.Value;
        }

        private void SpinnerTimerInterval_ValueChanged(object pSender, EventArgs e) {
            if (_suspendEvents)
                return;
            // The range of 1 to 65535 fits ushort exactly, so the cast keeps every value the
            // spinner allows.
            _t.TimerInterval = (ushort)SpinnerTimerInterval.Value;
        }

        private void SpinnerRespTimerTicks_ValueChanged(object pSender, EventArgs e) {
            if (_suspendEvents)
                return;
            _t.RespTimerTicks = (ushort)SpinnerRespTimerTicks.Value;
        }

        private void SpinnerSessionTimeout_ValueChanged(object pSender, EventArgs e) {
            if (_suspendEvents)
                return;
            // The spinner allows values up to 4294967295, which fits the uint that this cast
            // produces.
            _t.SessionTimeout = (uint)SpinnerSessionTimeout.Value;
        }

        private void EnumBitmapSelectorModeBits_ValueChanged(object pSender, EventArgs e) {
            if (_suspendEvents)
                return;
            // The selector's combined bit value is cast straight to the flags enum, so any mix of
            // the three flags is passed on as one value.
            _t.ModeBits = (OltPppoeParamsTemplate.PppoeParamsMode)EnumBitmapSelectorModeBits.Value;
        }

        #endregion
        #region Private Properties and Fields

        private OltPppoeParamsTemplate _t;

        private Label LabelMaxNumLearnedMacs;
        private SpinnerWithUnits SpinnerMaxNumLearnedMacs;
        private Label LabelMinGuaranteedClientMacs;
        private SpinnerWithUnits SpinnerMinGuaranteedClientMacs;
        private Label LabelMaxSessionsPerClient;
        private SpinnerWithUnits SpinnerMaxSessionsPerClient;
        private Label LabelTimerInterval;
        private SpinnerWithUnits SpinnerTimerInterval;
        private Label LabelRespTimerTicks;
        private SpinnerWithUnits SpinnerRespTimerTicks;
        private GroupBox GroupBoxModeBits;
        private EnumBitmapSelector EnumBitmapSelectorModeBits;
        private Label LabelSessionTimeout;
        private SpinnerWithUnits SpinnerSessionTimeout;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set only while RevertWidgetsGui writes to the widgets.
        /// </summary>
        private bool _suspendEvents = false;
        #endregion
    }
}
