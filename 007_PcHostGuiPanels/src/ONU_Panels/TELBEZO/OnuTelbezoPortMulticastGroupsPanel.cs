/*
 * Shows the multicast groups held in an OnuTelbezoPortMulticastGroupsTemplate as rows of a
 * ListView, and lets the user add or delete one group at a time through the user ID, DA, VID and
 * SA widgets below the list. RevertWidgetsGui rebuilds the list from _t.Groups in order, so a
 * row's index matches its position in Groups, which the delete path relies on. The classification
 * combo box applies one type to every group at once, and _suspendEvents keeps programmatic index
 * changes from retyping the groups. Every widget change checks whether the current values match a
 * row and switches the button between Del and Add.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Utilities;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO {
    /// <summary>
    /// Panel for editing TELBEZO ONU "Port Multicast Groups".  This panel can also be displayed
    /// for xPON ONUs, because the command format is the same.  The different ONU model
    /// definitions handle the differences between the two.
    /// </summary>
    public class OnuTelbezoPortMulticastGroupsPanel : TemplatedControl {
        private Label _lblTop;
        private Button _btnAddDel;
        private ListView _lstMain;
        private LinkLabel _lnkLblClr;
        private ColumnHeader _colUserId;
        private ColumnHeader _colDa;
        private ColumnHeader _colSa;
        private ColumnHeader _colVid;

        private Label _lblUserId;
        private Label _lblUserHex;
        private SharedControls.SpinnerWithUnits _spinUserId;
        private Label _lblDa;
        private Panel _pnlVid;
        private Label _lblVidHex;
        private SharedControls.SpinnerWithUnits _spinVid;
        private Label _lblVid;
        private Panel _pnlSa;
        private MacAddrControl _macSa;
        private Label _lblSa;
        private Label _lblType;
        private ComboBox _comboType;
        private MacAddrControl _macDa;

        /// <summary>
        /// Template being edited; the panel reads and writes its Groups list directly, and only
        /// RevertWidgets and StartPolling check it for null.
        /// </summary>
        private OnuTelbezoPortMulticastGroupsTemplate _t;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// True while the panel sets widgets itself; _comboType_SelectedIndexChanged then only
        /// shows or hides panels and leaves the groups' types alone.
        /// </summary>
        private bool _suspendEvents = false;

        public OnuTelbezoPortMulticastGroupsPanel() : base() {
            InitializeComponent();
        }

        /// <summary>
        /// Does not build the controls; FinishConstruction must be called before the panel is used,
        /// since it runs InitializeComponent.
        /// </summary>
        public OnuTelbezoPortMulticastGroupsPanel(OnuTelbezoPortMulticastGroupsTemplate pTemplate) {
            _t = pTemplate;
        }

        public override void FinishConstruction() {
            InitializeComponent();
            // Setting the index raises _comboType_SelectedIndexChanged. That shows or hides the
            // VID and SA panels; the groups in _t keep their own classification.
            _suspendEvents = true;
            _comboType.SelectedIndex = 0;
            _suspendEvents = false;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this._lstMain = new ListView();
            this._colUserId = new ColumnHeader();
            this._colDa = new ColumnHeader();
            this._colVid = new ColumnHeader();
            this._colSa = new ColumnHeader();
            this._lblTop = new Label();
            this._lnkLblClr = new LinkLabel();
            this._btnAddDel = new Button();
            this._lblUserId = new Label();
            this._lblUserHex = new Label();
            this._spinUserId = new SharedControls.SpinnerWithUnits();
            this._lblDa = new Label();
            this._pnlVid = new Panel();
            this._lblVidHex = new Label();
            this._spinVid = new SharedControls.SpinnerWithUnits();
            this._lblVid = new Label();
            this._pnlSa = new Panel();
            this._macSa = new MacAddrControl();
            this._lblSa = new Label();
            this._lblType = new Label();
            this._comboType = new ComboBox();
            this._macDa = new MacAddrControl();
            this._pnlVid.SuspendLayout();
            this._pnlSa.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lstMain
            // 
            this._lstMain.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this._lstMain.Columns.AddRange(new ColumnHeader[] {
                                                                        this._colUserId,
                                                                        this._colDa,
                                                                        this._colVid,
                                                                        this._colSa});
            this._lstMain.FullRowSelect = true;
            this._lstMain.HideSelection = false;
            this._lstMain.Location = new Point(8, 56);
            this._lstMain.MultiSelect = false;
            this._lstMain.Name = "_lstMain";
            this._lstMain.Size = new Size(480, 240);
            this._lstMain.TabIndex = 2;
            this._lstMain.View = View.Details;
            this._lstMain.SelectedIndexChanged += new System.EventHandler(this._lstMain_SelectedIndexChanged);
            // 
            // _colUserId
            // 
            this._colUserId.Text = "{strOnuTelbezoPortMcastGrpsUserId}";
            this._colUserId.Width = 84;
            // 
            // _colDa
            // 
            this._colDa.Text = "{strDa}";
            this._colDa.Width = 124;
            // 
            // _colVid
            // 
            this._colVid.Text = "{strVid}";
            this._colVid.Width = 80;
            // 
            // _colSa
            // 
            this._colSa.Text = "{strSa}";
            this._colSa.Width = 117;
            // 
            // _lblTop
            // 
            this._lblTop.Location = new Point(8, 36);
            this._lblTop.Name = "_lblTop";
            this._lblTop.Size = new Size(188, 20);
            this._lblTop.TabIndex = 0;
            this._lblTop.Text = "{strOnuTelbezoPortMcastGrpsTop}";
            this._lblTop.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _lnkLblClr
            // 
            this._lnkLblClr.ActiveLinkColor = Color.Green;
            this._lnkLblClr.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this._lnkLblClr.Location = new Point(316, 36);
            this._lnkLblClr.Name = "_lnkLblClr";
            this._lnkLblClr.Size = new Size(172, 20);
            this._lnkLblClr.TabIndex = 1;
            this._lnkLblClr.TabStop = true;
            this._lnkLblClr.Text = "{strOnuTelbezoPortMcastGrpsClr}";
            this._lnkLblClr.TextAlign = ContentAlignment.MiddleRight;
            this._lnkLblClr.VisitedLinkColor = Color.Blue;
            this._lnkLblClr.LinkClicked += new LinkLabelLinkClickedEventHandler(this._lnkLblClr_LinkClicked);
            // 
            // _btnAddDel
            // 
            this._btnAddDel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._btnAddDel.FlatStyle = FlatStyle.System;
            this._btnAddDel.Location = new Point(272, 300);
            this._btnAddDel.Name = "_btnAddDel";
            this._btnAddDel.Size = new Size(80, 20);
            this._btnAddDel.TabIndex = 5;
            this._btnAddDel.Text = "{strDel}";
            this._btnAddDel.Click += new System.EventHandler(this._btnAddDel_Click);
            // 
            // _lblUserId
            // 
            this._lblUserId.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._lblUserId.Location = new Point(8, 300);
            this._lblUserId.Name = "_lblUserId";
            this._lblUserId.Size = new Size(56, 20);
            this._lblUserId.TabIndex = 0;
            this._lblUserId.Text = "{strOnuTelbezoPortMcastGrpsUserId}:";
            this._lblUserId.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _lblUserHex
            // 
            this._lblUserHex.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._lblUserHex.Location = new Point(64, 300);
            this._lblUserHex.Name = "_lblUserHex";
            this._lblUserHex.Size = new Size(16, 20);
            this._lblUserHex.TabIndex = 0;
            this._lblUserHex.Text = "0x";
            this._lblUserHex.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _spinUserId
            // 
            this._spinUserId.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._spinUserId.Hexadecimal = true;
            this._spinUserId.Location = new Point(80, 300);
            this._spinUserId.Maximum = new Decimal(new int[] {
                                                                 4095,
                                                                 0,
                                                                 0,
                                                                 0});
            this._spinUserId.Minimum = new Decimal(new int[] {
                                                                 0,
                                                                 0,
                                                                 0,
                                                                 0});
            this._spinUserId.Multiplier = new Decimal(new int[] {
                                                                    0,
                                                                    0,
                                                                    0,
                                                                    0});
            this._spinUserId.Name = "_spinUserId";
            this._spinUserId.Size = new Size(56, 20);
            this._spinUserId.TabIndex = 3;
            this._spinUserId.ThousandsSeparator = true;
            this._spinUserId.UnitsLabelWidth = 0;
            this._spinUserId.Value = new Decimal(new int[] {
                                                               0,
                                                               0,
                                                               0,
                                                               0});
            this._spinUserId.ValueChanged += new System.EventHandler(this._spinUserId_ValueChanged);
            // 
            // _lblDa
            // 
            this._lblDa.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._lblDa.Location = new Point(140, 300);
            this._lblDa.Name = "_lblDa";
            this._lblDa.Size = new Size(24, 20);
            this._lblDa.TabIndex = 0;
            this._lblDa.Text = "{strDaShort}:";
            this._lblDa.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _pnlVid
            // 
            this._pnlVid.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._pnlVid.Controls.Add(this._lblVidHex);
            this._pnlVid.Controls.Add(this._spinVid);
            this._pnlVid.Controls.Add(this._lblVid);
            this._pnlVid.Location = new Point(8, 324);
            this._pnlVid.Name = "_pnlVid";
            this._pnlVid.Size = new Size(128, 20);
            this._pnlVid.TabIndex = 6;
            this._pnlVid.Visible = false;
            // 
            // _lblVidHex
            // 
            this._lblVidHex.Location = new Point(56, 0);
            this._lblVidHex.Name = "_lblVidHex";
            this._lblVidHex.Size = new Size(16, 20);
            this._lblVidHex.TabIndex = 0;
            this._lblVidHex.Text = "0x";
            this._lblVidHex.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _spinVid
            // 
            this._spinVid.Hexadecimal = true;
            this._spinVid.Location = new Point(72, 0);
            this._spinVid.Maximum = new Decimal(new int[] {
                                                              4095,
                                                              0,
                                                              0,
                                                              0});
            this._spinVid.Minimum = new Decimal(new int[] {
                                                              0,
                                                              0,
                                                              0,
                                                              0});
            this._spinVid.Multiplier = new Decimal(new int[] {
                                                                 0,
                                                                 0,
                                                                 0,
                                                                 0});
            this._spinVid.Name = "_spinVid";
            this._spinVid.Size = new Size(56, 20);
            this._spinVid.TabIndex = 0;
            this._spinVid.ThousandsSeparator = true;
            this._spinVid.UnitsLabelWidth = 0;
            this._spinVid.Value = new Decimal(new int[] {
                                                            0,
                                                            0,
                                                            0,
                                                            0});
            this._spinVid.ValueChanged += new System.EventHandler(this._spinVid_ValueChanged);
            // 
            // _lblVid
            // 
            this._lblVid.Location = new Point(0, 0);
            this._lblVid.Name = "_lblVid";
            this._lblVid.Size = new Size(56, 20);
            this._lblVid.TabIndex = 0;
            this._lblVid.Text = "{strVid}:";
            this._lblVid.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _pnlSa
            // 
            this._pnlSa.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._pnlSa.Controls.Add(this._macSa);
            this._pnlSa.Controls.Add(this._lblSa);
            this._pnlSa.Location = new Point(140, 324);
            this._pnlSa.Name = "_pnlSa";
            this._pnlSa.Size = new Size(124, 20);
            this._pnlSa.TabIndex = 7;
            this._pnlSa.Visible = false;
            // 
            // _macSa
            // 
            this._macSa.Location = new Point(24, 0);
            this._macSa.Name = "_macSa";
            this._macSa.TabIndex = 0;
            this._macSa.Text = "000000000000";
            this._macSa.TextChanged += new System.EventHandler(this._macSa_TextChanged);
            // 
            // _lblSa
            // 
            this._lblSa.Location = new Point(0, 0);
            this._lblSa.Name = "_lblSa";
            this._lblSa.Size = new Size(24, 20);
            this._lblSa.TabIndex = 0;
            this._lblSa.Text = "{strSaShort}";
            this._lblSa.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _lblType
            // 
            this._lblType.Location = new Point(8, 8);
            this._lblType.Name = "_lblType";
            this._lblType.Size = new Size(144, 20);
            this._lblType.TabIndex = 0;
            this._lblType.Text = "{strOnuTelbezoPortMcastGrpsClasif}:";
            this._lblType.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _comboType
            // 
            this._comboType.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboType.Items.AddRange(new object[] {
                                                            "User ID and DA",
                                                            "User ID and DA + VLAN ID",
                                                            "User ID and DA + SA (IGMPv3)"});
            this._comboType.Location = new Point(152, 8);
            this._comboType.Name = "_comboType";
            this._comboType.Size = new Size(208, 21);
            this._comboType.TabIndex = 0;
            this._comboType.SelectedIndexChanged += new System.EventHandler(this._comboType_SelectedIndexChanged);
            // 
            // _macDa
            // 
            this._macDa.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._macDa.Location = new Point(164, 300);
            this._macDa.Name = "_macDa";
            this._macDa.TabIndex = 4;
            this._macDa.Text = "000000000000";
            this._macDa.TextChanged += new System.EventHandler(this._macDa_TextChanged);
            // 
            // OnuTelbezoPortMulticastGroupsPanel
            // 
            this.Controls.Add(this._macDa);
            this.Controls.Add(this._comboType);
            this.Controls.Add(this._lblType);
            this.Controls.Add(this._pnlSa);
            this.Controls.Add(this._pnlVid);
            this.Controls.Add(this._lblDa);
            this.Controls.Add(this._lblUserHex);
            this.Controls.Add(this._spinUserId);
            this.Controls.Add(this._lblUserId);
            this.Controls.Add(this._lnkLblClr);
            this.Controls.Add(this._btnAddDel);
            this.Controls.Add(this._lblTop);
            this.Controls.Add(this._lstMain);
            this.DockPadding.All = 4;
            this.Name = "OnuTelbezoPortMulticastGroupsPanel";
            this.Size = new Size(496, 352);
            this._pnlVid.ResumeLayout(false);
            this._pnlSa.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Both are always true, so apply and revert are offered whatever the widgets hold.
        /// </summary>
        public override bool CanApply {
            get { return true; }
        }

        public override bool CanRevert {
            get { return true; }
        }

        public override DeviceTemplate Template {
            get {
                return _t;
            }
            set {
                // A template of any other type is ignored and the previous _t is kept; null clears
                // it.
                if (value == null || value is OnuTelbezoPortMulticastGroupsTemplate) {
                    _t = value as OnuTelbezoPortMulticastGroupsTemplate;
                }
            }
        }

        public override bool CanEditTemplate(Template pTemplate) {
            return pTemplate is OnuTelbezoPortMulticastGroupsTemplate;
        }

        public override void RevertWidgets() {
            if (_t == null) return;
            // Invoke runs the rebuild on the thread that owns the control, so callers on other
            // threads can use this method.
            Invoke(new MethodInvoker(this.RevertWidgetsGui));
        }

        /// <summary>
        /// Revert the contents of the GUI display.  This method must be run on the main GUI thread.
        /// </summary>
        private void RevertWidgetsGui() {
            // Set first because assigning _comboType below would otherwise retype every group and
            // call this method again.
            _suspendEvents = true;
            _lstMain.BeginUpdate();
            _lstMain.Items.Clear();
            foreach (TelbezoOnuPortMulticastGroup pGroup in _t.Groups) {
                // Make all the strings for the ListView
                string sUserId = "0x" + pGroup.UserVid.ToString("X4");
                string sDa = pGroup.Da.ToString();
                // The VID and SA columns stay empty unless the group's type uses them.
                string sVid = (pGroup.Type == TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndVlan) ? 
                    "0x" + pGroup.Vlan.ToString("X4") : "";
                string sSa = (pGroup.Type == TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndSa) ?
                    pGroup.Sa.ToString() : "";

                // Create the item, store the whole group as the item's tag field, and add to the list
                ListViewItem pItem = new ListViewItem(new string[] {sUserId, sDa, sVid, sSa} );
                pItem.Tag = pGroup;
                _lstMain.Items.Add(pItem);

                // Set the group type combo box to the correct value
                this._comboType.SelectedIndex = (int) pGroup.Type;
            }
            _lstMain.EndUpdate();
            UpdateButtonText();
            _suspendEvents = false;
        }

        public override void StartPolling() {
            base.StartPolling();
            // DoRevert runs only when the template reports Dirty.
            if (_t != null && _t.Dirty) {
                DoRevert();
            }
        }

        public override void DoApply() {
            // base.DoApply runs first, and DoRevert follows it.
            base.DoApply ();
            DoRevert();
        }

        /// <summary>
        /// Update button text so that it says "Del" when the current widget settings are already
        /// in the list anywhere, and it says "Add" when the current settings are not in the list.
        /// </summary>
        private void UpdateButtonText() {
            TelbezoOnuPortMulticastGroup pCurrGroup = GetCurrentGroup();
            foreach (ListViewItem pItem in _lstMain.Items) {
                // Equals receives the group stored as the row's Tag, so the widget values,
                // including the type, are compared with a template group.
                if (pCurrGroup.Equals(pItem.Tag)) {
                    _btnAddDel.Text = Loc.Str("strDel");
                    return;
                }
            }
            _btnAddDel.Text = Loc.Str("strAdd");
        }

        /// <summary>
        /// Get a TelbezoOnuPortMulticastGroup object containing the current values from
        /// the widgets on the GUI.
        /// </summary>
        private TelbezoOnuPortMulticastGroup GetCurrentGroup() {
            TelbezoOnuPortMulticastGroup pCurrGroup = new TelbezoOnuPortMulticastGroup();
            // VID and SA are copied even when the type hides their panels, so hidden widget values
            // are still part of the group.
            pCurrGroup.Type = (TelbezoOnuPortMulticastGroupTypes) (this._comboType.SelectedIndex);
            // The spinners are limited to 0..4095, so the decimal-to-ushort cast cannot overflow.
            pCurrGroup.UserVid = (ushort) (this._spinUserId.Value);
            pCurrGroup.Da = this._macDa.Mac;
            pCurrGroup.Vlan = (ushort) (this._spinVid.Value);
            pCurrGroup.Sa = this._macSa.Mac;
            return pCurrGroup;
        }

        #region Events
        private void _btnAddDel_Click(object sender, EventArgs e) {
            // Determine if the current widget values make a group that is already in the
            // list view.  If so, that means it needs to be deleted.
            TelbezoOnuPortMulticastGroup pCurrGroup = GetCurrentGroup();
            foreach (ListViewItem pItem in _lstMain.Items) {
                if (pCurrGroup.Equals(pItem.Tag)) {
                    // The item index equals the position in Groups because RevertWidgetsGui adds
                    // rows in Groups order; the method returns right after, so the changed
                    // collection is not iterated further.
                    _t.Groups.RemoveAt(pItem.Index);
                    RevertWidgetsGui();
                    return;
                }
            }

            // If the settings did not already exist, add them to the list, and re-sort the list.
            _t.Groups.Add(pCurrGroup);
            // Sorting may move the new group, so after the rebuild the list is searched by
            // reference to find where it landed.
            _t.Groups.Sort();

            // Revert from the template as an easy way to see the new configuration, then
            // select the just-added group in the list so that it is easy to see where it is.
            RevertWidgetsGui();
            for (int i = 0; i < _t.Groups.Count; i++) {
                if (Object.ReferenceEquals(pCurrGroup, _t.Groups[i])) {
                    // Selecting the row raises _lstMain_SelectedIndexChanged, which copies its
                    // values back into the widgets.
                    _lstMain.Items[i].Selected = true;
                    break;
                }
            }
        }

        private void _lnkLblClr_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // DoRevert follows the clear message, the same pattern DoApply uses.
            _t.SendClearMessage();
            DoRevert();
        }

        private void _lstMain_SelectedIndexChanged(object sender, EventArgs e) {
            if (_lstMain.SelectedItems.Count > 0) {
                ListViewItem pItem = _lstMain.SelectedItems[0];
                // Each value set raises that widget's change handler, so the button text is
                // recomputed several times and is final only after the last field is set.
                _spinUserId.Value = UInt16.Parse(pItem.SubItems[0].Text.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber);
                _macDa.Mac = MacAddress.Parse(pItem.SubItems[1].Text);
                // An empty VID or SA column leaves the hidden widget at its old value, and
                // GetCurrentGroup still reads that value.
                if (pItem.SubItems[2].Text.Trim() != "") {
                    _spinVid.Value = UInt16.Parse(pItem.SubItems[2].Text.Replace("0x", ""), (System.Globalization.NumberStyles.HexNumber));
                }
                if (pItem.SubItems[3].Text.Trim() != "") {
                    _macSa.Mac = MacAddress.Parse(pItem.SubItems[3].Text);
                }
            }
        }

        private void _comboType_SelectedIndexChanged(object sender, EventArgs e) {
            TelbezoOnuPortMulticastGroupTypes pType = (TelbezoOnuPortMulticastGroupTypes) this._comboType.SelectedIndex;
            _pnlVid.Visible = (pType == TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndVlan);
            _pnlSa.Visible = (pType == TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndSa);

            // Set the group type of each of the the groups, then revert the widgets so
            // that the list reflects the type.
            if (!_suspendEvents) {
                foreach (TelbezoOnuPortMulticastGroup pGroup in _t.Groups) {
                    pGroup.Type = pType;
                }
                // RevertWidgetsGui sets _comboType to the same index again, which re-enters this
                // handler with _suspendEvents true and so stops there.
                RevertWidgetsGui();
            }
        }

        private void _spinUserId_ValueChanged(object sender, EventArgs e) {
            // Each widget handler only refreshes the Add/Del label; nothing is written to _t until
            // the button is clicked.
            UpdateButtonText();
        }

        private void _spinVid_ValueChanged(object sender, EventArgs e) {
            UpdateButtonText();
        }

        private void _macDa_TextChanged(object sender, EventArgs e) {
            UpdateButtonText();
        }

        private void _macSa_TextChanged(object sender, EventArgs e) {
            UpdateButtonText();
        }


        #endregion
    }
}
