using System.Windows.Forms;

namespace PcHostGui
{
    /// <summary>
    /// Shows an error the StateManager reports; the user may ask not to see that error again
    /// (IgnoreFurtherErrors, read by the device tree).
    /// </summary>
    public class ErrorEncounteredForm : Form
    {
        private readonly CheckBox _ignore = new CheckBox();

        public bool IgnoreFurtherErrors { get { return _ignore.Checked; } }

        public ErrorEncounteredForm(string message)
        {
            Text = "Error Encountered";
            Width = 460; Height = 200;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Label text = new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(8) };
            _ignore.Text = "Ignore further errors of this kind";
            _ignore.Dock = DockStyle.Bottom;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            AcceptButton = ok;
            Controls.Add(text);
            Controls.Add(_ignore);
            Controls.Add(ok);
        }
    }
}
