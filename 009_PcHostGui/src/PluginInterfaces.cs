using System.Collections.Generic;
using System.Windows.Forms;
using OltCommunicationLib;
using PcHostGui;
using PcHostGui.Templates;
using Utilities;

namespace Ixnedex.PcHostGui.Plugin
{
    /// <summary>
    /// A plugin found by PluginHost in a plugins DLL; FormMain lists it in the Plugins menu and
    /// calls OnOpen when it is chosen.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }
        string Description { get; }
        /// <summary>Settings kept for the plugin in settings.ini (see PluginSettings).</summary>
        IEnumerable<IPluginSetting> Settings { get; }
        void OnOpen(Form owner, IConnectionData data);
        void OnConnectionDataChanged(IConnectionData data);
    }

    public interface IPluginSetting
    {
        string Name { get; }
        string Value { get; set; }
    }

    /// <summary>The connections as a plugin sees them.</summary>
    public interface IConnectionData
    {
        IGlobalGuiPluginActions Actions { get; }
        IList<IOltConnection> OltConnections { get; }
    }

    public interface IGlobalGuiPluginActions
    {
        void AddConnection(NamedConnectionInfo connectionInfo);
        void RemoveConnection(IpAddress oltIP);
    }

    public interface IOltConnection
    {
        bool Connected { get; }
        NamedConnectionInfo Info { get; }
        OltMessaging OltComm { get; }
        IGuiPluginActions Actions { get; }
        IGuiPluginData Data { get; }
    }

    public interface IGuiPluginActions
    {
        void RediscoverOlt();
        void ResetOlt();
        void ResetOnu(MacAddress onuMac);
        void SetOltStandby();
        void SetOltNotStandby();
    }

    public interface IGuiPluginData
    {
        bool IsOltStandby { get; }
    }
}

namespace PcHostGui.Plugin
{
    using Ixnedex.PcHostGui.Plugin;

    /// <summary>
    /// Keeps each plugin setting in the "Generic Parameters" of settings.ini, under
    /// "Plugin.&lt;plugin name&gt;.&lt;setting name&gt;".
    /// </summary>
    public static class PluginSettings
    {
        private static string Key(IPlugin plugin, IPluginSetting setting)
        {
            return "Plugin." + plugin.Name + "." + setting.Name;
        }

        public static void LoadSettings(IPlugin plugin)
        {
            foreach (IPluginSetting s in plugin.Settings)
            {
                string val = global::PcHostGui.Settings.Current.GetGenericParameter(Key(plugin, s));
                if (val != null)
                    s.Value = val;
            }
        }

        public static void SaveSettings(IPlugin plugin)
        {
            foreach (IPluginSetting s in plugin.Settings)
                global::PcHostGui.Settings.Current.SetGenericParameter(Key(plugin, s), s.Value);
            global::PcHostGui.Settings.Current.Save();
        }
    }
}
