/*
 * Edits a sorted list of multicast VLAN IDs held in a Telbezo template and shows them as
 * four-digit hex text in a list view. The VlanControl picks a value, and a single button adds it,
 * or removes it if the list already shows it. The button's caption switches between Add and Del to
 * match. Selecting a list entry loads it back into the VlanControl, and the clear link sends a
 * clear message and reloads. RevertWidgetsGui rebuilds the whole list from the template after
 * every change, so list positions always equal template positions.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Utilities;

using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
    public class OnuTelbezoPortMulticastVlansPanel : TemplatedControl
    {
        private Label _lblTop;
        private Button _btnAddDel;
        private ListView _lstMain;
        private VlanControl _vlanCtrlMain;
        private LinkLabel _lnkLblClr;
        private Label _lblVlanResult;
        private Label _lblEq;
        private OnuTelbezoMulticastVlansTemplate _t;
        private System.ComponentModel.IContainer components = null;

        public OnuTelbezoPortMulticastVlansPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defers InitializeComponent to FinishConstruction; the widgets do not exist until that
        /// runs.
        /// </summary>
        public OnuTelbezoPortMulticastVlansPanel(OnuTelbezoMulticastVlansTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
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
            this._lstMain = new System.Windows.Forms.ListView();
            this._lblTop = new System.Windows.Forms.Label();
            this._vlanCtrlMain = new Utilities.VlanControl();
            this._lnkLblClr = new System.Windows.Forms.LinkLabel();
            this._btnAddDel = new System.Windows.Forms.Button();
            this._lblVlanResult = new System.Windows.Forms.Label();
            this._lblEq = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _lstMain
            // 
            this._lstMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lstMain.HideSelection = false;
            this._lstMain.Location = new System.Drawing.Point(8, 28);
            this._lstMain.MultiSelect = false;
            this._lstMain.Name = "_lstMain";
            this._lstMain.Size = new System.Drawing.Size(480, 276);
            this._lstMain.TabIndex = 1;
            this._lstMain.View = System.Windows.Forms.View.List;
            this._lstMain.SelectedIndexChanged += new System.EventHandler(this._lstMain_SelectedIndexChanged);
            // 
            // _lblTop
            // 
            this._lblTop.Location = new System.Drawing.Point(8, 8);
            this._lblTop.Name = "_lblTop";
            this._lblTop.Size = new System.Drawing.Size(188, 20);
            this._lblTop.TabIndex = 0;
            this._lblTop.Text = "{strOnuTelbezoPortMcastVlanTop}:";
            this._lblTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _vlanCtrlMain
            // 
            this._vlanCtrlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._vlanCtrlMain.IntCos = 0;
            this._vlanCtrlMain.IntMaxVid = 4095;
            this._vlanCtrlMain.IntMinVid = 0;
            this._vlanCtrlMain.IntValue = 0;
            this._vlanCtrlMain.IntVid = 0;
            this._vlanCtrlMain.Location = new System.Drawing.Point(8, 308);
            this._vlanCtrlMain.Name = "_vlanCtrlMain";
            this._vlanCtrlMain.Size = new System.Drawing.Size(120, 36);
            this._vlanCtrlMain.TabIndex = 2;
            this._vlanCtrlMain.ValueChanged += new System.EventHandler(this._vlanCtrlMain_ValueChanged);
            // 
            // _lnkLblClr
            // 
            this._lnkLblClr.ActiveLinkColor = System.Drawing.Color.Green;
            this._lnkLblClr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lnkLblClr.Location = new System.Drawing.Point(316, 8);
            this._lnkLblClr.Name = "_lnkLblClr";
            this._lnkLblClr.Size = new System.Drawing.Size(172, 20);
            this._lnkLblClr.TabIndex = 0;
            this._lnkLblClr.TabStop = true;
            this._lnkLblClr.Text = "{strOnuTelbezoPortMcastVlanClr}";
            this._lnkLblClr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._lnkLblClr.VisitedLinkColor = System.Drawing.Color.Blue;
            this._lnkLblClr.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._lnkLblClr_LinkClicked);
            // 
            // _btnAddDel
            // 
            this._btnAddDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnAddDel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnAddDel.Location = new System.Drawing.Point(212, 320);
            this._btnAddDel.Name = "_btnAddDel";
            this._btnAddDel.Size = new System.Drawing.Size(80, 24);
            this._btnAddDel.TabIndex = 3;
            this._btnAddDel.Text = "{strDel}";
            this._btnAddDel.Click += new System.EventHandler(this._btnAddDel_Click);
            // 
            // _lblVlanResult
            // 
            this._lblVlanResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblVlanResult.Location = new System.Drawing.Point(144, 320);
            this._lblVlanResult.Name = "_lblVlanResult";
            this._lblVlanResult.Size = new System.Drawing.Size(60, 24);
            this._lblVlanResult.TabIndex = 0;
            this._lblVlanResult.Text = "0x0000";
            this._lblVlanResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblEq
            // 
            this._lblEq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblEq.Location = new System.Drawing.Point(132, 320);
            this._lblEq.Name = "_lblEq";
            this._lblEq.Size = new System.Drawing.Size(12, 24);
            this._lblEq.TabIndex = 0;
            this._lblEq.Text = "=";
            this._lblEq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OnuTelbezoPortMulticastVlansPanel
            // 
            this.Controls.Add(this._lblEq);
            this.Controls.Add(this._lblVlanResult);
            this.Controls.Add(this._lnkLblClr);
            this.Controls.Add(this._vlanCtrlMain);
            this.Controls.Add(this._btnAddDel);
            this.Controls.Add(this._lblTop);
            this.Controls.Add(this._lstMain);
            this.DockPadding.All = 4;
            this.Name = "OnuTelbezoPortMulticastVlansPanel";
            this.Size = new System.Drawing.Size(496, 352);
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
                if (value == null || value is OnuTelbezoMulticastVlansTemplate)
                    _t = value as OnuTelbezoMulticastVlansTemplate;
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return (pTemplate is OnuTelbezoMulticastVlansTemplate);
        }

        public override void RevertWidgets()
        {
            if (_t == null) return;
            // Invoke moves the rebuild onto the thread that owns the control.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            _lstMain.BeginUpdate();
            _lstMain.Clear();

            foreach (ushort vid in _t.Vlans)
            {
                // For example, VID 100 is shown as 0x0064; the same text format is used for
                // matching in UpdateButtonText and the button handler.
                _lstMain.Items.Add("0x" + vid.ToString("X4"));
            }

            _lstMain.EndUpdate();

            UpdateVlanResultLabel();
            UpdateButtonText();
        }

        public override void StartPolling()
        {
            base.StartPolling();

            if (_t != null && _t.Dirty)
            {
                DoRevert();
            }
        }

        public override void DoApply()
        {
            base.DoApply();
            DoRevert();
        }

        private void UpdateVlanResultLabel()
        {
            _lblVlanResult.Text = "0x" + _vlanCtrlMain.Value.ToString("X4");
        }

        private void UpdateButtonText()
        {
            // Matching is done on text, so it depends on the X4 format used when the list was
            // filled.
            string testText = "0x" + _vlanCtrlMain.Value.ToString("X4");

            foreach (ListViewItem item in _lstMain.Items)
            {
                if (item.Text == testText)
                {
                    _btnAddDel.Text = Loc.Str("strDel");
                    return;
                }
            }

            _btnAddDel.Text = Loc.Str("strAdd");
        }

        private void _vlanCtrlMain_ValueChanged(object sender, EventArgs e)
        {
            UpdateVlanResultLabel();
            UpdateButtonText();
        }

        private void _btnAddDel_Click(object sender, EventArgs e)
        {
            ushort vid = _vlanCtrlMain.Value;
            string testText = "0x" + vid.ToString("X4");

            foreach (ListViewItem item in _lstMain.Items)
            {
                if (item.Text == testText)
                {
                    // item.Index is valid for _t.Vlans because the list is filled in template
                    // order.
                    _t.Vlans.RemoveAt(item.Index);
                    RevertWidgetsGui();
                    return;
                }
            }

            _t.Vlans.Add(vid);
            // Sorting keeps the list ascending, so the new VID's position must be found again
            // before it can be selected. For example, adding 0x0020 to 0x0010 and 0x0030 puts it
            // at index 1.
            _t.Vlans.Sort();

            RevertWidgetsGui();

            for (int i = 0; i < _t.Vlans.Count; i++)
            {
                if (vid == _t.Vlans[i])
                {
                    // Selecting the item fires the list's selection handler, which loads the same
                    // value back into the VlanControl.
                    _lstMain.Items[i].Selected = true;
                    break;
                }
            }
        }

        private void _lnkLblClr_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _t.SendClearMessage();
            DoRevert();
        }

        private void _lstMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when the selection is cleared, so an empty selection is
            // ignored.
            if (_lstMain.SelectedItems.Count > 0)
            {
                // Strips the prefix and parses the rest as hex, so 0x0064 gives 100.
                _vlanCtrlMain.Value = UInt16.Parse(_lstMain.SelectedItems[0].Text.Replace("0x", ""),
                                                   NumberStyles.HexNumber);
            }
        }
    }
}
