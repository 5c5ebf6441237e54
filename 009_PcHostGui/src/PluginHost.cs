using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Ixnedex.PcHostGui.Plugin;
using System.Windows.Forms;

namespace PcHostGui
{
    public static class PluginHost
    {
        private static string PluginFolderPath = Path.Combine(Application.StartupPath, "plugins");

        //cache
        private static List<IPlugin> plugins = null;

        /// <summary>
        /// Set by the -localPlugins command line argument: plugins come from the "plugins" folder
        /// next to the program, the only place this version loads them from.
        /// </summary>
        public static bool LoadLocalPlugins { get; set; }

        /// <summary>
        /// Loads plugins once; later calls return the same cached instances, and dropping new DLLs
        /// needs a restart.
        /// </summary>
        public static IList<IPlugin> GetAllPlugins()
        {
            if (plugins == null)
            {
                List<Assembly> assemblies = LoadPluginAssemblies();
                plugins = GetPlugins(assemblies);
            }

            return plugins;
        }

        private static List<Assembly> LoadPluginAssemblies()
        {
            // A missing plugins folder means no plugins, not an error.
            if (!Directory.Exists(PluginFolderPath))
                return new List<Assembly>();

            List<Assembly> asms = new List<Assembly>();

            foreach (var s in Directory.GetFiles(PluginFolderPath, "*.dll"))
            {
                // Every DLL in the folder is loaded; a bad file throws and stops the whole load.
                asms.Add(Assembly.LoadFile(s));
            }

            return asms;
        }

        private static List<IPlugin> GetPlugins(IEnumerable<Assembly> assemblies)
        {
            List<IPlugin> plugs = new List<IPlugin>();

            foreach (Assembly a in assemblies)
            {
                foreach (Type t in a.GetTypes())
                {
                    // Every concrete type assignable to IPlugin is instantiated through a public
                    // parameterless constructor; interfaces and abstract types are skipped.
                    if (typeof(IPlugin).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract)
                    {
                        plugs.Add((IPlugin)Activator.CreateInstance(t));
                    }
                }
            }

            return plugs;
        }
    }
}
