/*
 * Edits an ONU's queue configuration held in an OnuQueueConfigTemplate. A port map control picks a
 * queue set, and spinners, a multi-spinner and per-port check boxes rewrite that set's list of
 * queue sizes in the template. Selected port 0 works on the template's Ports list and shows the
 * enable-ports row. Any other port works on its Links list and shows the link-count row, indexed
 * in both cases by SelectedQueueSet. Apply and revert go through the template and the ONU's rules
 * object, each reload repaints the widgets on the UI thread, and the _suspendEvents flag keeps
 * change handlers from writing back while widgets are filled from the template.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Panels.ONU_Panels.Graphical;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;
using Utilities;
using SharedControls;

#endregion

namespace PcHostGui.Panels.ONU_Panels
{
    public class OnuQueueConfigPanel : TemplatedControl
    {
        /// <summary>
        /// Used both as each port check box's width and as the horizontal step between boxes.
        /// </summary>
        private const int PORT_CHK_WIDTH = 50;

        private OnuQueueConfigTemplate _t;

        public OnuQueueConfigPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the template; the designer layout is built later by FinishConstruction,
        /// which must run before the panel is shown.
        /// </summary>
        public OnuQueueConfigPanel(OnuQueueConfigTemplate pTemplate)
        {
            _t = pTemplate;
        }

        /// <summary>
        /// Needs _t to be set, since it reads the ONU and its hardware UNI port count. One check
        /// box is created per port, placed after the label; with the label's 72-pixel width, box
        /// index 2 sits at 72 + 50*2 = 172.
        /// </summary>
        public override void FinishConstruction()
        {
            InitializeComponent();

            LayoutPortMap();

            OnuPortMapMain.Onu = _t.Onu;

            _portEnableChks = new List<CheckBox>();

            for (int i = 0; i < _t.Onu.Info.Info.NumHardUniPorts; i++)
            {
                CheckBox box = new CheckBox();
                box.FlatStyle = FlatStyle.System;
                box.Text = Loc.Str("strPrt") + " " + (i + 1);
                box.Left = LabelEnablePorts.Width + PORT_CHK_WIDTH*i;
                box.Width = PORT_CHK_WIDTH;
                box.Height = PanelEnablePorts.Height;
                box.CheckedChanged += PortEnabledCheckBox_CheckedChanged;
                PanelEnablePorts.Controls.Add(box);
                _portEnableChks.Add(box);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer fields below; the spinners' Maximum of 1 is only a placeholder that
        /// UpdateOnuInfo replaces from the ONU's reported limits.
        /// </summary>
        private IContainer components = null;
        private OnuPortMapControl OnuPortMapMain;
        private Panel PanelPortMap;
        private ColumnHeader ColumnHeaderStatistic;
        private ColumnHeader ColumnHeaderValue;
        private Label LabelNumLinks;
        private SpinnerWithUnits SpinnerNumLinks;
        private Label LabelQueueSizes;
        private MultiSpinnerControl MultiSpinnerQueueSizes;
        private Panel PanelQueueSizes;
        private Label LabelInfo;
        private ListView ListViewInfo;
        private SpinnerWithUnits SpinnerNumQueues;
        private Label LabelNumQueues;
        private Panel PanelNumLinks;
        private Panel PanelEnablePorts;
        private Label LabelEnablePorts;
        /// <summary>
        /// Check box i stands for template port i, so _t.Ports[i] is enabled when its size list is
        /// non-empty.
        /// </summary>
        private List<CheckBox> _portEnableChks;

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
            OnuPortMapMain = new OnuPortMapControl();
            PanelPortMap = new Panel();
            LabelNumLinks = new Label();
            SpinnerNumLinks = new SpinnerWithUnits();
            LabelQueueSizes = new Label();
            MultiSpinnerQueueSizes = new MultiSpinnerControl();
            PanelQueueSizes = new Panel();
            LabelInfo = new Label();
            ListViewInfo = new ListView();
            ColumnHeaderStatistic = new ColumnHeader();
            ColumnHeaderValue = new ColumnHeader();
            SpinnerNumQueues = new SpinnerWithUnits();
            LabelNumQueues = new Label();
            PanelNumLinks = new Panel();
            PanelEnablePorts = new Panel();
            LabelEnablePorts = new Label();
            PanelPortMap.SuspendLayout();
            PanelQueueSizes.SuspendLayout();
            PanelNumLinks.SuspendLayout();
            PanelEnablePorts.SuspendLayout();
            SuspendLayout();
            // 
            // OnuPortMapMain
            // 
            OnuPortMapMain.Location = new Point(0, 0);
            OnuPortMapMain.Name = "OnuPortMapMain";
            OnuPortMapMain.Onu = null;
            OnuPortMapMain.SelectedPort = -1;
            OnuPortMapMain.SelectedQueue = -1;
            OnuPortMapMain.SelectedQueueSet = -1;
            OnuPortMapMain.Size = new Size(116, 60);
            OnuPortMapMain.SuggestedSize = new Size(0, 0);
            OnuPortMapMain.TabIndex = 0;
            OnuPortMapMain.SelectionChanged += OnuPortMapMain_SelectionChanged;
            // 
            // PanelPortMap
            // 
            PanelPortMap.AutoScroll = true;
            PanelPortMap.BackColor = SystemColors.Window;
            PanelPortMap.BorderStyle = BorderStyle.Fixed3D;
            PanelPortMap.Controls.Add(OnuPortMapMain);
            PanelPortMap.Location = new Point(4, 4);
            PanelPortMap.Name = "PanelPortMap";
            PanelPortMap.Size = new Size(252, 152);
            PanelPortMap.TabIndex = 0;
            // 
            // LabelNumLinks
            // 
            LabelNumLinks.Location = new Point(0, 0);
            LabelNumLinks.Name = "LabelNumLinks";
            LabelNumLinks.Size = new Size(132, 20);
            LabelNumLinks.TabIndex = 0;
            LabelNumLinks.Text = "{strOnuQCfgNumLnks}:";
            LabelNumLinks.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // SpinnerNumLinks
            // 
            SpinnerNumLinks.LocalizableValues = new[] {""};
            SpinnerNumLinks.Location = new Point(132, 0);
            SpinnerNumLinks.Maximum = new decimal(new[] {1, 0, 0, 0});
            SpinnerNumLinks.Minimum = new decimal(new[] {1, 0, 0, 0});
            SpinnerNumLinks.Multiplier = new decimal(new[] {10, 0, 0, 65536});
            SpinnerNumLinks.Name = "SpinnerNumLinks";
            SpinnerNumLinks.Size = new Size(80, 20);
            SpinnerNumLinks.TabIndex = 0;
            SpinnerNumLinks.UnitsLabelWidth = 0;
            SpinnerNumLinks.Value = new decimal(new[] {1, 0, 0, 0});
            SpinnerNumLinks.ValueChanged += SpinnerNumLinks_ValueChanged;
            // 
            // LabelQueueSizes
            // 
            LabelQueueSizes.Location = new Point(260, 4);
            LabelQueueSizes.Name = "LabelQueueSizes";
            LabelQueueSizes.Size = new Size(128, 20);
            LabelQueueSizes.TabIndex = 0;
            LabelQueueSizes.Text = "{strOnuQCfgQSizesLnk:0}:";
            LabelQueueSizes.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // MultiSpinnerQueueSizes
            // 
            MultiSpinnerQueueSizes.Labels = new string[0];
            MultiSpinnerQueueSizes.Location = new Point(4, 4);
            MultiSpinnerQueueSizes.Maximum = new decimal(new[] {255, 0, 0, 0});
            MultiSpinnerQueueSizes.Minimum = new decimal(new[] {1, 0, 0, 0});
            MultiSpinnerQueueSizes.Multiplier = new decimal(new[] {10, 0, 0, 65536});
            MultiSpinnerQueueSizes.Name = "MultiSpinnerQueueSizes";
            MultiSpinnerQueueSizes.Size = new Size(96, 80);
            MultiSpinnerQueueSizes.TabIndex = 0;
            MultiSpinnerQueueSizes.UnitsLabelWidth = 0;
            MultiSpinnerQueueSizes.Values = new decimal[0];
            MultiSpinnerQueueSizes.ValuesChanged += MultiSpinnerQueueSizes_ValuesChanged;
            // 
            // PanelQueueSizes
            // 
            PanelQueueSizes.AutoScroll = true;
            PanelQueueSizes.BorderStyle = BorderStyle.Fixed3D;
            PanelQueueSizes.Controls.Add(MultiSpinnerQueueSizes);
            PanelQueueSizes.Location = new Point(260, 24);
            PanelQueueSizes.Name = "PanelQueueSizes";
            PanelQueueSizes.Size = new Size(128, 132);
            PanelQueueSizes.TabIndex = 0;
            // 
            // LabelInfo
            // 
            LabelInfo.Location = new Point(4, 188);
            LabelInfo.Name = "LabelInfo";
            LabelInfo.Size = new Size(128, 20);
            LabelInfo.TabIndex = 0;
            LabelInfo.Text = "{strOnuQCfgInfo}:";
            LabelInfo.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ListViewInfo
            // 
            ListViewInfo.Columns.AddRange(new[] {ColumnHeaderStatistic, ColumnHeaderValue});
            ListViewInfo.Location = new Point(4, 208);
            ListViewInfo.Name = "ListViewInfo";
            ListViewInfo.Size = new Size(212, 132);
            ListViewInfo.TabIndex = 0;
            ListViewInfo.View = View.Details;
            // 
            // ColumnHeaderStatistic
            // 
            ColumnHeaderStatistic.Text = "{strStat}";
            ColumnHeaderStatistic.Width = 130;
            // 
            // ColumnHeaderValue
            // 
            ColumnHeaderValue.Text = "{strVal}";
            ColumnHeaderValue.Width = 78;
            // 
            // SpinnerNumQueues
            // 
            SpinnerNumQueues.LocalizableValues = new[] {""};
            SpinnerNumQueues.Location = new Point(336, 160);
            SpinnerNumQueues.Maximum = new decimal(new[] {1, 0, 0, 0});
            SpinnerNumQueues.Minimum = new decimal(new[] {1, 0, 0, 0});
            SpinnerNumQueues.Multiplier = new decimal(new[] {10, 0, 0, 65536});
            SpinnerNumQueues.Name = "SpinnerNumQueues";
            SpinnerNumQueues.Size = new Size(52, 20);
            SpinnerNumQueues.TabIndex = 0;
            SpinnerNumQueues.UnitsLabelWidth = 0;
            SpinnerNumQueues.Value = new decimal(new[] {1, 0, 0, 0});
            SpinnerNumQueues.ValueChanged += SpinnerNumQueues_ValueChanged;
            // 
            // LabelNumQueues
            // 
            LabelNumQueues.Location = new Point(260, 160);
            LabelNumQueues.Name = "LabelNumQueues";
            LabelNumQueues.Size = new Size(76, 20);
            LabelNumQueues.TabIndex = 0;
            LabelNumQueues.Text = "{strOnuQCfgNumQs}:";
            LabelNumQueues.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // PanelNumLinks
            // 
            PanelNumLinks.Controls.Add(LabelNumLinks);
            PanelNumLinks.Controls.Add(SpinnerNumLinks);
            PanelNumLinks.Location = new Point(4, 160);
            PanelNumLinks.Name = "PanelNumLinks";
            PanelNumLinks.Size = new Size(212, 20);
            PanelNumLinks.TabIndex = 0;
            // 
            // PanelEnablePorts
            // 
            PanelEnablePorts.Controls.Add(LabelEnablePorts);
            PanelEnablePorts.Location = new Point(4, 160);
            PanelEnablePorts.Name = "PanelEnablePorts";
            PanelEnablePorts.Size = new Size(252, 20);
            PanelEnablePorts.TabIndex = 0;
            PanelEnablePorts.Visible = false;
            // 
            // LabelEnablePorts
            // 
            LabelEnablePorts.Location = new Point(0, 0);
            LabelEnablePorts.Name = "LabelEnablePorts";
            LabelEnablePorts.Size = new Size(72, 20);
            LabelEnablePorts.TabIndex = 0;
            LabelEnablePorts.Text = "{strOnuQCfgEnPrts}:";
            LabelEnablePorts.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // OnuQueueConfigPanel
            // 
            Controls.Add(PanelEnablePorts);
            Controls.Add(PanelNumLinks);
            Controls.Add(SpinnerNumQueues);
            Controls.Add(LabelNumQueues);
            Controls.Add(ListViewInfo);
            Controls.Add(LabelInfo);
            Controls.Add(PanelQueueSizes);
            Controls.Add(LabelQueueSizes);
            Controls.Add(PanelPortMap);
            DockPadding.All = 4;
            Name = "OnuQueueConfigPanel";
            Size = new Size(496, 352);
            PanelPortMap.ResumeLayout(false);
            PanelQueueSizes.ResumeLayout(false);
            PanelNumLinks.ResumeLayout(false);
            PanelEnablePorts.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Apply and revert are always offered; DoApply and DoRevert themselves skip device work
        /// when no connected template is present.
        /// </summary>
        public override bool CanApply
        {
            get { return true; }
        }

        public override bool CanRevert
        {
            get { return true; }
        }

        public override DeviceTemplate Template
        {
            get { return _t; }
            // Null or an OnuQueueConfigTemplate is stored; a template of any other type is ignored
            // and the current one kept.
            set
            {
                if (value == null || value is OnuQueueConfigTemplate)
                {
                    _t = value as OnuQueueConfigTemplate;
                }
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return pTemplate is OnuQueueConfigTemplate;
        }

        /// <summary>
        /// Does nothing without a template; otherwise Invoke marshals the repaint onto the
        /// control's UI thread and waits for it.
        /// </summary>
        public override void RevertWidgets()
        {
            if (_t == null)
            {
                return;
            }

            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        /// <summary>
        /// Order matters: the map is laid out and repainted before the side panels read its
        /// selection, then link count and port check boxes follow.
        /// </summary>
        private void RevertWidgetsGui()
        {
            LayoutPortMap();
            OnuPortMapMain.Refresh();
            UpdateForSelectionChanged();
            UpdateNumLinks();
            UpdateEnabledPorts();
        }

        /// <summary>
        /// On a connected template, the rules and the template are each read from the device only
        /// the first time; the widgets are refreshed in every case.
        /// </summary>
        public override void StartPolling()
        {
            base.StartPolling();

            if ((_t != null) && (_t.IsConnected))
            {
                if (!_t.Onu.Rules.HasRevertedAtLeastOnce)
                {
                    _t.Onu.Rules.Revert();
                }
                if (!_t.HasRevertedAtLeastOnce)
                {
                    _t.Revert();
                }
            }

            RevertWidgets();
        }

        /// <summary>
        /// The rules are pushed only when the template's own Apply reports success, after marking
        /// the device's existing rules as cleared. DoRevert then always rereads both, so the
        /// widgets show what the device holds rather than what was typed.
        /// </summary>
        public override void DoApply()
        {
            if ((Template != null) && Template.IsConnected)
            {
                if (_t.Apply())
                {
                    _t.Onu.Rules.AssumeExistingRulesCleared();
                    _t.Onu.Rules.Apply();
                }
            }

            DoRevert();
        }

        /// <summary>
        /// Rules are reread before the template, and the widgets are refreshed even when offline so
        /// they still reflect the cached template.
        /// </summary>
        public override void DoRevert()
        {
            if ((Template != null) && Template.IsConnected)
            {
                _t.Onu.Rules.Revert();
                _t.Revert();
            }

            RevertWidgets();
        }

        /// <summary>
        /// True while code, not the user, sets widget values; each change handler returns at once
        /// when it is set.
        /// </summary>
        private bool _suspendEvents = false;

        /// <summary>
        /// Fills the queue-count spinner and the per-queue size spinners for the queue set chosen
        /// in the port map. It does nothing until the template has been read at least once, because
        /// before that the Ports and Links lists are not yet loaded.
        /// </summary>
        private void UpdateForSelectionChanged()
        {
            if ((_t == null) || !_t.HasRevertedAtLeastOnce) { return; }

            _suspendEvents = true;

            int port = OnuPortMapMain.SelectedPort;
            int queue = OnuPortMapMain.SelectedQueue;

            // The side's limits are set first, since the queue-count spinner clamps its value to
            // them.
            UpdateOnuInfo();

            // Port 0 selects a port queue set; its caption is numbered from 1, while the link
            // caption below uses the raw zero-based index.
            if (port == 0)
            {
                int queueSet = OnuPortMapMain.SelectedQueueSet;
                LabelQueueSizes.Text = Loc.Str("strOnuQCfgQSizesPrt", queueSet + 1);
                PanelEnablePorts.Visible = true;
                PanelNumLinks.Visible = false;
                SpinnerNumQueues.Value = _t.Ports[queueSet].Sizes.Count;

                // Sizes [4, 2], for example, become two spinners valued 4 and 2, labelled with the
                // short queue text plus 0: and 1:.
                decimal[] values = new decimal[_t.Ports[queueSet].Sizes.Count];
                string[] labels = new string[values.Length];

                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = _t.Ports[queueSet].Sizes[i];
                    labels[i] = Loc.Str("strQShort") + i + ":";
                }

                MultiSpinnerQueueSizes.Values = values;
                MultiSpinnerQueueSizes.Labels = labels;
                MultiSpinnerQueueSizes.SizeToControls();
            }
            else
            {
                int queueSet = OnuPortMapMain.SelectedQueueSet;
                LabelQueueSizes.Text = Loc.Str("strOnuQCfgQSizesLnk", queueSet);
                PanelNumLinks.Visible = true;
                PanelEnablePorts.Visible = false;
                SpinnerNumQueues.Value = _t.Links[queueSet].Sizes.Count;

                decimal[] values = new decimal[_t.Links[queueSet].Sizes.Count];
                string[] labels = new string[values.Length];

                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = _t.Links[queueSet].Sizes[i];
                    labels[i] = Loc.Str("strQShort") + i + ":";
                }

                MultiSpinnerQueueSizes.Values = values;
                MultiSpinnerQueueSizes.Labels = labels;
                MultiSpinnerQueueSizes.SizeToControls();
            }

            _suspendEvents = false;
        }

        /// <summary>
        /// Rebuilds the read-only statistics list for the selected side and sets the spinner limits
        /// from the same ONU info. BeginUpdate and EndUpdate keep the list from redrawing row by
        /// row.
        /// </summary>
        private void UpdateOnuInfo()
        {
            ListViewInfo.BeginUpdate();

            ListViewInfo.Items.Clear();

            int port = OnuPortMapMain.SelectedPort;

            if (port == 0)
            {
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[]
                            {
                                Loc.Str("strOnuQCfgInfoDn0"),
                                _t.Onu.Info.Info.NumHardUniPorts.ToString()
                                    }));
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[]
                            {
                                Loc.Str("strOnuQCfgInfoDn1"),
                                _t.Onu.Info.Info.NumDnQueuesPerPort.ToString()
                                    }));
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[] {Loc.Str("strOnuQCfgInfoDn2"), _t.Onu.Info.Info.NumDnQueues.ToString()}));
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[]
                            {
                                Loc.Str("strOnuQCfgInfoDn3"),
                                _t.Onu.Info.Info.DnBufferSize + " " + Loc.Str("strKbytes")
                                    }));
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[]
                            {
                                Loc.Str("strOnuQCfgInfoDn4"),
                                _t.Onu.Info.Info.DnQueueIncrement + " " + Loc.Str("strKbytes")
                                    }));

                // The cap is the ONU's total downstream queue count, not the per-port count shown
                // in the second row.
                SpinnerNumQueues.Maximum = _t.Onu.Info.Info.NumDnQueues;
            }
            else
            {
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[] {Loc.Str("strOnuQCfgInfoUp0"), _t.Onu.Info.Info.MaxLinks.ToString()}));
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[]
                            {
                                Loc.Str("strOnuQCfgInfoUp1"),
                                _t.Onu.Info.Info.NumUpQueuesPerLink.ToString()
                                    }));
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[] {Loc.Str("strOnuQCfgInfoUp2"), _t.Onu.Info.Info.NumUpQueues.ToString()}));
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[]
                            {
                                Loc.Str("strOnuQCfgInfoUp3"),
                                _t.Onu.Info.Info.UpBufferSize + " " + Loc.Str("strKbytes")
                                    }));
                ListViewInfo.Items.Add(
                    new ListViewItem(
                        new[]
                            {
                                Loc.Str("strOnuQCfgInfoUp4"),
                                _t.Onu.Info.Info.UpQueueIncrement + " " + Loc.Str("strKbytes")
                                    }));

                SpinnerNumQueues.Maximum = _t.Onu.Info.Info.NumUpQueues;
            }

            // Set in both branches, so the link spinner's limit is valid even while its row is
            // hidden.
            SpinnerNumLinks.Maximum = _t.Onu.Info.Info.MaxLinks;

            ListViewInfo.EndUpdate();
        }

        /// <summary>
        /// Runs outside _suspendEvents, but SpinnerNumLinks_ValueChanged returns early when the
        /// value already equals the link count, so the template is not rebuilt.
        /// </summary>
        private void UpdateNumLinks()
        {
            if ((_t == null) || !_t.HasRevertedAtLeastOnce)
            {
                return;
            }

            SpinnerNumLinks.Value = _t.Links.Count;
        }

        private void UpdateEnabledPorts()
        {
            if ((_t == null) || !_t.HasRevertedAtLeastOnce)
            {
                return;
            }

            // Taking the smaller count stops an index overrun when the template lists a different
            // number of ports than the ONU reports hardware UNI ports.
            int chkCount = Math.Min(_portEnableChks.Count, _t.Ports.Count);

            for (int i = 0; i < chkCount; i++)
            {
                _portEnableChks[i].Checked = (_t.Ports[i].Sizes.Count > 0);
            }
        }

        /// <summary>
        /// The width leaves room for both 3D borders and a vertical scroll bar, so the map never
        /// needs a horizontal one; with 2-pixel borders and a 17-pixel scroll bar, 252 becomes 252
        /// - 4 - 17 = 231.
        /// </summary>
        private void LayoutPortMap()
        {
            OnuPortMapMain.SuggestedSize = new Size(
                PanelPortMap.Width - SystemInformation.Border3DSize.Width*2 -
                SystemInformation.VerticalScrollBarWidth,
                PanelPortMap.ClientSize.Height);
            OnuPortMapMain.LayoutAndResize();
        }

        private void OnuPortMapMain_SelectionChanged(object pSender, EventArgs e)
        {
            UpdateForSelectionChanged();
        }

        /// <summary>
        /// Resizes the selected queue set's size list to the spinner value, keeping existing sizes
        /// and padding new queues with size 1. Sizes [4, 2] with a value of 4 become [4, 2, 1, 1],
        /// and with a value of 1 become [4]. The list is replaced, not edited in place.
        /// </summary>
        private void SpinnerNumQueues_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
            {
                return;
            }

            int port = OnuPortMapMain.SelectedPort;
            int queue = OnuPortMapMain.SelectedQueue;

            if (port == 0)
            {
                int queueSet = OnuPortMapMain.SelectedQueueSet;

                List<byte> values = new List<byte>();

                for (int i = 0; i < (int) SpinnerNumQueues.Value; i++)
                {
                    values.Add(i < _t.Ports[queueSet].Sizes.Count ? _t.Ports[queueSet].Sizes[i] : (byte)1);
                }

                _t.Ports[queueSet].Sizes = values;
            }
            else
            {
                int queueSet = OnuPortMapMain.SelectedQueueSet;

                List<byte> values = new List<byte>();

                for (int i = 0; i < (int) SpinnerNumQueues.Value; i++)
                {
                    values.Add(i < _t.Links[queueSet].Sizes.Count ? _t.Links[queueSet].Sizes[i] : (byte)1);
                }

                _t.Links[queueSet].Sizes = values;
            }

            LayoutPortMap();
            OnuPortMapMain.Refresh();
            // Repopulates the size spinners so their number matches the new queue count.
            UpdateForSelectionChanged();
        }

        /// <summary>
        /// Copies every size spinner back into a new byte list that replaces the selected set's
        /// sizes. The cast to byte fits because the designer limits these spinners to 1 through
        /// 255. The queue count is unchanged here, so only the map is relaid and repainted.
        /// </summary>
        private void MultiSpinnerQueueSizes_ValuesChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
            {
                return;
            }

            int port = OnuPortMapMain.SelectedPort;
            int queue = OnuPortMapMain.SelectedQueue;

            decimal[] values = MultiSpinnerQueueSizes.Values;

            List<byte> newSizes = new List<byte>();
            for (int i = 0; i < values.Length; i++)
            {
                newSizes.Add((byte) values[i]);
            }

            if (port == 0)
            {
                int queueSet = OnuPortMapMain.SelectedQueueSet;
                _t.Ports[queueSet].Sizes = newSizes;
            }
            else
            {
                int queueSet = OnuPortMapMain.SelectedQueueSet;
                _t.Links[queueSet].Sizes = newSizes;
            }

            LayoutPortMap();
            OnuPortMapMain.Refresh();
        }

        /// <summary>
        /// Resizes the link list to the spinner value, reusing existing Entry objects and adding
        /// new links that each hold one queue of size 1. Going from 2 links to 4 keeps the first
        /// two and appends two [1] entries; going to 1 keeps only the first.
        /// </summary>
        private void SpinnerNumLinks_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
            {
                return;
            }

            int numLinks = (int) SpinnerNumLinks.Value;

            if (numLinks == _t.Links.Count)
            {
                return;
            }

            List<OnuQueueConfigTemplate.Entry> newLinks = new List<OnuQueueConfigTemplate.Entry>();

            for (int i = 0; i < numLinks; i++)
            {
                newLinks.Add(i < _t.Links.Count ? _t.Links[i] : new OnuQueueConfigTemplate.Entry(new byte[] {1}));
            }

            _t.Links = newLinks;

            LayoutPortMap();
            OnuPortMapMain.Refresh();
        }

        /// <summary>
        /// Keeps at least one port enabled: if this change left every box unchecked, the sender is
        /// silently rechecked and the template left as is. Otherwise, checking an empty port gives
        /// it one queue of size 1, and unchecking clears its sizes.
        /// </summary>
        private void PortEnabledCheckBox_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
            {
                return;
            }

            CheckBox chk = (CheckBox) pSender;

            bool nonChecked = true;

            foreach (CheckBox check in _portEnableChks)
            {
                if (check.Checked)
                {
                    nonChecked = false;
                    break;
                }
            }

            if (nonChecked)
            {
                // The flag stops the recheck from re-entering this handler.
                _suspendEvents = true;
                chk.Checked = true;
                _suspendEvents = false;
                return;
            }

            int index = _portEnableChks.IndexOf(chk);

            if (chk.Checked)
            {
                if (_t.Ports[index].Sizes.Count == 0)
                {
                    _t.Ports[index].Sizes.Add(1);
                }
            }
            else
            {
                if (_t.Ports[index].Sizes.Count > 0)
                {
                    _t.Ports[index].Sizes.Clear();
                }
            }

            LayoutPortMap();
            OnuPortMapMain.Refresh();
        }
    }
}
