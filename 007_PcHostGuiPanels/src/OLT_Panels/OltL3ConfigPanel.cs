/*
 * Edits an OLT layer-3 configuration template through a WinForms panel: a bitmap selector for
 * layer-3 mode flags, spinners for the learned-IP limit, ARP retry, DHCP timers and lease time,
 * and an IPv4 box for the relay agent source address. Each widget's change handler writes its
 * value straight into the template held in _t. RevertWidgets does the reverse, copying template
 * values into the widgets on the UI thread. The template-taking constructor creates no controls,
 * so FinishConstruction must run afterwards. On Load the selector is filled from the
 * SharedLayer3Modes enum, with display names and mode dependencies.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using SharedControls;
using Utilities;

namespace PcHostGui.Panels.OLT_Panels
{
    public class OltL3ConfigPanel : TemplatedControl
    {
        #region Construction

        private GroupBox GroupBoxL3Mode;
        private GroupBox GroupBoxL3Config;
        private EnumBitmapSelector EnumBitmapSelectorMain;
        private SpinnerWithUnits SpinnerDhcpRespTmrInterval;
        private SpinnerWithUnits SpinnerArpRetryTicks;
        private SpinnerWithUnits SpinnerMaxDhcpLeaseTime;
        private SpinnerWithUnits SpinnerDhcpTimerInterval;
        private SpinnerWithUnits SpinnerMaxIps;
        private Label LabelDhcpLeaseTime;
        private Label LabelDhcpRelayAgentSa;
        private Label LabelArpRetryTicks;
        private Label LabelDhcpRespTmrInterval;
        private Label LabelDhcpTimerInterval;
        private Label LabelMaxIps;
        private Label LabelWarning;
        private CompactIpV4Control ipRelayAgentSa;
        private IContainer components = null;

        /// <summary>
        /// Builds the controls at once and leaves the template null until Template is assigned.
        /// </summary>
        public OltL3ConfigPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the template, so every widget field stays null until FinishConstruction
        /// calls InitializeComponent.
        /// </summary>
        public OltL3ConfigPanel(OltL3ConfigTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Utilities.IpAddress relayAgentAddress = new Utilities.IpAddress();
            this.GroupBoxL3Mode = new System.Windows.Forms.GroupBox();
            this.EnumBitmapSelectorMain = new SharedControls.EnumBitmapSelector();
            this.GroupBoxL3Config = new System.Windows.Forms.GroupBox();
            this.SpinnerDhcpRespTmrInterval = new SharedControls.SpinnerWithUnits();
            this.SpinnerArpRetryTicks = new SharedControls.SpinnerWithUnits();
            this.SpinnerMaxDhcpLeaseTime = new SharedControls.SpinnerWithUnits();
            this.SpinnerDhcpTimerInterval = new SharedControls.SpinnerWithUnits();
            this.SpinnerMaxIps = new SharedControls.SpinnerWithUnits();
            this.LabelDhcpLeaseTime = new System.Windows.Forms.Label();
            this.LabelDhcpRelayAgentSa = new System.Windows.Forms.Label();
            this.LabelArpRetryTicks = new System.Windows.Forms.Label();
            this.LabelDhcpRespTmrInterval = new System.Windows.Forms.Label();
            this.LabelDhcpTimerInterval = new System.Windows.Forms.Label();
            this.LabelMaxIps = new System.Windows.Forms.Label();
            this.LabelWarning = new System.Windows.Forms.Label();
            this.ipRelayAgentSa = new Utilities.CompactIpV4Control();
            GroupBoxL3Mode.SuspendLayout();
            GroupBoxL3Config.SuspendLayout();
            SuspendLayout();
            // 
            // GroupBoxL3Mode
            // 
            this.GroupBoxL3Mode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.GroupBoxL3Mode.Controls.Add(this.EnumBitmapSelectorMain);
            this.GroupBoxL3Mode.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxL3Mode.Location = new System.Drawing.Point(4, 4);
            this.GroupBoxL3Mode.Name = "GroupBoxL3Mode";
            this.GroupBoxL3Mode.Size = new System.Drawing.Size(488, 200);
            this.GroupBoxL3Mode.TabIndex = 0;
            this.GroupBoxL3Mode.TabStop = false;
            this.GroupBoxL3Mode.Text = "{strOltL3CfgMode}";
            // 
            // EnumBitmapSelectorMain
            // 
            this.EnumBitmapSelectorMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.EnumBitmapSelectorMain.AutoScroll = true;
            this.EnumBitmapSelectorMain.Location = new System.Drawing.Point(8, 16);
            this.EnumBitmapSelectorMain.Name = "EnumBitmapSelectorMain";
            this.EnumBitmapSelectorMain.Size = new System.Drawing.Size(472, 176);
            this.EnumBitmapSelectorMain.TabIndex = 0;
            this.EnumBitmapSelectorMain.ValueChanged += new System.EventHandler(this.EnumBitmapSelectorMain_ValueChanged);
            // 
            // GroupBoxL3Config
            // 
            this.GroupBoxL3Config.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.GroupBoxL3Config.Controls.Add(this.ipRelayAgentSa);
            this.GroupBoxL3Config.Controls.Add(this.SpinnerDhcpRespTmrInterval);
            this.GroupBoxL3Config.Controls.Add(this.SpinnerArpRetryTicks);
            this.GroupBoxL3Config.Controls.Add(this.SpinnerMaxDhcpLeaseTime);
            this.GroupBoxL3Config.Controls.Add(this.SpinnerDhcpTimerInterval);
            this.GroupBoxL3Config.Controls.Add(this.SpinnerMaxIps);
            this.GroupBoxL3Config.Controls.Add(this.LabelDhcpLeaseTime);
            this.GroupBoxL3Config.Controls.Add(this.LabelDhcpRelayAgentSa);
            this.GroupBoxL3Config.Controls.Add(this.LabelArpRetryTicks);
            this.GroupBoxL3Config.Controls.Add(this.LabelDhcpRespTmrInterval);
            this.GroupBoxL3Config.Controls.Add(this.LabelDhcpTimerInterval);
            this.GroupBoxL3Config.Controls.Add(this.LabelMaxIps);
            this.GroupBoxL3Config.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxL3Config.Location = new System.Drawing.Point(4, 208);
            this.GroupBoxL3Config.Name = "GroupBoxL3Config";
            this.GroupBoxL3Config.Size = new System.Drawing.Size(488, 116);
            this.GroupBoxL3Config.TabIndex = 1;
            this.GroupBoxL3Config.TabStop = false;
            this.GroupBoxL3Config.Text = "{strOltL3CfgCfg}";
            // 
            // SpinnerDhcpRespTmrInterval
            // 
            this.SpinnerDhcpRespTmrInterval.Location = new System.Drawing.Point(376, 40);
            this.SpinnerDhcpRespTmrInterval.Maximum = new decimal(new int[] {65535, 0, 0, 0});
            this.SpinnerDhcpRespTmrInterval.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.SpinnerDhcpRespTmrInterval.Multiplier = new decimal(new int[] {10, 0, 0, 65536});
            this.SpinnerDhcpRespTmrInterval.Name = "SpinnerDhcpRespTmrInterval";
            this.SpinnerDhcpRespTmrInterval.Size = new System.Drawing.Size(96, 20);
            this.SpinnerDhcpRespTmrInterval.TabIndex = 3;
            this.SpinnerDhcpRespTmrInterval.UnitsLabel = " {strTicks}";
            this.SpinnerDhcpRespTmrInterval.UnitsLabelWidth = 32;
            this.SpinnerDhcpRespTmrInterval.Value = new decimal(new int[] {3, 0, 0, 0});
            this.SpinnerDhcpRespTmrInterval.ValueChanged += new System.EventHandler(this.SpinnerDhcpRespTmrInterval_ValueChanged);
            // 
            // SpinnerArpRetryTicks
            // 
            this.SpinnerArpRetryTicks.Location = new System.Drawing.Point(376, 16);
            this.SpinnerArpRetryTicks.Maximum = new decimal(new int[] {65535, 0, 0, 0});
            this.SpinnerArpRetryTicks.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.SpinnerArpRetryTicks.Multiplier = new decimal(new int[] {10, 0, 0, 65536});
            this.SpinnerArpRetryTicks.Name = "SpinnerArpRetryTicks";
            this.SpinnerArpRetryTicks.Size = new System.Drawing.Size(96, 20);
            this.SpinnerArpRetryTicks.TabIndex = 1;
            this.SpinnerArpRetryTicks.UnitsLabel = " {strTicks}";
            this.SpinnerArpRetryTicks.UnitsLabelWidth = 32;
            this.SpinnerArpRetryTicks.Value = new decimal(new int[] {3, 0, 0, 0});
            this.SpinnerArpRetryTicks.ValueChanged += new System.EventHandler(this.SpinnerArpRetryTicks_ValueChanged);
            // 
            // SpinnerMaxDhcpLeaseTime
            // 
            this.SpinnerMaxDhcpLeaseTime.Location = new System.Drawing.Point(136, 64);
            this.SpinnerMaxDhcpLeaseTime.Maximum = new decimal(new int[] {-1, 0, 0, 0});
            this.SpinnerMaxDhcpLeaseTime.Minimum = new decimal(new int[] {0, 0, 0, 0});
            this.SpinnerMaxDhcpLeaseTime.Multiplier = new decimal(new int[] {10, 0, 0, 65536});
            this.SpinnerMaxDhcpLeaseTime.Name = "SpinnerMaxDhcpLeaseTime";
            this.SpinnerMaxDhcpLeaseTime.Size = new System.Drawing.Size(131, 20);
            this.SpinnerMaxDhcpLeaseTime.TabIndex = 4;
            this.SpinnerMaxDhcpLeaseTime.UnitsLabel = " {strSec}";
            this.SpinnerMaxDhcpLeaseTime.UnitsLabelWidth = 32;
            this.SpinnerMaxDhcpLeaseTime.Value = new decimal(new int[] {0, 0, 0, 0});
            this.SpinnerMaxDhcpLeaseTime.ValueChanged += new System.EventHandler(this.SpinnerMaxDhcpLeaseTime_ValueChanged);
            // 
            // SpinnerDhcpTimerInterval
            // 
            this.SpinnerDhcpTimerInterval.Location = new System.Drawing.Point(136, 40);
            this.SpinnerDhcpTimerInterval.Maximum = new decimal(new int[] {65535, 0, 0, 0});
            this.SpinnerDhcpTimerInterval.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.SpinnerDhcpTimerInterval.Multiplier = new decimal(new int[] {10, 0, 0, 65536});
            this.SpinnerDhcpTimerInterval.Name = "SpinnerDhcpTimerInterval";
            this.SpinnerDhcpTimerInterval.Size = new System.Drawing.Size(96, 20);
            this.SpinnerDhcpTimerInterval.TabIndex = 2;
            this.SpinnerDhcpTimerInterval.UnitsLabel = " {strSec}";
            this.SpinnerDhcpTimerInterval.UnitsLabelWidth = 32;
            this.SpinnerDhcpTimerInterval.Value = new decimal(new int[] {10, 0, 0, 0});
            this.SpinnerDhcpTimerInterval.ValueChanged += new System.EventHandler(this.SpinnerDhcpTimerInterval_ValueChanged);
            // 
            // SpinnerMaxIps
            // 
            this.SpinnerMaxIps.Location = new System.Drawing.Point(136, 16);
            this.SpinnerMaxIps.Maximum = new decimal(new int[] {3839, 0, 0, 0});
            this.SpinnerMaxIps.Minimum = new decimal(new int[] {0, 0, 0, 0});
            this.SpinnerMaxIps.Multiplier = new decimal(new int[] {10, 0, 0, 65536});
            this.SpinnerMaxIps.Name = "SpinnerMaxIps";
            this.SpinnerMaxIps.Size = new System.Drawing.Size(64, 20);
            this.SpinnerMaxIps.TabIndex = 0;
            this.SpinnerMaxIps.UnitsLabelWidth = 0;
            this.SpinnerMaxIps.Value = new decimal(new int[] {0, 0, 0, 0});
            this.SpinnerMaxIps.ValueChanged += new System.EventHandler(this.SpinnerMaxIps_ValueChanged);
            // 
            // LabelDhcpLeaseTime
            // 
            this.LabelDhcpLeaseTime.Location = new System.Drawing.Point(8, 64);
            this.LabelDhcpLeaseTime.Name = "LabelDhcpLeaseTime";
            this.LabelDhcpLeaseTime.Size = new System.Drawing.Size(128, 20);
            this.LabelDhcpLeaseTime.TabIndex = 0;
            this.LabelDhcpLeaseTime.Text = "{strOltL3CfgMaxLease}:";
            this.LabelDhcpLeaseTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelDhcpRelayAgentSa
            // 
            this.LabelDhcpRelayAgentSa.Location = new System.Drawing.Point(8, 88);
            this.LabelDhcpRelayAgentSa.Name = "LabelDhcpRelayAgentSa";
            this.LabelDhcpRelayAgentSa.Size = new System.Drawing.Size(128, 20);
            this.LabelDhcpRelayAgentSa.TabIndex = 0;
            this.LabelDhcpRelayAgentSa.Text = "{strOltL3CfgRelayAgtSa}:";
            this.LabelDhcpRelayAgentSa.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelArpRetryTicks
            // 
            this.LabelArpRetryTicks.Location = new System.Drawing.Point(240, 16);
            this.LabelArpRetryTicks.Name = "LabelArpRetryTicks";
            this.LabelArpRetryTicks.Size = new System.Drawing.Size(136, 20);
            this.LabelArpRetryTicks.TabIndex = 0;
            this.LabelArpRetryTicks.Text = "{strOltL3CfgArpRetry}:";
            this.LabelArpRetryTicks.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelDhcpRespTmrInterval
            // 
            this.LabelDhcpRespTmrInterval.Location = new System.Drawing.Point(240, 40);
            this.LabelDhcpRespTmrInterval.Name = "LabelDhcpRespTmrInterval";
            this.LabelDhcpRespTmrInterval.Size = new System.Drawing.Size(136, 20);
            this.LabelDhcpRespTmrInterval.TabIndex = 0;
            this.LabelDhcpRespTmrInterval.Text = "{strOltL3CfgRespTmrInt}:";
            this.LabelDhcpRespTmrInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelDhcpTimerInterval
            // 
            this.LabelDhcpTimerInterval.Location = new System.Drawing.Point(8, 40);
            this.LabelDhcpTimerInterval.Name = "LabelDhcpTimerInterval";
            this.LabelDhcpTimerInterval.Size = new System.Drawing.Size(128, 20);
            this.LabelDhcpTimerInterval.TabIndex = 0;
            this.LabelDhcpTimerInterval.Text = "{strOltL3CfgDhcpTmr}:";
            this.LabelDhcpTimerInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMaxIps
            // 
            this.LabelMaxIps.Location = new System.Drawing.Point(8, 16);
            this.LabelMaxIps.Name = "LabelMaxIps";
            this.LabelMaxIps.Size = new System.Drawing.Size(128, 20);
            this.LabelMaxIps.TabIndex = 0;
            this.LabelMaxIps.Text = "{strOltL3CfgMaxIps}:";
            this.LabelMaxIps.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelWarning
            // 
            this.LabelWarning.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.LabelWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.LabelWarning.Location = new System.Drawing.Point(8, 328);
            this.LabelWarning.Name = "LabelWarning";
            this.LabelWarning.Size = new System.Drawing.Size(312, 20);
            this.LabelWarning.TabIndex = 0;
            this.LabelWarning.Text = "{strOltL3CfgWarn}";
            this.LabelWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ipRelayAgentSa
            // 
            relayAgentAddress.Address = 0u;
            this.ipRelayAgentSa.Address = relayAgentAddress;
            this.ipRelayAgentSa.Location = new System.Drawing.Point(136, 88);
            this.ipRelayAgentSa.Name = "ipRelayAgentSa";
            this.ipRelayAgentSa.Size = new System.Drawing.Size(100, 20);
            this.ipRelayAgentSa.TabIndex = 5;
            this.ipRelayAgentSa.AddressChanged +=
                new System.EventHandler(this.ipRelayAgentSa_AddressChanged);
            // 
            // OltL3ConfigPanel
            // 
            this.Controls.Add(this.LabelWarning);
            this.Controls.Add(this.GroupBoxL3Config);
            this.Controls.Add(this.GroupBoxL3Mode);
            this.Name = "OltL3ConfigPanel";
            this.Padding = new System.Windows.Forms.Padding(4);
            Size = new System.Drawing.Size(496, 352);
            Load += new System.EventHandler(this.OltL3ConfigPanel_Load);
            GroupBoxL3Mode.ResumeLayout(false);
            GroupBoxL3Config.ResumeLayout(false);
            GroupBoxL3Config.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set while RevertWidgetsGui loads template values into the widgets, so every change
        /// handler returns early instead of writing the same values back into _t.
        /// </summary>
        private bool _suspendEvents;
        private OltL3ConfigTemplate _t;

        #endregion

        #region Public Methods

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
            // Accepts null or an OltL3ConfigTemplate; any other template type is silently ignored
            // and the current _t is kept.
            set
            {
                if (value == null || value is OltL3ConfigTemplate)
                    _t = value as OltL3ConfigTemplate;
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return pTemplate is OltL3ConfigTemplate;
        }

        public override void RevertWidgets()
        {
            // With no template attached the widgets are left as they are. Invoke runs
            // RevertWidgetsGui on the control's UI thread and blocks the caller until it finishes.
            if (_t == null) return;
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        public override void StartPolling()
        {
            base.StartPolling();
            // DoRevert runs only when a template is attached and reports Dirty.
            if (_t != null && _t.Dirty)
                DoRevert();
        }

        public override void DoApply()
        {
            // The base apply runs first, and DoRevert follows it.
            base.DoApply();
            DoRevert();
        }

        #endregion

        #region Non Public Methods

        #region Main GUI functions

        private void RevertWidgetsGui()
        {
            _suspendEvents = true;

            EnumBitmapSelectorMain.Value = _t.ModeBits;
            SpinnerMaxIps.Value = _t.MaxLearnedIps;
            SpinnerArpRetryTicks.Value = _t.ArpRetryTicks;
            SpinnerDhcpTimerInterval.Value = _t.DhcpTimerInterval;
            SpinnerDhcpRespTmrInterval.Value = _t.DhcpRespTimerTicks;
            SpinnerMaxDhcpLeaseTime.Value = _t.DhcpMaxLeaseTime;
            // Relay agent address is set last, still inside the suppressed-events window, so its
            // AddressChanged handler also returns early.
            ipRelayAgentSa.Address = _t.DhcpRelayAgentSa;

            _suspendEvents = false;
        }

        #endregion

        private void OltL3ConfigPanel_Load(object pSender, EventArgs e)
        {
            // EnumType and both getters must be set before Populate, which builds the selector's
            // choices from them.
            EnumBitmapSelectorMain.EnumType = typeof (SharedLayer3Modes);
            EnumBitmapSelectorMain.NameGetter = GetNiceLayer3ModesName;
            EnumBitmapSelectorMain.DependencyGetter = GetDependencies;
            EnumBitmapSelectorMain.Populate();
        }

        private static string GetNiceLayer3ModesName(object pObj)
        {
            // Any object that is not a SharedLayer3Modes value yields null.
            if (pObj is SharedLayer3Modes)
                return PanelCommon.GetNiceName((SharedLayer3Modes) pObj);
            return null;
        }

        /// <summary>
        /// Of the two listed modes, only ArpProxy returns a dependency, naming DhcpRelayAgent.
        /// DhcpRelayAgent and every other mode return null.
        /// </summary>
        private static object[] GetDependencies(object pObj)
        {
            switch ((SharedLayer3Modes) pObj)
            {
                case SharedLayer3Modes.DhcpRelayAgent:
                    return null;
                case SharedLayer3Modes.ArpProxy:
                    return new object[] {SharedLayer3Modes.DhcpRelayAgent};
            }
            return null;
        }

        private void EnumBitmapSelectorMain_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.ModeBits = (SharedLayer3Modes) EnumBitmapSelectorMain.Value;
        }

        private void SpinnerMaxIps_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // The decimal-to-ushort cast truncates any fraction, and the spinner range of 0 to
            // 3839 keeps the value within ushort.
            _t.MaxLearnedIps = (ushort) SpinnerMaxIps.Value;
        }

        private void SpinnerArpRetryTicks_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // The spinner's range of 1 to 65535 fits ushort exactly, so this cast cannot overflow.
            // The same range applies to the two DHCP timer spinners below.
            _t.ArpRetryTicks = (ushort) SpinnerArpRetryTicks.Value;
        }

        private void SpinnerDhcpTimerInterval_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.DhcpTimerInterval = (ushort) SpinnerDhcpTimerInterval.Value;
        }

        private void SpinnerDhcpRespTmrInterval_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.DhcpRespTimerTicks = (ushort) SpinnerDhcpRespTmrInterval.Value;
        }

        private void SpinnerMaxDhcpLeaseTime_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // The spinner maximum is built with low word -1, giving 4294967295, which equals
            // uint.MaxValue, so this cast stays in range.
            _t.DhcpMaxLeaseTime = (uint) SpinnerMaxDhcpLeaseTime.Value;
        }

        private void ipRelayAgentSa_AddressChanged(object sender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.DhcpRelayAgentSa = ipRelayAgentSa.Address;
        }

        #endregion
    }
}
