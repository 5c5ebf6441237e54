/*
 * Delegate for gliph mouse-down events, reporting the sender and a primary-button flag.
 */
namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph {
    public delegate void GliphMouseDownHandler(Gliph pSender, bool pPrimaryButton);
}
