#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using PcHostGui.Templates;
using PcHostGui.Panels;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Localization;

#endregion

namespace PcHostGui.Panels.ONU_Panels
{
    /// <summary>
    /// Panel for <see cref="OnuNetworkParamsTemplate"/>.
    /// </summary>
    public class OnuNetworkParamsPanel : TemplatedControl
    {
        /// <label id="OnuNetworkParams">
        /// $ONU-NetworkParamsPanel = ONU Network Parameters
        /// #de = ONU Netzwerkparameter
        /// $ONU-NetworkParamsPanel$HelpText = Enter your Help Text for the part in English!
        /// #de$ONU-NetworkParamsPanel$HelpText = Hilfetext in deutsch eingeben !
        /// </label>
        /// <label id="ONU-NetworkParamsPanel-TreeBranch">ONU/Services</label>
        /// <label id="strOnuNetParamsVlan">
        /// $VLAN =
        /// #de = VLAN
        /// </label>
        /// <label id="strOnuNetParamsVlanEthType">
        /// $EthType =
        /// #de = EtherType Tag:
        /// </label>
        /// <label id="strOnuNetParamsVlanTagUp">
        /// $TagUp =
        /// #de = Upstream VLAN tagging
        /// </label>
        /// <label id="strOnuNetParamsVlanTagDn">
        /// $TagDown =
        /// #de = Downstream VLAN tagging
        /// </label>

        #region Member variables

        private GroupBox GroupBoxVlan;
        private Label LabelVlanEthType;
        private CheckBox CheckBoxTagUp;
        private CheckBox CheckBoxTagDown;
        private SharedControls.SpinnerWithUnits SpinnerEthType;
        private Label LabelVlanEthTypeHex;

        /// <summary>
        /// This can be null when the panel is built with the default constructor or given a null
        /// template.
        /// </summary>
        private OnuNetworkParamsTemplate _t;
        private System.ComponentModel.IContainer components = null;

