using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PcHostGui
{
    public static class ControlLocker
    {
        /// <summary>
        /// Message used to allow/disallow a control to repaint
        /// </summary>
        const int WM_SETREDRAW = 11;

        /// <summary>
        /// Indicates user windows messages
        /// </summary>
        const int WM_USER = 1024;

        /// <summary>
        /// Returns the control's event mask
        /// </summary>
        const int EM_GETEVENTMASK = (WM_USER + 59);

        /// <summary>
        /// Sets the control's event mask
        /// </summary>
        const int EM_SETEVENTMASK = (WM_USER + 69);

        /// <summary>
        /// This function sends the specified message to a window 
        /// or windows. The function calls the window procedure for the specified window and does not return until the window procedure has processed the message.
        /// </summary>
        /// <param name="pHandle">The handle to the window whose window procedure will receive the message.</param>
        /// <param name="pMessage">Message to send</param>
        /// <param name="pWParam">The wParam is message dependent</param>
        /// <param name="pLParam">The lParam is message dependent</param>
        [DllImport("user32", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr pHandle, int pMessage, int pWParam, IntPtr pLParam);

        static Dictionary<Control, IntPtr> _ctrlToIntPtr = new Dictionary<Control, IntPtr>();

        /// <summary>
        /// Lock state is keyed by the Control instance; locking twice is a no-op, not nested.
        /// </summary>
        public static bool Locked(Control pControl)
        {
            return _ctrlToIntPtr.ContainsKey(pControl);
        }

        /// <summary>
        /// Suspends painting of the control
        /// </summary>
        /// <param name="pControl">The control being suspended</param>
        public static void Lock(Control pControl)
        {
            if (!Locked(pControl))
            {
                // WM_SETREDRAW with 0 stops repainting until Unlock sends 1.
                SendMessage(pControl.Handle, WM_SETREDRAW, 0, IntPtr.Zero);    // suspend painting
                // The saved event mask doubles as the lock marker; a control is locked exactly
                // while it has an entry here.
                _ctrlToIntPtr[pControl] = SendMessage(pControl.Handle, EM_GETEVENTMASK, 0, IntPtr.Zero);   // save suspended state
            }
        }

        /// <summary>
        /// Call this method to resume the suspended state of a control 
        /// previously locked.
        /// </summary>
        public static void Unlock(Control pControl)
        {
            if (Locked(pControl))
            {
                // resume painting
                SendMessage(pControl.Handle, EM_SETEVENTMASK, 0, _ctrlToIntPtr[pControl]);          // restore suspended state  
                SendMessage(pControl.Handle, WM_SETREDRAW, 1, IntPtr.Zero);

                _ctrlToIntPtr.Remove(pControl);

                // Forces a repaint because nothing was drawn while redraw was off.
                pControl.Refresh();
            }
        }
    }
}
