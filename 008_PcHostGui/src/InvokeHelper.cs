using System;
using System.Windows.Forms;

namespace PcHostGui
{
    /// <summary>
    /// Runs a delegate on a control's UI thread and waits for it; on that thread it runs directly.
    /// Nothing is run once the control is disposed (e.g. the main form closing while the message
    /// display thread still works).
    /// </summary>
    public static class InvokeHelper
    {
        public static void Invoke(Control control, Delegate method)
        {
            if (control.IsDisposed)
                return;
            if (control.InvokeRequired)
                control.Invoke(method);
            else
                method.DynamicInvoke();
        }
    }
}
