/*
 * Tree view that turns background-erase messages into a null message before default handling, so
 * the background is never erased and flicker is reduced.
 */
using System.Windows.Forms;

namespace SharedControls
{
    public class FlickerFreeTreeView : TreeView
    {
        const int WM_ERASEBKGND = 20;

        public FlickerFreeTreeView()
        {
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_ERASEBKGND)
                m.Msg = 0;
            base.WndProc(ref m);
        }
    } //End class
}
