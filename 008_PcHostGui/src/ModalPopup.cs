using System.Drawing;
using System.Windows.Forms;

namespace PcHostGui.PopupControl
{
    /// <summary>
    /// Shows a control in a small borderless window next to a screen point and blocks until Close
    /// is called (Escape closes it too).
    /// </summary>
    public class ModalPopup
    {
        readonly Form form;

        public ModalPopup(Control content)
        {
            form = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                KeyPreview = true,
                ClientSize = content.Size,
            };
            content.Dock = DockStyle.Fill;
            form.Controls.Add(content);
            form.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) form.Close(); };
        }

        /// <summary>Places the popup on the align side of point (BottomRight: below and to the right) and waits until it closes.</summary>
        public void Show(Point point, ContentAlignment align)
        {
            Size sz = form.Size;
            int x = point.X, y = point.Y;
            if ((align & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0) x -= sz.Width;
            else if ((align & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) x -= sz.Width / 2;
            if ((align & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0) y -= sz.Height;
            else if ((align & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) y -= sz.Height / 2;
            Rectangle area = Screen.FromPoint(point).WorkingArea;
            x = System.Math.Max(area.Left, System.Math.Min(x, area.Right - sz.Width));
            y = System.Math.Max(area.Top, System.Math.Min(y, area.Bottom - sz.Height));
            form.Location = new Point(x, y);
            form.ShowDialog();
        }

        public void Close()
        {
            form.Close();
        }
    }
}
