/*
 * Shows a modal dialog that picks a domain ID for an OLT and returns a new DomainTemplate carrying
 * that ID, which is not yet added to the OLT. The constructor is private, so callers go through
 * Show. Show builds the form, which preselects the first free ID, waits for OK and only then
 * creates the template. The OK handler rejects an ID the OLT already has, so a returned ID was
 * free when the dialog closed.
 */
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates.Domain_Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui
{
    /// <summary>Asks the ID of a new domain of an OLT (1025-5119, not yet used) and whether the OLT is disabled while it is added.</summary>
    public class DomainCreationDialog : Form
    {
        /// <summary>
        /// Holds what Show returns: the new domain template with the chosen ID, and whether the
        /// checkbox asked for the OLT to be disabled while it is added.
        /// </summary>
        public class Result
        {
            public DomainTemplate Domain { get; set; }
            public bool EnableDisableOlt { get; set; }
        }

        readonly OltTemplate olt;
        readonly NumericUpDown numId = new NumericUpDown { Location = new Point(90, 10), Width = 80, Minimum = 1025, Maximum = 5119 };
        readonly CheckBox chkDisable = new CheckBox { Text = "Disable the OLT while the domain is added", Location = new Point(12, 40), AutoSize = true };

        DomainCreationDialog(OltTemplate olt)
        {
            this.olt = olt;
            Text = "Add New Domain";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(290, 105);
            Button ok = new Button { Text = "OK", Location = new Point(122, 72) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(203, 72) };
            // OK has no DialogResult of its own, so the form closes only when this handler sets
            // one. A duplicate ID shows a warning and leaves the dialog open.
            ok.Click += (s, e) =>
            {
                if (olt.FindDomain((int)numId.Value) != null)
                    MessageBox.Show(this, string.Format("Domain {0} already exists.", numId.Value), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    DialogResult = DialogResult.OK;
            };
            Controls.Add(new Label { Text = "Domain ID:", Location = new Point(12, 13), AutoSize = true });
            Controls.AddRange(new Control[] { numId, chkDisable, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // Preselects the lowest free ID, so the box shows 1026 when only 1025 exists. If every
            // ID is taken, the box keeps its minimum of 1025 and OK will refuse it.
            for (int id = 1025; id <= 5119; id++)
                if (olt.FindDomain(id) == null) { numId.Value = id; break; }
        }

        /// <summary>The new domain (not yet added) and the choice, or null when cancelled.</summary>
        public static Result Show(OltTemplate parent, IWin32Window owner = null)
        {
            using (DomainCreationDialog dlg = new DomainCreationDialog(parent))
            {
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return null;
                DomainTemplate domain = new DomainTemplate(parent);
                // The cast cannot overflow because the box limits the value to 1025-5119.
                domain.Params.DomainID = (ushort)dlg.numId.Value;
                return new Result { Domain = domain, EnableDisableOlt = dlg.chkDisable.Checked };
            }
        }
    }
}
