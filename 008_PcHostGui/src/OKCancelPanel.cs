/*
 * Lays out a message or label control, one content control and right-aligned OK/Cancel buttons,
 * and resizes itself to fit them. The size is recomputed by FitSize after each change to the
 * message, content or label. The content control's size before docking is kept in pnlContent.Tag,
 * because Dock = Fill changes that control's size afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PcHostGui
{
    /// <summary>
    /// A message (or a label control) above one installed control and OK/Cancel buttons; the
    /// buttons only raise OKClicked/CancelClicked, the owner closes whatever hosts the panel.
    /// </summary>
    public class OKCancelPanel : UserControl
    {
        readonly Label lblMessage = new Label { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(3), Visible = false };
        readonly Panel pnlLabel = new Panel { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(3) };
        readonly Panel pnlContent = new Panel { Dock = DockStyle.Fill, Padding = new Padding(3) };
        /// <summary>
        /// With RightToLeft flow, Cancel is added first so it sits at the right edge, and OK goes
        /// to its left.
        /// </summary>
        readonly FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };

        public Button OKButton { get; private set; }
        public Button CancelButton { get; private set; }
        public Control CurrentControl { get; private set; }

        public event EventHandler OKClicked;
        public event EventHandler CancelClicked;

        public OKCancelPanel()
        {
            OKButton = new Button { Text = "OK" };
            CancelButton = new Button { Text = "Cancel" };
            OKButton.Click += (s, e) => { if (OKClicked != null) OKClicked(this, EventArgs.Empty); };
            CancelButton.Click += (s, e) => { if (CancelClicked != null) CancelClicked(this, EventArgs.Empty); };
            pnlButtons.Controls.Add(CancelButton);
            pnlButtons.Controls.Add(OKButton);
            // WinForms docks the last-added control first. So the buttons take the bottom edge,
            // the message takes the top, the label panel goes below it, and the content fills what
            // is left.
            Controls.Add(pnlContent);
            Controls.Add(pnlLabel);
            Controls.Add(lblMessage);
            Controls.Add(pnlButtons);
            Size = new Size(260, 120);
        }

        public string MessageText
        {
            get { return lblMessage.Text; }
            // An empty or null text hides the label, so it adds no height in FitSize.
            set { lblMessage.Text = value; lblMessage.Visible = !string.IsNullOrEmpty(value); FitSize(); }
        }

        /// <summary>Shows ctrl in the middle of the panel, replacing the previous one.</summary>
        public void InstallControl(Control ctrl)
        {
            pnlContent.Controls.Clear();
            CurrentControl = ctrl;
            // Saved before Dock = Fill resizes the control, so FitSize always sizes from the size
            // the control had when installed.
            pnlContent.Tag = ctrl.Size;
            ctrl.Dock = DockStyle.Fill;
            pnlContent.Controls.Add(ctrl);
            FitSize();
        }

        /// <summary>Shows ctrl above the installed control, in place of the message.</summary>
        public void InstallLabelControl(Control ctrl)
        {
            pnlLabel.Controls.Clear();
            pnlLabel.Controls.Add(ctrl);
            FitSize();
        }

        void FitSize()
        {
            // The height is the content height plus 6, plus the message height and 6 when shown,
            // plus the label panel and the 32-pixel buttons. For example, a 250×100 control with
            // no message or label gives 100+6+0+32 = 138 high, and 256 wide when the labels are
            // narrower. The width is never below 200, and the default is 250×0 when nothing is
            // installed yet.
            Size content = pnlContent.Tag is Size ? (Size)pnlContent.Tag : new Size(250, 0);
            int top = (lblMessage.Visible ? lblMessage.PreferredSize.Height + 6 : 0) + (pnlLabel.Controls.Count > 0 ? pnlLabel.PreferredSize.Height : 0);
            int width = Math.Max(content.Width + 6, Math.Max(lblMessage.PreferredSize.Width + 6, pnlLabel.PreferredSize.Width));
            Size = new Size(Math.Max(width, 200), content.Height + 6 + top + pnlButtons.Height);
        }
    }
}
