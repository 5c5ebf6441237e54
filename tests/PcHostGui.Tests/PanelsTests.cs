using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Panels;
using PcHostGui.Panels.Common_Panels;
using PcHostGui.Panels.Link_Panels;
using PcHostGui.Panels.OLT_Panels;
using PcHostGui.Panels.OLT_Panels.Dialogs;
using PcHostGui.Panels.ONU_Panels;
using PcHostGui.Panels.ONU_Panels.Dialogs;
using PcHostGui.Panels.ONU_Panels.Graphical.Gliph;
using PcHostGui.Panels.ONU_Panels.TELBEZO;
using PcHostGui.Panels.ONU_Panels.TELBEZO.Dialogs;
using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.Link_Templates.TELBEZO;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using SharedControls;
using Utilities;
using Xunit;

namespace PcHostGui.Tests
{
    /// <summary>
    /// One panel of each group (OLT, ONU, link, common) hosted the way the program hosts it: the
    /// constructor that takes the template's type, FinishConstruction, the localized texts, a shown
    /// window, RevertWidgets. Each shows the template's values and writes an edit back.
    /// </summary>
    public class PanelsTests : IDisposable
    {
        private Form _form;

        private TemplatedControl Host(Type pPanelType, DeviceTemplate pTemplate)
        {
            TemplatedControl panel = (TemplatedControl)pPanelType.GetConstructor(new Type[] { pTemplate.GetType() }).Invoke(new object[] { pTemplate });
            Assert.True(panel.CanEditTemplate(pTemplate));
            panel.FinishConstruction();
            Loc.ProcessControlText(panel);
            _form = new Form();
            panel.Dock = DockStyle.Fill;
            _form.Controls.Add(panel);
            _form.Show();
            panel.RevertWidgets();
            return panel;
        }

        private static T Field<T>(object pOwner, string pName)
        {
            return (T)pOwner.GetType().GetField(pName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pOwner);
        }

        public void Dispose()
        {
            if (_form != null) _form.Dispose();
        }

        [Fact]
        public void OltFlowControlPanelShowsAndWritesQueueSize()
        {
            OltTemplate olt = new OltTemplate();
            olt.FlowControlParams.QueueSize = 120;
            TemplatedControl panel = Host(typeof(OltFlowControlParamsPanel), olt.FlowControlParams);
            SpinnerWithUnits spinner = Field<SpinnerWithUnits>(panel, "SpinnerQueueSize");
            Assert.Equal(120m, spinner.Value);
            spinner.Value = 200;
            Assert.Equal(200, olt.FlowControlParams.QueueSize);
        }

        [Fact]
        public void OnuMulticastSwitchingPanelShowsAndWritesMode()
        {
            OnuTemplate onu = new OnuTemplate(new OltTemplate());
            onu.TelbezoMulticastSwitchingMode.Mode = OnuTelbezoMulticastSwitchingModes.TelbezoControllable;
            TemplatedControl panel = Host(typeof(OnuTelbezoMulticastSwitchingModePanel), onu.TelbezoMulticastSwitchingMode);
            RadioButton snooping = Field<RadioButton>(panel, "_radioIgmpSnooping");
            Assert.True(Field<RadioButton>(panel, "_radioTelbezoControllable").Checked);
            snooping.Checked = true;
            Assert.Equal(OnuTelbezoMulticastSwitchingModes.IgmpSnooping, onu.TelbezoMulticastSwitchingMode.Mode);
        }

        // An ONU as the stand-in reports it: 32 queues each way, 8 per link and per port.
        private static OnuQueueConfigTemplate QueueConfig()
        {
            OnuTemplate onu = new OnuTemplate(new OltTemplate());
            LinkInfoStructure info = onu.Info.Info;
            info.MaxLinks = 2;
            info.NumDnQueues = info.NumUpQueues = 32;
            info.UpBufferSize = info.DnBufferSize = 128;
            info.UpQueueIncrement = info.DnQueueIncrement = 1;
            onu.CreatePortTemplates(3);
            OnuQueueConfigTemplate t = onu.QueueConfig;
            for (int i = 0; i < 2; i++)
            {
                t.Links.Add(new OnuQueueConfigTemplate.Entry(new byte[] { 1, 1, 1, 1, 1, 1, 1, 1 }));
                t.Ports.Add(new OnuQueueConfigTemplate.Entry(new byte[] { 1, 1, 1, 1, 1, 1, 1, 1 }));
            }
            return t;
        }

