/*
 * Lets the user view and edit the OLT network settings held in an OltNetworkParamsTemplate:
 * loopback, MPCP discovery and deregistration timing, autonomous message flags, VLAN ether type
 * and tagging, and VLAN stuffing. RevertWidgets copies template values into the widgets on the
 * control's thread, with _suspendEvents set so the change handlers do not write those values back.
 * Outside that window, each widget handler writes its widget's value straight into the template.
 * VLAN stuffing works differently: the button hands DoStuffingChange to PostActionDesired, and
 * that method toggles the flag and calls ApplyVlanStuffing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Localization;

namespace PcHostGui.Panels.OLT_Panels
{
    public class OltNetworkParamsPanel : TemplatedControl
    {
        #region Local member fields

        private GroupBox GroupBoxLoopback;
        private Label LabelLoopback;
        private SharedControls.SpinnerWithUnits SpinnerLoopback;
        private GroupBox GroupBoxDiscovery;
        private GroupBox GroupBoxAutonomous;
        private CheckBox CheckBoxAutoDiscovery;
        private CheckBox CheckBoxAutoAlarms;
        private GroupBox GroupBoxVlan;
        private SharedControls.SpinnerWithUnits SpinnerDiscPeriod;
        private Label LabelDiscPeriod;
        private SharedControls.SpinnerWithUnits SpinnerDiscWindow;
        private Label LabelDiscWindow;
        private Label LabelVlanEthType;
        private CheckBox CheckBoxTagUp;
        private CheckBox CheckBoxTagDown;
        private Label LabelVlanStuffing;
        private Button ButtonVlanStuffing;
        private Label LabelVlanStuffingWarning;
        private SharedControls.SpinnerWithUnits SpinnerEthType;
        private Label LabelVlanEthTypeHex;
        private SharedControls.SpinnerWithUnits SpinnerMpcpDeregTimeout;
        private Label LabelMpcpDeregTimeout;
        /// <summary>
        /// The template being edited. Handlers dereference it without a null check, so the widgets
        /// are only meant to raise events once a template is set.
        /// </summary>
        private OltNetworkParamsTemplate _t = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set only while RevertWidgetsGui fills the widgets from the template, so the resulting
        /// ValueChanged and CheckedChanged events are ignored.
        /// </summary>
        private bool _suspendEvents = false;

        #endregion

        #region Con/destructors

        /// <summary>Initializes a new instance of the <see cref="OltNetworkParamsPanel"/> class.</summary>
        public OltNetworkParamsPanel()
        {
            InitializeComponent();
        }

        /// <summary>Initializes a new instance of the <see cref="OltNetworkParamsPanel"/> class.</summary>
        public OltNetworkParamsPanel(OltNetworkParamsTemplate pTemplate)
        {
            // No widgets are created here, and every control field stays null until
            // FinishConstruction runs InitializeComponent.
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        /// <summary> Cleans up any resources being used.</summary>
        protected override void Dispose( bool disposing )
        {
            // Child components are released only on an explicit dispose, not on the finalizer
            // path.
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.GroupBoxLoopback = new System.Windows.Forms.GroupBox();
            this.SpinnerLoopback = new SharedControls.SpinnerWithUnits();
            this.LabelLoopback = new System.Windows.Forms.Label();
            this.GroupBoxDiscovery = new System.Windows.Forms.GroupBox();
            this.SpinnerMpcpDeregTimeout = new SharedControls.SpinnerWithUnits();
            this.LabelMpcpDeregTimeout = new System.Windows.Forms.Label();
            this.SpinnerDiscWindow = new SharedControls.SpinnerWithUnits();
            this.LabelDiscWindow = new System.Windows.Forms.Label();
            this.SpinnerDiscPeriod = new SharedControls.SpinnerWithUnits();
            this.LabelDiscPeriod = new System.Windows.Forms.Label();
            this.GroupBoxAutonomous = new System.Windows.Forms.GroupBox();
            this.CheckBoxAutoAlarms = new System.Windows.Forms.CheckBox();
            this.CheckBoxAutoDiscovery = new System.Windows.Forms.CheckBox();
            this.GroupBoxVlan = new System.Windows.Forms.GroupBox();
            this.SpinnerEthType = new SharedControls.SpinnerWithUnits();
            this.LabelVlanStuffingWarning = new System.Windows.Forms.Label();
            this.ButtonVlanStuffing = new System.Windows.Forms.Button();
            this.LabelVlanStuffing = new System.Windows.Forms.Label();
            this.CheckBoxTagDown = new System.Windows.Forms.CheckBox();
            this.CheckBoxTagUp = new System.Windows.Forms.CheckBox();
            this.LabelVlanEthType = new System.Windows.Forms.Label();
            this.LabelVlanEthTypeHex = new System.Windows.Forms.Label();
            this.GroupBoxLoopback.SuspendLayout();
            this.GroupBoxDiscovery.SuspendLayout();
            this.GroupBoxAutonomous.SuspendLayout();
            this.GroupBoxVlan.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxLoopback
            // 
            this.GroupBoxLoopback.Controls.Add(this.SpinnerLoopback);
            this.GroupBoxLoopback.Controls.Add(this.LabelLoopback);
            this.GroupBoxLoopback.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxLoopback.Location = new System.Drawing.Point(8, 8);
            this.GroupBoxLoopback.Name = "GroupBoxLoopback";
            this.GroupBoxLoopback.Size = new System.Drawing.Size(480, 48);
            this.GroupBoxLoopback.TabIndex = 0;
            this.GroupBoxLoopback.TabStop = false;
            this.GroupBoxLoopback.Text = "{strOltNetParamsLpbkParams}";
            // 
            // SpinnerLoopback
            // 
            this.SpinnerLoopback.LocalizableValues = new System.String[] {
        " {strMs}"};
            this.SpinnerLoopback.Location = new System.Drawing.Point(144, 16);
            this.SpinnerLoopback.Maximum = new System.Decimal(new int[] {
        65535,
        0,
        0,
        0});
            this.SpinnerLoopback.Minimum = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerLoopback.Multiplier = new System.Decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerLoopback.Name = "SpinnerLoopback";
            this.SpinnerLoopback.Size = new System.Drawing.Size(264, 20);
            this.SpinnerLoopback.TabIndex = 0;
            this.SpinnerLoopback.ThousandsSeparator = true;
            this.SpinnerLoopback.UnitsLabel = " {strMs}";
            this.SpinnerLoopback.UnitsLabelWidth = 80;
            this.SpinnerLoopback.Value = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerLoopback.ValueChanged += new System.EventHandler(this.SpinnerLoopback_ValueChanged);
            // 
            // LabelLoopback
            // 
            this.LabelLoopback.Location = new System.Drawing.Point(8, 16);
            this.LabelLoopback.Name = "LabelLoopback";
            this.LabelLoopback.Size = new System.Drawing.Size(136, 20);
            this.LabelLoopback.TabIndex = 0;
            this.LabelLoopback.Text = "{strOltNetParamsLpbkTimeout}:";
            this.LabelLoopback.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupBoxDiscovery
            // 
            this.GroupBoxDiscovery.Controls.Add(this.SpinnerMpcpDeregTimeout);
            this.GroupBoxDiscovery.Controls.Add(this.LabelMpcpDeregTimeout);
            this.GroupBoxDiscovery.Controls.Add(this.SpinnerDiscWindow);
            this.GroupBoxDiscovery.Controls.Add(this.LabelDiscWindow);
            this.GroupBoxDiscovery.Controls.Add(this.SpinnerDiscPeriod);
            this.GroupBoxDiscovery.Controls.Add(this.LabelDiscPeriod);
            this.GroupBoxDiscovery.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxDiscovery.Location = new System.Drawing.Point(8, 64);
            this.GroupBoxDiscovery.Name = "GroupBoxDiscovery";
            this.GroupBoxDiscovery.Size = new System.Drawing.Size(480, 96);
            this.GroupBoxDiscovery.TabIndex = 1;
            this.GroupBoxDiscovery.TabStop = false;
            this.GroupBoxDiscovery.Text = "{strOltNetParamsDiscParams}";
            // 
            // SpinnerMpcpDeregTimeout
            // 
            this.SpinnerMpcpDeregTimeout.LocalizableValues = new System.String[] {
        " {strMs}"};
            this.SpinnerMpcpDeregTimeout.Location = new System.Drawing.Point(144, 64);
            this.SpinnerMpcpDeregTimeout.Maximum = new System.Decimal(new int[] {
        131070,
        0,
        0,
        0});
            this.SpinnerMpcpDeregTimeout.Minimum = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerMpcpDeregTimeout.Multiplier = new System.Decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerMpcpDeregTimeout.Name = "SpinnerMpcpDeregTimeout";
            this.SpinnerMpcpDeregTimeout.Size = new System.Drawing.Size(264, 20);
            this.SpinnerMpcpDeregTimeout.TabIndex = 2;
            this.SpinnerMpcpDeregTimeout.ThousandsSeparator = true;
            this.SpinnerMpcpDeregTimeout.UnitsLabel = " {strMs}";
            this.SpinnerMpcpDeregTimeout.UnitsLabelWidth = 80;
            this.SpinnerMpcpDeregTimeout.Value = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerMpcpDeregTimeout.ValueChanged += new System.EventHandler(this.SpinnerMpcpDeregTimeout_ValueChanged);
            // 
            // LabelMpcpDeregTimeout
            // 
            this.LabelMpcpDeregTimeout.Location = new System.Drawing.Point(8, 64);
            this.LabelMpcpDeregTimeout.Name = "LabelMpcpDeregTimeout";
            this.LabelMpcpDeregTimeout.Size = new System.Drawing.Size(136, 20);
            this.LabelMpcpDeregTimeout.TabIndex = 0;
            this.LabelMpcpDeregTimeout.Text = "{strOltNetParamsMpcpDeregTimeout}:";
            this.LabelMpcpDeregTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerDiscWindow
            // 
            this.SpinnerDiscWindow.LocalizableValues = new System.String[] {
        " {strBytes}"};
            this.SpinnerDiscWindow.Location = new System.Drawing.Point(144, 40);
            this.SpinnerDiscWindow.Maximum = new System.Decimal(new int[] {
        131070,
        0,
        0,
        0});
            this.SpinnerDiscWindow.Minimum = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerDiscWindow.Multiplier = new System.Decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerDiscWindow.Name = "SpinnerDiscWindow";
            this.SpinnerDiscWindow.Size = new System.Drawing.Size(264, 20);
            this.SpinnerDiscWindow.TabIndex = 1;
            this.SpinnerDiscWindow.ThousandsSeparator = true;
            this.SpinnerDiscWindow.UnitsLabel = " {strBytes}";
            this.SpinnerDiscWindow.UnitsLabelWidth = 80;
            this.SpinnerDiscWindow.Value = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerDiscWindow.ValueChanged += new System.EventHandler(this.SpinnerDiscWindow_ValueChanged);
            // 
            // LabelDiscWindow
            // 
            this.LabelDiscWindow.Location = new System.Drawing.Point(8, 40);
            this.LabelDiscWindow.Name = "LabelDiscWindow";
            this.LabelDiscWindow.Size = new System.Drawing.Size(136, 20);
            this.LabelDiscWindow.TabIndex = 0;
            this.LabelDiscWindow.Text = "{strOltNetParamsDiscWindow}:";
            this.LabelDiscWindow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerDiscPeriod
            // 
            this.SpinnerDiscPeriod.LocalizableValues = new System.String[] {
        " {strMs}"};
            this.SpinnerDiscPeriod.Location = new System.Drawing.Point(144, 16);
            this.SpinnerDiscPeriod.Maximum = new System.Decimal(new int[] {
        65535,
        0,
        0,
        0});
            this.SpinnerDiscPeriod.Minimum = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerDiscPeriod.Multiplier = new System.Decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerDiscPeriod.Name = "SpinnerDiscPeriod";
            this.SpinnerDiscPeriod.Size = new System.Drawing.Size(264, 20);
            this.SpinnerDiscPeriod.TabIndex = 0;
            this.SpinnerDiscPeriod.ThousandsSeparator = true;
            this.SpinnerDiscPeriod.UnitsLabel = " {strMs}";
            this.SpinnerDiscPeriod.UnitsLabelWidth = 80;
            this.SpinnerDiscPeriod.Value = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerDiscPeriod.ValueChanged += new System.EventHandler(this.SpinnerDiscPeriod_ValueChanged);
            // 
            // LabelDiscPeriod
            // 
            this.LabelDiscPeriod.Location = new System.Drawing.Point(8, 16);
            this.LabelDiscPeriod.Name = "LabelDiscPeriod";
            this.LabelDiscPeriod.Size = new System.Drawing.Size(136, 20);
            this.LabelDiscPeriod.TabIndex = 0;
            this.LabelDiscPeriod.Text = "{strOltNetParamsDiscPeriod}:";
            this.LabelDiscPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupBoxAutonomous
            // 
            this.GroupBoxAutonomous.Controls.Add(this.CheckBoxAutoAlarms);
            this.GroupBoxAutonomous.Controls.Add(this.CheckBoxAutoDiscovery);
            this.GroupBoxAutonomous.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxAutonomous.Location = new System.Drawing.Point(8, 168);
            this.GroupBoxAutonomous.Name = "GroupBoxAutonomous";
            this.GroupBoxAutonomous.Size = new System.Drawing.Size(480, 44);
            this.GroupBoxAutonomous.TabIndex = 2;
            this.GroupBoxAutonomous.TabStop = false;
            this.GroupBoxAutonomous.Text = "{strOltNetParamsAutoMsgCtrl}";
            // 
            // CheckBoxAutoAlarms
            // 
            this.CheckBoxAutoAlarms.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxAutoAlarms.Location = new System.Drawing.Point(248, 16);
            this.CheckBoxAutoAlarms.Name = "CheckBoxAutoAlarms";
            this.CheckBoxAutoAlarms.Size = new System.Drawing.Size(200, 20);
            this.CheckBoxAutoAlarms.TabIndex = 1;
            this.CheckBoxAutoAlarms.Text = "{strOltNetParamsAutoAlmRpts}";
            this.CheckBoxAutoAlarms.CheckedChanged += new System.EventHandler(this.CheckBoxAutoAlarms_CheckedChanged);
            // 
            // CheckBoxAutoDiscovery
            // 
            this.CheckBoxAutoDiscovery.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxAutoDiscovery.Location = new System.Drawing.Point(8, 16);
            this.CheckBoxAutoDiscovery.Name = "CheckBoxAutoDiscovery";
            this.CheckBoxAutoDiscovery.Size = new System.Drawing.Size(240, 20);
            this.CheckBoxAutoDiscovery.TabIndex = 0;
            this.CheckBoxAutoDiscovery.Text = "{strOltNetParamsAutoDiscMsgs}";
            this.CheckBoxAutoDiscovery.CheckedChanged += new System.EventHandler(this.CheckBoxAutoDiscovery_CheckedChanged);
            // 
            // GroupBoxVlan
            // 
            this.GroupBoxVlan.Controls.Add(this.SpinnerEthType);
            this.GroupBoxVlan.Controls.Add(this.LabelVlanStuffingWarning);
            this.GroupBoxVlan.Controls.Add(this.ButtonVlanStuffing);
            this.GroupBoxVlan.Controls.Add(this.LabelVlanStuffing);
            this.GroupBoxVlan.Controls.Add(this.CheckBoxTagDown);
            this.GroupBoxVlan.Controls.Add(this.CheckBoxTagUp);
            this.GroupBoxVlan.Controls.Add(this.LabelVlanEthType);
            this.GroupBoxVlan.Controls.Add(this.LabelVlanEthTypeHex);
            this.GroupBoxVlan.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxVlan.Location = new System.Drawing.Point(8, 216);
            this.GroupBoxVlan.Name = "GroupBoxVlan";
            this.GroupBoxVlan.Size = new System.Drawing.Size(480, 88);
            this.GroupBoxVlan.TabIndex = 3;
            this.GroupBoxVlan.TabStop = false;
            this.GroupBoxVlan.Text = "{strOltNetParamsVlanParams}";
            // 
            // SpinnerEthType
            // 
            this.SpinnerEthType.Hexadecimal = true;
            this.SpinnerEthType.LocalizableValues = new System.String[] {
        ""};
            this.SpinnerEthType.Location = new System.Drawing.Point(136, 16);
            this.SpinnerEthType.Maximum = new System.Decimal(new int[] {
        65535,
        0,
        0,
        0});
            this.SpinnerEthType.Minimum = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerEthType.Multiplier = new System.Decimal(new int[] {
        10,
        0,
        0,
        65536});
            this.SpinnerEthType.Name = "SpinnerEthType";
            this.SpinnerEthType.Size = new System.Drawing.Size(86, 20);
            this.SpinnerEthType.TabIndex = 0;
            this.SpinnerEthType.UnitsLabelWidth = 0;
            this.SpinnerEthType.Value = new System.Decimal(new int[] {
        0,
        0,
        0,
        0});
            this.SpinnerEthType.ValueChanged += new System.EventHandler(this.SpinnerEthType_ValueChanged);
            // 
            // LabelVlanStuffingWarning
            // 
            this.LabelVlanStuffingWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LabelVlanStuffingWarning.Location = new System.Drawing.Point(248, 64);
            this.LabelVlanStuffingWarning.Name = "LabelVlanStuffingWarning";
            this.LabelVlanStuffingWarning.Size = new System.Drawing.Size(224, 20);
            this.LabelVlanStuffingWarning.TabIndex = 0;
            this.LabelVlanStuffingWarning.Text = "{strOltNetParamsVlanStufWarn}";
            this.LabelVlanStuffingWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonVlanStuffing
            // 
            this.ButtonVlanStuffing.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonVlanStuffing.Location = new System.Drawing.Point(248, 40);
            this.ButtonVlanStuffing.Name = "ButtonVlanStuffing";
            this.ButtonVlanStuffing.Size = new System.Drawing.Size(160, 23);
            this.ButtonVlanStuffing.TabIndex = 3;
            this.ButtonVlanStuffing.Text = "{strOltNetParamsVlanStufDisable}";
            this.ButtonVlanStuffing.Click += new System.EventHandler(this.ButtonVlanStuffing_Click);
            // 
            // LabelVlanStuffing
            // 
            this.LabelVlanStuffing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LabelVlanStuffing.Location = new System.Drawing.Point(248, 16);
            this.LabelVlanStuffing.Name = "LabelVlanStuffing";
            this.LabelVlanStuffing.Size = new System.Drawing.Size(224, 20);
            this.LabelVlanStuffing.TabIndex = 0;
            this.LabelVlanStuffing.Text = "{strOltNetParamsVlanStufEnabled}";
            this.LabelVlanStuffing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckBoxTagDown
            // 
            this.CheckBoxTagDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxTagDown.Location = new System.Drawing.Point(8, 60);
            this.CheckBoxTagDown.Name = "CheckBoxTagDown";
            this.CheckBoxTagDown.Size = new System.Drawing.Size(208, 20);
            this.CheckBoxTagDown.TabIndex = 2;
            this.CheckBoxTagDown.Text = "{strOltNetParamsTagDn}";
            this.CheckBoxTagDown.CheckedChanged += new System.EventHandler(this.CheckBoxTagDown_CheckedChanged);
            // 
            // CheckBoxTagUp
            // 
            this.CheckBoxTagUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxTagUp.Location = new System.Drawing.Point(8, 40);
            this.CheckBoxTagUp.Name = "CheckBoxTagUp";
            this.CheckBoxTagUp.Size = new System.Drawing.Size(208, 20);
            this.CheckBoxTagUp.TabIndex = 1;
            this.CheckBoxTagUp.Text = "{strOltNetParamsTagUp}";
            this.CheckBoxTagUp.CheckedChanged += new System.EventHandler(this.CheckBoxTagUp_CheckedChanged);
            // 
            // LabelVlanEthType
            // 
            this.LabelVlanEthType.Location = new System.Drawing.Point(8, 16);
            this.LabelVlanEthType.Name = "LabelVlanEthType";
            this.LabelVlanEthType.Size = new System.Drawing.Size(112, 20);
            this.LabelVlanEthType.TabIndex = 0;
            this.LabelVlanEthType.Text = "{strOltNetParamsVlanEthType}";
            this.LabelVlanEthType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelVlanEthTypeHex
            // 
            this.LabelVlanEthTypeHex.Location = new System.Drawing.Point(120, 16);
            this.LabelVlanEthTypeHex.Name = "LabelVlanEthTypeHex";
            this.LabelVlanEthTypeHex.Size = new System.Drawing.Size(16, 20);
            this.LabelVlanEthTypeHex.TabIndex = 0;
            this.LabelVlanEthTypeHex.Text = "0x";
            this.LabelVlanEthTypeHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OltNetworkParamsPanel
            // 
            this.Controls.Add(this.GroupBoxVlan);
            this.Controls.Add(this.GroupBoxAutonomous);
            this.Controls.Add(this.GroupBoxDiscovery);
            this.Controls.Add(this.GroupBoxLoopback);
            this.DockPadding.All = 4;
            this.Name = "OltNetworkParamsPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.GroupBoxLoopback.ResumeLayout(false);
            this.GroupBoxDiscovery.ResumeLayout(false);
            this.GroupBoxAutonomous.ResumeLayout(false);
            this.GroupBoxVlan.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether template changes can be applied to hardware.
        /// </summary>
        /// <remarks>
        /// Each panel, as the GUI controller for the hardware device, implements this
        /// by looking at the hardware.
        /// </remarks>
        public override bool CanApply
        {
            get
            {
                // Fixed at true for this panel; nothing on the device is consulted.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can "revert" local edits to
        /// local copies of settings that were read from the hardware.
        /// </summary>
        public override bool CanRevert
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the template edited by this panel.
        /// </summary>
        public override DeviceTemplate Template
        {
            get { return _t; }
            set
            {
                // A non-null object of another template type is ignored, so the previous template
                // stays in place. Passing null clears it.
                if (value == null || value is OltNetworkParamsTemplate) _t = value as OltNetworkParamsTemplate;
            }
        }

        #endregion

        /// <summary>
        /// Should return true if pTemplate is of a type that this panel can edit.
        /// </summary>
        /// <param name="pTemplate">Any <see cref="PcHostGui.Templates.Template"/> object.</param>
        public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
        {
            return pTemplate is OltNetworkParamsTemplate;
        }

        /// <summary>
        /// Revert any changes since last Apply.
        /// </summary>
        public override void RevertWidgets()
        {
            // With no template there is nothing to copy into the widgets.
            if (_t == null)
                return; // so that the Designer will function

            // Invoke runs RevertWidgetsGui on the thread that owns the control and waits for it,
            // because the widgets may only be touched from that thread.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            // Without this flag, each assignment below would fire a handler that writes the same
            // value back into the template.
            _suspendEvents = true;

            SpinnerLoopback.Value = _t.LoopbackTimeout;
            SpinnerDiscPeriod.Value = _t.MpcpDiscoveryPeriod;
            SpinnerDiscWindow.Value = _t.MpcpDiscoveryWindow;
            SpinnerMpcpDeregTimeout.Value = _t.MpcpDeregTimeout;
            CheckBoxAutoDiscovery.Checked = _t.EnableAutonomousDiscovery;
            CheckBoxAutoAlarms.Checked = _t.EnableAutonomousAlarms;
            SpinnerEthType.Value = _t.VlanEthType;
            CheckBoxTagUp.Checked = _t.TagUpstream;
            CheckBoxTagDown.Checked = _t.TagDownstream;
            // The label shows the current state and the button offers the opposite one. For
            // example, when stuffing is on, the label reads enabled and the button offers to
            // disable it.
            if (_t.VlanStuffing)
            {
                LabelVlanStuffing.Text = Loc.Str("strOltNetParamsVlanStufEnabled");
                ButtonVlanStuffing.Text = Loc.Str("strOltNetParamsVlanStufDisable");
            }
            else
            {
                LabelVlanStuffing.Text = Loc.Str("strOltNetParamsVlanStufDisabled");
                ButtonVlanStuffing.Text = Loc.Str("strOltNetParamsVlanStufEnable");
            }

            // Cleared only after all widgets hold template values. If an assignment above throws,
            // the flag stays set and later user edits are ignored.
            _suspendEvents = false;
        }

        public override void StartPolling()
        {
            base.StartPolling();
            // After polling starts, a template that reports Dirty is reverted through DoRevert.
            if (_t != null && _t.Dirty) DoRevert();
        }

        private void ButtonVlanStuffing_Click(object pSender, EventArgs e)
        {
            PostActionDesired(false, new MethodInvoker(DoStuffingChange));
        }

        private void DoStuffingChange()
        {
            // Toggles the template's flag and sends it to the device at once. The spinners and
            // checkboxes only change template fields.
            _t.VlanStuffing = !(_t.VlanStuffing);
            _t.ApplyVlanStuffing();
        }

        private void SpinnerLoopback_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // The decimal-to-ushort cast truncates any fraction, so 12.7 becomes 12. The spinner's
            // 0–65535 range keeps the cast from overflowing.
            _t.LoopbackTimeout = (ushort)SpinnerLoopback.Value;
        }

        private void SpinnerDiscPeriod_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // Same conversion as the loopback spinner, bounded by the spinner's 0–65535 range.
            _t.MpcpDiscoveryPeriod = (ushort)SpinnerDiscPeriod.Value;
        }

        private void SpinnerDiscWindow_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // Converted to uint because the spinner allows up to 131070, which is more than a
            // ushort can hold.
            _t.MpcpDiscoveryWindow = (uint)SpinnerDiscWindow.Value;
        }

        private void SpinnerMpcpDeregTimeout_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // Also converted to uint, since this spinner shares the 131070 maximum.
            _t.MpcpDeregTimeout = (uint)SpinnerMpcpDeregTimeout.Value;
        }

        private void SpinnerEthType_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // The spinner displays hexadecimal, but its Value is numeric, so 0x8100 arrives here
            // as 33024.
            _t.VlanEthType = (ushort)SpinnerEthType.Value;
        }

        private void CheckBoxAutoDiscovery_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            // Each checkbox handler copies its Checked state into the matching template flag
            // unless events are suspended.
            _t.EnableAutonomousDiscovery = CheckBoxAutoDiscovery.Checked;
        }

        private void CheckBoxAutoAlarms_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.EnableAutonomousAlarms = CheckBoxAutoAlarms.Checked;
        }

        private void CheckBoxTagUp_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.TagUpstream = CheckBoxTagUp.Checked;
        }

        private void CheckBoxTagDown_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _t.TagDownstream = CheckBoxTagDown.Checked;
        }
    }
}
