/*
 * Blocks a container's controls by laying a painted panel over them and remembering that panel per
 * container. Lock adds a Locker that fills and follows the parent, puts it in front of the
 * existing children, and then raises any allowed children above it so they stay usable. Unlock
 * removes that panel again. Each parent can hold at most one lock, and the static dictionary is
 * the only record of which parents are locked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PcHostGui
{
    /// <summary>
    /// Manages disabling the user interface when there is no active management interface.
    /// </summary>
    public static class FullDisabler
    {
        public static bool Locked(Control parent)
        {
            return (_lockers.ContainsKey(parent));
        }

        /// <summary>
        /// Throws if the parent is already locked, and Unlock throws for a parent that is not
        /// locked, so calls must alternate per parent.
        /// </summary>
        public static void Lock(Control parent, params Control[] allowedChildren)
        {
            if (_lockers.ContainsKey(parent))
            {
                throw new ApplicationException("Control was already locked");
            }

            Locker locker = new Locker();
            locker.Size = parent.Size;
            // Anchoring to all four sides keeps the overlay the same size as the parent when the
            // parent resizes.
            locker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            parent.Controls.Add(locker);
            locker.BringToFront();

            // Raising these after the overlay puts them above it in the z-order, leaving them
            // visible and clickable.
            foreach (Control child in allowedChildren)
            {
                child.BringToFront();
            }

            _lockers[parent] = locker;
        }

        public static void Unlock(Control parent)
        {
            if (!_lockers.ContainsKey(parent))
            {
                throw new ApplicationException("Control was not locked");
            }

            parent.Controls.Remove(_lockers[parent]);
            _lockers.Remove(parent);
        }


        private static Dictionary<Control, Locker> _lockers = new Dictionary<Control, Locker>();


        private class Locker : UserControl
        {
            public Locker()
            {
                // Double-buffered user painting with a redraw on resize keeps the full-surface
                // gradient from flickering or leaving stale regions.
                SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                LinearGradientBrush bg = new LinearGradientBrush(Bounds, Color.LightGray, Color.DarkGray, 45.0f);
                Font textFont = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold);
                e.Graphics.FillRectangle(bg, Bounds);
                string text = Localization.Loc.Str("strFrmNoConn1") + Environment.NewLine + Localization.Loc.Str("strFrmNoConn2");
                // The two localized strings form two lines, centered both horizontally and
                // vertically in the control's area.
                e.Graphics.DrawString(text, textFont, Brushes.Black, new RectangleF(0, 0, Width, Height), new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }
        }
    }
}