        [Fact]
        public void OnuQueueConfigPanelShowsAllQueuesOfAPortAtFirst()
        {
            OnuQueueConfigTemplate t = QueueConfig();
            t.SetNotDirty();
            TemplatedControl panel = Host(typeof(OnuQueueConfigPanel), t);
            Assert.Equal(8m, Field<SpinnerWithUnits>(panel, "SpinnerNumQueues").Value);
        }

        [Fact]
        public void DownstreamQueueMapLaysOutPortsThatAllHaveNoQueues()
        {
            OnuQueueConfigTemplate t = QueueConfig();
            foreach (OnuQueueConfigTemplate.Entry port in t.Ports)
                port.Sizes.Clear();
            DownstreamClassificationGliph map = new DownstreamClassificationGliph(t, t.Onu.Rules, t.Onu.Info);
            Task<int> layout = Task.Run(() => { map.SelectedPort = 0; return map.SelectedQueueSet; });
            Assert.True(layout.Wait(5000));
            Assert.InRange(layout.Result, 0, 1);
        }

        [Fact]
        public void LinkBridgingPanelShowsPriorityVlanAndWritesIt()
        {
            LinkTemplate link = new LinkTemplate(new OltTemplate());
            LinkBridgingModeTemplate t = link.BridgingMode;
            t.BridgeMode = BridgingModes.Prioritized;
            t.PriVlanSet = true;
            t.PriVid = 100;
            TemplatedControl panel = Host(typeof(LinkBridgingPanel), t);
            Assert.Equal((int)BridgingModes.Prioritized, Field<ComboBox>(panel, "ComboBoxBridgeMode").SelectedIndex);
            UserControl priority = Field<UserControl>(panel, "PriorityVlanPanelMain");
            Assert.True(priority.Visible);
            NumericUpDown vid = Field<NumericUpDown>(priority, "SpinnerVid");
            Assert.Equal(100m, vid.Value);
            vid.Value = 300;
            Assert.Equal(300, t.PriVid);
        }

        [Fact]
        public void PortConfigPanelShowsAndWritesSpeed()
        {
            OltTemplate olt = new OltTemplate();
            olt.Info.ProductCode = 0x3721;
            olt.CreatePortTemplates(2);
            PortConfigTemplate t = olt.Ports[1].Config;
            t.Speed = PortConfigTemplate.Speeds.Mbps100;
            TemplatedControl panel = Host(typeof(PortConfigPanel), t);
            Assert.True(Field<RadioButton>(panel, "RadioButton100").Checked);
            Field<RadioButton>(panel, "RadioButton10").Checked = true;
            Assert.Equal(PortConfigTemplate.Speeds.Mbps10, t.Speed);
        }

        [Fact]
        public void OltIgmpCacStatusPanelShowsStatusThatCameBeforeTheVlans()
        {
            OltTemplate olt = new OltTemplate();
            OltIgmpVlanTemplate.IgmpVlan vlan = new OltIgmpVlanTemplate.IgmpVlan();
            vlan.MinVidBw = 3000;
            olt.IgmpVlans.Vlans.Add(vlan);
            olt.IgmpCacStatus.Bandwidths.AddRange(new uint[] { 5000, 4000 });
            TemplatedControl panel = Host(typeof(OltIgmpCacStatusPanel), olt.IgmpCacStatus);
            ListView list = Field<ListView>(panel, "ListViewMain");
            Assert.Single(list.Items);
            Assert.Equal("2000 " + Loc.Str("strKbps"), list.Items[0].SubItems[5].Text);
        }

        [Fact]
        public void OltIgmpFrameCopyStatsPanelShowsEachForwardedCounter()
        {
            OltTemplate olt = new OltTemplate();
            olt.IgmpVlans.SetNotDirty();
            OltIgmpFrameCopyStatsTemplate.OneVlan stats = new OltIgmpFrameCopyStatsTemplate.OneVlan();
            stats.Generated.DownstreamReport = 1;
            stats.ReceivedForwarded.DownstreamReport = 2;
            stats.GeneratedForwarded.DownstreamReport = 3;
            olt.FrameCopyStats.VlanStats.Add(stats);
            TemplatedControl panel = Host(typeof(OltIgmpFrameCopyStatsPanel), olt.FrameCopyStats);
            panel.StartPolling();
            TreeNode vlanNode = Field<TreeView>(panel, "TreeViewMain").Nodes[0];
            Assert.Equal(Loc.Str("strOltIgmpFrmCpyStatsDnRpt", 2), vlanNode.Nodes[3].Nodes[0].Text);
            Assert.Equal(Loc.Str("strOltIgmpFrmCpyStatsDnRpt", 3), vlanNode.Nodes[4].Nodes[0].Text);
            panel.StopPolling();
        }

