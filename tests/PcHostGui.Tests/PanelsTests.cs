using System;
using System.Reflection;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Panels;
using PcHostGui.Panels.Common_Panels;
using PcHostGui.Panels.Link_Panels;
using PcHostGui.Panels.OLT_Panels;
using PcHostGui.Panels.OLT_Panels.Dialogs;
using PcHostGui.Panels.ONU_Panels.Dialogs;
using PcHostGui.Panels.ONU_Panels.TELBEZO;
using PcHostGui.Panels.ONU_Panels.TELBEZO.Dialogs;
using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using SharedControls;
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
        public void RuleEditorDialogsOpenWithTheirIcon()
        {
            foreach (Form dialog in new Form[] { new OltFilterRuleEditorDialog(), new OnuFrameEnqueuingModifyDialog(), new OnuTelbezoClassificationRuleEditorDialog() })
            {
                Assert.NotNull(dialog.Icon);
                dialog.Dispose();
            }
        }
    }
}
