/*
 * Shows one device's templates as a WinForms TreeView built from a TemplateNavNode tree, next to
 * the TemplatedControl of the selected node. Selecting a node swaps that control into _panelHost
 * and passes it to RunOnDevice, which also serves Apply and Refresh. RunOnDevice runs the device
 * call on a thread-pool thread, then redraws the control and restarts polling on the UI thread.
 * The _active flag, set by MakeActive and MakeInactive, gates the buttons, the reads and the
 * polling. On Load the saved placement and selected-node index are applied as far as the settings
 * allow. On closing they are always written back to the device's WindowInfoDb entry.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Panels;
using PcHostGui.Templates;

namespace PcHostGui
{
    /// <summary>
    /// The window of one device (MDI child, one per device): on the left the navigation tree that
    /// TemplateNavLayout builds, on the right the panel of the selected node, with Apply and
    /// Refresh. Selecting a node reads the panel's template from the device (DoRevert, off the UI
    /// thread), shows it (RevertWidgets) and starts its polling. The window's place, size, splitter
    /// and selected node are kept in Settings.WindowInfoDb when the settings ask for it.
    /// </summary>
    public class FormGenericDevice : Form
    {
        /// <summary>
        /// Its Template is cast to FirstClassDeviceTemplate in the constructor, so a root bound to
        /// any other template type throws there.
        /// </summary>
        private readonly TemplateNavNode _root;
        private readonly TreeView _tree;
        private readonly Splitter _splitter;
        private readonly Panel _panelHost;
        private readonly Button _btnApply;
        private readonly Button _btnRefresh;
        private StateManager _stateManager;
        /// <summary>
        /// The control now shown in _panelHost, or null before the first selection. RunOnDevice's
        /// callback compares against it by reference to tell whether a panel is still the one
        /// shown.
        /// </summary>
        private TemplatedControl _current;
        /// <summary>
        /// Starts true. It is false only between MakeInactive and MakeActive.
        /// </summary>
        private bool _active = true;

        public FirstClassDeviceTemplate Device { get; private set; }

        /// <summary>Raised with the long name of the selected node (null when none).</summary>
        public event EventHandler<LogEventArgs> SelectionMessageSignaled;

        /// <summary>
        /// The setter reaches only the controls ForEachControl visits. Tab pages get the state
        /// manager from their tab control.
        /// </summary>
        public StateManager StateManager
        {
            get { return _stateManager; }
            set
            {
                _stateManager = value;
                ForEachControl(_root, c => c.StateManager = value);
            }
        }

        public FormGenericDevice(TemplateNavNode root)
        {
            _root = root;
            Device = (FirstClassDeviceTemplate)root.Template;
            _root.ProcessAll();

            Text = Device.GetLabelString();
            Size = new Size(760, 520);

            _tree = new TreeView { Dock = DockStyle.Left, Width = 200, HideSelection = false };
            _splitter = new Splitter { Dock = DockStyle.Left };
            _panelHost = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            _btnRefresh = new Button { Text = "Refresh", Anchor = AnchorStyles.Right | AnchorStyles.Top, Width = 80 };
            _btnApply = new Button { Text = "Apply", Anchor = AnchorStyles.Right | AnchorStyles.Top, Width = 80 };
            buttons.Controls.Add(_btnRefresh);
            buttons.Controls.Add(_btnApply);
            // Buttons are placed by hand at each layout. With a 700-pixel-wide bar, Apply sits at
            // x=614 and Refresh at x=528.
            buttons.Layout += (s, e) =>
            {
                _btnApply.Location = new Point(buttons.Width - 86, 5);
                _btnRefresh.Location = new Point(buttons.Width - 172, 5);
            };
            // WinForms docks the last-added control first. So the bar takes the bottom, the tree
            // takes the left, the splitter sits to the tree's right, and the Fill panel, added
            // first, gets the rest.
            Controls.Add(_panelHost);
            Controls.Add(_splitter);
            Controls.Add(_tree);
            Controls.Add(buttons);

            // The root itself gets no tree node; its children are the top level.
            foreach (TemplateNavNode child in _root.Children)
                AddTreeNode(_tree.Nodes, child);
            _tree.ExpandAll();

            ForEachControl(_root, c => c.ActionDesired += Control_ActionDesired);

            // Cancelling here for nodes that are not Selectable or have no control guarantees that
            // ShowNode is never handed a null Control.
            _tree.BeforeSelect += (s, e) =>
            {
                TemplateNavNode nav = (TemplateNavNode)e.Node.Tag;
                if (nav.State != TemplateNavNodeState.Selectable || nav.Control == null)
                    e.Cancel = true;
            };
            _tree.AfterSelect += (s, e) => ShowNode((TemplateNavNode)e.Node.Tag);
            // Both buttons act on whatever _current is at click time; RunOnDevice returns at once
            // if it is null.
            _btnApply.Click += (s, e) => RunOnDevice(_current, c => c.DoApply());
            _btnRefresh.Click += (s, e) => RunOnDevice(_current, c => c.DoRevert());

            Load += FormGenericDevice_Load;
            FormClosing += FormGenericDevice_FormClosing;
        }

        private static void AddTreeNode(TreeNodeCollection nodes, TemplateNavNode nav)
        {
            // A hidden node is skipped together with its whole subtree. A disabled node is shown
            // greyed, but its children are left out.
            if (nav.State == TemplateNavNodeState.Hidden)
                return;
            TreeNode node = new TreeNode(nav.ShortName) { Tag = nav };
            if (nav.State != TemplateNavNodeState.Selectable)
                node.ForeColor = SystemColors.GrayText;
            nodes.Add(node);
            // The children of a tab node are its tabs, shown inside its control.
            if (!nav.IsTabs && nav.State != TemplateNavNodeState.Disabled)
                foreach (TemplateNavNode child in nav.Children)
                    AddTreeNode(node.Nodes, child);
        }

        /// <summary>
        /// Every control the window shows itself. The pages of a tab control are left to it: it
        /// finishes them, passes them its state manager and relays their actions.
        /// </summary>
        private static void ForEachControl(TemplateNavNode nav, Action<TemplatedControl> action)
        {
            // Post-order: children are visited before their parent, and the walk never descends
            // below a tab node.
            if (!nav.IsTabs)
                foreach (TemplateNavNode child in nav.Children)
                    ForEachControl(child, action);
            if (nav.Control != null)
                action(nav.Control);
        }

        private void FormGenericDevice_Load(object sender, EventArgs e)
        {
            // Controls are finished and localized here, on Load, not in the constructor; each
            // control is finished before its text is processed.
            ForEachControl(_root, c =>
            {
                c.FinishConstruction();
                Loc.ProcessControlText(c);
            });

            WindowInfoDb.Entry info = Settings.Current.WindowInfoDb[Device];
            // Negative coordinates and non-positive sizes count as "not saved", so the defaults
            // stay.
            if (Settings.Current.RememberWindowPositions && info.X >= 0 && info.Y >= 0)
                Location = new Point(info.X, info.Y);
            if (Settings.Current.RememberWindowSizes && info.Width > 0 && info.Height > 0)
                Size = new Size(info.Width, info.Height);
            // The splitter position is stored as the tree's width.
            if (Settings.Current.RememberWindowSizes && info.SplitterPos > 0)
                _tree.Width = info.SplitterPos;

            // Default selection is the first selectable node with a control, in the same
            // depth-first pre-order that FindNode walks.
            TreeNode first = FindNode(_tree.Nodes, n => ((TemplateNavNode)n.Tag).State == TemplateNavNodeState.Selectable && ((TemplateNavNode)n.Tag).Control != null);
            if (Settings.Current.RememberSelectedTabs && info.Tabs.Count > 0)
            {
                int index = 0;
                // The counter advances inside the predicate, so a node's number is its pre-order
                // position among visible tree nodes. With A (children A1, A2) followed by B, the
                // numbers are A=0, A1=1, A2=2 and B=3. This matches the numbering written on
                // close.
                TreeNode saved = FindNode(_tree.Nodes, n => index++ == info.Tabs[0]);
                if (saved != null && ((TemplateNavNode)saved.Tag).State == TemplateNavNodeState.Selectable)
                    first = saved;
            }
            if (first != null)
                _tree.SelectedNode = first;
        }

        private void FormGenericDevice_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Polling of the shown panel stops before the form goes away.
            if (_current != null)
                _current.StopPolling();

            WindowInfoDb.Entry info = Settings.Current.WindowInfoDb[Device];
            // Bounds are saved only in the Normal state, so a maximized or minimized window does
            // not overwrite the restored bounds. Saving ignores the Remember* settings, which only
            // gate reading on Load.
            if (WindowState == FormWindowState.Normal)
            {
                info.X = Location.X;
                info.Y = Location.Y;
                info.Width = Width;
                info.Height = Height;
            }
            info.SplitterPos = _tree.Width;
            int index = 0, selected = -1;
            // The predicate always returns false, so FindNode visits every node and numbers them
            // exactly as Load counts them.
            FindNode(_tree.Nodes, n => { if (n == _tree.SelectedNode) selected = index; index++; return false; });
            // At most one index is kept. The list is empty when no node is selected.
            info.Tabs = selected >= 0 ? new System.Collections.Generic.List<int> { selected } : new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Depth-first pre-order: a node is tested before its children, and the first match wins.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, Predicate<TreeNode> match)
        {
            foreach (TreeNode node in nodes)
            {
                if (match(node))
                    return node;
                TreeNode found = FindNode(node.Nodes, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        private void ShowNode(TemplateNavNode nav)
        {
            if (_current != null)
            {
                // The old panel stops polling and is only removed, not disposed, so it can be
                // shown again when its node is reselected.
                _current.StopPolling();
                _panelHost.Controls.Remove(_current);
            }

            _current = nav.Control;
            _current.Dock = DockStyle.Fill;
            _panelHost.Controls.Add(_current);
            // When active, these values last only until RunOnDevice below disables both buttons
            // while the read runs.
            _btnApply.Enabled = _active && _current.CanApply;
            _btnRefresh.Enabled = _active && _current.CanRevert;

            if (SelectionMessageSignaled != null)
                SelectionMessageSignaled(this, new LogEventArgs(nav.LongName));

            // While inactive, the panel shows whatever its widgets already hold. It is neither
            // read nor polled until MakeActive.
            if (_active)
                RunOnDevice(_current, c => { c.DoRevert(); });
        }

        /// <summary>
        /// Runs a device call of the panel off the UI thread, then redraws the panel from its
        /// template and starts polling if the panel is still the one shown.
        /// </summary>
        private void RunOnDevice(TemplatedControl control, Action<TemplatedControl> work)
        {
            if (control == null)
                return;
            // The buttons, not the panel, are greyed out: a panel reads its own Enabled in DoApply/DoRevert.
            _btnApply.Enabled = _btnRefresh.Enabled = false;
            // Work runs on a thread-pool thread. An exception is caught and kept so it can be
            // shown afterwards on the UI thread.
            ThreadPool.QueueUserWorkItem(state =>
            {
                Exception error = null;
                try { work(control); }
                catch (Exception ex) { error = ex; }
                // If the form was closed while the work ran, the UI step is skipped, since
                // BeginInvoke needs a live window handle.
                if (IsDisposed || !IsHandleCreated)
                    return;
                BeginInvoke((MethodInvoker)delegate
                {
                    // Buttons are restored only for the panel still shown; if the user moved on,
                    // they belong to the newer panel's call.
                    if (control == _current)
                    {
                        _btnApply.Enabled = _active && control.CanApply;
                        _btnRefresh.Enabled = _active && control.CanRevert;
                    }
                    // The panel is redrawn from its template even after a failure, and even if it
                    // is no longer shown.
                    control.RevertWidgets();
                    // Polling restarts only for the shown panel, only while active, and only if it
                    // is not already polling.
                    if (control == _current && _active && !control.Polling)
                        control.StartPolling();
                    if (error != null)
                        MessageBox.Show(this, error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                });
            });
        }

        private void Control_ActionDesired(TemplatedControl sender, ActionDesiredEventArgs e)
        {
            // Actions go either to the UI thread through BeginInvoke or to a thread-pool thread
            // through DynamicInvoke. A null argument array becomes an empty one in both cases.
            if (e.PerformOnGuiThread)
                BeginInvoke(e.Action, e.Arguments ?? new object[0]);
            else
                ThreadPool.QueueUserWorkItem(state => e.Action.DynamicInvoke(e.Arguments ?? new object[0]));
        }

        /// <summary>The device's connection is back: the panels work again.</summary>
        public void MakeActive()
        {
            _active = true;
            _panelHost.Enabled = true;
            if (_current != null)
            {
                // RunOnDevice below disables both buttons again until the fresh read is done.
                _btnApply.Enabled = _current.CanApply;
                _btnRefresh.Enabled = _current.CanRevert;
                RunOnDevice(_current, c => c.DoRevert());
            }
        }

        /// <summary>The device's connection is gone: the panels stop and are greyed out.</summary>
        public void MakeInactive()
        {
            _active = false;
            // A RunOnDevice call already in flight still finishes. Its callback redraws the panel
            // but does not restart polling, because _active is now false.
            if (_current != null)
                _current.StopPolling();
            _panelHost.Enabled = false;
            _btnApply.Enabled = false;
            _btnRefresh.Enabled = false;
        }
    }
}
