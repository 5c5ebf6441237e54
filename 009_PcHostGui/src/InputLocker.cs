/*
 * Covers a control with a transparent, empty child control so that its other children sit behind
 * it. It keeps one overlay per locked parent in a static dictionary. Lock and Unlock must be
 * paired: locking twice, or unlocking a control that is not locked, throws ApplicationException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PcHostGui
{
    public static class InputLocker
    {
        class Locker : Control
        {
            protected override CreateParams CreateParams
            {
                get
                {
                    CreateParams p = base.CreateParams;
                    p.ExStyle |= 0x20;  // WS_EX_TRANSPARENT
                    return p;
                }
            }

            /// <summary>
            /// Nothing is painted, so the parent's controls behind the overlay stay visible.
            /// </summary>
            protected override void OnPaintBackground(PaintEventArgs pevent)
            {
            }

        }

        private static Dictionary<Control, Locker> lockers = new Dictionary<Control, Locker>();

        public static bool Locked(Control parent)
        {
            return lockers.ContainsKey(parent);
        }

        public static void Lock(Control parent, params Control[] allowedChildren)
        {
            if (lockers.ContainsKey(parent))
                throw new ApplicationException("Control was already locked");
            Locker loc = new Locker();
            // The overlay matches the parent's size and is anchored on all four sides, so it keeps
            // covering the parent when the parent is resized.
            loc.Size = parent.Size;
            loc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            parent.Controls.Add(loc);
            loc.BringToFront();
            // Allowed children are raised after the overlay, which puts them in front of it.
            foreach (var ctrl in allowedChildren)
            {
                ctrl.BringToFront();
            }

            lockers[parent] = loc;
        }

        public static void Unlock(Control parent)
        {
            if (!lockers.ContainsKey(parent))
                throw new ApplicationException("Control was not locked");
            parent.Controls.Remove(lockers[parent]);
            lockers.Remove(parent);
        }
    }
}
