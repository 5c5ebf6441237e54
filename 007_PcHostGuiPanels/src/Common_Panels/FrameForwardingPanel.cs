/*
 * Shows a row of numbered checkboxes, one per ONU port or per link, and keeps each box in step
 * with the matching group flag of a FrameForwardingTemplate. The template constructor only stores
 * the template, and FinishConstruction must run afterwards to build the fixed controls and,
 * through Populate, the checkbox row. A click goes through CheckBox_CheckedChanged to SetGroupSet,
 * using the box's position in _chks as the index. RevertWidgets copies GetGroupSet back into the
 * boxes with _suspendEvents set, so those writes are not sent back to the template.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.Common_Panels
{
    public class FrameForwardingPanel : TemplatedControl
    {
        #region Construction

        public FrameForwardingPanel() {
            InitializeComponent();
        }

        public FrameForwardingPanel(FrameForwardingTemplate pTemplate) {
            _t = pTemplate;
        }

        public override void FinishConstruction() {
            InitializeComponent();
            Populate();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            LabelMain = new System.Windows.Forms.Label();
            PanelCheckBoxes = new System.Windows.Forms.Panel();
            PanelLabels = new System.Windows.Forms.Panel();
            SuspendLayout();
            // 
            // LabelMain
            // 
            LabelMain.Location = new System.Drawing.Point(8, 8);
            LabelMain.Name = "LabelMain";
            LabelMain.Size = new System.Drawing.Size(472, 20);
            LabelMain.TabIndex = 0;
            LabelMain.Text = "ERROR! If you see this, it hasn't been initialized!";
            LabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PanelCheckBoxes
            // 
            PanelCheckBoxes.Location = new System.Drawing.Point(8, 48);
            PanelCheckBoxes.Name = "PanelCheckBoxes";
            PanelCheckBoxes.Size = new System.Drawing.Size(472, 16);
            PanelCheckBoxes.TabIndex = 1;
            // 
            // PanelLabels
            // 
            PanelLabels.Location = new System.Drawing.Point(8, 32);
            PanelLabels.Name = "PanelLabels";
            PanelLabels.Size = new System.Drawing.Size(472, 16);
            PanelLabels.TabIndex = 0;
            // 
            // FrameForwardingPanel
            // 
            Controls.Add(PanelLabels);
            Controls.Add(PanelCheckBoxes);
            Controls.Add(LabelMain);
            DockPadding.All = 4;
            Name = "FrameForwardingPanel";
            Size = new System.Drawing.Size(496, 352);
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

        /// <summary>
        /// The setter accepts null or a FrameForwardingTemplate; any other type is ignored and the
        /// current template is kept.
        /// </summary>
        public override DeviceTemplate Template {
            get { return _t; }
            set {
                if (value == null || value is FrameForwardingTemplate) {
                    _t = (value as FrameForwardingTemplate);
                }
            }
        }

        public override bool CanEditTemplate(Template pTemplate) {
            return pTemplate is FrameForwardingTemplate;
        }

        public override void RevertWidgets() {
            if (_t == null)
                return;

            // Invoke runs RevertWidgetsGui on the thread that owns the control's handle and waits
            // for it to finish.
            Invoke(new System.Windows.Forms.MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui() {
            // Setting Checked raises CheckedChanged, so events are suspended to keep these
            // template-to-widget copies from calling SetGroupSet.
            _suspendEvents = true;
            for (int n = 0; n < _chks.Count; n++) {
                _chks[n].Checked = _t.GetGroupSet(n);
            }
            _suspendEvents = false;
        }

        public override void StartPolling() {
            base.StartPolling();
            // Unapplied edits on the template are discarded before polling.
            if (_t != null && _t.Dirty) {
                _t.Revert();
            }
        }

        public override void DoApply() {
            base.DoApply();
            // Reloads the widgets from the template after the apply.
            DoRevert();
        }
        #endregion

        #region Private Gui Methods

        private void Populate() {
            if (_t == null)
                return;

            bool blnArp = _t is OnuArpReplicationTemplate;
            // Selects port mode for an LACP pass-through link template, or for ARP replication on
            // port 0; every other case is link mode.
            bool blnOnuLink = _t is LinkLacpPassThroughTemplate || blnArp && ((OnuArpReplicationTemplate)_t).Port.PortNum == 0;
            LabelMain.Text = Loc.Str("strOnuFrmFrwrdFmt", new object[] { blnArp ? Loc.Str("strOnuFrmFrwrdArp") : Loc.Str("strOnuFrmFrwrdLacp"), blnOnuLink ? Loc.Str("strOnuFrmFrwrdPrts") : Loc.Str("strOnuFrmFrwrdLnks") });

            // A link template reads its limits from its own link, and any other template reads
            // them from its ONU.
            LinkInfoStructure onuinfo = (_t is LinkLacpPassThroughTemplate ? ((LinkLacpPassThroughTemplate)_t).Link.Info.Info : _t.Onu.Info.Info);

            // In port mode there is one box per hard UNI port, otherwise one per link up to
            // MaxLinks; a count of zero leaves the row empty.
            int intCnt = blnOnuLink ? onuinfo.NumHardUniPorts : onuinfo.MaxLinks;

            _lbls.Clear();
            _chks.Clear();

            int intX = 0;
            const int intW = 16;

            for (int i = 0; i < intCnt; i++) {
                Label lblNew = new Label();
                // Ports are labelled from 1 and links from 0. For example, with 4 ports the labels
                // are "1" to "4" at x = 0, 16, 32 and 48, and the box under "1" is index 0.
                lblNew.Text = blnOnuLink ? (i + 1).ToString() : i.ToString();
                lblNew.Size = new System.Drawing.Size(intW, PanelLabels.Height);
                lblNew.Location = new System.Drawing.Point(intX, 0);
                lblNew.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                PanelLabels.Controls.Add(lblNew);
                _lbls.Add(lblNew);

                CheckBox chkNew = new CheckBox();
                chkNew.Text = "";
                chkNew.Size = new System.Drawing.Size(intW, PanelCheckBoxes.Height);
                chkNew.Location = new System.Drawing.Point(intX, 0);
                chkNew.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
                chkNew.CheckedChanged += CheckBox_CheckedChanged;
                chkNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
                PanelCheckBoxes.Controls.Add(chkNew);
                _chks.Add(chkNew);

                intX += intW;
            }

        }

        private void CheckBox_CheckedChanged(object pSender, EventArgs e) {
            if (_suspendEvents)
                return;

            CheckBox chk = (CheckBox)pSender;
            int intIndex = _chks.IndexOf(chk);
            // A sender that is not in _chks is ignored.
            if (intIndex < 0)
                return;

            // The list index equals the group index passed to GetGroupSet in RevertWidgetsGui.
            _t.SetGroupSet(intIndex, chk.Checked);
        }

        #endregion
        #region Private Properties and Fields

        private FrameForwardingTemplate _t;

        private Label LabelMain;
        private Panel PanelCheckBoxes;
        private Panel PanelLabels;

        private System.ComponentModel.IContainer components = null;

        private List<Label> _lbls = new List<Label>();
        private List<CheckBox> _chks = new List<CheckBox>();

        /// <summary>
        /// Set only while RevertWidgetsGui writes to the boxes.
        /// </summary>
        private bool _suspendEvents = false;

        #endregion
    }
}