        private bool _suspendEvents = false;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OnuNetworkParamsPanel()
        {
            // GUI designer generated stuff
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pTemplate">Template to edit with this panel.</param>
        public OnuNetworkParamsPanel(OnuNetworkParamsTemplate pTemplate)
        {
            // This constructor does not build the controls, so FinishConstruction must be called
            // before the panel is used.
            _t = pTemplate;
        }

        /// <summary>
        /// Must be called after the ctor by the using object and sets everything up
        /// for Data binding.
        /// </summary>
        public override void FinishConstruction()
        {
            // Here the controls are built only after the template is set. Until this runs, every
            // widget field is null.
            InitializeComponent();
        }

        /// <summary>
        /// Implements the disposing stuff.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released here; a call from the finalizer skips them.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.GroupBoxVlan = new System.Windows.Forms.GroupBox();
			this.SpinnerEthType = new SharedControls.SpinnerWithUnits();
			this.CheckBoxTagDown = new System.Windows.Forms.CheckBox();
			this.CheckBoxTagUp = new System.Windows.Forms.CheckBox();
			this.LabelVlanEthType = new System.Windows.Forms.Label();
			this.LabelVlanEthTypeHex = new System.Windows.Forms.Label();
			this.GroupBoxVlan.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroupBoxVlan
			// 
			this.GroupBoxVlan.Controls.Add(this.LabelVlanEthTypeHex);
			this.GroupBoxVlan.Controls.Add(this.SpinnerEthType);
			this.GroupBoxVlan.Controls.Add(this.CheckBoxTagDown);
			this.GroupBoxVlan.Controls.Add(this.CheckBoxTagUp);
			this.GroupBoxVlan.Controls.Add(this.LabelVlanEthType);
			this.GroupBoxVlan.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxVlan.Location = new System.Drawing.Point(8, 8);
			this.GroupBoxVlan.Name = "GroupBoxVlan";
			this.GroupBoxVlan.Size = new System.Drawing.Size(224, 88);
			this.GroupBoxVlan.TabIndex = 3;
			this.GroupBoxVlan.TabStop = false;
			this.GroupBoxVlan.Text = "{strOnuNetParamsVlan}";
			// 
			// SpinnerEthType
			// 
			this.SpinnerEthType.Hexadecimal = true;
			this.SpinnerEthType.LocalizableValues = new string[] {
        ""};
			this.SpinnerEthType.Location = new System.Drawing.Point(112, 16);
			this.SpinnerEthType.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.SpinnerEthType.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.SpinnerEthType.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
			this.SpinnerEthType.Name = "SpinnerEthType";
			this.SpinnerEthType.Size = new System.Drawing.Size(86, 20);
			this.SpinnerEthType.TabIndex = 4;
			this.SpinnerEthType.UnitsLabelWidth = 0;
			this.SpinnerEthType.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.SpinnerEthType.ValueChanged += new System.EventHandler(this.SpinnerEthType_ValueChanged);
			// 
			// CheckBoxTagDown
			// 
			this.CheckBoxTagDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxTagDown.Location = new System.Drawing.Point(8, 60);
			this.CheckBoxTagDown.Name = "CheckBoxTagDown";
			this.CheckBoxTagDown.Size = new System.Drawing.Size(208, 20);
			this.CheckBoxTagDown.TabIndex = 6;
			this.CheckBoxTagDown.Text = "{strOnuNetParamsVlanTagDn}";
			this.CheckBoxTagDown.CheckedChanged += new System.EventHandler(this.CheckBoxTagDown_CheckedChanged);
			// 
			// CheckBoxTagUp
			// 
			this.CheckBoxTagUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxTagUp.Location = new System.Drawing.Point(8, 40);
			this.CheckBoxTagUp.Name = "CheckBoxTagUp";
			this.CheckBoxTagUp.Size = new System.Drawing.Size(208, 20);
			this.CheckBoxTagUp.TabIndex = 5;
			this.CheckBoxTagUp.Text = "{strOnuNetParamsVlanTagUp}";
			this.CheckBoxTagUp.CheckedChanged += new System.EventHandler(this.CheckBoxTagUp_CheckedChanged);
			// 
			// LabelVlanEthType
			// 
			this.LabelVlanEthType.Location = new System.Drawing.Point(8, 16);
			this.LabelVlanEthType.Name = "LabelVlanEthType";
			this.LabelVlanEthType.Size = new System.Drawing.Size(88, 20);
			this.LabelVlanEthType.TabIndex = 3;
			this.LabelVlanEthType.Text = "{strOnuNetParamsVlanEthType}:";
			this.LabelVlanEthType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelVlanEthTypeHex
			// 
			this.LabelVlanEthTypeHex.Location = new System.Drawing.Point(96, 16);
			this.LabelVlanEthTypeHex.Name = "LabelVlanEthTypeHex";
			this.LabelVlanEthTypeHex.Size = new System.Drawing.Size(16, 20);
			this.LabelVlanEthTypeHex.TabIndex = 0;
			this.LabelVlanEthTypeHex.Text = "0x";
			this.LabelVlanEthTypeHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OnuNetworkParamsPanel
			// 
			this.Controls.Add(this.GroupBoxVlan);
			this.DockPadding.All = 4;
			this.Name = "OnuNetworkParamsPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.GroupBoxVlan.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

        #endregion

        #region Properties

        /// <summary>
        /// This panel provides the "Apply" button and the "Revert" button.
        /// </summary>
        public override bool CanApply
        {
            get { return true; }
        }

        /// <summary>
        /// This panel provides the "Apply" button and the "Revert" button.
        /// </summary>
        public override bool CanRevert
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the template associated with this panel.
        /// </summary>
        /// <remarks>
        /// Values of any other template type are ignored.
        /// </remarks>
        public override DeviceTemplate Template
        {
            get { return _t; }
            set
            {
                // A template of any other type leaves _t unchanged instead of clearing it, while
                // null clears it.
                if (value == null || value is OnuNetworkParamsTemplate)
                    _t = value as OnuNetworkParamsTemplate;
            }
        }

        #endregion

        #region TemplatedControl overrides

        /// <summary>
        /// Determines whether this panel can edit the specified template type.
        /// </summary>
        /// <param name="pTemplate">The template to test.</param>
        /// <returns>True if template can be edited by this panel.</returns>
        public override bool CanEditTemplate(Template pTemplate)
        {
            return (pTemplate is OnuNetworkParamsTemplate);
        }

        /// <summary>
        /// Reverts the GUI to the defaults.
        /// </summary>
        public override void RevertWidgets()
        {
            // Without a template there are no values to show, so the widgets keep their current
            // state.
            if (_t == null) return;
            // Invoke blocks until RevertWidgetsGui has run on the thread that owns the panel. This
            // lets the call come from a worker thread, but the panel's handle must exist by then.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        /// <summary>
        /// Revert the widgets. Runs in the GUI thread.
        /// </summary>
        private void RevertWidgetsGui()
        {
            // While true, the ValueChanged and CheckedChanged handlers return early, so loading
            // the stored values into the widgets never writes them back to the template. Setting
            // the flag after the assignments would let each assignment overwrite the template.
            _suspendEvents = true;
            SpinnerEthType.Value = _t.VlanEthType;
            CheckBoxTagUp.Checked = _t.TagUpstream;
            CheckBoxTagDown.Checked = _t.TagDownstream;
            _suspendEvents = false;
        }

        /// <summary>
        /// Triggers the transmit thread to fetch all values from the device.
        /// This is used to refresh the GUI after the panel was opened if
        /// the user has edited something before selecting another panel.
        /// </summary>
        public override void StartPolling()
        {
            base.StartPolling();
            // A dirty template holds edits that were never applied. Reverting restores the stored
            // settings before the panel shows them again.
            if (_t != null && _t.Dirty)
            {
                // The Gui would not fetch all values. Do a revert.
                DoRevert();
            }
        }

        #endregion

        #region Private GUI callbacks

        /// <summary>
        /// Every change goes straight into the template; nothing reaches the device until Apply.
        /// </summary>
        private void SpinnerEthType_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
                return; // Suppress event when populating input fields.
            // The spinner is limited to 0 through 65535, so the cast to ushort keeps the whole
            // range. For example, 0xFFFF entered in hex is stored as 65535.
            _t.VlanEthType = (ushort)SpinnerEthType.Value;
        }

        private void CheckBoxTagUp_CheckedChanged(object pSender, System.EventArgs e)
        {
            if (_suspendEvents)
                return; // Suppress event when populating input fields.
            // _t is used without a null check, so this handler relies on a template having been
            // set before the user can edit.
            _t.TagUpstream = CheckBoxTagUp.Checked;
        }

        private void CheckBoxTagDown_CheckedChanged(object pSender, System.EventArgs e)
        {
            if (_suspendEvents)
                return; // Suppress event when populating input fields.
            _t.TagDownstream = CheckBoxTagDown.Checked;
        }

        #endregion

    }
}
