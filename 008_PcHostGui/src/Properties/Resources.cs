// Strongly typed access to the toolbar/menu images (blank placeholders in Resources.resx).
namespace PcHostGui.Properties
{
    /// <summary>
    /// Gives each image a static property that looks up a bitmap by name in the manifest resources
    /// named PcHostGui.Properties.Resources in this assembly.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Stays null until ResourceManager is first read, then holds the cached manager.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            // Builds the manager on first access and returns the same instance on later calls,
            // without locking.
            get { return resourceMan ?? (resourceMan = new System.Resources.ResourceManager("PcHostGui.Properties.Resources", typeof(Resources).Assembly)); }
        }

        /// <summary>
        /// Each property calls GetObject with its own name on every read and casts the result to
        /// Bitmap. A resource name that is absent yields null, and a non-bitmap object fails the
        /// cast. The property names must match the names in the resource file exactly, so renaming
        /// one side alone breaks the lookup.
        /// </summary>
        internal static System.Drawing.Bitmap add { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("add"); } }
        internal static System.Drawing.Bitmap application_cascade { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("application_cascade"); } }
        internal static System.Drawing.Bitmap application_tile_horizontal { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("application_tile_horizontal"); } }
        internal static System.Drawing.Bitmap application_tile_vertical { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("application_tile_vertical"); } }
        internal static System.Drawing.Bitmap application_view_icons { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("application_view_icons"); } }
        internal static System.Drawing.Bitmap arrow_divide { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrow_divide"); } }
        internal static System.Drawing.Bitmap arrow_left { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrow_left"); } }
        internal static System.Drawing.Bitmap arrow_right { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrow_right"); } }
        internal static System.Drawing.Bitmap chart_organisation { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("chart_organisation"); } }
        internal static System.Drawing.Bitmap connect { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("connect"); } }
        internal static System.Drawing.Bitmap cross { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("cross"); } }
        internal static System.Drawing.Bitmap delete { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("delete"); } }
        internal static System.Drawing.Bitmap disconnect { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("disconnect"); } }
        internal static System.Drawing.Bitmap help { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("help"); } }
        internal static System.Drawing.Bitmap information { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("information"); } }
        internal static System.Drawing.Bitmap shield { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("shield"); } }
        internal static System.Drawing.Bitmap telephone_add { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("telephone_add"); } }
        internal static System.Drawing.Bitmap wrench { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("wrench"); } }
        internal static System.Drawing.Bitmap arrow_refresh { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrow_refresh"); } }
        /// <summary>
        /// The two refresh images are looked up separately by their own names; one is not derived
        /// from the other.
        /// </summary>
        internal static System.Drawing.Bitmap arrow_refresh_small { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrow_refresh_small"); } }
    }
}
