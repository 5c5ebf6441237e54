using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PcHostGui
{
    public static partial class PcHostGuiCommon
    {
        /// <summary>Folder of the personality (.tkp) files, next to the program.</summary>
        public static readonly string TkpFolder = Path.Combine(Application.StartupPath, "tkp");

        /// <summary>A fresh snapshot of the devices of the connected sessions.</summary>
        public static NetworkMap GetNetworkMap(List<Session> sessions)
        {
            NetworkMap map = new NetworkMap();
            map.LoadFromLiveNetwork(new List<Session>(sessions));
            return map;
        }
    }
}
