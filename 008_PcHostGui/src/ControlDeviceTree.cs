/*
 * Shows one tab per session, each holding a tree of that session's OLT with its PON ports, ONUs,
 * links, unassociated links, domains and destinations, and turns clicks on that tree into device
 * commands. A background thread waits on an auto-reset event that session and StateManager events
 * set, waits out a 250 ms minimum gap, rebuilds a NetworkMap snapshot from the live sessions, and
 * then marshals to the UI thread to add or remove tabs and reconcile each tree against the
 * snapshot. Existing nodes are reused by matching their device template, so expansion survives a
 * refresh. Left clicks raise DeviceSelected or run the domain and destination action nodes, while
 * a right click opens a context menu whose items depend on the node type. Load must run before
 * anything signals a refresh, because the event and thread are created there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PcHostGui.Panels;
using PcHostGui.Properties;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PersonalityEditor;
using SharedControls;
using Ixnedex.PcHostGui.Plugin;
using Utilities;
using Link_Templates = PcHostGui.Templates.Link_Templates;
using Domain_Templates = PcHostGui.Templates.Domain_Templates;
using Dest_Templates = PcHostGui.Templates.Dest_Templates;
using OltProductIDs = PcHostGui.Templates.OltProductIds;
using OnuProductIDs = PcHostGui.Templates.OnuProductIds;

namespace PcHostGui
{
    public partial class ControlDeviceTree : UserControl
    {
        // ReSharper disable once InconsistentNaming
        private const long MinRefreshWaitUs = 250 * 1000; //250 ms

        /// <summary>
        /// Product profile database, created on the first personality edit in GetTkpForDevice and
        /// reused after that.
        /// </summary>
        private ProfileDb _profileDB;

        /// <summary>
        /// Sessions whose BatchChangesEnded and StateManager events this control is subscribed to,
        /// so detaching unhooks each one once and Dispose can unhook all that remain.
        /// </summary>
        private readonly UnorderedSet<Session> _attachedSessions;
        /// <summary>
        /// Sessions supplied through Sessions; a session's position in this list is the index
        /// stored in its tab's and tree's Tag, and UpdateTreeRoot uses that index to find it.
        /// </summary>
        private List<Session> _sessions;

        /// <summary>
        /// Set on every right click and read later by the menu's Opening and Click handlers; it is
        /// never cleared, so those handlers always act on the last node right-clicked.
        /// </summary>
        private TreeNode _rightClickedNode;

        /// <summary>
        /// Last NetworkMap built by RefreshSnapshot on the refresh thread and read by
        /// UpdateControls on the UI thread; each refresh replaces it with a new map instead of
        /// changing it.
        /// </summary>
        private NetworkMap _snapshot;

        private Thread _refreshThread;
        /// <summary>
        /// Created signaled in Load, so the thread's first wait passes at once; being auto-reset,
        /// any number of Set calls made before the thread waits again lead to a single refresh.
        /// </summary>
        private AutoResetEvent _refreshEvent;
        /// <summary>
        /// Set by Dispose; the loop checks it before waiting, after waking and after building the
        /// snapshot, so a disposed control is not updated.
        /// </summary>
        private bool _refreshThreadDisposing;
        /// <summary>
        /// While true, the thread still wakes on each signal but skips the refresh; ResumeUpdates
        /// signals once to catch up on what was skipped.
        /// </summary>
        private bool _suspendRefresh;
        private StopWatch _stopWatch;
        /// <summary>
        /// Microsecond time, from _stopWatch, of the last wake that went on to refresh;
        /// RefreshThreadMain compares against it to keep refreshes at least MinRefreshWaitUs apart.
        /// </summary>
        private long _lastUpdateTimeUs;

        /// <summary>
        /// Every TreeNode's Tag holds one of these, including action nodes such as "Add New
        /// Domain", because the sorter, filters and click handlers all cast Tag to this type
        /// without a check.
        /// </summary>
        private class TreeNodeInfo
        {
            public TreeNodeType Type { get; set; }
            /// <summary>
            /// The snapshot device shown by the node; action and category nodes leave it null,
            /// while PON nodes carry their OLT here.
            /// </summary>
            public NetworkMap.Device Device { get; set; }
            /// <summary>
            /// Holds the zero-based port index as an int for Pon nodes; every other node type
            /// leaves it null.
            /// </summary>
            public Object Tag { get; set; }

            /// <summary>
            /// These five types show their device's label and a state icon; every other type, PON
            /// included, keeps fixed text and gets an icon chosen by type in UpdateTreeNodeSingle.
            /// </summary>
            public bool IsDeviceNode => Type == TreeNodeType.Olt || Type == TreeNodeType.Onu || Type == TreeNodeType.Link || Type == TreeNodeType.Domain || Type == TreeNodeType.Dest;

            public TreeNodeInfo(TreeNodeType type)
                : this(type, null, null)
            {
            }

            public TreeNodeInfo(TreeNodeType type, NetworkMap.Device device)
                : this(type, device, null)
            {
            }

            public TreeNodeInfo(TreeNodeType type, NetworkMap.Device device, Object tag)
            {
                Type = type;
                Device = device;
                Tag = tag;
            }
        }

        /// <summary>
        /// Orders sibling nodes first by TreeNodeType declaration order and then, within a type, by
        /// GetRawValue. For example, under a domain node the "Delete Domain" node (DomainDelete)
        /// comes before the four destination action nodes, and those come before the Dest nodes,
        /// which sort by DestID.
        /// </summary>
        private class TreeNodeSorter : IComparer
        {
            public TreeNodeSorter()
            {
            }

            public int Compare(Object x, Object y)
            {
                TreeNode xNode = x as TreeNode;
                TreeNode yNode = y as TreeNode;

                // Both arguments must be TreeNodes; anything else throws.
                if (xNode == null || yNode == null)
                    throw new ApplicationException();

                TreeNodeInfo xTag = (TreeNodeInfo)xNode.Tag;
                TreeNodeInfo yTag = (TreeNodeInfo)yNode.Tag;
                // Only nodes of the same type are compared by value; GetRawValue handles just the
                // PON and device types and throws for any other.
                if (xTag.Type == yTag.Type)
                    return GetRawValue(xTag).CompareTo(GetRawValue(yTag));

                return xTag.Type.CompareTo(yTag.Type);
            }

            /// <summary>
            /// PONs compare by port index, OLTs, ONUs and links by MAC converted to a long, and
            /// domains and destinations by their IDs.
            /// </summary>
            private long GetRawValue(TreeNodeInfo info)
            {
                switch (info.Type)
                {
                    case TreeNodeType.Olt:
                        return GetRawValue((NetworkMap.Olt)info.Device);
                    case TreeNodeType.Pon:
                        return (int)info.Tag;
                    case TreeNodeType.Onu:
                        return GetRawValue((NetworkMap.Onu)info.Device);
                    case TreeNodeType.Link:
                        return GetRawValue((NetworkMap.Link)info.Device);
                    case TreeNodeType.Domain:
                        return GetRawValue((NetworkMap.Domain)info.Device);
                    case TreeNodeType.Dest:
                        return GetRawValue((NetworkMap.Dest)info.Device);
                    default:
                        throw new ApplicationException();
                }
            }

            private long GetRawValue(NetworkMap.Olt olt)
            {
                // A device without a MAC gets -1, which sorts it before any device whose MAC
                // converts to a non-negative value.
                return olt.Mac == null ? (long)-1 : olt.Mac.ToLong();
            }

            private long GetRawValue(NetworkMap.Onu onu)
            {
                return onu.Mac == null ? (long)-1 : onu.Mac.ToLong();
            }

            private long GetRawValue(NetworkMap.Link link)
            {
                return link.Mac == null ? (long)-1 : link.Mac.ToLong();
            }

            private long GetRawValue(NetworkMap.Domain domain)
            {
                return domain.DomainID;
            }

            private long GetRawValue(NetworkMap.Dest dest)
            {
                return dest.DestID;
            }
        }

        /// <summary>
        /// The order of these members sets the on-screen order of sibling nodes through
        /// TreeNodeSorter, so reordering them rearranges the tree; PONs, ONUs and links also
        /// precede the "Unassociated Links" and "Domains" nodes under an OLT.
        /// </summary>
        private enum TreeNodeType
        {
            Olt,
            Pon,
            Onu,
            Link,
            UnassociatedLinks,
            DomainCategory,
            DomainAdd,
            DomainImport,
            DomainExport,
            DomainClear,
            Domain,
            DomainDelete,
            DestAdd,
            DestImport,
            DestExport,
            DestClear,
            Dest,
            DestDelete,
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Stops the refresh worker, which would otherwise invoke on the disposed control, and
            // unhooks the sessions still attached, whose handlers would too.
            _refreshThreadDisposing = true;
            // Null when Load never ran, as in the designer, since the event is created there.
            if (_refreshEvent != null)
                _refreshEvent.Set();
            // FindAll copies the set into a separate list first, so DetachSession can remove each
            // session from _attachedSessions while this loop runs.
            foreach (Session session in _attachedSessions.FindAll(s => true))
                DetachSession(session);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bottom panel with the Expand All and Collapse All buttons, the right-click
        /// menu and its items, and the tab control that later holds one tree per session, and hooks
        /// their handlers. The menu lists every item; _cxtMain_Opening hides the ones that do not
        /// apply to the clicked node.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            PanelButtons = new System.Windows.Forms.Panel();
            ButtonCollapseAll = new System.Windows.Forms.Button();
            ButtonExpandAll = new System.Windows.Forms.Button();
            _cxtMain = new System.Windows.Forms.ContextMenuStrip(components);
            _cxtMnuRefreshThis = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuRefreshThisAll = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuRefreshThisChanged = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuRefreshChildren = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuRefreshChildrenAll = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuRefreshChildrenChanged = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuSep = new System.Windows.Forms.ToolStripSeparator();
            _cxtMnuEditPers = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuPersSep = new System.Windows.Forms.ToolStripSeparator();
            _cxtMnuReset = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuEraseNvs = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuLinkEnabled = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuBlockLink = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuUnblockLink = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuDelProvisioning = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuForceRedisc = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuClrOnu = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuEnable = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuDisable = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuAddPreprov = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuEnableUserTraffic = new System.Windows.Forms.ToolStripMenuItem();
            _cxtMnuDisableUserTraffic = new System.Windows.Forms.ToolStripMenuItem();
            tabsOlts = new System.Windows.Forms.TabControl();
            PanelButtons.SuspendLayout();
            _cxtMain.SuspendLayout();
            SuspendLayout();
            // 
            // PanelButtons
            // 
            PanelButtons.AutoSize = true;
            PanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            PanelButtons.Controls.Add(ButtonCollapseAll);
            PanelButtons.Controls.Add(ButtonExpandAll);
            PanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            PanelButtons.Location = new System.Drawing.Point(0, 302);
            PanelButtons.Name = "PanelButtons";
            PanelButtons.Size = new System.Drawing.Size(264, 26);
            PanelButtons.TabIndex = 2;
            // 
            // ButtonCollapseAll
            // 
            ButtonCollapseAll.Location = new System.Drawing.Point(76, 0);
            ButtonCollapseAll.Name = "ButtonCollapseAll";
            ButtonCollapseAll.Size = new System.Drawing.Size(75, 23);
            ButtonCollapseAll.TabIndex = 1;
            ButtonCollapseAll.Text = "Collapse All";
            ButtonCollapseAll.Click += ButtonCollapseAll_Click;
            // 
            // ButtonExpandAll
            // 
            ButtonExpandAll.Location = new System.Drawing.Point(0, 0);
            ButtonExpandAll.Name = "ButtonExpandAll";
            ButtonExpandAll.Size = new System.Drawing.Size(75, 23);
            ButtonExpandAll.TabIndex = 0;
            ButtonExpandAll.Text = "Expand All";
            ButtonExpandAll.Click += ButtonExpandAll_Click;
            // 
            // _cxtMain
            // 
            _cxtMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            _cxtMnuRefreshThis,
            _cxtMnuRefreshChildren,
            _cxtMnuSep,
            _cxtMnuEditPers,
            _cxtMnuPersSep,
            _cxtMnuReset,
            _cxtMnuEraseNvs,
            _cxtMnuLinkEnabled,
            _cxtMnuBlockLink,
            _cxtMnuUnblockLink,
            _cxtMnuDelProvisioning,
            _cxtMnuForceRedisc,
            _cxtMnuClrOnu,
            _cxtMnuEnable,
            _cxtMnuDisable,
            _cxtMnuAddPreprov,
            _cxtMnuEnableUserTraffic,
            _cxtMnuDisableUserTraffic});
            _cxtMain.Name = "_cxtMain";
            _cxtMain.Size = new System.Drawing.Size(209, 368);
            _cxtMain.Opening += _cxtMain_Opening;
            // 
            // _cxtMnuRefreshThis
            // 
            _cxtMnuRefreshThis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            _cxtMnuRefreshThisAll,
            _cxtMnuRefreshThisChanged});
            _cxtMnuRefreshThis.Image = Resources.arrow_refresh_small;
            _cxtMnuRefreshThis.Name = "_cxtMnuRefreshThis";
            _cxtMnuRefreshThis.Size = new System.Drawing.Size(208, 22);
            _cxtMnuRefreshThis.Text = "Refresh (This Device &Only)";
            // 
            // _cxtMnuRefreshThisAll
            // 
            _cxtMnuRefreshThisAll.Name = "_cxtMnuRefreshThisAll";
            _cxtMnuRefreshThisAll.Size = new System.Drawing.Size(214, 22);
            _cxtMnuRefreshThisAll.Text = "&All Data From Device";
            _cxtMnuRefreshThisAll.Click += _cxtMnuRefreshThisAll_Click;
            // 
            // _cxtMnuRefreshThisChanged
            // 
            _cxtMnuRefreshThisChanged.Name = "_cxtMnuRefreshThisChanged";
            _cxtMnuRefreshThisChanged.Size = new System.Drawing.Size(214, 22);
            _cxtMnuRefreshThisChanged.Text = "&Only Data That Has Changed";
            _cxtMnuRefreshThisChanged.Click += _cxtMnuRefreshThisChanged_Click;
            // 
            // _cxtMnuRefreshChildren
            // 
            _cxtMnuRefreshChildren.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            _cxtMnuRefreshChildrenAll,
            _cxtMnuRefreshChildrenChanged});
            _cxtMnuRefreshChildren.Image = Resources.arrow_refresh;
            _cxtMnuRefreshChildren.Name = "_cxtMnuRefreshChildren";
            _cxtMnuRefreshChildren.Size = new System.Drawing.Size(208, 22);
            _cxtMnuRefreshChildren.Text = "Refresh (Including &Children)";
            // 
            // _cxtMnuRefreshChildrenAll
            // 
            _cxtMnuRefreshChildrenAll.Name = "_cxtMnuRefreshChildrenAll";
            _cxtMnuRefreshChildrenAll.Size = new System.Drawing.Size(214, 22);
            _cxtMnuRefreshChildrenAll.Text = "&All Data From Device";
            _cxtMnuRefreshChildrenAll.Click += _cxtMnuRefreshChildrenAll_Click;
            // 
            // _cxtMnuRefreshChildrenChanged
            // 
            _cxtMnuRefreshChildrenChanged.Name = "_cxtMnuRefreshChildrenChanged";
            _cxtMnuRefreshChildrenChanged.Size = new System.Drawing.Size(214, 22);
            _cxtMnuRefreshChildrenChanged.Text = "&Only Data That Has Changed";
            _cxtMnuRefreshChildrenChanged.Click += _cxtMnuRefreshChildrenChanged_Click;
            // 
            // _cxtMnuSep
            // 
            _cxtMnuSep.Name = "_cxtMnuSep";
            _cxtMnuSep.Size = new System.Drawing.Size(205, 6);
            // 
            // _cxtMnuEditPers
            // 
            _cxtMnuEditPers.Name = "_cxtMnuEditPers";
            _cxtMnuEditPers.Size = new System.Drawing.Size(208, 22);
            _cxtMnuEditPers.Text = "Edit &Personality...";
            _cxtMnuEditPers.Click += _cxtMnuEditPers_Click;
            // 
            // _cxtMnuPersSep
            // 
            _cxtMnuPersSep.Name = "_cxtMnuPersSep";
            _cxtMnuPersSep.Size = new System.Drawing.Size(205, 6);
            // 
            // _cxtMnuReset
            // 
            _cxtMnuReset.Name = "_cxtMnuReset";
            _cxtMnuReset.Size = new System.Drawing.Size(208, 22);
            _cxtMnuReset.Text = "&Reset";
            _cxtMnuReset.Click += _cxtMnuReset_Click;
            // 
            // _cxtMnuEraseNvs
            // 
            _cxtMnuEraseNvs.Name = "_cxtMnuEraseNvs";
            _cxtMnuEraseNvs.Size = new System.Drawing.Size(208, 22);
            _cxtMnuEraseNvs.Text = "Restore &Defaults";
            _cxtMnuEraseNvs.Click += _cxtMnuEraseNvs_Click;
            // 
            // _cxtMnuLinkEnabled
            // 
            _cxtMnuLinkEnabled.Name = "_cxtMnuLinkEnabled";
            _cxtMnuLinkEnabled.Size = new System.Drawing.Size(208, 22);
            _cxtMnuLinkEnabled.Text = "&Link Enabled";
            _cxtMnuLinkEnabled.Click += _cxtMnuLinkEnabled_Click;
            // 
            // _cxtMnuBlockLink
            // 
            _cxtMnuBlockLink.Name = "_cxtMnuBlockLink";
            _cxtMnuBlockLink.Size = new System.Drawing.Size(208, 22);
            _cxtMnuBlockLink.Text = "&Block Link";
            _cxtMnuBlockLink.Click += _cxtMnuBlockLink_Click;
            // 
            // _cxtMnuUnblockLink
            // 
            _cxtMnuUnblockLink.Name = "_cxtMnuUnblockLink";
            _cxtMnuUnblockLink.Size = new System.Drawing.Size(208, 22);
            _cxtMnuUnblockLink.Text = "&Unblock Link";
            _cxtMnuUnblockLink.Click += _cxtMnuUnblockLink_Click;
            // 
            // _cxtMnuDelProvisioning
            // 
            _cxtMnuDelProvisioning.Name = "_cxtMnuDelProvisioning";
            _cxtMnuDelProvisioning.Size = new System.Drawing.Size(208, 22);
            _cxtMnuDelProvisioning.Text = "&Delete Provisioning";
            _cxtMnuDelProvisioning.Click += _cxtMnuDelProvisioning_Click;
            // 
            // _cxtMnuForceRedisc
            // 
            _cxtMnuForceRedisc.Name = "_cxtMnuForceRedisc";
            _cxtMnuForceRedisc.Size = new System.Drawing.Size(208, 22);
            _cxtMnuForceRedisc.Text = "&Force Rediscovery";
            _cxtMnuForceRedisc.Click += _cxtMnuForceRedisc_Click;
            // 
            // _cxtMnuClrOnu
            // 
            _cxtMnuClrOnu.Name = "_cxtMnuClrOnu";
            _cxtMnuClrOnu.Size = new System.Drawing.Size(208, 22);
            _cxtMnuClrOnu.Text = "Clear &ONU";
            _cxtMnuClrOnu.Click += _cxtMnuClrOnu_Click;
            // 
            // _cxtMnuEnable
            // 
            _cxtMnuEnable.Name = "_cxtMnuEnable";
            _cxtMnuEnable.Size = new System.Drawing.Size(208, 22);
            _cxtMnuEnable.Text = "&Enable";
            _cxtMnuEnable.Click += _cxtMnuEnable_Click;
            // 
            // _cxtMnuDisable
            // 
            _cxtMnuDisable.Name = "_cxtMnuDisable";
            _cxtMnuDisable.Size = new System.Drawing.Size(208, 22);
            _cxtMnuDisable.Text = "&Disable";
            _cxtMnuDisable.Click += _cxtMnuDisable_Click;
            // 
            // _cxtMnuAddPreprov
            // 
            _cxtMnuAddPreprov.Name = "_cxtMnuAddPreprov";
            _cxtMnuAddPreprov.Size = new System.Drawing.Size(208, 22);
            _cxtMnuAddPreprov.Text = "&Add Preprovisioned Link...";
            _cxtMnuAddPreprov.Click += _cxtMnuAddPreprov_Click;
            // 
            // _cxtMnuEnableUserTraffic
            // 
            _cxtMnuEnableUserTraffic.Name = "_cxtMnuEnableUserTraffic";
            _cxtMnuEnableUserTraffic.Size = new System.Drawing.Size(208, 22);
            _cxtMnuEnableUserTraffic.Text = "Enable User Traffic";
            _cxtMnuEnableUserTraffic.Click += _cxtMnuEnableUserTraffic_Click;
            // 
            // _cxtMnuDisableUserTraffic
            // 
            _cxtMnuDisableUserTraffic.Name = "_cxtMnuDisableUserTraffic";
            _cxtMnuDisableUserTraffic.Size = new System.Drawing.Size(208, 22);
            _cxtMnuDisableUserTraffic.Text = "Disable User Traffic";
            _cxtMnuDisableUserTraffic.Click += _cxtMnuDisableUserTraffic_Click;
            // 
            // tabsOlts
            // 
            tabsOlts.Dock = System.Windows.Forms.DockStyle.Fill;
            tabsOlts.Location = new System.Drawing.Point(0, 0);
            tabsOlts.Name = "tabsOlts";
            tabsOlts.SelectedIndex = 0;
            tabsOlts.Size = new System.Drawing.Size(264, 302);
            tabsOlts.TabIndex = 0;
            // 
            // ControlDeviceTree
            // 
            Controls.Add(tabsOlts);
            Controls.Add(PanelButtons);
            DoubleBuffered = true;
            Name = "ControlDeviceTree";
            Size = new System.Drawing.Size(264, 328);
            Load += ControlDeviceTree_Load;
            PanelButtons.ResumeLayout(false);
            _cxtMain.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }

        /// <summary>
        /// Raised when a left click lands on a node that has a device, with that device's template;
        /// a PON node raises it with its OLT's template.
        /// </summary>
        public event SimpleEventHandler<FirstClassDeviceTemplate> DeviceSelected;

        /// <summary>
        /// Forwarded from a StateManager's DeviceRemoved without marshaling, so handlers run on
        /// whichever thread the StateManager raises it.
        /// </summary>
        public event SimpleEventHandler<FirstClassDeviceTemplate> DeviceRemoved;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip _cxtMain;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuRefreshThis;
        private System.Windows.Forms.ToolStripSeparator _cxtMnuSep;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuEraseNvs;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuBlockLink;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuUnblockLink;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuDelProvisioning;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuForceRedisc;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuClrOnu;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuEnable;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuDisable;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuRefreshThisAll;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuRefreshThisChanged;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuRefreshChildren;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuRefreshChildrenAll;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuRefreshChildrenChanged;
        private System.Windows.Forms.Panel PanelButtons;
        private System.Windows.Forms.Button ButtonExpandAll;
        private System.Windows.Forms.Button ButtonCollapseAll;
        private System.Windows.Forms.TabControl tabsOlts;

        /// <summary>
        /// Filled by CreateImageList in Load before the refresh thread starts, so every tree
        /// created in UpdateTabs gets the shared list.
        /// </summary>
        private System.Windows.Forms.ImageList _imgList;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuReset;

        private System.Windows.Forms.ToolStripMenuItem _cxtMnuAddPreprov;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuLinkEnabled;

        private System.Windows.Forms.ToolStripMenuItem _cxtMnuEditPers;

        private System.Windows.Forms.ToolStripSeparator _cxtMnuPersSep;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuEnableUserTraffic;
        private System.Windows.Forms.ToolStripMenuItem _cxtMnuDisableUserTraffic;

        /// <summary>
        /// The getter returns the live list; a caller that adds to or removes from it in place
        /// should call SignalSessionsChanged so attachments follow. Assigning a new list resyncs
        /// attachments and asks for a refresh, which requires Load to have created the refresh
        /// event first.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Session> Sessions
        {
            get { return _sessions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                _sessions = value;

                // Detaches sessions that left the list and attaches or detaches the rest by their
                // Connected flag.
                SyncSessions();

                // The tabs and trees change only on the next refresh pass, not here.
                SignalRefreshWanted();
            }
        }

        public ControlDeviceTree()
        {
            _sessions = new List<Session>();
            // Both collections exist before InitializeComponent, so Sessions and Dispose can use
            // them at any point after construction.
            _attachedSessions = new UnorderedSet<Session>();

            InitializeComponent();
        }

        /// <summary>
        /// Only reconciles event subscriptions with the current list and Connected flags; it does
        /// not signal a refresh, so the tree changes when a refresh is next requested.
        /// </summary>
        public void SignalSessionsChanged()
        {
            SyncSessions();
        }

        private void ControlDeviceTree_Load(Object sender, EventArgs e)
        {
            // In the designer no image list, event or thread is created, so refresh signalling is
            // never available there.
            if (!DesignMode)
            {
                CreateImageList();

                // A zero start time means the first refresh is throttled against the stopwatch's
                // start instead of a previous refresh.
                _lastUpdateTimeUs = 0;
                _stopWatch = new StopWatch();
                _refreshEvent = new AutoResetEvent(true);
                _refreshThread = new Thread(RefreshThreadMain);
                _refreshThread.Name = "Control Tree Refresh";
                // A background thread does not keep the process alive after the main form closes.
                _refreshThread.IsBackground = true;
                _refreshThread.Start();
            }
        }

        private void CreateImageList()
        {
            _imgList = DeviceTreeIconFactory.GetImageList();
        }

        /// <summary>
        /// Sets each listed session's OLT template state to Power_Cycling; the tree shows this as a
        /// red icon on its next refresh.
        /// </summary>
        public void ForceRediscovery()
        {
            foreach (Session session in _sessions)
            {
                session.Olt.State = OltTemplate.States.Power_Cycling;
            }
        }

        /// <summary>
        /// A session that is not in the current list is ignored.
        /// </summary>
        public void ForceRediscovery(Session session)
        {
            if (_sessions.Contains(session))
                session.Olt.State = OltTemplate.States.Power_Cycling;
        }

        public void SuspendUpdates()
        {
            // Read by the refresh thread without locking; it takes effect from that thread's next
            // wake.
            _suspendRefresh = true;
        }

        public void ResumeUpdates()
        {
            _suspendRefresh = false;
            SignalRefreshWanted();
        }

        /// <summary>
        /// Every refresh rebuilds the whole snapshot and reconciles every tree, so this only
        /// signals like any other trigger.
        /// </summary>
        public void FullRefresh()
        {
            SignalRefreshWanted();
        }

        private void SyncSessions()
        {
            // Sessions attached earlier but no longer in the list; the list is built before the
            // loop so DetachSession can change the set while it runs.
            List<Session> detachSessions = _attachedSessions.FindAll(s => !_sessions.Contains(s));
            foreach (Session session in detachSessions)
            {
                DetachSession(session);
            }
            _attachedSessions.RemoveRange(detachSessions);

            // Each remaining session is attached or detached to match its Connected flag.
            foreach (Session session in _sessions)
            {
                SyncSession(session);
            }
        }

        /// <summary>
        /// No effect for a session that is not attached; otherwise removes exactly the handlers
        /// AttachSession added and drops the session from the set.
        /// </summary>
        private void DetachSession(Session session)
        {
            if (_attachedSessions.Contains(session))
            {
                session.BatchChangesEnded -= SessionBatchChangesEnded;
                // A session without a StateManager has only its batch handler removed.
                StateManager state = session.StateManager;
                if (state != null)
                {
                    state.DeviceStateChanged -= StateMan_DeviceStateChanged;
                    state.DeviceRemoved -= StateMan_DeviceRemoved;
                    state.DeviceAlarmSet -= StateMan_DeviceAlarmSet;
                    state.DeviceAlarmCleared -= StateMan_DeviceAlarmCleared;
                    state.DeviceStatisticAlarmSet -= StateMan_DeviceStatisticAlarmSet;
                    state.DeviceStatisticAlarmCleared -= StateMan_DeviceStatisticAlarmCleared;
                    state.NewOltProductIdEncountered -= StateMan_NewOltProductIdEncountered;
                    state.NewOnuProductIdEncountered -= StateMan_NewOnuProductIdEncountered;
                    state.ErrorEncountered -= StateMan_ErrorEncountered;
                }
                _attachedSessions.Remove(session);
            }
        }

        /// <summary>
        /// No effect for a session that is already attached. The StateManager is started here if it
        /// is not already running, so connecting a session and syncing is enough to begin receiving
        /// device events.
        /// </summary>
        private void AttachSession(Session session)
        {
            if (!_attachedSessions.Contains(session))
            {
                session.BatchChangesEnded += SessionBatchChangesEnded;
                StateManager state = session.StateManager;
                if (state != null)
                {
                    state.DeviceStateChanged += StateMan_DeviceStateChanged;
                    state.DeviceRemoved += StateMan_DeviceRemoved;
                    state.DeviceAlarmSet += StateMan_DeviceAlarmSet;
                    state.DeviceAlarmCleared += StateMan_DeviceAlarmCleared;
                    state.DeviceStatisticAlarmSet += StateMan_DeviceStatisticAlarmSet;
                    state.DeviceStatisticAlarmCleared += StateMan_DeviceStatisticAlarmCleared;
                    state.NewOltProductIdEncountered += StateMan_NewOltProductIdEncountered;
                    state.NewOnuProductIdEncountered += StateMan_NewOnuProductIdEncountered;
                    state.ErrorEncountered += StateMan_ErrorEncountered;
                    if (!state.IsRunning)
                        state.Start();
                    // The session counts as attached only once its StateManager handlers are
                    // hooked; a session without a StateManager gets the batch handler but is not
                    // recorded.
                    _attachedSessions.Add(session);
                }
            }
        }

        /// <summary>
        /// Connected alone decides: an attached session that has disconnected is detached, and an
        /// unattached session that is connected is attached.
        /// </summary>
        private void SyncSession(Session session)
        {
            if (_attachedSessions.Contains(session))
            {
                if (!session.Connected)
                    DetachSession(session);
            }
            else
            {
                if (session.Connected)
                    AttachSession(session);
            }
        }

        /// <summary>
        /// Maps any device template to its OLT and then to the session owning that OLT by
        /// reference; returns null when no listed session has it. Callers that use the result
        /// without a check depend on the device belonging to a listed session.
        /// </summary>
        private StateManager GetStateManagerForDevice(FirstClassDeviceTemplate template)
        {
            OltTemplate olt = template.Olt;
            Session session = _sessions.Find(s => s.Olt == olt);
            return session == null ? null : session.StateManager;
        }

        /// <summary>
        /// Each tab's first control is its tree, as UpdateTabs adds it.
        /// </summary>
        private List<TreeView> GetAllTreeViews()
        {
            List<TreeView> ret = new List<TreeView>();
            foreach (TabPage page in tabsOlts.TabPages)
            {
                ret.Add((TreeView)page.Controls[0]);
            }

            return ret;
        }

        /// <summary>
        /// Null when there are no tabs.
        /// </summary>
        private TreeView GetSelectedTreeView()
        {
            return tabsOlts.SelectedTab != null ? (TreeView)tabsOlts.SelectedTab.Controls[0] : null;
        }

        /// <summary>
        /// Sets one node's text and icon from its Tag. It does not touch children.
        /// </summary>
        private void UpdateTreeNodeSingle(TreeNode pTreeNodeToUpdate)
        {
            TreeNodeInfo info = (TreeNodeInfo)pTreeNodeToUpdate.Tag;

            string imageKey;
            if (info.IsDeviceNode)
            {
                // With device enumeration on, an ONU's label gets its position among its siblings
                // as a prefix. Under an OLT node those siblings include the PON and category
                // nodes, not only ONUs, while under a PON node they are only ONUs.
                if (info.Type == TreeNodeType.Onu && Settings.Current.EnumerateDevices)
                {
                    int ind = pTreeNodeToUpdate.Index;
                    pTreeNodeToUpdate.Text = $"{ind}: {info.Device.Label}";
                }
                else
                {
                    pTreeNodeToUpdate.Text = info.Device.Label;
                }
                // The icon key combines a color for the device's state with its alarm flag.
                imageKey = DeviceTreeIconFactory.GetImageKey(GetImageForState(info.Device), info.Device.Alarmed);
            }
            else
            {
                // PON nodes show the port from Tag, such as "PON 0"; other non-device nodes keep
                // the text they were given when created.
                if (info.Type == TreeNodeType.Pon)
                    pTreeNodeToUpdate.Text = $"PON {info.Tag}";
                imageKey = DeviceTreeIconFactory.GetImageKey(GetImageForOther(info.Type));
            }

            pTreeNodeToUpdate.ImageKey = imageKey;
            pTreeNodeToUpdate.SelectedImageKey = imageKey;
        }

        /// <summary>
        /// Runs on the UI thread, blocking the caller through Invoke if needed. It updates this
        /// node, then reconciles the children of container types against the snapshot, and then
        /// recurses into every child, so a child added in this pass gets its text and icon in the
        /// same pass.
        /// </summary>
        private void UpdateTreeNodeFull(TreeNode node)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<TreeNode>(UpdateTreeNodeFull), node);
                return;
            }
            UpdateTreeNodeSingle(node);
            TreeNodeInfo info = (TreeNodeInfo)node.Tag;
            switch (info.Type)
            {
                case TreeNodeType.Olt:
                    CreateTreeNodeChildrenOlt(node);
                    break;
                case TreeNodeType.Pon:
                    CreateTreeNodeChildrenPon(node);
                    break;
                case TreeNodeType.Onu:
                    CreateTreeNodeChildrenOnu(node);
                    break;
                case TreeNodeType.Domain:
                    CreateTreeNodeChildrenDomain(node);
                    break;
                case TreeNodeType.DomainCategory:
                    CreateTreeNodeChildrenDomainCategory(node);
                    break;
                case TreeNodeType.UnassociatedLinks:
                    CreateTreeNodeChildrenUnassociatedLinks(node);
                    break;
                default:
                    break;
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                UpdateTreeNodeFull(childNode);
            }
        }

        /// <summary>
        /// Reconciles an OLT node's children. Children of other types, such as the "Unassociated
        /// Links" and "Domains" nodes, are kept. Existing PON and ONU nodes are reused when they
        /// match by port index or by template, and each gets a fresh Tag from the snapshot. Nodes
        /// missing from the new list are removed, and new ones are added.
        /// </summary>
        private void CreateTreeNodeChildrenOlt(TreeNode oltNode)
        {
            // Expanded on every refresh, so collapsing an OLT node by hand lasts only until the
            // next refresh.
            oltNode.Expand();

            TreeNodeInfo info = (TreeNodeInfo)oltNode.Tag;
            NetworkMap.Olt olt = (NetworkMap.Olt)info.Device;

            List<TreeNode> newChildren = FilterNodeInfos(oltNode.Nodes, inf => inf.Type != TreeNodeType.Onu && inf.Type != TreeNodeType.Pon);

            // Create pons
            for (int i = 0; i < ((OltTemplate)olt.ActualTemplate).Info.NumEponPorts; ++i)
            {
                // Reusing the existing node object keeps its expansion and selection; only its Tag
                // is replaced.
                TreeNode node = FindNodeInfo(oltNode.Nodes, inf => inf.Type == TreeNodeType.Pon && (int)inf.Tag == i)
                    ?? new TreeNode();
                node.Tag = new TreeNodeInfo(TreeNodeType.Pon, olt, i);
                newChildren.Add(node);
            }

            // Create ONUs
            foreach (NetworkMap.Onu newOnu in olt.Onus.FindAll(o => o.PonIndex == null))
            {
                // Snapshot devices are new objects on each refresh, so nodes are matched by their
                // device's ActualTemplate reference, which stays the same between snapshots.
                TreeNode node = FindNodeTemplate(oltNode.Nodes, newOnu.ActualTemplate)
                    ?? new TreeNode();
                node.Tag = new TreeNodeInfo(TreeNodeType.Onu, newOnu);
                newChildren.Add(node);
            }

            // Remove nodes that are not in new list
            RemoveAllNodes(oltNode.Nodes, tn => !newChildren.Contains(tn));

            // Add all new nodes to tree
            AddAllNodes(oltNode.Nodes, newChildren.FindAll(tn => !oltNode.Nodes.Contains(tn)));
        }

        private void CreateTreeNodeChildrenPon(TreeNode ponNode)
        {
            // PON nodes are re-expanded on every refresh, just like the OLT node.
            ponNode.Expand();

            TreeNodeInfo info = (TreeNodeInfo)ponNode.Tag;
            NetworkMap.Olt olt = (NetworkMap.Olt)info.Device;
            // The OLT's ONUs whose PonIndex equals this port's index are listed here.
            int ponIndex = (int)info.Tag;

            List<TreeNode> newChildren = FilterNodeInfos(ponNode.Nodes, inf => inf.Type != TreeNodeType.Onu);

            // Create ONUs
            foreach (NetworkMap.Onu newOnu in olt.Onus.FindAll(o => o.PonIndex == ponIndex))
            {
                TreeNode node = FindNodeTemplate(ponNode.Nodes, newOnu.ActualTemplate)
                    ?? new TreeNode();
                node.Tag = new TreeNodeInfo(TreeNodeType.Onu, newOnu);
                newChildren.Add(node);
            }

            // Remove nodes that are not in new list
            RemoveAllNodes(ponNode.Nodes, tn => !newChildren.Contains(tn));

            // Add all new nodes to tree
            AddAllNodes(ponNode.Nodes, newChildren.FindAll(tn => !ponNode.Nodes.Contains(tn)));
        }

        /// <summary>
        /// ONU nodes are not expanded here, so the user's choice for them persists between
        /// refreshes.
        /// </summary>
        private void CreateTreeNodeChildrenOnu(TreeNode onuNode)
        {
            TreeNodeInfo info = (TreeNodeInfo)onuNode.Tag;
            NetworkMap.Onu onu = (NetworkMap.Onu)info.Device;

            List<TreeNode> newChildren = FilterNodeInfos(onuNode.Nodes, inf => inf.Type != TreeNodeType.Link);

            // Create links
            foreach (NetworkMap.Link newLink in onu.Links)
            {
                TreeNode node = FindNodeTemplate(onuNode.Nodes, newLink.ActualTemplate)
                    ?? new TreeNode();
                node.Tag = new TreeNodeInfo(TreeNodeType.Link, newLink);
                newChildren.Add(node);
            }

            // Remove nodes that are not in new list
            RemoveAllNodes(onuNode.Nodes, tn => !newChildren.Contains(tn));

            // Add all new nodes to tree
            AddAllNodes(onuNode.Nodes, newChildren.FindAll(tn => !onuNode.Nodes.Contains(tn)));
        }

        /// <summary>
        /// Each new destination node gets a "Delete Destination" child once, when it is created. On
        /// later refreshes that child is kept because its type is not Dest, and UpdateTreeNodeFull
        /// refreshes its icon.
        /// </summary>
        private void CreateTreeNodeChildrenDomain(TreeNode domainNode)
        {
            TreeNodeInfo info = (TreeNodeInfo)domainNode.Tag;
            NetworkMap.Domain domain = (NetworkMap.Domain)info.Device;

            List<TreeNode> newChildren = FilterNodeInfos(domainNode.Nodes, inf => inf.Type != TreeNodeType.Dest);

            // Create destinations
            foreach (NetworkMap.Dest newDest in domain.Dests)
            {
                TreeNode node = FindNodeTemplate(domainNode.Nodes, newDest.ActualTemplate);
                if (node == null)
                {
                    node = new TreeNode();
                    TreeNode delete = new TreeNode("Delete Destination") { Tag = new TreeNodeInfo(TreeNodeType.DestDelete) };
                    node.Nodes.Add(delete);
                }
                node.Tag = new TreeNodeInfo(TreeNodeType.Dest, newDest);
                newChildren.Add(node);
            }

            // Remove nodes that are not in new list
            RemoveAllNodes(domainNode.Nodes, tn => !newChildren.Contains(tn));

            // Add all new nodes to tree
            AddAllNodes(domainNode.Nodes, newChildren.FindAll(tn => !domainNode.Nodes.Contains(tn)));
        }

        /// <summary>
        /// The OLT comes from the parent's Tag, so this category node must sit directly under the
        /// OLT node, where CreateShellOltNode puts it. The four domain action nodes are kept as
        /// non-domain children.
        /// </summary>
        private void CreateTreeNodeChildrenDomainCategory(TreeNode domainCatNode)
        {
            TreeNodeInfo info = (TreeNodeInfo)domainCatNode.Parent.Tag;
            NetworkMap.Olt olt = (NetworkMap.Olt)info.Device;

            List<TreeNode> newChildren = FilterNodeInfos(domainCatNode.Nodes, inf => inf.Type != TreeNodeType.Domain);

            // Create domains
            foreach (NetworkMap.Domain newDomain in olt.Domains)
            {
                TreeNode node = FindNodeTemplate(domainCatNode.Nodes, newDomain.ActualTemplate);
                // A domain shown for the first time gets its delete and four destination action
                // children; reused domain nodes keep the ones they already have.
                if (node == null)
                {
                    node = new TreeNode();
                    TreeNode delete = new TreeNode("Delete Domain") { Tag = new TreeNodeInfo(TreeNodeType.DomainDelete) };
                    node.Nodes.Add(delete);
                    TreeNode addDest = new TreeNode("Add Destination(s)") { Tag = new TreeNodeInfo(TreeNodeType.DestAdd) };
                    node.Nodes.Add(addDest);
                    TreeNode importDest = new TreeNode("Import Destinations(s)") { Tag = new TreeNodeInfo(TreeNodeType.DestImport) };
                    node.Nodes.Add(importDest);
                    TreeNode exportDest = new TreeNode("Export Destinations(s)") { Tag = new TreeNodeInfo(TreeNodeType.DestExport) };
                    node.Nodes.Add(exportDest);
                    TreeNode clearDest = new TreeNode("Clear All Destinations") { Tag = new TreeNodeInfo(TreeNodeType.DestClear) };
                    node.Nodes.Add(clearDest);
                }
                node.Tag = new TreeNodeInfo(TreeNodeType.Domain, newDomain);
                newChildren.Add(node);
            }

            // Remove nodes that are not in new list
            RemoveAllNodes(domainCatNode.Nodes, tn => !newChildren.Contains(tn));

            // Add all new nodes to tree
            AddAllNodes(domainCatNode.Nodes, newChildren.FindAll(tn => !domainCatNode.Nodes.Contains(tn)));
        }

        /// <summary>
        /// Like the domain category, this node reads its OLT from the parent's Tag and lists the
        /// OLT's unassociated links, reusing existing link nodes by template.
        /// </summary>
        private void CreateTreeNodeChildrenUnassociatedLinks(TreeNode unassocNode)
        {
            TreeNodeInfo info = (TreeNodeInfo)unassocNode.Parent.Tag;
            NetworkMap.Olt olt = (NetworkMap.Olt)info.Device;

            List<TreeNode> newChildren = FilterNodeInfos(unassocNode.Nodes, inf => inf.Type != TreeNodeType.Link);

            // Create links
            foreach (NetworkMap.Link newLink in olt.UnassociatedLinks)
            {
                TreeNode node = FindNodeTemplate(unassocNode.Nodes, newLink.ActualTemplate)
                    ?? new TreeNode();
                node.Tag = new TreeNodeInfo(TreeNodeType.Link, newLink);
                newChildren.Add(node);
            }

            // Remove nodes that are not in new list
            RemoveAllNodes(unassocNode.Nodes, tn => !newChildren.Contains(tn));

            // Add all new nodes to tree
            AddAllNodes(unassocNode.Nodes, newChildren.FindAll(tn => !unassocNode.Nodes.Contains(tn)));
        }

        /// <summary>
        /// The tree's Tag is its session index. The tree is emptied when that index is beyond the
        /// session list, when the session is disconnected, or when the snapshot has no OLT for it.
        /// Emptying drops the shell nodes, so when the OLT returns a new root is built and earlier
        /// expansion state is lost.
        /// </summary>
        private void UpdateTreeRoot(TreeView treeView, NetworkMap snapshot)
        {
            int index = (int)treeView.Tag;
            if (index >= _sessions.Count)
            {
                treeView.Nodes.Clear();
                return;
            }

            Session session = _sessions[index];
            if (!session.Connected)
            {
                treeView.Nodes.Clear();
                return;
            }

            // The snapshot OLT is matched to the session by reference to the session's OLT
            // template.
            NetworkMap.Olt olt = snapshot.Olts.Find(o => ReferenceEquals(o.ActualTemplate, session.Olt));
            if (olt == null)
            {
                treeView.Nodes.Clear();
                return;
            }

            TreeNode oltNode;
            if (treeView.Nodes.Count == 0)
            {
                oltNode = CreateShellOltNode();
                treeView.Nodes.Add(oltNode);
            }
            else
            {
                oltNode = treeView.Nodes[0];
            }

            // The root keeps its node object but gets a fresh Tag from the current snapshot before
            // the recursive update.
            oltNode.Tag = new TreeNodeInfo(TreeNodeType.Olt, olt);
            UpdateTreeNodeFull(oltNode);
        }

        /// <summary>
        /// Builds an OLT root without a Tag, which the caller sets before updating. The root holds
        /// the fixed "Unassociated Links" and "Domains" nodes, and the latter holds the four domain
        /// action nodes; these are created once for each root and then kept by every reconcile.
        /// </summary>
        private TreeNode CreateShellOltNode()
        {
            TreeNode shellOltNode = new TreeNode();

            TreeNode unassocNode = new TreeNode("Unassociated Links");
            unassocNode.Tag = new TreeNodeInfo(TreeNodeType.UnassociatedLinks);
            shellOltNode.Nodes.Add(unassocNode);
            unassocNode.Expand();

            TreeNode domainRootNode = new TreeNode("Domains");
            domainRootNode.Tag = new TreeNodeInfo(TreeNodeType.DomainCategory);
            shellOltNode.Nodes.Add(domainRootNode);
            domainRootNode.Expand();

            TreeNode newDomainNode = new TreeNode("Add New Domain");
            newDomainNode.Tag = new TreeNodeInfo(TreeNodeType.DomainAdd);
            domainRootNode.Nodes.Add(newDomainNode);

            TreeNode importDomainsNode = new TreeNode("Import Domain(s)");
            importDomainsNode.Tag = new TreeNodeInfo(TreeNodeType.DomainImport);
            domainRootNode.Nodes.Add(importDomainsNode);

            TreeNode exportDomainsNode = new TreeNode("Export Domain(s)");
            exportDomainsNode.Tag = new TreeNodeInfo(TreeNodeType.DomainExport);
            domainRootNode.Nodes.Add(exportDomainsNode);

            TreeNode clearDomainsNode = new TreeNode("Clear All Domains");
            clearDomainsNode.Tag = new TreeNodeInfo(TreeNodeType.DomainClear);
            domainRootNode.Nodes.Add(clearDomainsNode);

            return shellOltNode;
        }

        /// <summary>
        /// Invoked from the refresh thread, which blocks until the UI update finishes. It reads the
        /// snapshot that thread just built, fits the tab count to the session count, and updates
        /// each tree between BeginUpdate and EndUpdate so it repaints once.
        /// </summary>
        private void UpdateControls()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateControls));
                return;
            }

            // Skip while a batch of changes is in progress
            if (_sessions.Exists(s => s.BatchChangesRequested))
                return;

            NetworkMap snapshot = GetSnapShot();

            // Update TabPages
            UpdateTabs(snapshot);

            foreach (TreeView treeView in GetAllTreeViews())
            {
                treeView.BeginUpdate();
                UpdateTreeRoot(treeView, snapshot);
                treeView.EndUpdate();
            }
        }

        /// <summary>
        /// Tabs are appended or removed only at the end. Going from three sessions to one removes
        /// the tab at index 1 twice. A new tab and its tree both store their zero-based index,
        /// which also appears in the title, for example "Connection 0".
        /// </summary>
        private void UpdateTabs(NetworkMap snapshot)
        {
            // Add necessary tabs
            while (tabsOlts.TabPages.Count < _sessions.Count)
            {
                int index = tabsOlts.TabPages.Count;
                TabPage page = new TabPage($"Connection {index}");
                page.Tag = index;
                TreeView tree = CreateTreeView();
                tree.Tag = index;
                tree.Dock = DockStyle.Fill;
                page.Controls.Add(tree);
                tabsOlts.TabPages.Add(page);
            }

            // Remove unnecessary tabs
            while (tabsOlts.TabPages.Count > _sessions.Count)
            {
                SharedControlCommon.SuperClear(tabsOlts.TabPages[_sessions.Count]);
                tabsOlts.TabPages.RemoveAt(_sessions.Count);
            }
        }

        /// <summary>
        /// Each tree gets its own sorter and the shared image list. Root lines are hidden.
        /// </summary>
        private TreeView CreateTreeView()
        {
            FlickerFreeTreeView treeView = new FlickerFreeTreeView
            {
                HotTracking = true,
                HideSelection = false,
                FullRowSelect = true,
                ShowRootLines = false,
                ImageList = _imgList,
                TreeViewNodeSorter = new TreeNodeSorter()
            };
            // Blocks selection of nodes without a device, and routes left and right clicks to the
            // handlers below.
            treeView.BeforeSelect += TreeViewMain_BeforeSelect;
            treeView.NodeMouseClick += TreeViewMain_NodeMouseClick;
            return treeView;
        }

        /// <summary>
        /// Every non-device node type has a case here, so the exception is reached only by a node
        /// type added without one.
        /// </summary>
        private static DeviceTreeIconFactory.OtherIcon GetImageForOther(TreeNodeType nodeType)
        {
            switch (nodeType)
            {
                case TreeNodeType.Pon:
                    return DeviceTreeIconFactory.OtherIcon.Split;
                case TreeNodeType.UnassociatedLinks:
                case TreeNodeType.DomainCategory:
                    return DeviceTreeIconFactory.OtherIcon.Info;
                case TreeNodeType.DomainAdd:
                case TreeNodeType.DestAdd:
                    return DeviceTreeIconFactory.OtherIcon.Add;
                case TreeNodeType.DomainDelete:
                case TreeNodeType.DestDelete:
                    return DeviceTreeIconFactory.OtherIcon.Delete;
                case TreeNodeType.DomainClear:
                case TreeNodeType.DestClear:
                    return DeviceTreeIconFactory.OtherIcon.Clear;
                case TreeNodeType.DomainExport:
                case TreeNodeType.DestExport:
                    return DeviceTreeIconFactory.OtherIcon.Right;
                case TreeNodeType.DomainImport:
                case TreeNodeType.DestImport:
                    return DeviceTreeIconFactory.OtherIcon.Left;
                default:
                    throw new ApplicationException();
            }
        }

        /// <summary>
        /// Dispatches on the snapshot device's runtime type; any other device type throws.
        /// </summary>
        private static DeviceTreeIconFactory.DeviceIcon GetImageForState(NetworkMap.Device device)
        {
            if (device is NetworkMap.Olt)
                return GetImageForState((NetworkMap.Olt)device);
            if (device is NetworkMap.Onu)
                return GetImageForState((NetworkMap.Onu)device);
            if (device is NetworkMap.Link)
                return GetImageForState((NetworkMap.Link)device);
            if (device is NetworkMap.Domain)
                return GetImageForState((NetworkMap.Domain)device);
            if (device is NetworkMap.Dest)
                return GetImageForState((NetworkMap.Dest)device);
            throw new ApplicationException();
        }

        /// <summary>
        /// Unknown is gray, every state before the OLT is active is red, and an active OLT is black
        /// when disabled, yellow when on standby and otherwise green; disabled is checked first. A
        /// state without a case throws NotSupportedException during the tree update.
        /// </summary>
        private static DeviceTreeIconFactory.DeviceIcon GetImageForState(NetworkMap.Olt device)
        {
            switch (device.State)
            {
                case OltTemplate.States.Unknown:
                    return DeviceTreeIconFactory.DeviceIcon.Gray;

                case OltTemplate.States.Discovering:
                case OltTemplate.States.Power_Cycling:
                // The StateManager's states before the OLT is operational
                case OltTemplate.States.Initial:
                case OltTemplate.States.Ready:
                    return DeviceTreeIconFactory.DeviceIcon.Red;

                case OltTemplate.States.Active:
                    if (!device.Enabled)
                        return DeviceTreeIconFactory.DeviceIcon.Black;
                    if (device.IsStandby)
                        return DeviceTreeIconFactory.DeviceIcon.Yellow;
                    return DeviceTreeIconFactory.DeviceIcon.Green;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// An active ONU takes yellow or green from its parent OLT's standby flag.
        /// </summary>
        private static DeviceTreeIconFactory.DeviceIcon GetImageForState(NetworkMap.Onu device)
        {
            switch (device.State)
            {
                case OnuTemplate.States.Unknown:
                case OnuTemplate.States.Undiscovered:
                    return DeviceTreeIconFactory.DeviceIcon.Gray;

                case OnuTemplate.States.Missing:
                case OnuTemplate.States.Discovering:
                    return DeviceTreeIconFactory.DeviceIcon.Red;

                case OnuTemplate.States.Active:
                    return device.Parent.IsStandby
                        ? DeviceTreeIconFactory.DeviceIcon.Yellow
                        : DeviceTreeIconFactory.DeviceIcon.Green;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// A paired link reads the standby flag through ParentOlt, which works for unassociated
        /// links too. A link that has reached a milestone is yellow and a blocked one is black,
        /// whatever the OLT's standby state.
        /// </summary>
        private static DeviceTreeIconFactory.DeviceIcon GetImageForState(NetworkMap.Link device)
        {
            switch (device.State)
            {
                case Link_Templates.LinkTemplate.States.Unknown:
                case Link_Templates.LinkTemplate.States.No_Port_Assigned:
                case Link_Templates.LinkTemplate.States.Undiscovered:
                    return DeviceTreeIconFactory.DeviceIcon.Gray;

                case Link_Templates.LinkTemplate.States.Unpaired:
                case Link_Templates.LinkTemplate.States.Discovering:
                case Link_Templates.LinkTemplate.States.AuthFailed:
                    return DeviceTreeIconFactory.DeviceIcon.Red;

                case Link_Templates.LinkTemplate.States.Paired:
                    return device.ParentOlt.IsStandby
                        ? DeviceTreeIconFactory.DeviceIcon.Yellow
                        : DeviceTreeIconFactory.DeviceIcon.Green;

                case Link_Templates.LinkTemplate.States.Milestone_Reached:
                    return DeviceTreeIconFactory.DeviceIcon.Yellow;

                case Link_Templates.LinkTemplate.States.Blocked:
                    return DeviceTreeIconFactory.DeviceIcon.Black;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// A domain that failed to apply is red; an applied one follows its parent OLT's standby
        /// flag.
        /// </summary>
        private static DeviceTreeIconFactory.DeviceIcon GetImageForState(NetworkMap.Domain device)
        {
            switch (device.State)
            {
                case Domain_Templates.DomainTemplate.State.Failed_To_Apply:
                    return DeviceTreeIconFactory.DeviceIcon.Red;

                case Domain_Templates.DomainTemplate.State.Applied:
                    return device.Parent.IsStandby
                        ? DeviceTreeIconFactory.DeviceIcon.Yellow
                        : DeviceTreeIconFactory.DeviceIcon.Green;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// A destination's parent is its domain, so Parent.Parent is the OLT that supplies the
        /// standby flag.
        /// </summary>
        private static DeviceTreeIconFactory.DeviceIcon GetImageForState(NetworkMap.Dest device)
        {
            switch (device.State)
            {
                case Dest_Templates.DestTemplate.State.Rejected:
                    return DeviceTreeIconFactory.DeviceIcon.Red;

                case Dest_Templates.DestTemplate.State.Accepted:
                    return device.Parent.Parent.IsStandby
                        ? DeviceTreeIconFactory.DeviceIcon.Yellow
                        : DeviceTreeIconFactory.DeviceIcon.Green;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns a separate list, so RemoveAllNodes can remove from the collection while looping
        /// over the result.
        /// </summary>
        private static List<TreeNode> FilterNodes(TreeNodeCollection treeNodes, Predicate<TreeNode> condition)
        {
            List<TreeNode> nodes = new List<TreeNode>();

            foreach (TreeNode treeNode in treeNodes)
            {
                if (condition(treeNode))
                {
                    nodes.Add(treeNode);
                }
            }

            return nodes;
        }

        private static void RemoveAllNodes(TreeNodeCollection treeNodes, Predicate<TreeNode> condition)
        {
            foreach (TreeNode treeNode in FilterNodes(treeNodes, condition))
            {
                treeNodes.Remove(treeNode);
            }
        }

        /// <summary>
        /// Returns the first match in collection order, or null.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection treeNodes, Predicate<TreeNode> condition)
        {
            foreach (TreeNode treeNode in treeNodes)
            {
                if (condition(treeNode))
                {
                    return treeNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Every node in the collection must carry a TreeNodeInfo, since Tag is cast without a
        /// check.
        /// </summary>
        private static List<TreeNode> FilterNodeInfos(TreeNodeCollection treeNodes, Predicate<TreeNodeInfo> condition)
        {
            return FilterNodes(treeNodes, tn => condition((TreeNodeInfo)tn.Tag));
        }

        private static void RemoveAllNodeInfos(TreeNodeCollection treeNodes, Predicate<TreeNodeInfo> condition)
        {
            RemoveAllNodes(treeNodes, tn => condition((TreeNodeInfo)tn.Tag));
        }

        private static TreeNode FindNodeInfo(TreeNodeCollection treeNodes, Predicate<TreeNodeInfo> condition)
        {
            return FindNode(treeNodes, tn => condition((TreeNodeInfo)tn.Tag));
        }

        /// <summary>
        /// Nodes without a device, such as the action nodes, never match. A PON node matches only
        /// its own OLT's template.
        /// </summary>
        private static TreeNode FindNodeTemplate(TreeNodeCollection treeNodes, FirstClassDeviceTemplate template)
        {
            return FindNodeInfo(treeNodes, inf => inf.Device != null && ReferenceEquals(inf.Device.ActualTemplate, template));
        }

        private static void AddAllNodes(TreeNodeCollection treeNodes, IEnumerable<TreeNode> children)
        {
            foreach (TreeNode child in children)
            {
                treeNodes.Add(child);
            }
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a null call.
        /// </summary>
        protected void OnDeviceSelected(SimpleEventArgs<FirstClassDeviceTemplate> e)
        {
            SimpleEventHandler<FirstClassDeviceTemplate> handler = DeviceSelected;
            if (handler != null)
                handler(this, e);
        }

        protected void OnDeviceRemoved(SimpleEventArgs<FirstClassDeviceTemplate> e)
        {
            SimpleEventHandler<FirstClassDeviceTemplate> handler = DeviceRemoved;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Null for action and category nodes; a PON node yields its OLT's template.
        /// </summary>
        private FirstClassDeviceTemplate GetTemplateForNode(TreeNode node)
        {
            TreeNodeInfo info = (TreeNodeInfo)node.Tag;
            return info.Device == null ? null : info.Device.ActualTemplate;
        }

        private TreeNode GetRightClickedNode()
        {
            return _rightClickedNode;
        }

        private FirstClassDeviceTemplate GetRightClickedTemplate()
        {
            return GetTemplateForNode(GetRightClickedNode());
        }

        /// <summary>
        /// Each action reaches its target by climbing from the clicked node. Domain-category
        /// actions sit under "Domains", which sits under the OLT, so Parent.Parent is the OLT node.
        /// Domain delete and destination actions sit directly under a domain node, and destination
        /// delete sits under its destination node. Any type without a case throws.
        /// </summary>
        private void HandleNonDeviceClick(TreeNode node)
        {
            TreeNodeInfo info = (TreeNodeInfo)node.Tag;
            switch (info.Type)
            {
                case TreeNodeType.DomainAdd:
                    AddDomain((OltTemplate)((TreeNodeInfo)node.Parent.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.DomainImport:
                    ImportDomains((OltTemplate)((TreeNodeInfo)node.Parent.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.DomainExport:
                    ExportDomains((OltTemplate)((TreeNodeInfo)node.Parent.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.DomainClear:
                    ClearDomains((OltTemplate)((TreeNodeInfo)node.Parent.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.DomainDelete:
                    DeleteDomain((Domain_Templates.DomainTemplate)((TreeNodeInfo)node.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.DestAdd:
                    AddDest((Domain_Templates.DomainTemplate)((TreeNodeInfo)node.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.DestImport:
                    ImportDests((Domain_Templates.DomainTemplate)((TreeNodeInfo)node.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.DestExport:
                    ExportDests((Domain_Templates.DomainTemplate)((TreeNodeInfo)node.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.DestClear:
                    ClearDests((Domain_Templates.DomainTemplate)((TreeNodeInfo)node.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.DestDelete:
                    DeleteDest((Dest_Templates.DestTemplate)((TreeNodeInfo)node.Parent.Tag).Device.ActualTemplate);
                    break;
                case TreeNodeType.Pon:
                case TreeNodeType.UnassociatedLinks:
                case TreeNodeType.DomainCategory:
                    break;
                default:
                    throw new ApplicationException();
            }
        }

        /// <summary>
        /// A null dialog result means the user cancelled. With EnableDisableOlt set, the OLT is
        /// disabled and applied, the domain is added, and the OLT is then enabled and applied, in
        /// that order. Otherwise the domain is added with the OLT left as it is.
        /// </summary>
        private void AddDomain(OltTemplate parent)
        {
            DomainCreationDialog.Result createResult = DomainCreationDialog.Show(parent, ParentForm);
            if (createResult != null)
            {
                // Null when no listed session owns this OLT.
                StateManager state = GetStateManagerForDevice(parent);

                if (createResult.EnableDisableOlt)
                {
                    // Disable
                    parent.Enabled.Enabled = false;
                    parent.Enabled.Apply();

                    // Add
                    state.AddDomain(createResult.Domain);

                    // Enable
                    parent.Enabled.Enabled = true;
                    parent.Enabled.Apply();
                }
                else
                {
                    state.AddDomain(createResult.Domain);
                }
            }
        }

        /// <summary>
        /// Offers two import choices in a new popup at the cursor. Each item carries the OLT in its
        /// Tag, and its click handler reads it back to call the overload with or without
        /// destinations.
        /// </summary>
        private void ImportDomains(OltTemplate olt)
        {
            ContextMenuStrip menuStrip = new ContextMenuStrip();

            ToolStripMenuItem importDomainOnlyItem = new ToolStripMenuItem("Import Domain(s) Only");
            importDomainOnlyItem.Tag = olt;
            importDomainOnlyItem.Click += (sender, e) =>
            {
                OltTemplate o = (OltTemplate)((ToolStripMenuItem)sender).Tag;
                ImportDomains(o, false);
            };
            menuStrip.Items.Add(importDomainOnlyItem);

            ToolStripMenuItem importDomainAndDestItem = new ToolStripMenuItem("Import Domain(s) (Including Destinations)");
            importDomainAndDestItem.Tag = olt;
            importDomainAndDestItem.Click += (sender, e) =>
            {
                OltTemplate o = (OltTemplate)((ToolStripMenuItem)sender).Tag;
                ImportDomains(o, true);
            };
            menuStrip.Items.Add(importDomainAndDestItem);

            menuStrip.Show(Cursor.Position);
        }

        private void ImportDomains(OltTemplate olt, bool includeDests)
        {
            // The import itself runs only when the dialog closes with OK.
            DomainImportDialog dialog = new DomainImportDialog(GetStateManagerForDevice(olt), includeDests);
            if (dialog.ShowDialog(ParentForm) == DialogResult.OK)
            {
                dialog.FullyImportDomains();
            }
        }

        private void ExportDomains(OltTemplate olt)
        {
            DomainExportDialog dialog = new DomainExportDialog(olt);
            if (dialog.ShowDialog(ParentForm) == DialogResult.OK)
            {
                dialog.ExportSelectedDomains();
            }
        }

        private void DeleteDomain(Domain_Templates.DomainTemplate domain)
        {
            StateManager state = GetStateManagerForDevice(domain);
            state.DeleteDomain(domain);
        }

        /// <summary>
        /// Asks for confirmation first; only OK deletes all domains.
        /// </summary>
        private void ClearDomains(OltTemplate olt)
        {
            DialogResult message = MessageBox.Show(this,
                "Are you sure you want to clear all existing domain provisioning?  This cannot be undone.",
                "Clear All Domains", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

            if (message == DialogResult.OK)
            {
                StateManager state = GetStateManagerForDevice(olt);
                state.DeleteAllDomains();
            }
        }

        /// <summary>
        /// Adds each destination set the popup returns as initial-only provisioning under this
        /// domain, without a confirmation step.
        /// </summary>
        private void AddDest(Domain_Templates.DomainTemplate parent)
        {
            DestCreationPopup popup = new DestCreationPopup();
            List<Dest_Templates.DestSet> destSets = popup.Show(parent);

            StateManager state = GetStateManagerForDevice(parent);
            foreach (Dest_Templates.DestSet ds in destSets)
            {
                state.AddDestSetInitialOnly(ds, parent);
            }
        }

        private void ImportDests(Domain_Templates.DomainTemplate domain)
        {
            DestImportDialog dialog = new DestImportDialog(GetStateManagerForDevice(domain), domain);
            if (dialog.ShowDialog(ParentForm) == DialogResult.OK)
            {
                dialog.FullyImportDests();
            }
        }

        private void ExportDests(Domain_Templates.DomainTemplate domain)
        {
            DestExportDialog dialog = new DestExportDialog(domain);
            if (dialog.ShowDialog(ParentForm) == DialogResult.OK)
            {
                dialog.ExportSelectedDests();
            }
        }

        private void DeleteDest(Dest_Templates.DestTemplate dest)
        {
            StateManager state = GetStateManagerForDevice(dest);
            state.DeleteDest(dest);
        }

        /// <summary>
        /// Deletes every destination in the domain at once, with no confirmation, unlike
        /// ClearDomains.
        /// </summary>
        private void ClearDests(Domain_Templates.DomainTemplate domain)
        {
            StateManager state = GetStateManagerForDevice(domain);
            state.DeleteAllDests(domain);
        }

        /// <summary>
        /// A left click acts only when it lands at or right of the node's icon. Bounds.X is where
        /// the text starts, so the icon begins an image width plus 4 pixels to its left. With text
        /// at x = 60 and 16-pixel images the limit is 60 - 16 - 4 = 40, so clicks left of 40, on
        /// the indent or expander, only expand or collapse.
        /// </summary>
        private void TreeViewMain_NodeMouseClick(Object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Check to see if the node icon was the target, otherwise allow node expansion/collapse
                int objectPosition = e.Node.Bounds.X - e.Node.TreeView.ImageList.ImageSize.Width - 4;

                if (e.X >= objectPosition)
                {
                    // Nodes without a device go to the action handler; a PON node carries its OLT,
                    // so clicking it selects the OLT.
                    FirstClassDeviceTemplate template = GetTemplateForNode(e.Node);
                    if (template == null)
                    {
                        HandleNonDeviceClick(e.Node);
                        return;
                    }
                    OnDeviceSelected(new SimpleEventArgs<FirstClassDeviceTemplate>(template));
                    return;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Remembered here because the menu's Opening and Click handlers run later and read
                // the node from this field.
                _rightClickedNode = e.Node;
                // Selection goes through BeforeSelect, so a node without a device stays unselected
                // even though the menu still opens for it.
                e.Node.TreeView.SelectedNode = e.Node;
                _cxtMain.Show(e.Node.TreeView, e.Location);
            }
        }

        private void TreeViewMain_BeforeSelect(Object sender, TreeViewCancelEventArgs e)
        {
            TreeNodeInfo info = (TreeNodeInfo)e.Node.Tag;

            // Action and category nodes cannot be selected; PON nodes can, since they carry their
            // OLT.
            if (info.Device == null)
                e.Cancel = true;
        }

        /// <summary>
        /// Collects the items that apply to the right-clicked node's type, cancels the menu when
        /// none apply (PON, domain and action nodes), and otherwise shows only those top-level
        /// items.
        /// </summary>
        private void _cxtMain_Opening(Object sender, CancelEventArgs e)
        {
            TreeNode node = GetRightClickedNode();
            if (node == null)
            {
                e.Cancel = true;
                return;
            }

            UnorderedSet<ToolStripItem> menuItemsVisible = new UnorderedSet<ToolStripItem>();

            TreeNodeInfo info = (TreeNodeInfo)node.Tag;
            FirstClassDeviceTemplate template = (info.Device == null ? null : info.Device.ActualTemplate);

            switch (info.Type)
            {
                case TreeNodeType.Olt:
                    menuItemsVisible.Add(_cxtMnuRefreshThis);
                    menuItemsVisible.Add(_cxtMnuRefreshChildren);
                    menuItemsVisible.Add(_cxtMnuSep);
                    menuItemsVisible.Add(_cxtMnuReset);
                    // Restore Defaults is offered for an OLT only when its product supports NVS,
                    // but always for an ONU.
                    if (((OltTemplate)((NetworkMap.Olt)info.Device).ActualTemplate).Info.SupportsNvs)
                        menuItemsVisible.Add(_cxtMnuEraseNvs);
                    menuItemsVisible.Add(_cxtMnuEnable);
                    menuItemsVisible.Add(_cxtMnuDisable);
                    menuItemsVisible.Add(_cxtMnuEditPers);
                    menuItemsVisible.Add(_cxtMnuPersSep);
                    break;
                case TreeNodeType.Onu:
                    menuItemsVisible.Add(_cxtMnuRefreshThis);
                    menuItemsVisible.Add(_cxtMnuRefreshChildren);
                    menuItemsVisible.Add(_cxtMnuSep);
                    menuItemsVisible.Add(_cxtMnuReset);
                    menuItemsVisible.Add(_cxtMnuEraseNvs);
                    // Clear ONU is offered only when the ONU has no links.
                    if (((OnuTemplate)template).GetAllLinks().Count == 0)
                        menuItemsVisible.Add(_cxtMnuClrOnu);
                    menuItemsVisible.Add(_cxtMnuEditPers);
                    menuItemsVisible.Add(_cxtMnuPersSep);
                    menuItemsVisible.Add(_cxtMnuEnableUserTraffic);
                    menuItemsVisible.Add(_cxtMnuDisableUserTraffic);
                    break;
                case TreeNodeType.Link:
                    // A dirty link state is reverted before the menu is shown, so the check mark
                    // on Link Enabled is taken from the reverted value.
                    if (((Link_Templates.LinkTemplate)template).LinkState.Dirty)
                        ((Link_Templates.LinkTemplate)template).LinkState.Revert();
                    menuItemsVisible.Add(_cxtMnuRefreshThis);
                    menuItemsVisible.Add(_cxtMnuSep);
                    // Exactly one of Block and Unblock is shown, chosen by whether the link is
                    // currently blocked.
                    if (((Link_Templates.LinkTemplate)template).State == Link_Templates.LinkTemplate.States.Blocked)
                        menuItemsVisible.Add(_cxtMnuUnblockLink);
                    else
                        menuItemsVisible.Add(_cxtMnuBlockLink);
                    menuItemsVisible.Add(_cxtMnuLinkEnabled);
                    _cxtMnuLinkEnabled.Checked = ((Link_Templates.LinkTemplate)template).LinkState.Enabled;
                    menuItemsVisible.Add(_cxtMnuDelProvisioning);
                    menuItemsVisible.Add(_cxtMnuForceRedisc);
                    break;
                case TreeNodeType.UnassociatedLinks:
                    // On the "Unassociated Links" node, Delete Provisioning covers every
                    // unassociated link of its OLT.
                    menuItemsVisible.Add(_cxtMnuDelProvisioning);
                    menuItemsVisible.Add(_cxtMnuAddPreprov);
                    break;
            }

            if (menuItemsVisible.Count == 0)
            {
                e.Cancel = true;
                return;
            }

            // Only top-level items are toggled; the refresh submenus are always shown whenever
            // their parent item is.
            foreach (ToolStripItem menuItem in _cxtMain.Items)
            {
                menuItem.Visible = menuItemsVisible.Contains(menuItem);
            }
        }

        /// <summary>
        /// The four refresh handlers differ only in the flags they pass to DoRefreshAll: This or
        /// Children sets whether child devices are included, and All or Changed sets whether only
        /// dirty templates are reverted.
        /// </summary>
        private void _cxtMnuRefreshThisAll_Click(object sender, EventArgs e)
        {
            FirstClassDeviceTemplate template = GetRightClickedTemplate();
            DoRefreshAll(template, template, false, false);
        }

        private void _cxtMnuRefreshThisChanged_Click(object sender, EventArgs e)
        {
            FirstClassDeviceTemplate template = GetRightClickedTemplate();
            DoRefreshAll(template, template, false, true);
        }

        private void _cxtMnuRefreshChildrenAll_Click(object sender, EventArgs e)
        {
            FirstClassDeviceTemplate template = GetRightClickedTemplate();
            DoRefreshAll(template, template, true, false);
        }

        private void _cxtMnuRefreshChildrenChanged_Click(object sender, EventArgs e)
        {
            FirstClassDeviceTemplate template = GetRightClickedTemplate();
            DoRefreshAll(template, template, true, true);
        }

        /// <summary>
        /// OLTs reset through ResetOlt and ONUs through ResetOnu on the owning StateManager; other
        /// templates do nothing.
        /// </summary>
        private void _cxtMnuReset_Click(object sender, EventArgs e)
        {
            FirstClassDeviceTemplate template = GetRightClickedTemplate();
            if (template is OltTemplate)
            {
                OltTemplate olt = (OltTemplate)template;
                StateManager state = GetStateManagerForDevice(olt);
                state.ResetOlt();
            }
            else if (template is OnuTemplate)
            {
                OnuTemplate onu = (OnuTemplate)template;
                StateManager state = GetStateManagerForDevice(onu);
                state.ResetOnu(onu);
            }
        }

        /// <summary>
        /// Restore Defaults calls the template's own function for an OLT or an ONU; other templates
        /// do nothing.
        /// </summary>
        private void _cxtMnuEraseNvs_Click(object sender, EventArgs e)
        {
            FirstClassDeviceTemplate template = GetRightClickedTemplate();
            if (template is OltTemplate)
                ((OltTemplate)template).Functions.RestoreDefaults();
            else if (template is OnuTemplate)
                ((OnuTemplate)template).Functions.RestoreDefaults();
        }

        /// <summary>
        /// Blocking goes through the owning StateManager and is skipped when no listed session owns
        /// the link.
        /// </summary>
        private void _cxtMnuBlockLink_Click(object sender, EventArgs e)
        {
            Link_Templates.LinkTemplate link = (Link_Templates.LinkTemplate)GetRightClickedTemplate();
            StateManager state = GetStateManagerForDevice(link);
            if (state != null)
            {
                state.BlockLink(link);
            }
        }

        private void _cxtMnuUnblockLink_Click(object sender, EventArgs e)
        {
            Link_Templates.LinkTemplate link = (Link_Templates.LinkTemplate)GetRightClickedTemplate();
            StateManager state = GetStateManagerForDevice(link);
            if (state != null)
            {
                state.UnblockLink(link);
            }
        }

        /// <summary>
        /// Flips the enabled flag and applies it at once; the menu showed the current value as its
        /// check mark when it opened.
        /// </summary>
        private void _cxtMnuLinkEnabled_Click(object sender, EventArgs e)
        {
            Link_Templates.LinkTemplate link = (Link_Templates.LinkTemplate)GetRightClickedTemplate();
            link.LinkState.Enabled = !link.LinkState.Enabled;
            link.LinkState.Apply();
        }

        /// <summary>
        /// On a link node this deletes that link's provisioning. On the "Unassociated Links" node
        /// the right-clicked node has no device, so the OLT is taken from its parent node and every
        /// unassociated link of that OLT is deleted one by one.
        /// </summary>
        private void _cxtMnuDelProvisioning_Click(object sender, EventArgs e)
        {
            Link_Templates.LinkTemplate rightClicked = GetRightClickedTemplate() as Link_Templates.LinkTemplate;
            if (rightClicked == null)
            {
                TreeNode node = GetRightClickedNode().Parent;
                OltTemplate unassoicateLinksOlt = (OltTemplate)GetTemplateForNode(node);
                StateManager state = GetStateManagerForDevice(unassoicateLinksOlt);
                foreach (Link_Templates.LinkTemplate link in unassoicateLinksOlt.GetUnassociatedLinks())
                {
                    state.DeleteLinkProvisioning(link);
                }
            }
            else
            {
                StateManager state = GetStateManagerForDevice(rightClicked);
                if (state != null)
                {
                    state.DeleteLinkProvisioning(rightClicked);
                }
            }
        }

        private void _cxtMnuForceRedisc_Click(object sender, EventArgs e)
        {
            Link_Templates.LinkTemplate link = (Link_Templates.LinkTemplate)GetRightClickedTemplate();
            link.Functions.ForceRediscovery();
        }

        private void _cxtMnuClrOnu_Click(object sender, EventArgs e)
        {
            OnuTemplate onu = (OnuTemplate)GetRightClickedTemplate();
            StateManager state = GetStateManagerForDevice(onu);
            state.ClearOnu(onu);
        }

        private void _cxtMnuEnable_Click(object sender, EventArgs e)
        {
            OltTemplate olt = (OltTemplate)GetRightClickedTemplate();
            olt.Enabled.Enabled = true;
            olt.Enabled.Apply();
        }

        private void _cxtMnuDisable_Click(object sender, EventArgs e)
        {
            OltTemplate olt = (OltTemplate)GetRightClickedTemplate();
            olt.Enabled.Enabled = false;
            olt.Enabled.Apply();
        }

        /// <summary>
        /// The menu is opened on the "Unassociated Links" node, so its parent is the OLT node. The
        /// user is asked repeatedly until the MAC parses or the input box is cancelled (null
        /// input), and any exception from Parse counts as a formatting error.
        /// </summary>
        private void _cxtMnuAddPreprov_Click(object sender, EventArgs e)
        {
            OltTemplate olt = (OltTemplate)GetTemplateForNode(GetRightClickedNode().Parent);

            MacAddress mac = null;
            while (mac == null)
            {
                string input = InputForm.Show(this, "Please enter the link MAC address:", "Enter Link MAC Address", false);
                if (input == null)
                    return;

                try
                {
                    mac = MacAddress.Parse(input);
                }
                catch
                {
                    MessageBox.Show("Incorrectly formatted MAC address! Please try again!", "Incorrectly Formatted MAC Address",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // A false result from the StateManager is reported to the user; nothing else is done.
            if (!GetStateManagerForDevice(olt).AddPreprovisionedLink(mac))
            {
                MessageBox.Show($"Error! Could not add link with MAC address {mac}", "Could Not Add Link",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Only devices reached through a TkOltConnection get the editor. It opens non-modally with
        /// the device's TKP file, and an ONU also passes its MAC to the form. If no TKP file is
        /// found or chosen, nothing opens.
        /// </summary>
        private void _cxtMnuEditPers_Click(object sender, EventArgs e)
        {
            PhysicalDeviceTemplate template = (PhysicalDeviceTemplate)GetRightClickedTemplate();

            if (template.Comm is TkOltConnection)
            {
                OltCommunicationLib.OltMessaging comm = ((TkOltConnection)template.Comm).Comm;
                string tkpPath = GetTkpForDevice(template);

                if (tkpPath == null)
                {
                    return;
                }

                PersonalityEditor.FormPrimary frm;
                if (template is OnuTemplate)
                {
                    frm = new PersonalityEditor.FormPrimary(tkpPath, comm, ((OnuTemplate)template).Mac);
                }
                else
                {
                    frm = new PersonalityEditor.FormPrimary(tkpPath, comm);
                }
                frm.Show();
            }
        }

        private void _cxtMnuEnableUserTraffic_Click(Object sender, EventArgs e)
        {
            OnuTemplate onu = (OnuTemplate)GetRightClickedTemplate();
            onu.Functions.EnableUserTraffic();
        }

        private void _cxtMnuDisableUserTraffic_Click(Object sender, EventArgs e)
        {
            OnuTemplate onu = (OnuTemplate)GetRightClickedTemplate();
            onu.Functions.DisableUserTraffic();
        }


        /// <summary>
        /// Reverts this template if it supports reverting and is valid on its parent (with
        /// pDirtyOnly, only if it is dirty), then recurses into its child device templates. With
        /// pIncludeChildren, an OLT also covers all its ONUs and unassociated links, and an ONU
        /// covers its links. A null template, from a node without a device, does nothing.
        /// </summary>
        private void DoRefreshAll(FirstClassDeviceTemplate pTopLevel, DeviceTemplate pTemplate, bool pIncludeChildren, bool pDirtyOnly)
        {
            if (pTemplate == null)
                return;

            // Handle this one
            if (pTemplate.HasRevert && pTemplate.ValidOnParent() && (!pDirtyOnly || pTemplate.Dirty))
            {
                pTemplate.RevertSingle();
                // Runs on the UI thread, so pending messages are processed after each revert to
                // keep the window responsive during a long refresh.
                Application.DoEvents();
            }

            // Handle my children
            foreach (Template childTemplate in pTemplate.Children)
            {
                if (childTemplate is DeviceTemplate)
                    DoRefreshAll(pTopLevel, (DeviceTemplate)childTemplate, pIncludeChildren, pDirtyOnly);
            }

            // ONUs and links are not children in the template tree, so including children walks
            // them explicitly: an OLT visits all its ONUs and unassociated links, and each ONU
            // visits its links in turn.
            if (pIncludeChildren)
            {
                if (pTemplate is OltTemplate)
                {
                    foreach (OnuTemplate childOnu in ((OltTemplate)pTemplate).GetAllOnus())
                    {
                        DoRefreshAll(childOnu, childOnu, pIncludeChildren, pDirtyOnly);
                    }
                    foreach (Link_Templates.LinkTemplate childLink in ((OltTemplate)pTemplate).GetUnassociatedLinks())
                    {
                        DoRefreshAll(childLink, childLink, pIncludeChildren, pDirtyOnly);
                    }
                }
                else if (pTemplate is OnuTemplate)
                {
                    foreach (Link_Templates.LinkTemplate childLink in ((OnuTemplate)pTemplate).GetAllLinks())
                    {
                        DoRefreshAll(childLink, childLink, pIncludeChildren, pDirtyOnly);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a snapshot on demand when the refresh thread has not made one yet.
        /// </summary>
        private NetworkMap GetSnapShot()
        {
            if (_snapshot == null)
                RefreshSnapshot();
            return _snapshot;
        }

        private void RefreshSnapshot()
        {
            _snapshot = new NetworkMap();
            // The session list is copied, so a change to _sessions during the load does not affect
            // this snapshot.
            _snapshot.LoadFromLiveNetwork(new List<Session>(_sessions));
        }

        private void SessionBatchChangesEnded(object sender, EventArgs e)
        {
            SignalRefreshWanted();
        }

        private void StateMan_DeviceStateChanged(object sender, DeviceChangedEventArgs e)
        {
            SignalRefreshWanted();
        }

        private void StateMan_DeviceRemoved(object sender, DeviceChangedEventArgs e)
        {
            // Only forwarded to this control's listeners; the tree changes on the next refresh,
            // which state-change events trigger.
            OnDeviceRemoved(new SimpleEventArgs<FirstClassDeviceTemplate>(e.Device));
        }

        /// <summary>
        /// Collapses every descendant before the node itself, so nodes reopened later show their
        /// children collapsed.
        /// </summary>
        private static void CollapseAll(TreeNode pNode)
        {
            // Collapse all nodes first then me
            foreach (TreeNode node in pNode.Nodes)
            {
                CollapseAll(node);
            }
            pNode.Collapse();
        }

        /// <summary>
        /// Expands everything below each root, in the selected tab only; the root stays as the
        /// refresh leaves it.
        /// </summary>
        private void ButtonExpandAll_Click(object pSender, EventArgs e)
        {
            TreeView treeView = GetSelectedTreeView();
            if (treeView != null)
            {
                foreach (TreeNode root in treeView.Nodes)
                {
                    foreach (TreeNode node in root.Nodes)
                        node.ExpandAll();
                }
            }
        }

        /// <summary>
        /// Collapses only the root's children and their descendants; the OLT root stays expanded.
        /// </summary>
        private void ButtonCollapseAll_Click(Object pSender, EventArgs e)
        {
            TreeView treeView = GetSelectedTreeView();
            if (treeView != null)
            {
                foreach (TreeNode root in treeView.Nodes)
                {
                    foreach (TreeNode node in root.Nodes)
                        CollapseAll(node);
                }
            }
        }

        /// <summary>
        /// Requires Load to have created the event. Several calls before the thread waits again
        /// produce one refresh.
        /// </summary>
        private void SignalRefreshWanted()
        {
            _refreshEvent.Set();
        }

        /// <summary>
        /// The device is not used; any alarm change just requests a refresh so the alarm icons
        /// update.
        /// </summary>
        private void OnAnyAlarm(FirstClassDeviceTemplate device)
        {
            SignalRefreshWanted();
        }

        private void StateMan_DeviceAlarmSet(object sender, DeviceAlarmEventArgs e)
        {
            OnAnyAlarm(e.Device);
        }

        private void StateMan_DeviceAlarmCleared(object sender, DeviceAlarmEventArgs e)
        {
            OnAnyAlarm(e.Device);
        }

        private void StateMan_DeviceStatisticAlarmSet(object sender, DeviceStatisticAlarmEventArgs e)
        {
            OnAnyAlarm(e.Device);
        }

        private void StateMan_DeviceStatisticAlarmCleared(object sender, DeviceStatisticAlarmEventArgs e)
        {
            OnAnyAlarm(e.Device);
        }

        private void StateMan_NewOltProductIdEncountered(object sender, OltProductIDEventArgs e)
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the StateManager's thread waits while the modal dialog
                // is open.
                Invoke(new EventHandler<OltProductIDEventArgs>(StateMan_NewOltProductIdEncountered), sender, e);
                return;
            }

            DialogNewProductId dialog = new DialogNewProductId(e.ProductID, typeof(OltProductIDs));
            dialog.ShowDialog(ParentForm);
            // The mapping is saved with the dialog's selected ID whichever way the dialog was
            // closed.
            ProductIdMapping.Instance.SetMapping(e.ProductID, dialog.SelectedProductId);
        }

        private void StateMan_NewOnuProductIdEncountered(object sender, OnuProductIDEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<OnuProductIDEventArgs>(StateMan_NewOnuProductIdEncountered), sender, e);
                return;
            }

            // The ONU prompt appears only when the event's OAM types include the NewOam flag.
            if ((e.OamTypes & OnuProductIDEventArgs.OamType.NewOam) != 0)
            {
                DialogNewProductId dialog = new DialogNewProductId(e.ProductID, typeof(OnuProductIDs));
                dialog.ShowDialog(ParentForm);
                ProductIdMapping.Instance.SetMapping(e.ProductID, dialog.SelectedProductId);
            }
        }

        private void StateMan_ErrorEncountered(object sender, LogEventArgs e)
        {
            // Invoke runs the message box on the UI thread and blocks the reporting thread until
            // the user closes it.
            Invoke(new MethodInvoker(() =>
            {
                MessageBox.Show(ParentForm, e.Message, "PC Host GUI: An Error Occurred",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }));
        }

        /// <summary>
        /// Waits for a signal, skips the pass while updates are suspended, spaces refreshes by
        /// MinRefreshWaitUs, builds the snapshot, and then updates the controls on the UI thread.
        /// It stops after setting of _refreshThreadDisposing is seen at any of its checks.
        /// </summary>
        private void RefreshThreadMain()
        {
            while (!_refreshThreadDisposing)
            {
                _refreshEvent.WaitOne();

                if (_refreshThreadDisposing)
                    break;

                if (_suspendRefresh)
                    continue;

                long now = _stopWatch.Ticks_us;
                long timeSinceLast = now - _lastUpdateTimeUs;
                // The time is recorded before any sleep, so the next gap is measured from this
                // wake and not from the end of the refresh.
                _lastUpdateTimeUs = now;

                // If the last refresh was at 1,000,000 us and now is 1,100,000 us, the gap is
                // 100,000 us and the thread sleeps (250,000 - 100,000) / 1000 = 150 ms before
                // building the snapshot.
                if (timeSinceLast < MinRefreshWaitUs)
                    Thread.Sleep((int)(MinRefreshWaitUs - timeSinceLast) / 1000);

                RefreshSnapshot();
                // Checked again after the snapshot is built, so a Dispose during the load skips
                // the Invoke on a disposed control.
                if (_refreshThreadDisposing)
                    break;

                UpdateControls();
            }
        }

        /// <summary>
        /// Loads the profile database from the TKP folder once. It then returns the path for the
        /// first entry whose ID equals the device's product ID, at that entry's version. If none
        /// match, the user picks a file instead, and a cancelled dialog returns null.
        /// </summary>
        private string GetTkpForDevice(PhysicalDeviceTemplate device)
        {
            if (_profileDB == null)
            {
                _profileDB = new ProfileDb();
                _profileDB.Refresh(PcHostGuiCommon.TkpFolder);
            }

            foreach (ProfileDb.IdAndVersion idAndVersion in _profileDB.GetAll())
            {
                if (idAndVersion.Id == device.GetProductID())
                    return _profileDB[idAndVersion.Id, idAndVersion.Version];
            }

            // Couldn't find it, let the user choose
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Title = "Select a TKP File";
            openFile.Filter = "TKP Files (*.tkp)|*.tkp|All Files (*.*)|*.*";
            if (openFile.ShowDialog(this) == DialogResult.OK)
                return openFile.FileName;

            return null;
        }
    }
}
