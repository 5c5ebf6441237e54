/*
 * Shows the IGMP frames held in the state manager's frame-copy log as a tree, with the newest
 * entry on top. Each entry expands into source info, optional flags, parsed frame fields and raw
 * hex bytes. Starting polling rebuilds the tree from the whole log and then subscribes to the
 * log's add and clear events; stopping polling unsubscribes. Event handlers move work onto the UI
 * thread with Invoke. Pause stops live inserts, and resume rebuilds the tree from the log so
 * entries logged during the pause appear.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Utilities;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using static PcHostGui.IgmpFrames;

namespace PcHostGui.Panels.OLT_Panels
{
    public class OltIgmpFrameCopyViewPanel : TemplatedControl
    {
        private TreeView TreeViewMain;
        private System.Windows.Forms.Button ButtonClear;
        private System.Windows.Forms.Button ButtonPause;
        private System.Windows.Forms.Panel PanelButtons;
        private OltTemplate _olt = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Holds the entry for DoOnEntryAdded, which runs on the UI thread inside the synchronous
        /// Invoke call and reads it from here.
        /// </summary>
        private IgmpFrameCopyLog.Entry _lastEntry = null; // used to work around Control.Invoke not being able to take parameters
        private bool _paused = false;

        public OltIgmpFrameCopyViewPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does not create the child controls; FinishConstruction must run before polling or
        /// refreshing, since those use TreeViewMain.
        /// </summary>
        public OltIgmpFrameCopyViewPanel(OltTemplate pOlt)
        {
            _olt = pOlt;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool pDisposing)
        {
            if (pDisposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(pDisposing);
        }

        private void InitializeComponent()
        {
            this.TreeViewMain = new System.Windows.Forms.TreeView();
            this.ButtonClear = new System.Windows.Forms.Button();
            this.ButtonPause = new System.Windows.Forms.Button();
            this.PanelButtons = new System.Windows.Forms.Panel();
            this.PanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // TreeViewMain
            // 
            this.TreeViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeViewMain.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TreeViewMain.ImageIndex = -1;
            this.TreeViewMain.Location = new System.Drawing.Point(4, 4);
            this.TreeViewMain.Name = "TreeViewMain";
            this.TreeViewMain.SelectedImageIndex = -1;
            this.TreeViewMain.Size = new System.Drawing.Size(480, 286);
            this.TreeViewMain.TabIndex = 0;
            // 
            // ButtonClear
            // 
            this.ButtonClear.BackColor = System.Drawing.SystemColors.Control;
            this.ButtonClear.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonClear.Location = new System.Drawing.Point(0, 8);
            this.ButtonClear.Name = "ButtonClear";
            this.ButtonClear.TabIndex = 0;
            this.ButtonClear.Text = "{strClr}";
            this.ButtonClear.Click += new System.EventHandler(this.ButtonClear_Click);
            // 
            // ButtonPause
            //
            this.ButtonPause.BackColor = System.Drawing.SystemColors.Control;
            this.ButtonPause.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonPause.Location = new System.Drawing.Point(80, 8);
            this.ButtonPause.Name = "ButtonPause";
            this.ButtonPause.TabIndex = 1;
            this.ButtonPause.Text = "{strOltIgmpFrmCpyViewPause}";
            this.ButtonPause.Click += new System.EventHandler(this.ButtonPause_Click);
            // 
            // PanelButtons
            // 
            this.PanelButtons.Controls.Add(this.ButtonClear);
            this.PanelButtons.Controls.Add(this.ButtonPause);
            this.PanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelButtons.Location = new System.Drawing.Point(4, 290);
            this.PanelButtons.Name = "PanelButtons";
            this.PanelButtons.Size = new System.Drawing.Size(480, 32);
            this.PanelButtons.TabIndex = 1;
            // 
            // OltIgmpFrameCopyViewPanel
            // 
            this.Controls.Add(this.TreeViewMain);
            this.Controls.Add(this.PanelButtons);
            this.DockPadding.All = 4;
            this.Name = "OltIgmpFrameCopyViewPanel";
            this.Size = new System.Drawing.Size(488, 326);
            this.PanelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Unimplemented APIs

        /// <summary>
        /// The panel only views the log, so there is nothing to apply, revert or edit.
        /// </summary>
        public override bool CanApply
        {
            get
            {
                return false;
            }
        }

        public override bool CanRevert
        {
            get
            {
                return false;
            }
        }

        public override DeviceTemplate Template
        {
            set {}
            get { return null; }
        }

        public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
        {
            return false;
        }

        public override void RevertWidgets() {}

        #endregion
        #region Polling
        // Attach/Detach handlers that may result in calls to Invoke
        // (Invoke must not be called when form is not visible, which it is not when Framework is in
        // the process of stopping polling.)

        public override void StartPolling()
        {
            // The tree is rebuilt from the full log first, and then handlers are attached so later
            // entries arrive as events.
            base.StartPolling();
            RefreshPanel();

            AttachHandlers();
        }

        public override void StopPolling()
        {
            base.StopPolling();

            DetachHandlers();
        }

        private void AttachHandlers()
        {
            if (this.StateManager != null)
            {
                this.StateManager.IgmpFrameCopyLog.EntryAdded += new IgmpFrameCopyLog.EntryAddedHandler(IgmpFrameCopyLog_EntryAdded);
                this.StateManager.IgmpFrameCopyLog.EntriesCleared += new System.EventHandler(IgmpFrameCopyLog_EntriesCleared);
            }
        }

        private void DetachHandlers()
        {
            if (this.StateManager != null)
            {
                // A new delegate instance still removes the earlier one, because delegates compare
                // equal by target and method.
                this.StateManager.IgmpFrameCopyLog.EntryAdded -= new IgmpFrameCopyLog.EntryAddedHandler(IgmpFrameCopyLog_EntryAdded);
                this.StateManager.IgmpFrameCopyLog.EntriesCleared -= new System.EventHandler(IgmpFrameCopyLog_EntriesCleared);
            }
        }

        #endregion

        private void RefreshPanel()
        {
            // BeginUpdate and EndUpdate suppress redraws while the tree is rebuilt node by node.
            TreeViewMain.BeginUpdate();

            TreeViewMain.Nodes.Clear();

            // Populate with all IGMP frames in log
            if (this.StateManager != null)
            {
                this.UpdateButtonText();

                foreach (IgmpFrameCopyLog.Entry entry in this.StateManager.IgmpFrameCopyLog)
                {
                    // Each entry goes in at index 0, so the last one enumerated ends up on top,
                    // matching DoOnEntryAdded, which also inserts at the top.
                    TreeViewMain.Nodes.Insert(0, GetNodeFromEntry(entry));
                }
            }

            TreeViewMain.EndUpdate();
        }

        #region Polling

        private void IgmpFrameCopyLog_EntryAdded(IgmpFrameCopyLog.Entry pEntry)
        {
            // While paused, new entries are dropped rather than queued; resume recovers them by
            // rebuilding from the log.
            if (_paused == true) return;

            _lastEntry = pEntry;
            this.Invoke(new MethodInvoker(DoOnEntryAdded));
        }

        private void DoOnEntryAdded()
        {
            // Checked again because pause may have been set between the event and the UI thread
            // running this.
            if (_paused == true) return;

            if (_lastEntry != null)
            {
                TreeViewMain.Nodes.Insert(0, GetNodeFromEntry(_lastEntry));
            }
        }

        private void IgmpFrameCopyLog_EntriesCleared(object pSender, System.EventArgs e)
        {
            // Only the tree is cleared here; the log itself has already been cleared by the caller
            // of this event.
            this.Invoke(new MethodInvoker(DoOnEntriesCleared));
        }

        private void DoOnEntriesCleared()
        {
            TreeViewMain.Nodes.Clear();
        }

        #endregion

        private void ButtonClear_Click(object pSender, System.EventArgs e)
        {
            if (this.StateManager != null)
            {
                // The tree is not touched here; it is emptied only through the EntriesCleared
                // handler.
                this.StateManager.IgmpFrameCopyLog.Clear();
            }
        }

        private void ButtonPause_Click(object pSender, System.EventArgs e)
        {
            if (this.StateManager != null)
            {
                // The pause state is read from the button caption, which UpdateButtonText keeps in
                // step with _paused.
                if (ButtonPause.Text == Loc.Str("strOltIgmpFrmCpyViewPause"))
                {
                    _paused = true;
                }
                else
                {
                    // The rebuild happens while still paused, so entries logged during the pause
                    // are shown before live inserts resume.
                    RefreshPanel();

                    _paused = false;
                }
                this.UpdateButtonText();
            }
        }

        private TreeNode GetNodeFromEntry(IgmpFrameCopyLog.Entry pEntry)
        {
            // Short date plus a zero-padded hour, minute and second; for example, 9:05:03 becomes
            // "09:05:03".
            string entryTimeString = pEntry.Time.ToShortDateString() + " " +
                pEntry.Time.Hour.ToString("D2") + ":" +
                pEntry.Time.Minute.ToString("D2") + ":" +
                pEntry.Time.Second.ToString("D2");

            TreeNode entryNode = new TreeNode(entryTimeString);

            TreeNode sourceInfoNode = new TreeNode(Loc.Str("strOltIgmpFrmCpyViewSrcInfo"));
            sourceInfoNode.Nodes.Add(new TreeNode(Loc.Str("strOltIgmpFrmCpyViewEntity", PcHostGuiCommon.ToString(pEntry.Entity))));
            sourceInfoNode.Nodes.Add(new TreeNode(Loc.Str("strOltIgmpFrmCpyViewGrp", PcHostGuiCommon.ToString(pEntry.Group))));
            entryNode.Nodes.Add(sourceInfoNode);

            TreeNode addendumsNode = new TreeNode(Loc.Str("strOltIgmpFrmCpyViewAdd"));
            if (pEntry.OltCurrentlyForwarding)
            {
                addendumsNode.Nodes.Add(new TreeNode(Loc.Str("strOltIgmpFrmCpyViewOltFw")));
            }
            if (pEntry.OnuCurrentlyForwarding)
            {
                addendumsNode.Nodes.Add(new TreeNode(Loc.Str("strOltIgmpFrmCpyViewOnuFw")));
            }
            if (pEntry.GeneratedDueToRemoval)
            {
                addendumsNode.Nodes.Add(new TreeNode(Loc.Str("strOltIgmpFrmCpyViewGenRem")));
            }
            if (pEntry.ProxyOriginated)
            {
                addendumsNode.Nodes.Add(new TreeNode(Loc.Str("strOltIgmpFrmCpyViewGenPrx")));
            }
            if (pEntry.BadChecksum)
            {
                addendumsNode.Nodes.Add(new TreeNode(Loc.Str("strOltIgmpFrmCpyViewBadChk")));
            }

            // The addendum branch is attached only when at least one flag produced a child.
            if (addendumsNode.Nodes.Count > 0) entryNode.Nodes.Add(addendumsNode);

            TreeNode parsedContentsNode = new TreeNode(Loc.Str("strOltIgmpFrmCpyViewPktInfo"));

            try
            {
                Generic igmpFrame = Generic.ParseFromEthernetPacket(pEntry.IgmpFrame);

                // A null parse result is turned into an exception so it takes the same fallback
                // path as a parse failure.
                if (igmpFrame == null) throw new ApplicationException("Unable to parse frame");

                // The frame type name is appended to the entry's heading only when parsing
                // succeeds.
                entryNode.Text += " - " + igmpFrame.GetNiceTypeName();

                ListHashTable frameEntries = igmpFrame.GetStringTable();

                foreach (string key in frameEntries.Keys)
                {
                    parsedContentsNode.Nodes.Add(new TreeNode(key + " = " + frameEntries[key]));
                }
            }
            catch (Exception)
            {
                // This discards any fields added before a failure partway through the loop,
                // leaving just the "none" marker.
                parsedContentsNode.Nodes.Clear();
                parsedContentsNode.Nodes.Add(new TreeNode(Loc.Str("strOltIgmpFrmCpyViewNone")));
            }

            entryNode.Nodes.Add(parsedContentsNode);

            TreeNode rawContentsNode = new TreeNode(Loc.Str("strOltIgmpFrmCpyViewRaw"));

            string tmpRawContentsString = "";

            // Bytes are shown as two-digit hex, eight per line: a 20-byte frame flushes at i = 8
            // and i = 16, giving lines of 8, 8 and 4 bytes, and an empty frame gives no lines.
            for (int i = 0; i < pEntry.IgmpFrame.Length; ++i)
            {
                if ((i % 8) == 0 && (i != 0))
                {
                    rawContentsNode.Nodes.Add(new TreeNode(tmpRawContentsString));
                    tmpRawContentsString = "";
                }
                if (tmpRawContentsString != "") tmpRawContentsString += " ";
                tmpRawContentsString += pEntry.IgmpFrame[i].ToString("X2");
            }
            // Flushes the last, possibly shorter, group of bytes.
            if (tmpRawContentsString != "") rawContentsNode.Nodes.Add(new TreeNode(tmpRawContentsString));
            entryNode.Nodes.Add(rawContentsNode);


            return entryNode;
        }

        /// <summary>
        /// The caption changes only when a state manager exists, which matches the guard in
        /// ButtonPause_Click.
        /// </summary>
        private void UpdateButtonText()
        {
            if (this.StateManager != null)
            {
                if (_paused == true)
                {
                    ButtonPause.Text = Loc.Str("strOltIgmpFrmCpyViewResume");
                }
                else
                {
                    ButtonPause.Text = Loc.Str("strOltIgmpFrmCpyViewPause");
                }
            }
        }
    }
}
