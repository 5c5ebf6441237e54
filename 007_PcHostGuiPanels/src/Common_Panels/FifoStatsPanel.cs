/*
 * Shows per-queue statistics from an OLT template in a read-only list view, one row per entry in
 * the fetched list. DoRevert fetches statistics for the entity and direction set at construction,
 * but only while the template is connected, then calls RevertWidgets. RevertWidgets runs
 * RevertWidgetsGui through Invoke, which rebuilds the rows. StartPolling does a fetch right away.
 * The subclasses fix the entity and direction for link upstream, link downstream and ONU port
 * downstream.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using PcHostGui.Localization;
using PcHostGui.Templates;

using Utilities;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.Link_Templates;

#pragma warning disable 618

namespace PcHostGui.Panels.Common_Panels
{
    public class FifoStatsPanel : TemplatedControl
    {
        private ListView ListViewMain;
        private ColumnHeader ColumnHeaderNum;
        private ColumnHeader ColumnHeaderOctetsTx;
        private ColumnHeader ColumnHeaderFramesTx;
        private ColumnHeader ColumnHeaderFramesDropped;
        private ColumnHeader ColumnHeaderOctetsDropped;
        private ColumnHeader ColumnHeaderOctetsDelayed;
        private ColumnHeader ColumnHeaderMaxDelay;

        OltTemplate _t;
        private TaggedLabel _ent;
        private Directions _dir;
        /// <summary>
        /// Last fetched statistics; while null the list is just cleared.
        /// </summary>
        List<SingleQueueStatistics> _stats;

        private System.ComponentModel.IContainer components = null;

        public FifoStatsPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This constructor does not call InitializeComponent, so FinishConstruction must run
        /// before RevertWidgetsGui touches ListViewMain.
        /// </summary>
        public FifoStatsPanel(OltTemplate pTemplate, TaggedLabel pEntity, Directions pDirection)
        {
            _t = pTemplate;
            _ent = pEntity;
            _dir = pDirection;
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


        private void InitializeComponent()
        {
            this.ListViewMain = new System.Windows.Forms.ListView();
            this.ColumnHeaderNum = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderOctetsTx = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderFramesTx = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderFramesDropped = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderOctetsDropped = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderOctetsDelayed = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderMaxDelay = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // ListViewMain
            // 
            this.ListViewMain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderNum,
            this.ColumnHeaderOctetsTx,
            this.ColumnHeaderFramesTx,
            this.ColumnHeaderFramesDropped,
            this.ColumnHeaderOctetsDropped,
            this.ColumnHeaderOctetsDelayed,
            this.ColumnHeaderMaxDelay});
            this.ListViewMain.FullRowSelect = true;
            this.ListViewMain.GridLines = true;
            this.ListViewMain.Location = new System.Drawing.Point(8, 8);
            this.ListViewMain.Name = "ListViewMain";
            this.ListViewMain.Size = new System.Drawing.Size(480, 336);
            this.ListViewMain.TabIndex = 0;
            this.ListViewMain.UseCompatibleStateImageBehavior = false;
            this.ListViewMain.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeaderNum
            // 
            this.ColumnHeaderNum.Text = "{strFifoStatsPnlCol0}";
            this.ColumnHeaderNum.Width = 32;
            // 
            // ColumnHeaderOctetsTx
            // 
            this.ColumnHeaderOctetsTx.Text = "{strFifoStatsPnlCol1}";
            this.ColumnHeaderOctetsTx.Width = 80;
            // 
            // ColumnHeaderFramesTx
            // 
            this.ColumnHeaderFramesTx.Text = "{strFifoStatsPnlCol2}";
            this.ColumnHeaderFramesTx.Width = 80;
            // 
            // ColumnHeaderFramesDropped
            // 
            this.ColumnHeaderFramesDropped.Text = "{strFifoStatsPnlCol3}";
            this.ColumnHeaderFramesDropped.Width = 80;
            // 
            // ColumnHeaderOctetsDropped
            // 
            this.ColumnHeaderOctetsDropped.Text = "{strFifoStatsPnlCol4}";
            this.ColumnHeaderOctetsDropped.Width = 80;
            // 
            // ColumnHeaderOctetsDelayed
            // 
            this.ColumnHeaderOctetsDelayed.Text = "{strFifoStatsPnlCol5}";
            this.ColumnHeaderOctetsDelayed.Width = 80;
            // 
            // ColumnHeaderMaxDelay
            // 
            this.ColumnHeaderMaxDelay.Text = "{strFifoStatsPnlCol6}";
            this.ColumnHeaderMaxDelay.Width = 80;
            // 
            // FifoStatsPanel
            // 
            this.Controls.Add(this.ListViewMain);
            this.Name = "FifoStatsPanel";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(496, 352);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// The panel only displays data, so there is nothing to apply, but revert reloads it from
        /// the device.
        /// </summary>
        public override bool CanApply { get {return false; } }
        public override bool CanRevert { get {return true; } }

        public override DeviceTemplate Template
        {
            get
            {
                return _t;
            }
            set
            {
                // Values that are not an OltTemplate are ignored and the current template is kept;
                // null clears it.
                if (value == null || value is OltTemplate) _t = value as OltTemplate;
            }
        }


        public override bool CanEditTemplate(Template pTemplate)
        {
            return false;
        }

        public override void RevertWidgets()
        {
            if (_t == null) return;
            // Invoke runs the rebuild synchronously on the thread that owns the control, so
            // callers on other threads never touch the list directly.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        void RevertWidgetsGui()
        {
            // BeginUpdate and EndUpdate suppress repainting while every row is rebuilt.
            ListViewMain.BeginUpdate();
            ListViewMain.Items.Clear();

            if (_stats != null)
            {
                for (int q = 0; q < _stats.Count; q++)
                {
                    // The first column is the 1-based queue number. MaxDelay is divided by 10 and
                    // given the localized ms suffix, so a raw 25 shows as 2.5.
                    ListViewMain.Items.Add(new ListViewItem(new string[]
                    {
                        (q + 1).ToString(),
                        _stats[q].OctetsTx.ToString(),
                        _stats[q].FramesTx.ToString(),
                        _stats[q].FramesDropped.ToString(),
                        _stats[q].OctetsDropped.ToString(),
                        _stats[q].OctetsDelayed.ToString(),
                        (_stats[q].MaxDelay / 10.0).ToString() + Loc.Str("strMs")
                    }));
                }
            }

            ListViewMain.EndUpdate();
        }

        public override void StartPolling()
        {
            base.StartPolling();
            DoRevert();
        }

        public override void DoRevert()
        {
            if (_t != null && _t.IsConnected)
            {
                // The returned list replaces _stats before the view is rebuilt.
                _stats = _t.Functions.GetQueueStatistics(_ent, _dir);
                RevertWidgets();
            }
        }
    }


    /// <summary>
    /// Reads the link's OLT, with the entity tagged as an ONU link by the link MAC, upstream.
    /// </summary>
    public class FifoStatsPanelOnuLinkUpstream : FifoStatsPanel
    {
        public FifoStatsPanelOnuLinkUpstream(LinkTemplate pLink)
            : base(pLink.Olt, new TaggedLabel(TaggedLabel.Types.OnuLink, pLink.Mac), Directions.Upstream)
        {
        }
    }

    /// <summary>
    /// Same entity as the upstream panel, downstream direction.
    /// </summary>
    public class FifoStatsPanelOnuLinkDownstream : FifoStatsPanel
    {
        public FifoStatsPanelOnuLinkDownstream(LinkTemplate pLink)
            : base(pLink.Olt, new TaggedLabel(TaggedLabel.Types.OnuLink, pLink.Mac), Directions.Downstream)
        {
        }
    }

    /// <summary>
    /// Entity tagged as an ONU port by the ONU MAC and port number, read through the ONU's OLT,
    /// downstream.
    /// </summary>
    public class FifoStatsPanelOnuPortDownstream : FifoStatsPanel
    {
        public FifoStatsPanelOnuPortDownstream(OnuPortTemplate pPort)
            : base(pPort.Onu.Olt, new TaggedLabel(TaggedLabel.Types.OnuPort, pPort.Onu.Mac, pPort.PortNum), Directions.Downstream)
        {
        }
    }
}
