/*
 * Shows the log of frames copied to the host as a tree, newest entry at the top, and keeps it
 * current while the panel is polling. StartPolling rebuilds the tree from
 * StateManager.HostCopiedFrameLog and then subscribes to the log's EntryAdded and EntriesCleared
 * events; StopPolling unsubscribes. Each event handler hands its work to the control's thread
 * through Invoke, and added entries pass through the _lastEntry field. While paused, new entries
 * are ignored; resuming rebuilds the whole tree from the log. The panel has no editable template,
 * so its apply, revert and template members report nothing to do.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
    /// <summary>
    /// Panel that histories frames copied to the CPU.
    /// </summary>
	public class OltHostCopyFrameViewPanel : TemplatedControl
    {
        private TreeView TreeViewMain;
        private Button ButtonClear;
        private Button ButtonPause;
        private Panel PanelButtons;

        OltTemplate _olt;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Hand-off from OnHostCopiedFrameLogEntryAdded to DoOnEntryAdded. Invoke waits for the
        /// callback to finish, so the callback reads the entry that was stored just before the
        /// call.
        /// </summary>
        HostCopiedFrameLog.Entry _lastEntry = null;
        /// <summary>
        /// While true, added entries are not shown and the pause button reads as resume. The log
        /// itself is read again in full on resume.
        /// </summary>
        bool _paused = false;

        /// <summary>
        /// Construct an OltHostCopyFrameViewPanel.
        /// </summary>
        public OltHostCopyFrameViewPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Construct an OltHostCopyFrameViewPanel.
        /// </summary>
        public OltHostCopyFrameViewPanel(OltTemplate pOlt)
        {
            // No controls are created here. FinishConstruction must run before any method that
            // touches TreeViewMain or the buttons.
            _olt = pOlt;
        }

        public override void FinishConstruction()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool pDisposing)
        {
            if (pDisposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(pDisposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            TreeViewMain = new TreeView();
            ButtonClear = new Button();
            ButtonPause = new Button();
            PanelButtons = new Panel();
            PanelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // TreeViewMain
            // 
            TreeViewMain.Dock = DockStyle.Fill;
            TreeViewMain.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            TreeViewMain.ImageIndex = -1;
            TreeViewMain.Location = new System.Drawing.Point(4, 4);
            TreeViewMain.Name = "TreeViewMain";
            TreeViewMain.SelectedImageIndex = -1;
            TreeViewMain.Size = new System.Drawing.Size(480, 286);
            TreeViewMain.TabIndex = 0;
            // 
            // ButtonClear
            // 
            ButtonClear.BackColor = System.Drawing.SystemColors.Control;
            ButtonClear.FlatStyle = FlatStyle.System;
            ButtonClear.Location = new System.Drawing.Point(0, 8);
            ButtonClear.Name = "ButtonClear";
            ButtonClear.TabIndex = 0;
            ButtonClear.Text = "{strClr}";
            ButtonClear.Click += new System.EventHandler(this.ButtonClear_Click);
            // 
            // ButtonPause
            // 
            ButtonPause.BackColor = System.Drawing.SystemColors.Control;
            ButtonPause.FlatStyle = FlatStyle.System;
            ButtonPause.Location = new System.Drawing.Point(80, 8);
            ButtonPause.Name = "ButtonPause";
            ButtonPause.TabIndex = 1;
            ButtonPause.Text = "{strOltIgmpFrmCpyViewPause}";
            ButtonPause.Click += new System.EventHandler(this.ButtonPause_Click);
            // 
            // PanelButtons
            // 
            PanelButtons.Controls.Add(ButtonClear);
            PanelButtons.Controls.Add(ButtonPause);
            PanelButtons.Dock = DockStyle.Bottom;
            PanelButtons.Location = new System.Drawing.Point(4, 290);
            PanelButtons.Name = "PanelButtons";
            PanelButtons.Size = new System.Drawing.Size(480, 32);
            PanelButtons.TabIndex = 1;
            // 
            // OltHostCopyFrameViewPanel
            // 
            Controls.Add(TreeViewMain);
            Controls.Add(PanelButtons);
            DockPadding.All = 4;
            Name = "OltHostCopyFrameViewPanel";
            Size = new System.Drawing.Size(488, 326);
            PanelButtons.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion

        #region TemplatedControl Members
        /// <summary>
        /// The panel only displays the log, so there is nothing to apply or revert.
        /// </summary>
        public override bool CanApply
        {
            get { return false; }
        }

        public override bool CanRevert
        {
            get { return false; }
        }

        /// <summary>
        /// No template is exposed, and any value that is set is discarded.
        /// </summary>
        public override DeviceTemplate Template
        {
            get { return null; }

            set { }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return false;
        }

        public override void RevertWidgets()
        {
        }

        /// <summary>
        /// The tree is filled from the log before the handlers are attached, so live additions are
        /// stacked on top of the snapshot.
        /// </summary>
        public override void StartPolling()
        {
            base.StartPolling();
            RefreshPanel();
            AttachHandlers();
        }

        public override void StopPolling()
        {
            base.StopPolling();
            DetachHandlers();
        }
        #endregion

        #region MemberFuncs

        void AttachHandlers()
        {
            if (StateManager != null)
            {
                StateManager.HostCopiedFrameLog.EntryAdded += new HostCopiedFrameLog.EntryAddedHandler(OnHostCopiedFrameLogEntryAdded);
                StateManager.HostCopiedFrameLog.EntriesCleared += new EventHandler(OnHostCopiedFrameLogEntriesCleared);
            }
        }

        void DetachHandlers()
        {
            if (StateManager != null)
            {
                // Removal works because delegates built from the same method and target compare
                // equal.
                StateManager.HostCopiedFrameLog.EntryAdded -= new HostCopiedFrameLog.EntryAddedHandler(OnHostCopiedFrameLogEntryAdded);
                StateManager.HostCopiedFrameLog.EntriesCleared -= new EventHandler(OnHostCopiedFrameLogEntriesCleared);
            }
        }

        /// <summary>
        /// The log is enumerated in its own order, and each entry is inserted at index 0, which
        /// reverses it. For entries A, B, C the tree reads C, B, A. If StateManager is null, the
        /// tree is left empty.
        /// </summary>
        void RefreshPanel()
        {
            TreeViewMain.BeginUpdate();
            TreeViewMain.Nodes.Clear();

            if (StateManager != null)
            {
                UpdateButtonText();
                foreach (HostCopiedFrameLog.Entry entry in StateManager.HostCopiedFrameLog)
                {
                    TreeViewMain.Nodes.Insert(0, GetNodeFromEntry(entry));
                }
            }

            TreeViewMain.EndUpdate();
        }

        void OnHostCopiedFrameLogEntryAdded(HostCopiedFrameLog.Entry pEntry)
        {
            if (_paused)
                return;

            _lastEntry = pEntry;
            Invoke(new MethodInvoker(DoOnEntryAdded));
        }

        void DoOnEntryAdded()
        {
            // Checked again on the UI thread, because the pause click can set _paused there after
            // the event handler has passed its own check.
            if (_paused)
                return;

            if (_lastEntry != null)
            {
                TreeViewMain.Nodes.Insert(0, GetNodeFromEntry(_lastEntry));
            }
        }

        void OnHostCopiedFrameLogEntriesCleared(object pSender, EventArgs e)
        {
            Invoke(new MethodInvoker(DoOnEntriesCleared));
        }

        void DoOnEntriesCleared()
        {
            TreeViewMain.Nodes.Clear();
        }

        /// <summary>
        /// Only the log is cleared here. The tree empties when the EntriesCleared event arrives,
        /// which happens only while the handlers are attached.
        /// </summary>
        void ButtonClear_Click(object pSender, System.EventArgs e)
        {
            if (StateManager != null)
                StateManager.HostCopiedFrameLog.Clear();
        }

        void ButtonPause_Click(object pSender, System.EventArgs e)
        {
            if (StateManager != null)
            {
                if (!_paused)
                    _paused = true;
                else
                {
                    RefreshPanel();
                    _paused = false;
                }

                UpdateButtonText();
            }
        }

        /// <summary>
        /// The top node is the date plus a zero-padded H:M:S, so 9:05:03 gives "09:05:03". It has
        /// two children: the entity, and a raw node that holds hex rows of 8 bytes. A 10-byte frame
        /// gives one row of 8 bytes and one row of 2; an empty frame gives a raw node with no rows.
        /// </summary>
        TreeNode GetNodeFromEntry(HostCopiedFrameLog.Entry pEntry)
        {
            string s = pEntry.Time.ToShortDateString() + " " +
                pEntry.Time.Hour.ToString("D2") + ":" +
                pEntry.Time.Minute.ToString("D2") + ":" +
                pEntry.Time.Second.ToString("D2");
            TreeNode tn = new TreeNode(s);
            TreeNode tn2 = new TreeNode(Loc.Str("strOltHostFrmCpyViewEntity", PcHostGuiCommon.ToString(pEntry.Entity)));
            tn.Nodes.Add(tn2);

            TreeNode tn3 = new TreeNode(Loc.Str("strOltHostFrmCpyViewRaw"));
            string str = "";
            for (int i = 0; i < pEntry.Frame.Length; i++)
            {
                if (i % 8 == 0 && i != 0)
                {
                    tn3.Nodes.Add(new TreeNode(str));
                    str = "";
                }

                if (str != "")
                    str += " ";

                str += pEntry.Frame[i].ToString("X2");
            }

            // Flushes the last row, which may be partial.
            if (str != "")
                tn3.Nodes.Add(new TreeNode(str));

            tn.Nodes.Add(tn3);
            return tn;
        }

        void UpdateButtonText()
        {
            if (StateManager != null)
            {
                if (_paused)
                {
                    ButtonPause.Text = Loc.Str("strOltHostFrmCpyViewResume");
                }
                else
                {
                    ButtonPause.Text = Loc.Str("strOltHostFrmCpyViewPause");
                }
            }
        }

        #endregion
    }
}
