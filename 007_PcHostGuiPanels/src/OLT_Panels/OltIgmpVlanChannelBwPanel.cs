/*
 * Edits the per-VLAN table of group addresses and their bandwidths held in an
 * OltIgmpVlanChannelBwTemplate, one VID at a time, where the VID is chosen with SpinnerVid. Each
 * template entry keeps two parallel lists, GroupAddresses and GroupBws, and every edit here
 * changes both at the same index so that address i keeps bandwidth i. The add/delete buttons, the
 * clear button and file loading change only the template's entry, then RevertWidgets redraws the
 * list from it. DoApply and DoRevert move the entry for the current VID to and from the device
 * through the template, and changing the VID triggers DoRevert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates.OLT_Templates;
using Utilities;

namespace PcHostGui.Panels.OLT_Panels
{
    //========================================================================================================================================
    public class OltIgmpVlanChannelBwPanel : TemplatedControl
    {
        /// <summary>
        /// Inclusive bounds, compared as unsigned integers against IpAddress.Address, that decide
        /// whether the add/delete buttons are enabled.
        /// </summary>
        private const uint IP_MIN = 0xE0000100;
        private const uint IP_MAX = 0xEFFFFFFF;

        private Panel PanelAddSingle;
        private SharedControls.SpinnerWithUnits SpinnerVid;
        private Label LabelVid;
        private Button ButtonClearVid;
        private ListView ListViewMain;
        private Label LabelAddMode;
        private Panel PanelAddRange;
        private CompactIpV4Control IpRangeLow;
        private Label LabelIpRange;
        private Button ButtonAddDelRange;
        private CompactIpV4Control IpRangeHigh;
        private Label LabelIpRangeArrow;
        private Label LabelMaxNumberOfIps;
        private Label LabelNote;
        private Label LabelArchive;
        private Button ButtonSave;
        private Button ButtonLoad;
        private Label LabelDangerous;
        private Button ButtonDeleteAll;
        private SharedControls.SpinnerWithUnits SpinnerBwSingle;
        private Label LabelBwSingle;
        private CompactIpV4Control IpSingle;
        private Label LabelIpSingle;
        private Button ButtonAddDelSingle;
        private SharedControls.SpinnerWithUnits SpinnerBwRange;
        private Label LabelBwRange;
        /// <summary>
        /// Hides the base template field with the derived type, so the Template setter below only
        /// ever stores an OltIgmpVlanChannelBwTemplate or null.
        /// </summary>
        new private OltIgmpVlanChannelBwTemplate _t;
        private RadioButton RadioButtonAddModeSingle;
        private RadioButton RadioButtonAddModeRange;
        /// <summary>
        /// Stays null unless something assigns it, which is why Dispose checks it before disposing.
        /// </summary>
        private IContainer components = null;

	    //------------------------------------------------------------------------------------------------------------------------------------
	    public OltIgmpVlanChannelBwPanel()
            : base()
        {
            // The parameterless constructor builds the controls immediately.
            InitializeComponent();
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        public OltIgmpVlanChannelBwPanel(OltIgmpVlanChannelBwTemplate pTemplate) : base()
	    {
            // The template constructor does not build the controls: the control fields stay null
            // until FinishConstruction runs InitializeComponent.
            _t = pTemplate;
	    }

        //------------------------------------------------------------------------------------------------------------------------------------
        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Only the container is disposed here; the child controls in Controls are disposed by
            // the base control.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        //------------------------------------------------------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.SpinnerVid = new SharedControls.SpinnerWithUnits();
            this.LabelVid = new System.Windows.Forms.Label();
            this.ButtonClearVid = new System.Windows.Forms.Button();
            this.ListViewMain = new System.Windows.Forms.ListView();
            this.LabelMaxNumberOfIps = new System.Windows.Forms.Label();
            this.LabelNote = new System.Windows.Forms.Label();
            this.LabelArchive = new System.Windows.Forms.Label();
            this.ButtonSave = new System.Windows.Forms.Button();
            this.ButtonLoad = new System.Windows.Forms.Button();
            this.LabelDangerous = new System.Windows.Forms.Label();
            this.ButtonDeleteAll = new System.Windows.Forms.Button();
            this.LabelAddMode = new System.Windows.Forms.Label();
            this.RadioButtonAddModeSingle = new System.Windows.Forms.RadioButton();
            this.RadioButtonAddModeRange = new System.Windows.Forms.RadioButton();
            this.PanelAddSingle = new System.Windows.Forms.Panel();
            this.SpinnerBwSingle = new SharedControls.SpinnerWithUnits();
            this.LabelBwSingle = new System.Windows.Forms.Label();
            this.IpSingle = new Utilities.CompactIpV4Control();
            this.LabelIpSingle = new System.Windows.Forms.Label();
            this.ButtonAddDelSingle = new System.Windows.Forms.Button();
            this.PanelAddRange = new System.Windows.Forms.Panel();
            this.IpRangeHigh = new Utilities.CompactIpV4Control();
            this.IpRangeLow = new Utilities.CompactIpV4Control();
            this.LabelIpRangeArrow = new System.Windows.Forms.Label();
            this.SpinnerBwRange = new SharedControls.SpinnerWithUnits();
            this.LabelBwRange = new System.Windows.Forms.Label();
            this.LabelIpRange = new System.Windows.Forms.Label();
            this.ButtonAddDelRange = new System.Windows.Forms.Button();
            PanelAddSingle.SuspendLayout();
            PanelAddRange.SuspendLayout();
            SuspendLayout();
            // 
            // SpinnerVid
            // 
            SpinnerVid.LocalizableValues = new[] { "" };
            SpinnerVid.Location = new Point(72, 8);
            SpinnerVid.Maximum = new decimal(new[] { 4094, 0, 0, 0 });
            SpinnerVid.Minimum = new decimal(new[] { 0, 0, 0, 0 });
            SpinnerVid.Multiplier = new decimal(new[] { 0, 0, 0, 0 });
            SpinnerVid.Name = "SpinnerVid";
            SpinnerVid.Size = new Size(64, 20);
            SpinnerVid.TabIndex = 0;
            SpinnerVid.ThousandsSeparator = true;
            SpinnerVid.UnitsLabelWidth = 0;
            SpinnerVid.Value = new decimal(new[] { 0, 0, 0, 0 });
            SpinnerVid.ValueChanged += SpinnerVid_ValueChanged;
            // 
            // LabelVid
            // 
            LabelVid.Location = new Point(8, 8);
            LabelVid.Name = "LabelVid";
            LabelVid.Size = new Size(58, 20);
            LabelVid.TabIndex = 0;
            LabelVid.Text = "{strOltIgmpChBwNwVid}:";
            LabelVid.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ButtonClearVid
            // 
            ButtonClearVid.FlatStyle = FlatStyle.System;
            ButtonClearVid.Location = new Point(144, 8);
            ButtonClearVid.Name = "ButtonClearVid";
            ButtonClearVid.Size = new Size(75, 20);
            ButtonClearVid.TabIndex = 1;
            ButtonClearVid.Text = "{strOltIgmpChBwClrVid}";
            ButtonClearVid.Click += ButtonClearVid_Click;
            // 
            // ListViewMain
            // 
            ListViewMain.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            ListViewMain.Location = new Point(8, 32);
            ListViewMain.Name = "ListViewMain";
            ListViewMain.Size = new Size(480, 208);
            ListViewMain.TabIndex = 2;
            ListViewMain.View = View.List;
            ListViewMain.SelectedIndexChanged += ListViewMain_SelectedIndexChanged;
            // 
            // LabelMaxNumberOfIps
            // 
            LabelMaxNumberOfIps.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            LabelMaxNumberOfIps.Location = new Point(8, 272);
            LabelMaxNumberOfIps.Name = "LabelMaxNumberOfIps";
            LabelMaxNumberOfIps.Size = new Size(480, 16);
            LabelMaxNumberOfIps.TabIndex = 0;
            LabelMaxNumberOfIps.Text = "{strOltIgmpChBwLbl0}";
            LabelMaxNumberOfIps.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LabelNote
            // 
            LabelNote.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            LabelNote.Location = new Point(8, 296);
            LabelNote.Name = "LabelNote";
            LabelNote.Size = new Size(480, 16);
            LabelNote.TabIndex = 0;
            LabelNote.Text = "{strOltIgmpChBwLbl1}";
            LabelNote.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LabelArchive
            // 
            LabelArchive.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            LabelArchive.Location = new Point(8, 320);
            LabelArchive.Name = "LabelArchive";
            LabelArchive.Size = new Size(48, 23);
            LabelArchive.TabIndex = 0;
            LabelArchive.Text = "{strOltIgmpChBwArch}:";
            LabelArchive.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ButtonSave
            // 
            ButtonSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            ButtonSave.FlatStyle = FlatStyle.System;
            ButtonSave.Location = new Point(56, 320);
            ButtonSave.Name = "ButtonSave";
            ButtonSave.Size = new Size(96, 23);
            ButtonSave.TabIndex = 5;
            ButtonSave.Text = "{strOltIgmpChBwCmdSave}";
            ButtonSave.Click += ButtonSave_Click;
            // 
            // ButtonLoad
            // 
            ButtonLoad.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            ButtonLoad.FlatStyle = FlatStyle.System;
            ButtonLoad.Location = new Point(160, 320);
            ButtonLoad.Name = "ButtonLoad";
            ButtonLoad.Size = new Size(96, 23);
            ButtonLoad.TabIndex = 6;
            ButtonLoad.Text = "{strOltIgmpChBwCmdLoad}";
            ButtonLoad.Click += ButtonLoad_Click;
            // 
            // LabelDangerous
            // 
            LabelDangerous.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            LabelDangerous.Location = new Point(280, 320);
            LabelDangerous.Name = "LabelDangerous";
            LabelDangerous.Size = new Size(64, 23);
            LabelDangerous.TabIndex = 0;
            LabelDangerous.Text = "{strOltIgmpChBwDanger}:";
            LabelDangerous.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ButtonDeleteAll
            // 
            ButtonDeleteAll.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            ButtonDeleteAll.FlatStyle = FlatStyle.System;
            ButtonDeleteAll.Location = new Point(344, 320);
            ButtonDeleteAll.Name = "ButtonDeleteAll";
            ButtonDeleteAll.Size = new Size(144, 23);
            ButtonDeleteAll.TabIndex = 7;
            ButtonDeleteAll.Text = "{strOltIgmpChBwCmdDelAll}";
            ButtonDeleteAll.Click += ButtonDeleteAll_Click;
            // 
            // LabelAddMode
            // 
            LabelAddMode.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            LabelAddMode.Location = new Point(312, 8);
            LabelAddMode.Name = "LabelAddMode";
            LabelAddMode.Size = new Size(64, 20);
            LabelAddMode.TabIndex = 0;
            LabelAddMode.Text = "{strOltIgmpChBwAddMode}:";
            LabelAddMode.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // RadioButtonAddModeSingle
            // 
            RadioButtonAddModeSingle.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            RadioButtonAddModeSingle.Checked = true;
            RadioButtonAddModeSingle.Location = new Point(376, 8);
            RadioButtonAddModeSingle.Name = "RadioButtonAddModeSingle";
            RadioButtonAddModeSingle.Size = new Size(56, 20);
            RadioButtonAddModeSingle.TabIndex = 21;
            RadioButtonAddModeSingle.TabStop = true;
            RadioButtonAddModeSingle.Text = "{strOltIgmpChBwAddSngl}";
            RadioButtonAddModeSingle.CheckedChanged += ButtonAddModeSingle_CheckedChanged;
            // 
            // RadioButtonAddModeRange
            // 
            RadioButtonAddModeRange.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            RadioButtonAddModeRange.Location = new Point(432, 8);
            RadioButtonAddModeRange.Name = "RadioButtonAddModeRange";
            RadioButtonAddModeRange.Size = new Size(56, 20);
            RadioButtonAddModeRange.TabIndex = 22;
            RadioButtonAddModeRange.Text = "{strOltIgmpChBwAddRng}";
            // 
            // PanelAddSingle
            // 
            PanelAddSingle.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            PanelAddSingle.Controls.Add(SpinnerBwSingle);
            PanelAddSingle.Controls.Add(LabelBwSingle);
            PanelAddSingle.Controls.Add(IpSingle);
            PanelAddSingle.Controls.Add(LabelIpSingle);
            PanelAddSingle.Controls.Add(ButtonAddDelSingle);
            PanelAddSingle.Location = new Point(8, 244);
            PanelAddSingle.Name = "PanelAddSingle";
            PanelAddSingle.Size = new Size(480, 24);
            PanelAddSingle.TabIndex = 4;
            // 
            // SpinnerBwSingle
            // 
            SpinnerBwSingle.LocalizableValues = new[] { "Kbps" };
            SpinnerBwSingle.Location = new Point(336, 2);
            SpinnerBwSingle.Maximum = new decimal(new[] { 1000000, 0, 0, 0 });
            SpinnerBwSingle.Minimum = new decimal(new[] { 0, 0, 0, 0 });
            SpinnerBwSingle.Multiplier = new decimal(new[] { 0, 0, 0, 0 });
            SpinnerBwSingle.Name = "SpinnerBwSingle";
            SpinnerBwSingle.Size = new Size(120, 20);
            SpinnerBwSingle.TabIndex = 2;
            SpinnerBwSingle.ThousandsSeparator = true;
            SpinnerBwSingle.UnitsLabel = "Kbps";
            SpinnerBwSingle.UnitsLabelWidth = 32;
            SpinnerBwSingle.Value = new decimal(new[] { 1000000, 0, 0, 0 });
            // 
            // LabelBwSingle
            // 
            LabelBwSingle.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            LabelBwSingle.Location = new Point(272, 0);
            LabelBwSingle.Name = "LabelBwSingle";
            LabelBwSingle.Size = new Size(64, 23);
            LabelBwSingle.TabIndex = 0;
            LabelBwSingle.Text = "Bandwidth:";
            LabelBwSingle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // IpSingle
            // 
            IpSingle.Location = new Point(160, 2);
            IpSingle.Name = "IpSingle";
            IpSingle.TabIndex = 1;
            IpSingle.Text = "224.000.001.000";
            IpSingle.AddressChanged += IpSingle_AddressChanged;
            // 
            // LabelIpSingle
            // 
            LabelIpSingle.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            LabelIpSingle.Location = new Point(104, 0);
            LabelIpSingle.Name = "LabelIpSingle";
            LabelIpSingle.Size = new Size(56, 23);
            LabelIpSingle.TabIndex = 0;
            LabelIpSingle.Text = "Group IP:";
            LabelIpSingle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ButtonAddDelSingle
            // 
            ButtonAddDelSingle.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            ButtonAddDelSingle.FlatStyle = FlatStyle.System;
            ButtonAddDelSingle.Location = new Point(0, 0);
            ButtonAddDelSingle.Name = "ButtonAddDelSingle";
            ButtonAddDelSingle.Size = new Size(96, 23);
            ButtonAddDelSingle.TabIndex = 0;
            ButtonAddDelSingle.Text = "{strOltIgmpChBwCmdSngl}";
            ButtonAddDelSingle.Click += ButtonAddDelSingle_Click;
            // 
            // PanelAddRange
            // 
            PanelAddRange.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            PanelAddRange.Controls.Add(IpRangeHigh);
            PanelAddRange.Controls.Add(IpRangeLow);
            PanelAddRange.Controls.Add(LabelIpRangeArrow);
            PanelAddRange.Controls.Add(SpinnerBwRange);
            PanelAddRange.Controls.Add(LabelBwRange);
            PanelAddRange.Controls.Add(LabelIpRange);
            PanelAddRange.Controls.Add(ButtonAddDelRange);
            PanelAddRange.Location = new Point(8, 244);
            PanelAddRange.Name = "PanelAddRange";
            PanelAddRange.Size = new Size(480, 24);
            PanelAddRange.TabIndex = 3;
            PanelAddRange.Visible = false;
            // 
            // IpRangeHigh
            // 
            IpRangeHigh.Location = new Point(228, 2);
            IpRangeHigh.Name = "IpRangeHigh";
            IpRangeHigh.Size = new Size(90, 20);
            IpRangeHigh.TabIndex = 2;
            IpRangeHigh.Text = "224.000.001.000";
            IpRangeHigh.AddressChanged += IpRangeHigh_AddressChanged;
            // 
            // IpRangeLow
            // 
            IpRangeLow.Location = new Point(124, 2);
            IpRangeLow.Name = "IpRangeLow";
            IpRangeLow.Size = new Size(90, 20);
            IpRangeLow.TabIndex = 1;
            IpRangeLow.Text = "224.000.001.000";
            IpRangeLow.AddressChanged += IpRangeLow_AddressChanged;
            // 
            // LabelIpRangeArrow
            // 
            LabelIpRangeArrow.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            LabelIpRangeArrow.Font = new Font("Wingdings", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(2)));
            LabelIpRangeArrow.Location = new Point(216, 0);
            LabelIpRangeArrow.Name = "LabelIpRangeArrow";
            LabelIpRangeArrow.Size = new Size(12, 23);
            LabelIpRangeArrow.TabIndex = 0;
            LabelIpRangeArrow.Text = "è";
            LabelIpRangeArrow.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // SpinnerBwRange
            // 
            SpinnerBwRange.LocalizableValues = new[] { "{strKbps}" };
            SpinnerBwRange.Location = new Point(356, 2);
            SpinnerBwRange.Maximum = new decimal(new[] { 1000000, 0, 0, 0 });
            SpinnerBwRange.Minimum = new decimal(new[] { 0, 0, 0, 0 });
            SpinnerBwRange.Multiplier = new decimal(new[] { 0, 0, 0, 0 });
            SpinnerBwRange.Name = "SpinnerBwRange";
            SpinnerBwRange.Size = new Size(120, 20);
            SpinnerBwRange.TabIndex = 3;
            SpinnerBwRange.ThousandsSeparator = true;
            SpinnerBwRange.UnitsLabel = "{strKbps}";
            SpinnerBwRange.UnitsLabelWidth = 32;
            SpinnerBwRange.Value = new decimal(new[] { 1000000, 0, 0, 0 });
            // 
            // LabelBwRange
            // 
            LabelBwRange.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            LabelBwRange.Location = new Point(324, 0);
            LabelBwRange.Name = "LabelBwRange";
            LabelBwRange.Size = new Size(32, 23);
            LabelBwRange.TabIndex = 0;
            LabelBwRange.Text = "{strOltIgmpChBwBw}:";
            LabelBwRange.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LabelIpRange
            // 
            LabelIpRange.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            LabelIpRange.Location = new Point(104, 0);
            LabelIpRange.Name = "LabelIpRange";
            LabelIpRange.Size = new Size(24, 23);
            LabelIpRange.TabIndex = 0;
            LabelIpRange.Text = "{strIpShort}:";
            LabelIpRange.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ButtonAddDelRange
            // 
            ButtonAddDelRange.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            ButtonAddDelRange.FlatStyle = FlatStyle.System;
            ButtonAddDelRange.Location = new Point(0, 0);
            ButtonAddDelRange.Name = "ButtonAddDelRange";
            ButtonAddDelRange.Size = new Size(96, 23);
            ButtonAddDelRange.TabIndex = 0;
            ButtonAddDelRange.Text = "{strOltIgmpChBwCmdRng}";
            ButtonAddDelRange.Click += ButtonAddDelRange_Click;
            // 
            // OltIgmpVlanChannelBwPanel
            // 
            Controls.Add(PanelAddRange);
            Controls.Add(PanelAddSingle);
            Controls.Add(RadioButtonAddModeRange);
            Controls.Add(RadioButtonAddModeSingle);
            Controls.Add(LabelAddMode);
            Controls.Add(ButtonDeleteAll);
            Controls.Add(LabelDangerous);
            Controls.Add(ButtonLoad);
            Controls.Add(ButtonSave);
            Controls.Add(LabelArchive);
            Controls.Add(LabelNote);
            Controls.Add(LabelMaxNumberOfIps);
            Controls.Add(ListViewMain);
            Controls.Add(ButtonClearVid);
            Controls.Add(SpinnerVid);
            Controls.Add(LabelVid);
            DockPadding.All = 4;
            Name = "OltIgmpVlanChannelBwPanel";
            Size = new Size(496, 352);
            PanelAddSingle.ResumeLayout(false);
            PanelAddRange.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        //------------------------------------------------------------------------------------------------------------------------------------
        public override bool CanApply { get { return true; } }

        //------------------------------------------------------------------------------------------------------------------------------------
        public override bool CanRevert { get { return true; } }

        //------------------------------------------------------------------------------------------------------------------------------------
        public override Templates.DeviceTemplate Template
        {
            // A value of another template type is ignored and leaves the current template in
            // place, while null clears it.
            get { return _t; }
            set { if (value == null || value is OltIgmpVlanChannelBwTemplate) _t = value as OltIgmpVlanChannelBwTemplate; }
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        public override bool CanEditTemplate(Templates.Template pTemplate)
        {
            return pTemplate is OltIgmpVlanChannelBwTemplate;
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        public override void RevertWidgets()
        {
            // With no template there is nothing to show.
            if (_t == null)
                return;
            // Invoke runs the list rebuild on the thread that owns the control, so this method can
            // also be called from a non-GUI thread.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void RevertWidgetsGui()
        {
            // The decimal VID from the spinner is limited to 0..4094 by the spinner's range, so
            // the ushort cast cannot overflow.
            OltIgmpVlanChannelBwTemplate.Entry vEntry = _t.GetEntryForVid((ushort)SpinnerVid.Value);
            ListViewMain.BeginUpdate();
            ListViewMain.Items.Clear();
            // Each row's text is "address : bandwidth units", and
            // ListViewMain_SelectedIndexChanged reads the address back from the text before the
            // first colon, so both must change together.
            if (vEntry != null)
                for (int i = 0; i < vEntry.GroupAddresses.Count; i++)
                    ListViewMain.Items.Add(vEntry.GroupAddresses[i] + " : " + vEntry.GroupBws[i] + " " + Loc.Str("strKbps"));
            ListViewMain.EndUpdate();
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        public override void StartPolling()
        {
            // The base polling starts first, then the entry for the VID shown now is read from the
            // device.
            base.StartPolling();
            DoRevert();
        }
        //------------------------------------------------------------------------------------------------------------------------------------
        public override void DoApply()
        {
            // Only the entry for the selected VID is written; entries edited under other VIDs are
            // not applied by this call.
            _t.ApplyOneEntry((ushort)SpinnerVid.Value);
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        public override void DoRevert()
        {
            // RevertOneEntry reports whether the entry for this VID could be read. When it is
            // false, the list and both add panels are disabled so that nothing can be edited.
            bool vValid = _t.RevertOneEntry((ushort)SpinnerVid.Value);
            ListViewMain.Enabled = vValid;
            PanelAddSingle.Enabled = vValid;
            PanelAddRange.Enabled = vValid;
            // When vValid is true, the list is not refilled here.
            if (!vValid)
                ListViewMain.Items.Clear();
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void ButtonAddModeSingle_CheckedChanged(object pSender, EventArgs e)
        {
            // Only this radio button is wired, but both radio buttons share one container, so
            // checking Range unchecks Single and this handler still runs. The two add panels sit
            // at the same location, and exactly one of them is shown.
            PanelAddSingle.Visible = RadioButtonAddModeSingle.Checked;
            PanelAddRange.Visible = !PanelAddSingle.Visible;
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void IpSingle_AddressChanged(object pSender, EventArgs e)
        {
            uint ip = IpSingle.Address.Address;
            // The button is enabled only when the address falls within IP_MIN..IP_MAX, bounds
            // included.
            ButtonAddDelSingle.Enabled = ip >= IP_MIN && ip <= IP_MAX;
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void IpRangeLow_AddressChanged(object pSender, EventArgs e)
        {
            uint ipLo = IpRangeLow.Address.Address;
            uint ipHi = IpRangeHigh.Address.Address;
            // Both ends must lie within the bounds and low must not exceed high. For example, low
            // = IP_MIN + 5 and high = IP_MIN + 2 disables the button, even though both are in
            // range.
            ButtonAddDelRange.Enabled = ipLo >= IP_MIN && ipHi <= IP_MAX && ipLo <= ipHi;
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void IpRangeHigh_AddressChanged(object pSender, EventArgs e)
        {
            uint ipLo = IpRangeLow.Address.Address;
            uint ipHi = IpRangeHigh.Address.Address;
            ButtonAddDelRange.Enabled = ipLo >= IP_MIN && ipHi <= IP_MAX && ipLo <= ipHi;
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void ButtonClearVid_Click(object pSender, EventArgs e)
        {
            // Clearing changes only the template's entry; the device keeps its table until DoApply
            // runs.
            OltIgmpVlanChannelBwTemplate.Entry vEntry = _t.GetEntryForVid((ushort)SpinnerVid.Value);
            if (vEntry != null)
            {
                vEntry.GroupAddresses.Clear();
                vEntry.GroupBws.Clear();
            }
            RevertWidgets();
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void SpinnerVid_ValueChanged(object pSender, EventArgs e)
        {
            DoRevert();
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void ButtonAddDelSingle_Click(object pSender, EventArgs e)
        {
            // With no entry for this VID, the click only redraws the list.
            OltIgmpVlanChannelBwTemplate.Entry vEntry = _t.GetEntryForVid((ushort)SpinnerVid.Value);
            if (vEntry != null)
            {
                IpAddress vIpAddress = IpSingle.Address;
                uint vBw = (uint)SpinnerBwSingle.Value;
                // IndexOf matches by IpAddress equality, so an address that is already listed
                // counts as a hit even if it is a different instance.
                int vIndex = vEntry.GroupAddresses.IndexOf(vIpAddress);
                // The button toggles: a listed address is removed together with its bandwidth, so
                // changing an existing bandwidth takes two clicks, one to remove the address and
                // one to add it again.
                if (vIndex >= 0)
                {
                    vEntry.GroupAddresses.RemoveAt(vIndex);
                    vEntry.GroupBws.RemoveAt(vIndex);
                }
                else
                {
                    // The new pair is appended first and then both lists are re-sorted together.
                    vEntry.GroupAddresses.Add(vIpAddress);
                    vEntry.GroupBws.Add(vBw);
                    IpAddress[] vArrIpAddresses = vEntry.GroupAddresses.ToArray();
                    uint[] vArrBws = vEntry.GroupBws.ToArray();
                    // Array.Sort with keys and items reorders the bandwidths in step with the
                    // addresses. For example, addresses [A, C, B] with bandwidths [10, 30, 20],
                    // where A < B < C, become [A, B, C] and [10, 20, 30].
                    Array.Sort<IpAddress, uint>(vArrIpAddresses, vArrBws);
                    vEntry.GroupAddresses = new List<IpAddress>(vArrIpAddresses);
					vEntry.GroupBws = new List<uint>(vArrBws);
                }
            }
            RevertWidgets();
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void ButtonAddDelRange_Click(object pSender, EventArgs e)
        {
            // Each address from low to high is toggled one by one.
            OltIgmpVlanChannelBwTemplate.Entry vEntry = _t.GetEntryForVid((ushort)SpinnerVid.Value);
            if (vEntry != null)
            {
                uint vBw = (uint)SpinnerBwRange.Value;
                uint ipHi = IpRangeHigh.Address.Address;
                uint ipLo = IpRangeLow.Address.Address;
                // The loop bounds come from the same fields the enable check uses, so when the
                // button was enabled, low <= high and high <= IP_MAX.
                for (uint ip = ipLo; ip <= ipHi; ip++)
                {
                    IpAddress vIpAddress = new IpAddress(ip);
                    int vIndex = vEntry.GroupAddresses.IndexOf(vIpAddress);
                    // For example, if only low+1 is listed and the range is low..low+2, then low
                    // and low+2 are added with the range bandwidth and low+1 is removed.
                    if (vIndex >= 0)
                    {
                        vEntry.GroupAddresses.RemoveAt(vIndex);
                        vEntry.GroupBws.RemoveAt(vIndex);
                    }
                    else
                    {
                        vEntry.GroupAddresses.Add(vIpAddress);
                        vEntry.GroupBws.Add(vBw);
                    }
                }
                // The sort runs once after the whole range, with the same paired-array reordering
                // as the single add.
                IpAddress[] vArrIpAddresses = vEntry.GroupAddresses.ToArray();
                uint[] vArrBws = vEntry.GroupBws.ToArray();
                Array.Sort<IpAddress, uint>(vArrIpAddresses, vArrBws);
                vEntry.GroupAddresses = new List<IpAddress>(vArrIpAddresses);
				vEntry.GroupBws = new List<uint>(vArrBws);
            }
            RevertWidgets();
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void ListViewMain_SelectedIndexChanged(object pSender, EventArgs e)
        {
            // The extremes start reversed so that an empty selection leaves vLo > vHi and returns
            // early.
            int vLo = int.MaxValue;
            int vHi = int.MinValue;
            foreach (int i in ListViewMain.SelectedIndices)
            {
                if (i < vLo)
                    vLo = i;
                if (i > vHi)
                    vHi = i;
            }
            if (vLo > vHi)
                return;
            // The address is the row text before the first colon, as written by RevertWidgetsGui.
            string s = ListViewMain.Items[vLo].Text;
            IpAddress ipLo = IpAddress.Parse(s.Substring(0, s.IndexOf(':')));
            s = ListViewMain.Items[vHi].Text;
            IpAddress ipHi = IpAddress.Parse(s.Substring(0, s.IndexOf(':')));
            // The first selected row fills both the single address and the range low, and the last
            // selected row fills the range high, so a following add/delete click acts on that
            // selection.
            IpSingle.Address = ipLo;
            IpRangeLow.Address = ipLo;
            IpRangeHigh.Address = ipHi;
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void ButtonDeleteAll_Click(object pSender, EventArgs e)
        {
            // Nothing is deleted unless the user confirms with OK.
            if (MessageBox.Show(this, Loc.Str("strOltIgmpChBwDelAllWarn"), Loc.Str("strOltIgmpChBwDelAllWarnTitle"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                // This acts through the template's OLT functions, not the entry lists, and
                // DoRevert then re-reads the current VID so that the view shows the result.
                _t.Olt.Functions.DeleteAllIgmpChannelBandwidths();
                DoRevert();
            }
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void ButtonSave_Click(object pSender, EventArgs e)
        {
            ushort vVid = (ushort)SpinnerVid.Value;
            OltIgmpVlanChannelBwTemplate.Entry vEntry = _t.GetEntryForVid(vVid);
            // With no entry for the VID, no dialog opens and nothing is written.
            if (vEntry != null)
            {
                SaveFileDialog vDlg = new SaveFileDialog();
                vDlg.Filter = Loc.Str("strTxtFilter");
                vDlg.FileName = Loc.Str("strOltIgmpChBwTxtDefault", vVid);
                if (vDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Each pair is written as "address:bandwidth", one per line, which is the
                    // format ButtonLoad_Click parses.
                    StreamWriter vWriter = new StreamWriter(vDlg.OpenFile());
                    for (int i = 0; i < vEntry.GroupAddresses.Count; i++)
                        vWriter.WriteLine("{0}:{1}", vEntry.GroupAddresses[i], vEntry.GroupBws[i]);
                    vWriter.Close();
                }
            }
        }

        //------------------------------------------------------------------------------------------------------------------------------------
        private void ButtonLoad_Click(object pSender, EventArgs e)
        {
            ushort vVid = (ushort)SpinnerVid.Value;
            OltIgmpVlanChannelBwTemplate.Entry vEntry = _t.GetEntryForVid(vVid);
            if (vEntry != null)
            {
                OpenFileDialog vDlg = new OpenFileDialog();
                vDlg.Filter = Loc.Str("strTxtFilter");
                // The default file name is built from a localized format string with the VID
                // passed in.
                vDlg.FileName = Loc.Str("strOltIgmpChBwTxtDefault", vVid);
                if (vDlg.ShowDialog(this) == DialogResult.OK)
                {
                    StreamReader vReader = new StreamReader(vDlg.OpenFile());
                    try
                    {
                        // The lines are read into new lists that replace the entry's only once the
                        // whole file is read, so a file that fails partway leaves the entry as it
                        // was, and the error is shown.
                        List<IpAddress> vAddresses = new List<IpAddress>();
                        List<uint> vBws = new List<uint>();
                        string s;
                        while ((s = vReader.ReadLine()) != null)
                        {
                            // Each line has the form "address:bandwidth", the same format
                            // ButtonSave_Click writes; a line without a colon throws on vSplit[1]
                            // and fails the load.
                            string[] vSplit = s.Split(':');
                            vAddresses.Add(IpAddress.Parse(vSplit[0]));
                            vBws.Add(uint.Parse(vSplit[1]));
                        }
                        // The loaded lists are not re-sorted, so the rows appear in the file's
                        // order.
                        vEntry.GroupAddresses = vAddresses;
                        vEntry.GroupBws = vBws;
                    }
                    catch (Exception ex) { ExceptionDialog.ShowDialog(this, ex); }
                    finally
                    {
                        // The reader is closed and the list redrawn whether the load succeeded or
                        // failed.
                        vReader.Close();
                        RevertWidgets();
                    }
                }
            }
        }

	    //------------------------------------------------------------------------------------------------------------------------------------
    }
    //========================================================================================================================================
}