        [Fact]
        public void AlarmsPanelListsTheOltsAlarmsBesideAnActiveLinkDown()
        {
            OltTemplate olt = new OltTemplate();
            StateManager sm = new StateManager(olt);
            MethodInfo handle = typeof(StateManager).GetMethod("HandleAlarm", BindingFlags.NonPublic | BindingFlags.Instance);
            TaggedLabel label = new TaggedLabel(TaggedLabel.Types.Olt, olt.Mac);
            handle.Invoke(sm, new object[] { new AlarmInfo(AlarmCodes.LINK_DOWN, label, true, default(StatisticsIds), Directions.Upstream, 0), true });
            handle.Invoke(sm, new object[] { new AlarmInfo(AlarmCodes.StandardLinkFault, label, true, default(StatisticsIds), Directions.Upstream, 0), true });
            AlarmsPanel panel = new AlarmsPanel(olt);
            panel.StateManager = sm;
            panel.FinishConstruction();
            _form = new Form();
            _form.Controls.Add(panel);
            _form.Show();
            panel.StartPolling();
            ListView list = Field<ListView>(panel, "_listViewMain");
            Assert.Single(list.Items);
            Assert.Equal(PanelCommon.GetNiceName(AlarmCodes.StandardLinkFault), list.Items[0].SubItems[2].Text);
            panel.StopPolling();
        }

        [Fact]
        public void OltPppoeParamsPanelWritesASessionTimeoutAbove65535()
        {
            OltTemplate olt = new OltTemplate();
            TemplatedControl panel = Host(typeof(OltPppoeParamsPanel), olt.PppoeParams);
            Field<SpinnerWithUnits>(panel, "SpinnerSessionTimeout").Value = 70000;
            Assert.Equal(70000u, olt.PppoeParams.SessionTimeout);
        }

        // Clicks pButton of the panel and answers the file dialog it opens with pPath. A message box
        // shown after it is closed; its caption is returned.
        private static string ClickWithFileDialog(TemplatedControl pPanel, string pButton, string pPath)
        {
            string caption = null;
            EventHandler idle = (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    if (f.GetType().Name == "DialogForm")
                    {
                        f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = pPath;
                        ((Button)f.AcceptButton).PerformClick();
                    }
                    else if (f.GetType().Name == "MessageBoxForm")
                    {
                        caption = f.Text;
                        f.Close();
                    }
            };
            // Mono's file dialog opens in the folder it used last (kept in ~/.mono); one that is gone
            // makes it refuse every answer.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue").Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetDirectoryName(pPath) });
            Application.Idle += idle;
            try
            {
                Field<Button>(pPanel, pButton).PerformClick();
            }
            finally
            {
                Application.Idle -= idle;
            }
            return caption;
        }

        private static OltIgmpVlanChannelBwTemplate ChannelBws()
        {
            OltTemplate olt = new OltTemplate();
            olt.IgmpVlanChannelBws.Entries.Add(new OltIgmpVlanChannelBwTemplate.Entry(0, new List<IpAddress> { IpAddress.Parse("225.0.0.1") }, new List<uint> { 100 }));
            return olt.IgmpVlanChannelBws;
        }

        [Fact]
        public void OltIgmpChannelBwPanelSavesTheVlansBandwidths()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            TemplatedControl panel = Host(typeof(OltIgmpVlanChannelBwPanel), ChannelBws());
            Assert.Null(ClickWithFileDialog(panel, "ButtonSave", path));
            Assert.Equal(new[] { "225.0.0.1:100" }, File.ReadAllLines(path));
            File.Delete(path);
        }

