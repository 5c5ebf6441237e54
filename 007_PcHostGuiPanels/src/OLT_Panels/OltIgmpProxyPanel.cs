/*
 * Binds an IGMP proxy settings template to a Windows Forms panel of spinners, checkboxes, a VLAN
 * editor, an IPv4 editor and an SLA group box, in both directions. RevertWidgets moves onto the UI
 * thread and copies each template field into its widget while _suspendEvents is set, so the change
 * handlers that fire during that copy do not write back. Outside a revert, each handler converts
 * its widget value and stores it in the matching template property. When the panel is built with a
 * template, the widgets exist only after FinishConstruction runs InitializeComponent, so that call
 * must come before any revert or edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PcHostGui;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Localization;

namespace PcHostGui.Panels.OLT_Panels
{
    /// <summary>
    /// The panel keeps no settings of its own; every value it shows or edits lives in the template
    /// held in _t.
    /// </summary>
    public class OltIgmpProxyPanel : TemplatedControl
    {
        /// <summary>
        /// Template being edited; it is null until set by the template constructor or the Template
        /// setter, and RevertWidgets does nothing while it is null.
        /// </summary>
        private PcHostGui.Templates.OLT_Templates.OltIgmpProxyTemplate _t;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label LabelMaxIgmpGroups;
        private SharedControls.SpinnerWithUnits SpinnerMaxIgmpGroups;
        private System.Windows.Forms.Label LabelRobustnessCount;
        private SharedControls.SpinnerWithUnits SpinnerRobustnessCount;
        private System.Windows.Forms.Label LabelQueryInterval;
        private SharedControls.SpinnerWithUnits SpinnerQueryInterval;
        private System.Windows.Forms.Label LabelQueryRespTimeout;
        private SharedControls.SpinnerWithUnits SpinnerQueryRespTimeout;
        private System.Windows.Forms.Label LabelQueryMaxRespTimeout;
        private SharedControls.SpinnerWithUnits SpinnerQueryMaxRespTimeout;
        private System.Windows.Forms.Label LabelStartupQueryCount;
        private SharedControls.SpinnerWithUnits SpinnerStartupQueryCount;
        private System.Windows.Forms.Label LabelStartupQueryInterval;
        private SharedControls.SpinnerWithUnits SpinnerStartupQueryInterval;
        private System.Windows.Forms.Label LabelLastQueryCount;
        private SharedControls.SpinnerWithUnits SpinnerLastQueryCount;
        private System.Windows.Forms.Label LabelLastQueryInterval;
        private SharedControls.SpinnerWithUnits SpinnerLastQueryInterval;
        private System.Windows.Forms.Label LabelLastQueryMaxRespTime;
        private SharedControls.SpinnerWithUnits SpinnerLastQueryMaxRespTime;
        private System.Windows.Forms.Label LabelRetransmitCount;
        private SharedControls.SpinnerWithUnits SpinnerRetransmitCount;
        private System.Windows.Forms.Label LabelRetransmitInterval;
        private SharedControls.SpinnerWithUnits SpinnerRetransmitInterval;
        private System.Windows.Forms.Label LabelNumIgmpQueues;
        private SharedControls.SpinnerWithUnits SpinnerNumIgmpQueues;
        private System.Windows.Forms.Label LabelVlanTag;
        private Utilities.VlanControl VlanControlMain;
        private System.Windows.Forms.Label LabelFullTag;
        private System.Windows.Forms.Label LabelSourceIp;
        private Utilities.CompactIpV4Control IpControlSource;
        private System.Windows.Forms.CheckBox CheckBoxEnableIgmpChecksumValidation;
        private System.Windows.Forms.CheckBox CheckBoxEnableIpChecksumValidation;
        private System.Windows.Forms.GroupBox GroupBoxSla;
        private SharedControls.SpinnerWithUnits SpinnerBurst;
        private SharedControls.SpinnerWithUnits SpinnerMin;
        private SharedControls.SpinnerWithUnits SpinnerMax;
        private System.Windows.Forms.RadioButton RadioButtonSensitive;
        private System.Windows.Forms.RadioButton RadioButtonTolerant;
        private System.Windows.Forms.Label LabelMode;
        private System.Windows.Forms.Label LabelBurst;
        private System.Windows.Forms.Label LabelMax;
        private System.Windows.Forms.Label LabelMin;
        /// <summary>
        /// True only while RevertWidgetsGui runs; then every change handler returns before touching
        /// _t, so loading values into the widgets does not echo them back into the template. The
        /// VLAN handler still updates its label.
        /// </summary>
        private bool _suspendEvents = false;

        /// <summary>
        /// Builds the widgets at once but leaves _t null.
        /// </summary>
        public OltIgmpProxyPanel()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the template without building any widgets; FinishConstruction must be called
        /// before the panel is reverted or shown.
        /// </summary>
        public OltIgmpProxyPanel(OltIgmpProxyTemplate pTemplate)
        {
            _t = pTemplate;
        }

        /// <summary>
        /// Creates all child controls; a panel made with the parameterless constructor already ran
        /// InitializeComponent, so calling this on it runs InitializeComponent a second time.
        /// </summary>
        public override void FinishConstruction()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only the components container is disposed here; base.Dispose disposes the child controls
        /// added to Controls.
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

        #region Component Designer generated code


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SpinnerMaxIgmpGroups = new SharedControls.SpinnerWithUnits();
            this.LabelMaxIgmpGroups = new System.Windows.Forms.Label();
            this.SpinnerRobustnessCount = new SharedControls.SpinnerWithUnits();
            this.LabelRobustnessCount = new System.Windows.Forms.Label();
            this.SpinnerQueryInterval = new SharedControls.SpinnerWithUnits();
            this.LabelQueryInterval = new System.Windows.Forms.Label();
            this.SpinnerQueryRespTimeout = new SharedControls.SpinnerWithUnits();
            this.LabelQueryRespTimeout = new System.Windows.Forms.Label();
            this.SpinnerQueryMaxRespTimeout = new SharedControls.SpinnerWithUnits();
            this.LabelQueryMaxRespTimeout = new System.Windows.Forms.Label();
            this.SpinnerStartupQueryCount = new SharedControls.SpinnerWithUnits();
            this.LabelStartupQueryCount = new System.Windows.Forms.Label();
            this.SpinnerStartupQueryInterval = new SharedControls.SpinnerWithUnits();
            this.LabelStartupQueryInterval = new System.Windows.Forms.Label();
            this.SpinnerLastQueryCount = new SharedControls.SpinnerWithUnits();
            this.LabelLastQueryCount = new System.Windows.Forms.Label();
            this.SpinnerLastQueryInterval = new SharedControls.SpinnerWithUnits();
            this.LabelLastQueryInterval = new System.Windows.Forms.Label();
            this.SpinnerLastQueryMaxRespTime = new SharedControls.SpinnerWithUnits();
            this.LabelLastQueryMaxRespTime = new System.Windows.Forms.Label();
            this.SpinnerRetransmitCount = new SharedControls.SpinnerWithUnits();
            this.LabelRetransmitCount = new System.Windows.Forms.Label();
            this.SpinnerRetransmitInterval = new SharedControls.SpinnerWithUnits();
            this.LabelRetransmitInterval = new System.Windows.Forms.Label();
            this.SpinnerNumIgmpQueues = new SharedControls.SpinnerWithUnits();
            this.LabelNumIgmpQueues = new System.Windows.Forms.Label();
            this.LabelVlanTag = new System.Windows.Forms.Label();
            this.VlanControlMain = new Utilities.VlanControl();
            this.LabelFullTag = new System.Windows.Forms.Label();
            this.LabelSourceIp = new System.Windows.Forms.Label();
            this.IpControlSource = new Utilities.CompactIpV4Control();
            this.CheckBoxEnableIgmpChecksumValidation = new System.Windows.Forms.CheckBox();
            this.CheckBoxEnableIpChecksumValidation = new System.Windows.Forms.CheckBox();
            this.GroupBoxSla = new System.Windows.Forms.GroupBox();
            this.RadioButtonTolerant = new System.Windows.Forms.RadioButton();
            this.LabelMode = new System.Windows.Forms.Label();
            this.LabelBurst = new System.Windows.Forms.Label();
            this.LabelMax = new System.Windows.Forms.Label();
            this.LabelMin = new System.Windows.Forms.Label();
            this.SpinnerBurst = new SharedControls.SpinnerWithUnits();
            this.SpinnerMin = new SharedControls.SpinnerWithUnits();
            this.SpinnerMax = new SharedControls.SpinnerWithUnits();
            this.RadioButtonSensitive = new System.Windows.Forms.RadioButton();
            this.GroupBoxSla.SuspendLayout();
            this.SuspendLayout();
            // 
            // SpinnerMaxIgmpGroups
            // 
            this.SpinnerMaxIgmpGroups.Location = new System.Drawing.Point(144, 4);
            this.SpinnerMaxIgmpGroups.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.SpinnerMaxIgmpGroups.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxIgmpGroups.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxIgmpGroups.Name = "SpinnerMaxIgmpGroups";
            this.SpinnerMaxIgmpGroups.Size = new System.Drawing.Size(104, 20);
            this.SpinnerMaxIgmpGroups.TabIndex = 0;
            this.SpinnerMaxIgmpGroups.ThousandsSeparator = true;
            this.SpinnerMaxIgmpGroups.UnitsLabel = "{strOltIgmpProxy0ForOff}";
            this.SpinnerMaxIgmpGroups.UnitsLabelWidth = 42;
            this.SpinnerMaxIgmpGroups.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerMaxIgmpGroups.ValueChanged += new System.EventHandler(this.SpinnerMaxIgmpGroups_ValueChanged);
            // 
            // LabelMaxIgmpGroups
            // 
            this.LabelMaxIgmpGroups.Location = new System.Drawing.Point(4, 4);
            this.LabelMaxIgmpGroups.Name = "LabelMaxIgmpGroups";
            this.LabelMaxIgmpGroups.Size = new System.Drawing.Size(140, 20);
            this.LabelMaxIgmpGroups.TabIndex = 0;
            this.LabelMaxIgmpGroups.Text = "{strOltIgmpPrx0}";
            this.LabelMaxIgmpGroups.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerRobustnessCount
            // 
            this.SpinnerRobustnessCount.Location = new System.Drawing.Point(144, 28);
            this.SpinnerRobustnessCount.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.SpinnerRobustnessCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SpinnerRobustnessCount.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerRobustnessCount.Name = "SpinnerRobustnessCount";
            this.SpinnerRobustnessCount.Size = new System.Drawing.Size(104, 20);
            this.SpinnerRobustnessCount.TabIndex = 1;
            this.SpinnerRobustnessCount.ThousandsSeparator = true;
            this.SpinnerRobustnessCount.UnitsLabelWidth = 42;
            this.SpinnerRobustnessCount.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.SpinnerRobustnessCount.ValueChanged += new System.EventHandler(this.SpinnerRobustnessCount_ValueChanged);
            // 
            // LabelRobustnessCount
            // 
            this.LabelRobustnessCount.Location = new System.Drawing.Point(4, 28);
            this.LabelRobustnessCount.Name = "LabelRobustnessCount";
            this.LabelRobustnessCount.Size = new System.Drawing.Size(140, 20);
            this.LabelRobustnessCount.TabIndex = 0;
            this.LabelRobustnessCount.Text = "{strOltIgmpPrx1}";
            this.LabelRobustnessCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerQueryInterval
            // 
            this.SpinnerQueryInterval.Location = new System.Drawing.Point(144, 52);
            this.SpinnerQueryInterval.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SpinnerQueryInterval.Minimum = new decimal(new int[] {
            11,
            0,
            0,
            0});
            this.SpinnerQueryInterval.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerQueryInterval.Name = "SpinnerQueryInterval";
            this.SpinnerQueryInterval.Size = new System.Drawing.Size(104, 20);
            this.SpinnerQueryInterval.TabIndex = 2;
            this.SpinnerQueryInterval.ThousandsSeparator = true;
            this.SpinnerQueryInterval.UnitsLabel = "{strOltIgmpProxyUnits10ms}";
            this.SpinnerQueryInterval.UnitsLabelWidth = 42;
            this.SpinnerQueryInterval.Value = new decimal(new int[] {
            12500,
            0,
            0,
            0});
            this.SpinnerQueryInterval.ValueChanged += new System.EventHandler(this.SpinnerQueryInterval_ValueChanged);
            // 
            // LabelQueryInterval
            // 
            this.LabelQueryInterval.Location = new System.Drawing.Point(4, 52);
            this.LabelQueryInterval.Name = "LabelQueryInterval";
            this.LabelQueryInterval.Size = new System.Drawing.Size(140, 20);
            this.LabelQueryInterval.TabIndex = 0;
            this.LabelQueryInterval.Text = "{strOltIgmpPrx2}";
            this.LabelQueryInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerQueryRespTimeout
            // 
            this.SpinnerQueryRespTimeout.Location = new System.Drawing.Point(144, 76);
            this.SpinnerQueryRespTimeout.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SpinnerQueryRespTimeout.Minimum = new decimal(new int[] {
            11,
            0,
            0,
            0});
            this.SpinnerQueryRespTimeout.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerQueryRespTimeout.Name = "SpinnerQueryRespTimeout";
            this.SpinnerQueryRespTimeout.Size = new System.Drawing.Size(104, 20);
            this.SpinnerQueryRespTimeout.TabIndex = 3;
            this.SpinnerQueryRespTimeout.ThousandsSeparator = true;
            this.SpinnerQueryRespTimeout.UnitsLabel = "{strOltIgmpProxyUnits10ms}";
            this.SpinnerQueryRespTimeout.UnitsLabelWidth = 42;
            this.SpinnerQueryRespTimeout.Value = new decimal(new int[] {
            1001,
            0,
            0,
            0});
            this.SpinnerQueryRespTimeout.ValueChanged += new System.EventHandler(this.SpinnerQueryRespTimeout_ValueChanged);
            // 
            // LabelQueryRespTimeout
            // 
            this.LabelQueryRespTimeout.Location = new System.Drawing.Point(4, 76);
            this.LabelQueryRespTimeout.Name = "LabelQueryRespTimeout";
            this.LabelQueryRespTimeout.Size = new System.Drawing.Size(140, 20);
            this.LabelQueryRespTimeout.TabIndex = 0;
            this.LabelQueryRespTimeout.Text = "{strOltIgmpPrx3}";
            this.LabelQueryRespTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerQueryMaxRespTimeout
            // 
            this.SpinnerQueryMaxRespTimeout.Location = new System.Drawing.Point(144, 100);
            this.SpinnerQueryMaxRespTimeout.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.SpinnerQueryMaxRespTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SpinnerQueryMaxRespTimeout.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerQueryMaxRespTimeout.Name = "SpinnerQueryMaxRespTimeout";
            this.SpinnerQueryMaxRespTimeout.Size = new System.Drawing.Size(104, 20);
            this.SpinnerQueryMaxRespTimeout.TabIndex = 4;
            this.SpinnerQueryMaxRespTimeout.ThousandsSeparator = true;
            this.SpinnerQueryMaxRespTimeout.UnitsLabel = "{strOltIgmpProxyUnits100ms}";
            this.SpinnerQueryMaxRespTimeout.UnitsLabelWidth = 42;
            this.SpinnerQueryMaxRespTimeout.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.SpinnerQueryMaxRespTimeout.ValueChanged += new System.EventHandler(this.SpinnerQueryMaxRespTimeout_ValueChanged);
            // 
            // LabelQueryMaxRespTimeout
            // 
            this.LabelQueryMaxRespTimeout.Location = new System.Drawing.Point(4, 100);
            this.LabelQueryMaxRespTimeout.Name = "LabelQueryMaxRespTimeout";
            this.LabelQueryMaxRespTimeout.Size = new System.Drawing.Size(140, 20);
            this.LabelQueryMaxRespTimeout.TabIndex = 0;
            this.LabelQueryMaxRespTimeout.Text = "{strOltIgmpPrx4}";
            this.LabelQueryMaxRespTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerStartupQueryCount
            // 
            this.SpinnerStartupQueryCount.Location = new System.Drawing.Point(144, 124);
            this.SpinnerStartupQueryCount.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.SpinnerStartupQueryCount.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerStartupQueryCount.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerStartupQueryCount.Name = "SpinnerStartupQueryCount";
            this.SpinnerStartupQueryCount.Size = new System.Drawing.Size(104, 20);
            this.SpinnerStartupQueryCount.TabIndex = 5;
            this.SpinnerStartupQueryCount.ThousandsSeparator = true;
            this.SpinnerStartupQueryCount.UnitsLabelWidth = 42;
            this.SpinnerStartupQueryCount.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.SpinnerStartupQueryCount.ValueChanged += new System.EventHandler(this.SpinnerStartupQueryCount_ValueChanged);
            // 
            // LabelStartupQueryCount
            // 
            this.LabelStartupQueryCount.Location = new System.Drawing.Point(4, 124);
            this.LabelStartupQueryCount.Name = "LabelStartupQueryCount";
            this.LabelStartupQueryCount.Size = new System.Drawing.Size(140, 20);
            this.LabelStartupQueryCount.TabIndex = 0;
            this.LabelStartupQueryCount.Text = "{strOltIgmpPrx5}";
            this.LabelStartupQueryCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerStartupQueryInterval
            // 
            this.SpinnerStartupQueryInterval.Location = new System.Drawing.Point(144, 148);
            this.SpinnerStartupQueryInterval.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SpinnerStartupQueryInterval.Minimum = new decimal(new int[] {
            11,
            0,
            0,
            0});
            this.SpinnerStartupQueryInterval.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerStartupQueryInterval.Name = "SpinnerStartupQueryInterval";
            this.SpinnerStartupQueryInterval.Size = new System.Drawing.Size(104, 20);
            this.SpinnerStartupQueryInterval.TabIndex = 6;
            this.SpinnerStartupQueryInterval.ThousandsSeparator = true;
            this.SpinnerStartupQueryInterval.UnitsLabel = "{strOltIgmpProxyUnits10ms}";
            this.SpinnerStartupQueryInterval.UnitsLabelWidth = 42;
            this.SpinnerStartupQueryInterval.Value = new decimal(new int[] {
            3125,
            0,
            0,
            0});
            this.SpinnerStartupQueryInterval.ValueChanged += new System.EventHandler(this.SpinnerStartupQueryInterval_ValueChanged);
            // 
            // LabelStartupQueryInterval
            // 
            this.LabelStartupQueryInterval.Location = new System.Drawing.Point(4, 148);
            this.LabelStartupQueryInterval.Name = "LabelStartupQueryInterval";
            this.LabelStartupQueryInterval.Size = new System.Drawing.Size(140, 20);
            this.LabelStartupQueryInterval.TabIndex = 0;
            this.LabelStartupQueryInterval.Text = "{strOltIgmpPrx6}";
            this.LabelStartupQueryInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerLastQueryCount
            // 
            this.SpinnerLastQueryCount.Location = new System.Drawing.Point(388, 4);
            this.SpinnerLastQueryCount.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.SpinnerLastQueryCount.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerLastQueryCount.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerLastQueryCount.Name = "SpinnerLastQueryCount";
            this.SpinnerLastQueryCount.Size = new System.Drawing.Size(104, 20);
            this.SpinnerLastQueryCount.TabIndex = 7;
            this.SpinnerLastQueryCount.ThousandsSeparator = true;
            this.SpinnerLastQueryCount.UnitsLabelWidth = 42;
            this.SpinnerLastQueryCount.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.SpinnerLastQueryCount.ValueChanged += new System.EventHandler(this.SpinnerLastQueryCount_ValueChanged);
            // 
            // LabelLastQueryCount
            // 
            this.LabelLastQueryCount.Location = new System.Drawing.Point(248, 4);
            this.LabelLastQueryCount.Name = "LabelLastQueryCount";
            this.LabelLastQueryCount.Size = new System.Drawing.Size(140, 20);
            this.LabelLastQueryCount.TabIndex = 0;
            this.LabelLastQueryCount.Text = "{strOltIgmpPrx7}";
            this.LabelLastQueryCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerLastQueryInterval
            // 
            this.SpinnerLastQueryInterval.Location = new System.Drawing.Point(388, 28);
            this.SpinnerLastQueryInterval.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SpinnerLastQueryInterval.Minimum = new decimal(new int[] {
            11,
            0,
            0,
            0});
            this.SpinnerLastQueryInterval.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerLastQueryInterval.Name = "SpinnerLastQueryInterval";
            this.SpinnerLastQueryInterval.Size = new System.Drawing.Size(104, 20);
            this.SpinnerLastQueryInterval.TabIndex = 8;
            this.SpinnerLastQueryInterval.ThousandsSeparator = true;
            this.SpinnerLastQueryInterval.UnitsLabel = "{strOltIgmpProxyUnits10ms}";
            this.SpinnerLastQueryInterval.UnitsLabelWidth = 42;
            this.SpinnerLastQueryInterval.Value = new decimal(new int[] {
            110,
            0,
            0,
            0});
            this.SpinnerLastQueryInterval.ValueChanged += new System.EventHandler(this.SpinnerLastQueryInterval_ValueChanged);
            // 
            // LabelLastQueryInterval
            // 
            this.LabelLastQueryInterval.Location = new System.Drawing.Point(248, 28);
            this.LabelLastQueryInterval.Name = "LabelLastQueryInterval";
            this.LabelLastQueryInterval.Size = new System.Drawing.Size(140, 20);
            this.LabelLastQueryInterval.TabIndex = 0;
            this.LabelLastQueryInterval.Text = "{strOltIgmpPrx8}";
            this.LabelLastQueryInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerLastQueryMaxRespTime
            // 
            this.SpinnerLastQueryMaxRespTime.Location = new System.Drawing.Point(388, 52);
            this.SpinnerLastQueryMaxRespTime.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.SpinnerLastQueryMaxRespTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SpinnerLastQueryMaxRespTime.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerLastQueryMaxRespTime.Name = "SpinnerLastQueryMaxRespTime";
            this.SpinnerLastQueryMaxRespTime.Size = new System.Drawing.Size(104, 20);
            this.SpinnerLastQueryMaxRespTime.TabIndex = 9;
            this.SpinnerLastQueryMaxRespTime.ThousandsSeparator = true;
            this.SpinnerLastQueryMaxRespTime.UnitsLabel = "{strOltIgmpProxyUnits100ms}";
            this.SpinnerLastQueryMaxRespTime.UnitsLabelWidth = 42;
            this.SpinnerLastQueryMaxRespTime.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.SpinnerLastQueryMaxRespTime.ValueChanged += new System.EventHandler(this.SpinnerLastQueryMaxRespTime_ValueChanged);
            // 
            // LabelLastQueryMaxRespTime
            // 
            this.LabelLastQueryMaxRespTime.Location = new System.Drawing.Point(248, 52);
            this.LabelLastQueryMaxRespTime.Name = "LabelLastQueryMaxRespTime";
            this.LabelLastQueryMaxRespTime.Size = new System.Drawing.Size(148, 20);
            this.LabelLastQueryMaxRespTime.TabIndex = 0;
            this.LabelLastQueryMaxRespTime.Text = "{strOltIgmpPrx9}";
            this.LabelLastQueryMaxRespTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerRetransmitCount
            // 
            this.SpinnerRetransmitCount.Location = new System.Drawing.Point(388, 76);
            this.SpinnerRetransmitCount.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.SpinnerRetransmitCount.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerRetransmitCount.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerRetransmitCount.Name = "SpinnerRetransmitCount";
            this.SpinnerRetransmitCount.Size = new System.Drawing.Size(104, 20);
            this.SpinnerRetransmitCount.TabIndex = 10;
            this.SpinnerRetransmitCount.ThousandsSeparator = true;
            this.SpinnerRetransmitCount.UnitsLabelWidth = 42;
            this.SpinnerRetransmitCount.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerRetransmitCount.ValueChanged += new System.EventHandler(this.SpinnerRetransmitCount_ValueChanged);
            // 
            // LabelRetransmitCount
            // 
            this.LabelRetransmitCount.Location = new System.Drawing.Point(248, 76);
            this.LabelRetransmitCount.Name = "LabelRetransmitCount";
            this.LabelRetransmitCount.Size = new System.Drawing.Size(140, 20);
            this.LabelRetransmitCount.TabIndex = 0;
            this.LabelRetransmitCount.Text = "{strOltIgmpPrx10}";
            this.LabelRetransmitCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerRetransmitInterval
            // 
            this.SpinnerRetransmitInterval.Location = new System.Drawing.Point(388, 100);
            this.SpinnerRetransmitInterval.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
            this.SpinnerRetransmitInterval.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerRetransmitInterval.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerRetransmitInterval.Name = "SpinnerRetransmitInterval";
            this.SpinnerRetransmitInterval.Size = new System.Drawing.Size(104, 20);
            this.SpinnerRetransmitInterval.TabIndex = 11;
            this.SpinnerRetransmitInterval.ThousandsSeparator = true;
            this.SpinnerRetransmitInterval.UnitsLabel = "{strOltIgmpProxyUnits10ms}";
            this.SpinnerRetransmitInterval.UnitsLabelWidth = 42;
            this.SpinnerRetransmitInterval.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.SpinnerRetransmitInterval.ValueChanged += new System.EventHandler(this.SpinnerRetransmitInterval_ValueChanged);
            // 
            // LabelRetransmitInterval
            // 
            this.LabelRetransmitInterval.Location = new System.Drawing.Point(248, 100);
            this.LabelRetransmitInterval.Name = "LabelRetransmitInterval";
            this.LabelRetransmitInterval.Size = new System.Drawing.Size(140, 20);
            this.LabelRetransmitInterval.TabIndex = 0;
            this.LabelRetransmitInterval.Text = "{strOltIgmpPrx11}";
            this.LabelRetransmitInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerNumIgmpQueues
            // 
            this.SpinnerNumIgmpQueues.Location = new System.Drawing.Point(388, 124);
            this.SpinnerNumIgmpQueues.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.SpinnerNumIgmpQueues.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SpinnerNumIgmpQueues.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerNumIgmpQueues.Name = "SpinnerNumIgmpQueues";
            this.SpinnerNumIgmpQueues.Size = new System.Drawing.Size(104, 20);
            this.SpinnerNumIgmpQueues.TabIndex = 12;
            this.SpinnerNumIgmpQueues.ThousandsSeparator = true;
            this.SpinnerNumIgmpQueues.UnitsLabelWidth = 42;
            this.SpinnerNumIgmpQueues.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.SpinnerNumIgmpQueues.ValueChanged += new System.EventHandler(this.SpinnerNumIgmpQueues_ValueChanged);
            // 
            // LabelNumIgmpQueues
            // 
            this.LabelNumIgmpQueues.Location = new System.Drawing.Point(248, 124);
            this.LabelNumIgmpQueues.Name = "LabelNumIgmpQueues";
            this.LabelNumIgmpQueues.Size = new System.Drawing.Size(140, 20);
            this.LabelNumIgmpQueues.TabIndex = 0;
            this.LabelNumIgmpQueues.Text = "{strOltIgmpPrx12}";
            this.LabelNumIgmpQueues.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelVlanTag
            // 
            this.LabelVlanTag.Location = new System.Drawing.Point(4, 212);
            this.LabelVlanTag.Name = "LabelVlanTag";
            this.LabelVlanTag.Size = new System.Drawing.Size(64, 20);
            this.LabelVlanTag.TabIndex = 0;
            this.LabelVlanTag.Text = "{strVlan}";
            this.LabelVlanTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // VlanControlMain
            // 
            this.VlanControlMain.IntCos = 0;
            this.VlanControlMain.IntMaxVid = 4095;
            this.VlanControlMain.IntMinVid = 0;
            this.VlanControlMain.IntValue = 0;
            this.VlanControlMain.IntVid = 0;
            this.VlanControlMain.Location = new System.Drawing.Point(72, 196);
            this.VlanControlMain.Name = "VlanControlMain";
            this.VlanControlMain.Size = new System.Drawing.Size(120, 36);
            this.VlanControlMain.TabIndex = 16;
            this.VlanControlMain.ValueChanged += new System.EventHandler(this.VlanControlMain_ValueChanged);
            // 
            // LabelFullTag
            // 
            this.LabelFullTag.Location = new System.Drawing.Point(196, 212);
            this.LabelFullTag.Name = "LabelFullTag";
            this.LabelFullTag.Size = new System.Drawing.Size(136, 20);
            this.LabelFullTag.TabIndex = 0;
            this.LabelFullTag.Text = "{strOltIgmpProxyFull0:0000}";
            this.LabelFullTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelSourceIp
            // 
            this.LabelSourceIp.Location = new System.Drawing.Point(248, 148);
            this.LabelSourceIp.Name = "LabelSourceIp";
            this.LabelSourceIp.Size = new System.Drawing.Size(140, 20);
            this.LabelSourceIp.TabIndex = 0;
            this.LabelSourceIp.Text = "{strOltIgmpPrx13}";
            this.LabelSourceIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // IpControlSource
            // 
            Utilities.IpAddress address3 = new Utilities.IpAddress();
            address3.Address = ((uint)(3232235876u));
            this.IpControlSource.Address = address3;
            this.IpControlSource.Location = new System.Drawing.Point(388, 148);
            this.IpControlSource.Name = "IpControlSource";
            this.IpControlSource.Size = new System.Drawing.Size(100, 20);
            this.IpControlSource.TabIndex = 13;
            this.IpControlSource.Text = "192.168.1.100";
            this.IpControlSource.AddressChanged += new System.EventHandler(this.IpControlSource_AddressChanged);
            // 
            // CheckBoxEnableIgmpChecksumValidation
            // 
            this.CheckBoxEnableIgmpChecksumValidation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxEnableIgmpChecksumValidation.Location = new System.Drawing.Point(4, 172);
            this.CheckBoxEnableIgmpChecksumValidation.Name = "CheckBoxEnableIgmpChecksumValidation";
            this.CheckBoxEnableIgmpChecksumValidation.Size = new System.Drawing.Size(244, 20);
            this.CheckBoxEnableIgmpChecksumValidation.TabIndex = 14;
            this.CheckBoxEnableIgmpChecksumValidation.Text = "{strOltIgmpPrxFrmChkVal}";
            this.CheckBoxEnableIgmpChecksumValidation.CheckedChanged += new System.EventHandler(this.CheckBoxEnableIgmpChecksumValidation_CheckedChanged);
            // 
            // CheckBoxEnableIpChecksumValidation
            // 
            this.CheckBoxEnableIpChecksumValidation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxEnableIpChecksumValidation.Location = new System.Drawing.Point(248, 172);
            this.CheckBoxEnableIpChecksumValidation.Name = "CheckBoxEnableIpChecksumValidation";
            this.CheckBoxEnableIpChecksumValidation.Size = new System.Drawing.Size(244, 20);
            this.CheckBoxEnableIpChecksumValidation.TabIndex = 15;
            this.CheckBoxEnableIpChecksumValidation.Text = "{strOltIgmpPrxHdrChkVal}";
            this.CheckBoxEnableIpChecksumValidation.CheckedChanged += new System.EventHandler(this.CheckBoxEnableIpChecksumValidation_CheckedChanged);
            // 
            // GroupBoxSla
            // 
            this.GroupBoxSla.Controls.Add(this.RadioButtonTolerant);
            this.GroupBoxSla.Controls.Add(this.LabelMode);
            this.GroupBoxSla.Controls.Add(this.LabelBurst);
            this.GroupBoxSla.Controls.Add(this.LabelMax);
            this.GroupBoxSla.Controls.Add(this.LabelMin);
            this.GroupBoxSla.Controls.Add(this.SpinnerBurst);
            this.GroupBoxSla.Controls.Add(this.SpinnerMin);
            this.GroupBoxSla.Controls.Add(this.SpinnerMax);
            this.GroupBoxSla.Controls.Add(this.RadioButtonSensitive);
            this.GroupBoxSla.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxSla.Location = new System.Drawing.Point(4, 236);
            this.GroupBoxSla.Name = "GroupBoxSla";
            this.GroupBoxSla.Size = new System.Drawing.Size(268, 112);
            this.GroupBoxSla.TabIndex = 17;
            this.GroupBoxSla.TabStop = false;
            this.GroupBoxSla.Text = "{strOltIgmpProxySla}";
            // 
            // RadioButtonTolerant
            // 
            this.RadioButtonTolerant.Checked = true;
            this.RadioButtonTolerant.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RadioButtonTolerant.Location = new System.Drawing.Point(116, 88);
            this.RadioButtonTolerant.Name = "RadioButtonTolerant";
            this.RadioButtonTolerant.Size = new System.Drawing.Size(72, 20);
            this.RadioButtonTolerant.TabIndex = 3;
            this.RadioButtonTolerant.TabStop = true;
            this.RadioButtonTolerant.Text = "{strLnkSlaPnlTolerant}";
            this.RadioButtonTolerant.CheckedChanged += new System.EventHandler(this.RadioButtonTolerant_CheckedChanged);
            // 
            // LabelMode
            // 
            this.LabelMode.Location = new System.Drawing.Point(4, 88);
            this.LabelMode.Name = "LabelMode";
            this.LabelMode.Size = new System.Drawing.Size(56, 20);
            this.LabelMode.TabIndex = 0;
            this.LabelMode.Text = "{strLnkSlaPnlMode}:";
            this.LabelMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelBurst
            // 
            this.LabelBurst.Location = new System.Drawing.Point(4, 64);
            this.LabelBurst.Name = "LabelBurst";
            this.LabelBurst.Size = new System.Drawing.Size(112, 20);
            this.LabelBurst.TabIndex = 0;
            this.LabelBurst.Text = "{strMaxBurst}:";
            this.LabelBurst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMax
            // 
            this.LabelMax.Location = new System.Drawing.Point(4, 16);
            this.LabelMax.Name = "LabelMax";
            this.LabelMax.Size = new System.Drawing.Size(112, 20);
            this.LabelMax.TabIndex = 0;
            this.LabelMax.Text = "{strMaxBw}:";
            this.LabelMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMin
            // 
            this.LabelMin.Location = new System.Drawing.Point(4, 40);
            this.LabelMin.Name = "LabelMin";
            this.LabelMin.Size = new System.Drawing.Size(112, 20);
            this.LabelMin.TabIndex = 0;
            this.LabelMin.Text = "{strMinBw}:";
            this.LabelMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerBurst
            // 
            this.SpinnerBurst.Location = new System.Drawing.Point(116, 64);
            this.SpinnerBurst.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.SpinnerBurst.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SpinnerBurst.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerBurst.Name = "SpinnerBurst";
            this.SpinnerBurst.Size = new System.Drawing.Size(144, 20);
            this.SpinnerBurst.TabIndex = 2;
            this.SpinnerBurst.ThousandsSeparator = true;
            this.SpinnerBurst.UnitsLabel = " {strKbytes}";
            this.SpinnerBurst.UnitsLabelWidth = 50;
            this.SpinnerBurst.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.SpinnerBurst.ValueChanged += new System.EventHandler(this.SpinnerBurst_ValueChanged);
            // 
            // SpinnerMin
            // 
            this.SpinnerMin.Location = new System.Drawing.Point(116, 40);
            this.SpinnerMin.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.SpinnerMin.Minimum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.SpinnerMin.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMin.Name = "SpinnerMin";
            this.SpinnerMin.Size = new System.Drawing.Size(144, 20);
            this.SpinnerMin.TabIndex = 1;
            this.SpinnerMin.ThousandsSeparator = true;
            this.SpinnerMin.UnitsLabel = " {strKbps}";
            this.SpinnerMin.UnitsLabelWidth = 50;
            this.SpinnerMin.UpperBound = this.SpinnerMax;
            this.SpinnerMin.Value = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.SpinnerMin.ValueChanged += new System.EventHandler(this.SpinnerMin_ValueChanged);
            // 
            // SpinnerMax
            // 
            this.SpinnerMax.Location = new System.Drawing.Point(116, 16);
            this.SpinnerMax.LowerBound = this.SpinnerMin;
            this.SpinnerMax.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.SpinnerMax.Minimum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.SpinnerMax.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerMax.Name = "SpinnerMax";
            this.SpinnerMax.Size = new System.Drawing.Size(144, 20);
            this.SpinnerMax.TabIndex = 0;
            this.SpinnerMax.ThousandsSeparator = true;
            this.SpinnerMax.UnitsLabel = " {strKbps}";
            this.SpinnerMax.UnitsLabelWidth = 50;
            this.SpinnerMax.Value = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.SpinnerMax.ValueChanged += new System.EventHandler(this.SpinnerMax_ValueChanged);
            // 
            // RadioButtonSensitive
            // 
            this.RadioButtonSensitive.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RadioButtonSensitive.Location = new System.Drawing.Point(188, 88);
            this.RadioButtonSensitive.Name = "RadioButtonSensitive";
            this.RadioButtonSensitive.Size = new System.Drawing.Size(72, 20);
            this.RadioButtonSensitive.TabIndex = 4;
            this.RadioButtonSensitive.Text = "{strLnkSlaPnlSensitive}";
            // 
            // OltIgmpProxyPanel
            // 
            this.Controls.Add(this.GroupBoxSla);
            this.Controls.Add(this.CheckBoxEnableIpChecksumValidation);
            this.Controls.Add(this.CheckBoxEnableIgmpChecksumValidation);
            this.Controls.Add(this.IpControlSource);
            this.Controls.Add(this.LabelSourceIp);
            this.Controls.Add(this.LabelFullTag);
            this.Controls.Add(this.VlanControlMain);
            this.Controls.Add(this.LabelVlanTag);
            this.Controls.Add(this.SpinnerNumIgmpQueues);
            this.Controls.Add(this.LabelNumIgmpQueues);
            this.Controls.Add(this.SpinnerRetransmitInterval);
            this.Controls.Add(this.LabelRetransmitInterval);
            this.Controls.Add(this.SpinnerRetransmitCount);
            this.Controls.Add(this.LabelRetransmitCount);
            this.Controls.Add(this.SpinnerLastQueryMaxRespTime);
            this.Controls.Add(this.LabelLastQueryMaxRespTime);
            this.Controls.Add(this.SpinnerLastQueryInterval);
            this.Controls.Add(this.LabelLastQueryInterval);
            this.Controls.Add(this.SpinnerLastQueryCount);
            this.Controls.Add(this.LabelLastQueryCount);
            this.Controls.Add(this.SpinnerStartupQueryInterval);
            this.Controls.Add(this.LabelStartupQueryInterval);
            this.Controls.Add(this.SpinnerStartupQueryCount);
            this.Controls.Add(this.LabelStartupQueryCount);
            this.Controls.Add(this.SpinnerQueryMaxRespTimeout);
            this.Controls.Add(this.LabelQueryMaxRespTimeout);
            this.Controls.Add(this.SpinnerQueryRespTimeout);
            this.Controls.Add(this.LabelQueryRespTimeout);
            this.Controls.Add(this.SpinnerQueryInterval);
            this.Controls.Add(this.LabelQueryInterval);
            this.Controls.Add(this.SpinnerRobustnessCount);
            this.Controls.Add(this.LabelRobustnessCount);
            this.Controls.Add(this.SpinnerMaxIgmpGroups);
            this.Controls.Add(this.LabelMaxIgmpGroups);
            this.Name = "OltIgmpProxyPanel";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(496, 352);
            this.GroupBoxSla.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Apply and revert are offered whether or not a template is set or has changed.
        /// </summary>
        public override bool CanApply { get { return true; } }
        public override bool CanRevert { get { return true; } }

        public override PcHostGui.Templates.DeviceTemplate Template
        {
            get { return _t; }
            // A template of any other type is ignored, and _t keeps its previous value; null
            // clears it.
            set { if ( value == null || value is OltIgmpProxyTemplate ) _t = value as OltIgmpProxyTemplate; }
        }

        /// <summary>
        /// Gives true for exactly the non-null values the Template setter would store.
        /// </summary>
        public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
        {
            return (pTemplate is OltIgmpProxyTemplate);
        }

        public override void RevertWidgets()
        {
            if ( _t == null )
                return;
            // Control.Invoke runs RevertWidgetsGui synchronously on the thread that owns the
            // panel's handle, so callers on a worker thread get back only after the widgets hold
            // the template values.
            this.Invoke(new System.Windows.Forms.MethodInvoker(this.RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            // Raised first because each assignment below can raise that widget's change event.
            _suspendEvents = true;
            SpinnerMaxIgmpGroups.Value = _t.MaxIgmpGroups;
            SpinnerRobustnessCount.Value = _t.RobustnessCount;
            SpinnerQueryInterval.Value = _t.QueryInterval;
            SpinnerQueryRespTimeout.Value = _t.QueryResponseTimeout;
            SpinnerQueryMaxRespTimeout.Value = _t.QueryMaxMessageResponseTime;
            SpinnerStartupQueryCount.Value = _t.StartupQueryCount;
            SpinnerStartupQueryInterval.Value = _t.StartupQueryInterval;
            SpinnerLastQueryCount.Value = _t.LastMemberQueryCount;
            SpinnerLastQueryInterval.Value = _t.LastMemberQueryInterval;
            SpinnerLastQueryMaxRespTime.Value = _t.LastMemberQueryMessageMaxResponseTime;
            SpinnerRetransmitCount.Value = _t.RetransmitCount;
            SpinnerRetransmitInterval.Value = _t.RetransmitInterval;
            SpinnerNumIgmpQueues.Value = _t.NumIgmpQueues;
            IpControlSource.Address = _t.SourceIp;
            CheckBoxEnableIgmpChecksumValidation.Checked = _t.EnableIgmpFrameChecksumValidation;
            CheckBoxEnableIpChecksumValidation.Checked = _t.EnableIpHeaderChecksumValidation;
            VlanControlMain.Value = _t.VlanTag;
            SpinnerMax.Value = _t.SlaMaxBw;
            SpinnerMin.Value = _t.SlaMinBw;
            SpinnerBurst.Value = _t.SlaMaxBurstSize;
            // Only one radio button is set; the other in GroupBoxSla clears itself, so
            // SlaSensitive false selects Tolerant.
            if ( _t.SlaSensitive )
                RadioButtonSensitive.Checked = true;
            else
                RadioButtonTolerant.Checked = true;
            // Cleared only after the last widget is loaded, so later user edits reach the template
            // again.
            _suspendEvents = false;
        }
        public override void StartPolling()
        {
            base.StartPolling();
            // A dirty template is reloaded through DoRevert after the base start; a clean one
            // leaves the widgets unchanged.
            if ( _t != null && _t.Dirty )
                DoRevert();
        }
        public override void DoApply()
        {
            base.DoApply();
            // Runs after the base apply so the widgets are refreshed from the template as the
            // apply left it.
            DoRevert();
        }
        /// <summary>
        /// Every handler below follows the same pattern: it returns during a revert, otherwise it
        /// converts the widget value to the template field type. An explicit decimal-to-ushort
        /// conversion drops any fraction and throws OverflowException above 65535; each ushort
        /// spinner here has a Maximum of at most 65535, so the value stays in range.
        /// </summary>
        private void SpinnerMaxIgmpGroups_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.MaxIgmpGroups = (ushort)SpinnerMaxIgmpGroups.Value; }

        private void SpinnerRobustnessCount_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.RobustnessCount = (ushort)SpinnerRobustnessCount.Value; }

        private void SpinnerQueryInterval_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.QueryInterval = (ushort)SpinnerQueryInterval.Value; }

        private void SpinnerQueryRespTimeout_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.QueryResponseTimeout = (ushort)SpinnerQueryRespTimeout.Value; }

        private void SpinnerQueryMaxRespTimeout_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.QueryMaxMessageResponseTime = (ushort)SpinnerQueryMaxRespTimeout.Value; }

        private void SpinnerStartupQueryCount_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.StartupQueryCount = (ushort)SpinnerStartupQueryCount.Value; }

        private void SpinnerStartupQueryInterval_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.StartupQueryInterval = (ushort)SpinnerStartupQueryInterval.Value; }

        private void SpinnerLastQueryCount_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.LastMemberQueryCount = (ushort)SpinnerLastQueryCount.Value; }

        private void SpinnerLastQueryInterval_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.LastMemberQueryInterval = (ushort)SpinnerLastQueryInterval.Value; }

        private void SpinnerLastQueryMaxRespTime_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.LastMemberQueryMessageMaxResponseTime = (ushort)SpinnerLastQueryMaxRespTime.Value; }

        private void SpinnerRetransmitCount_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.RetransmitCount = (ushort)SpinnerRetransmitCount.Value; }

        private void SpinnerRetransmitInterval_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.RetransmitInterval = (ushort)SpinnerRetransmitInterval.Value; }

        private void SpinnerNumIgmpQueues_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.NumIgmpQueues = (ushort)SpinnerNumIgmpQueues.Value; }

        private void IpControlSource_AddressChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.SourceIp = IpControlSource.Address; }

        private void CheckBoxEnableIgmpChecksumValidation_CheckedChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.EnableIgmpFrameChecksumValidation = CheckBoxEnableIgmpChecksumValidation.Checked; }

        private void CheckBoxEnableIpChecksumValidation_CheckedChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.EnableIpHeaderChecksumValidation = CheckBoxEnableIpChecksumValidation.Checked; }

        private void VlanControlMain_ValueChanged(object pSender, EventArgs e)
        {
            // The value packs the VLAN fields into one UInt16; zero is treated separately below.
            UInt16 vtag = VlanControlMain.Value;
            // The label is updated before the suspend check, so it follows the control during
            // reverts too. For example, tag 0 uses strOltIgmpProxyFull0, while tag 100 uses
            // strOltIgmpProxyFullNon0, each formatted with the tag.
            LabelFullTag.Text = (vtag != 0 ) ? Loc.Str("strOltIgmpProxyFullNon0", vtag) : Loc.Str("strOltIgmpProxyFull0", vtag );
            if ( _suspendEvents ) return;
            _t.VlanTag = vtag;
        }
        private void SpinnerMax_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        // SpinnerMax and SpinnerMin are linked as each other's bounds in InitializeComponent. The
        // handlers only store values, and the Maximum of 1,000,000 fits a uint.
        _t.SlaMaxBw = (uint)SpinnerMax.Value; }

        private void SpinnerMin_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.SlaMinBw = (uint)SpinnerMin.Value; }

        private void SpinnerBurst_ValueChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        // The spinner range of 1 to 256 fits the UInt16 field.
        _t.SlaMaxBurstSize = (UInt16)SpinnerBurst.Value; }

        /// <summary>
        /// Only Tolerant has a handler. Because both radio buttons share GroupBoxSla, choosing
        /// either one changes Tolerant's checked state, so this single handler sees every switch
        /// and stores the state of Sensitive.
        /// </summary>
        private void RadioButtonTolerant_CheckedChanged(object pSender, EventArgs e)
        { if ( _suspendEvents ) return;
        _t.SlaSensitive = RadioButtonSensitive.Checked; }
    }
}
