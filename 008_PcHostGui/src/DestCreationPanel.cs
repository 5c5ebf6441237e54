using System;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates.Dest_Templates;
using PcHostGui.Templates.Dest_Templates.Presets;
using PcHostGui.Templates.Domain_Templates;
using PcHostGui.Templates.OLT_Templates;
using Utilities.ExtensibleObject;

namespace PcHostGui.Panels.Dest_Panels
{
    /// <summary>
    /// Picks the destination set to create: a preset (or the domain's own preset), its type and
    /// the number of links per destination (MultiLink) or destinations per link (MultiDest).
    /// </summary>
    public class DestCreationPanel : UserControl
    {
        const string DomainPresetName = "Selected Domain Preset";

        readonly ComboBox cmbPreset = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 6), Width = 180 };
        readonly ComboBox cmbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 33), Width = 180 };
        readonly NumericUpDown numCount = new NumericUpDown { Location = new Point(90, 60), Width = 60, Minimum = 1, Maximum = 64 };
        readonly Label lblCount = new Label { Location = new Point(156, 62), AutoSize = true };
        DestSet value;
        bool updating;

        public OltTemplate Olt { get; set; }
        public ushort DomainID { get; set; }

        public DestCreationPanel()
        {
            Controls.Add(new Label { Text = "Preset:", Location = new Point(6, 9), AutoSize = true });
            Controls.Add(new Label { Text = "Type:", Location = new Point(6, 36), AutoSize = true });
            Controls.Add(new Label { Text = "Count:", Location = new Point(6, 62), AutoSize = true });
            Controls.AddRange(new Control[] { cmbPreset, cmbType, numCount, lblCount });
            cmbType.Items.AddRange(new object[] { DestSet.Type.SingleLink, DestSet.Type.MultiLink, DestSet.Type.MultiDest });
            Size = new Size(300, 90);
            cmbPreset.SelectedIndexChanged += (s, e) =>
            {
                if (updating || cmbPreset.SelectedItem == null) return;
                DestSet set = (string)cmbPreset.SelectedItem == DomainPresetName ? DomainPreset : DestPresets.Get((string)cmbPreset.SelectedItem);
                if (set != null) Value = set;
            };
            EventHandler rebuild = (s, e) =>
            {
                if (updating || cmbType.SelectedItem == null) return;
                DestSet.Type type = (DestSet.Type)cmbType.SelectedItem;
                int n = (int)numCount.Value;
                value = DestSet.Create(type, type == DestSet.Type.MultiDest ? n : 1, type == DestSet.Type.MultiLink ? n : 1);
                ShowValue();
            };
            cmbType.SelectedIndexChanged += rebuild;
            numCount.ValueChanged += rebuild;
        }

        DestSet DomainPreset
        {
            get
            {
                DomainTemplate domain = Olt == null ? null : Olt.FindDomain(DomainID);
                return domain == null || domain.DefaultDestSet == null ? null : (DestSet)((ExtensibleObject)domain.DefaultDestSet).Clone();
            }
        }

        public DestSet Value
        {
            get { return value; }
            set { this.value = value; ShowValue(); }
        }

        /// <summary>Lists the presets, with the domain's own preset when it has one.</summary>
        public void Repopulate()
        {
            updating = true;
            cmbPreset.Items.Clear();
            if (DomainPreset != null)
                cmbPreset.Items.Add(DomainPresetName);
            cmbPreset.Items.AddRange(DestPresets.Names);
            updating = false;
        }

        public string SelectedPreset
        {
            get { return (string)cmbPreset.SelectedItem; }
            set { cmbPreset.SelectedItem = value; }
        }

        void ShowValue()
        {
            updating = true;
            if (value != null)
            {
                cmbType.SelectedItem = value.CurrentType;
                numCount.Enabled = value.CurrentType != DestSet.Type.SingleLink;
                int n = value.CurrentType == DestSet.Type.MultiDest ? value.Dests.Count : value.Dests.Count > 0 ? value.Dests[0].Params.Links.Count : 1;
                numCount.Value = Math.Max(1, Math.Min(64, n));
                lblCount.Text = value.CurrentType == DestSet.Type.MultiDest ? "destinations per link" : "links per destination";
            }
            updating = false;
        }
    }

    /// <summary>Chooses which links of an ONU (by index, sorted by MAC) fill a destination: a run starting at the chosen first index.</summary>
    public class DestMultiLinkRangeChooser : UserControl
    {
        readonly NumericUpDown numFirst = new NumericUpDown { Location = new Point(90, 6), Width = 60, Minimum = 0, Maximum = 63 };
        readonly Label lblRange = new Label { Location = new Point(6, 34), AutoSize = true };

        public int NumLinksInDestination { get; set; }

        public DestMultiLinkRangeChooser()
        {
            NumLinksInDestination = 1;
            Controls.Add(new Label { Text = "First link:", Location = new Point(6, 9), AutoSize = true });
            Controls.Add(numFirst);
            Controls.Add(lblRange);
            Size = new Size(250, 60);
            numFirst.ValueChanged += (s, e) => lblRange.Text = "Links " + PcHostGuiCommon.GetFormattedList(GetRangeInDest());
        }

        public void SetRange(System.Collections.Generic.List<int> indices)
        {
            numFirst.Value = indices.Count > 0 ? Math.Min(63, indices[0]) : 0;
            lblRange.Text = "Links " + PcHostGuiCommon.GetFormattedList(GetRangeInDest());
        }

        public System.Collections.Generic.List<int> GetRangeInDest()
        {
            var ret = new System.Collections.Generic.List<int>();
            for (int i = 0; i < NumLinksInDestination; i++)
                ret.Add((int)numFirst.Value + i);
            return ret;
        }
    }
}