        [Fact]
        public void OltIgmpChannelBwPanelKeepsTheBandwidthsWhenAFileFailsToLoad()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "225.0.0.2:200\n225.0.0.3\n");
            OltIgmpVlanChannelBwTemplate t = ChannelBws();
            TemplatedControl panel = Host(typeof(OltIgmpVlanChannelBwPanel), t);
            Assert.NotNull(ClickWithFileDialog(panel, "ButtonLoad", path));
            Assert.Equal(IpAddress.Parse("225.0.0.1"), t.Entries[0].GroupAddresses.Single());
            Assert.Equal(100u, t.Entries[0].GroupBws.Single());
            File.Delete(path);
        }

        [Fact]
        public void OltL3EntriesPanelOffersAddWhenAnotherLinkIsPicked()
        {
            OltTemplate olt = new OltTemplate();
            MacAddress linkA = MacAddress.Parse("00:0D:B6:00:00:01");
            MacAddress linkB = MacAddress.Parse("00:0D:B6:00:00:02");
            olt.L3Entries.StaticEntries.Add(new OltL3EntriesTemplate.Entry { LinkLabel = linkA, Ip = IpAddress.Parse("10.0.0.5"), Vid = 7 });
            TemplatedControl panel = Host(typeof(OltL3EntriesPanel), olt.L3Entries);
            LinkSelectorCombo links = Field<LinkSelectorCombo>(panel, "LinkSelectorComboMain");
            links.Items.Add(linkA.ToString().ToUpper());
            links.Items.Add(linkB.ToString().ToUpper());
            Field<ListView>(panel, "ListViewStatic").Items[0].Selected = true;
            Button addDelete = Field<Button>(panel, "ButtonAddDelete");
            Assert.Equal(Loc.Str("strOltL3EntsPnlDel"), addDelete.Text);
            links.SelectedMac = linkB;
            Assert.Equal(Loc.Str("strOltL3EntsPnlAdd"), addDelete.Text);
        }

        [Fact]
        public void OnuPortMulticastGroupsPanelKeepsTheGroupsClassification()
        {
            OnuTemplate onu = new OnuTemplate(new OltTemplate());
            onu.CreatePortTemplates(2);
            OnuTelbezoPortMulticastGroupsTemplate t = onu.Ports[1].TelbezoMulticastGroups;
            t.Groups.Add(new TelbezoOnuPortMulticastGroup { Type = TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndVlan, UserVid = 5, Vlan = 100 });
            TemplatedControl panel = Host(typeof(OnuTelbezoPortMulticastGroupsPanel), t);
            Assert.Equal(TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndVlan, t.Groups[0].Type);
            Assert.Equal((int)TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndVlan, Field<ComboBox>(panel, "_comboType").SelectedIndex);
        }

        [Fact]
        public void RuleEditorDialogsOpenWithTheirIcon()
        {
            foreach (Form dialog in new Form[] { new OltFilterRuleEditorDialog(), new OnuFrameEnqueuingModifyDialog(), new OnuTelbezoClassificationRuleEditorDialog() })
            {
                Assert.NotNull(dialog.Icon);
                dialog.Dispose();
            }
        }
    }

    /// <summary>
    /// Pages of a link's window in the started program (FormGenericDevice), against the stand-in OLT.
    /// </summary>
    public class LinkWindowPanelsTests : ProgramFixture
    {
        private FormGenericDevice _win;

        private static T Field<T>(object pOwner, string pName)
        {
            return (T)pOwner.GetType().GetField(pName, Any).GetValue(pOwner);
        }

        private LinkTemplate OpenLink()
        {
            WaitForNetwork();
            LinkTemplate link = FirstSession().Olt.FindLink(MacAddress.Parse("02:00:00:37:13:01"));
            Open(link);
            return link;
        }

        private void Open(FirstClassDeviceTemplate pDevice)
        {
            OnUi(() => { typeof(FormMain).GetMethod("_devTreeMain_DeviceSelected", Any).Invoke(form, new object[] { null, new SimpleEventArgs<FirstClassDeviceTemplate>(pDevice) }); return 0; });
            _win = OnUi(() => form.MdiChildren.OfType<FormGenericDevice>().Single());
        }

        // Selects the page of the template, as a click in the window's tree; the device call it starts is done
        // when the window's buttons are back.
        private TemplatedControl ShowPage(DeviceTemplate pTemplate)
        {
            TreeView tree = Field<TreeView>(_win, "_tree");
            OnUi(() => tree.SelectedNode = AllNodes(tree.Nodes).Single(n => ((TemplateNavNode)n.Tag).Template == pTemplate));
            WaitForButtons();
            return OnUi(() => ((TemplateNavNode)tree.SelectedNode.Tag).Control);
        }

        private void WaitForButtons()
        {
            Assert.True(WaitFor(() => OnUi(() => Field<Button>(_win, "_btnRefresh").Enabled), 15000));
        }

        private void Press(string pButton)
        {
            OnUi(() => { Field<Button>(_win, pButton).PerformClick(); return 0; });
            WaitForButtons();
        }

        private bool StandInSaw(string pLine)
        {
            lock (standIn.Lines)
                return standIn.Lines.Any(l => l.EndsWith(pLine));
        }

        [Fact]
        public void IngressSlaApplySendsTheEditedBurst()
        {
            StartProgram();
            LinkTemplate link = OpenLink();
            TemplatedControl panel = ShowPage(link.SlaUp);
            OnUi(() => Field<SpinnerWithUnits>(panel, "SpinnerBurst").Value = 200);
            Press("_btnApply");
            Assert.True(StandInSaw("Set TkSla"));
            Assert.Equal(200, (int)link.SlaUp.MaxBurst);
        }

        [Fact]
        public void AnOltFilterRuleIsAddedAppliedAndReadBack()
        {
            StartProgram();
            WaitForNetwork();
            // Links still coming up rebuild the page's link list, which reverts rules not yet applied:
            // the page is used once no link has changed for a second.
            DateTime lastChange = DateTime.Now;
            FirstSession().StateManager.LinkStateChanged += l => lastChange = DateTime.Now;
            Assert.True(WaitFor(() => DateTime.Now - lastChange > TimeSpan.FromSeconds(1), 15000));
            OltTemplate olt = FirstSession().Olt;
            Open(olt);
            TemplatedControl panel = ShowPage(olt.AdvFilters);
            // The page's button opens the rule editor, which is filled, then closed with OK.
            Action<string, Action<OltFilterRuleEditorDialog>> edit = (button, fill) => OnUi(() =>
            {
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    OltFilterRuleEditorDialog dlg = Application.OpenForms.OfType<OltFilterRuleEditorDialog>().FirstOrDefault(d => d.Visible);
                    if (dlg == null)
                        return;
                    Application.Idle -= idle;
                    fill(dlg);
                    Field<Button>(dlg, "ButtonOk").PerformClick();
                };
                Application.Idle += idle;
                Field<Button>(panel, button).PerformClick();
                return 0;
            });
            // Add: an offered action, precedence 3 and one clause.
            edit("ButtonAdd", dlg =>
            {
                Field<ComboBox>(dlg, "ComboBoxAction").SelectedIndex = 0;
                Field<ComboBox>(dlg, "ComboBoxPri").SelectedIndex = 3;
                Field<ComboBox>(dlg, "ComboBoxField").SelectedIndex = 0;
                Field<ComboBox>(dlg, "ComboBoxOp").SelectedIndex = 0;
                Field<SpinnerWithUnits>(dlg, "SpinnerValue").Value = 255;
                Field<Button>(dlg, "ButtonAdd").PerformClick();
            });
            OltAdvFiltersTemplate.Rule added = olt.Ports[0].AdvFilters.Rules.Single();
            Press("_btnApply");
            Assert.True(StandInSaw("Set TkOltPortGlobalRules"));
            OnUi(() => { olt.Ports[0].AdvFilters.Rules.Clear(); return 0; });
            Press("_btnRefresh");
            OltAdvFiltersTemplate.Rule read = olt.Ports[0].AdvFilters.Rules.Single();
            Assert.Equal(added.Action, read.Action);
            Assert.Equal(3, read.Precedence);
            Assert.Equal(255UL, read.Clauses.Single().MatchValue);
            // A rule whose action the editor does not offer opens, and OK keeps its action.
            OltMessages.OltRuleResult notOffered = new OltAdvFiltersTemplate.Rule().Action;
            read.Action = notOffered;
            OnUi(() => Field<ListBox>(panel, "ListBoxCurrentRules").SelectedIndex = 0);
            object picked = 0;
            edit("ButtonModify", dlg => picked = Field<ComboBox>(dlg, "ComboBoxAction").SelectedItem);
            Assert.Null(picked);
            Assert.Equal(notOffered, olt.Ports[0].AdvFilters.Rules.Single().Action);
        }

        [Fact]
        public void TelbezoDbaQueueSetIsAddedAppliedAndReadBack()
        {
            StartProgram();
            TemplateSettings.ForceTelbezoModeOnu = true;
            try
            {
                LinkTemplate link = OpenLink();
                TemplatedControl panel = ShowPage(link.TelbezoDba);
                OnUi(() =>
                {
                    Field<SpinnerWithUnits>(panel, "_spinCount").Value = 1;
                    Field<CheckBox>(panel, "_chk0").Checked = true;
                    return Field<SpinnerWithUnits>(panel, "_spin0").Value = 1000;
                });
                Press("_btnApply");
                OnUi(() => { link.TelbezoDba.QueueSets.Clear(); return 0; });
                Press("_btnRefresh");
                LinkTelbezoDbaTemplate.QueueSet set = link.TelbezoDba.QueueSets.Single();
                Assert.Equal(1, set.ReportedBmp);
                Assert.Equal(1000, set.Thresholds[0]);
                Assert.True(StandInSaw("Set TkTelbezoLinkDba"));
            }
            finally
            {
                TemplateSettings.ForceTelbezoModeOnu = false;
            }
        }
    }
}
