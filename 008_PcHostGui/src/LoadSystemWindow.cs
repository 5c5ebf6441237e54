using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using Utilities;

namespace PcHostGui
{
    /// <summary>
    /// Loads a file written by SaveSystemWindow into the OLT of a StateManager and applies it: the
    /// OLT's settings, and those of each ONU and link found on the OLT by MAC. Saved devices that
    /// are not on the OLT now are skipped and counted.
    /// </summary>
    public class LoadSystemWindow : Window
    {
        private readonly StateManager stateManager;
        private readonly TextBox txtFile = new TextBox { Margin = new Thickness(4), MinWidth = 320 };
        private readonly TextBlock txtStatus = new TextBlock { Margin = new Thickness(4), TextWrapping = TextWrapping.Wrap };
        private readonly Button btnGo = new Button { Content = "_Load", Margin = new Thickness(4), Padding = new Thickness(12, 1, 12, 1) };

        public LoadSystemWindow(StateManager stateManager)
        {
            this.stateManager = stateManager;
            Title = "Load System";
            txtFile.Text = Path.Combine(ImportExportEngine.NetworkSavesFolder, "system.xml");
            Content = SaveSystemWindow.BuildContent(this, txtFile, txtStatus, btnGo, false);
            btnGo.Click += (s, e) => SaveSystemWindow.Run(this, btnGo, txtStatus, txtFile.Text, () => LoadSystem(this.stateManager.Olt, txtFile.Text));
        }

        /// <summary>Loads and applies the file; returns what was done.</summary>
        public static string LoadSystem(OltTemplate olt, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            List<FirstClassDeviceTemplate> devices = new List<FirstClassDeviceTemplate>();
            devices.AddRange(olt.GetAllOnus());
            devices.AddRange(olt.GetAllLinks());

            int loaded = 0, skipped = 0;
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement el = node as XmlElement;
                if (el == null)
                    continue;
                FirstClassDeviceTemplate device = el.Name == "Olt" ? olt
                    : devices.Find(d => d.Mac == MacAddress.Parse(el.GetAttribute("Mac")) && (el.Name == "Onu") == (d is Templates.ONU_Templates.OnuTemplate));
                if (device == null)
                {
                    skipped++;
                    continue;
                }
                ImportExportProfile profile = new ImportExportProfile();
                profile.LoadAllFromDevice(device);
                ImportExportEngine.ImportFromElement(device, profile, el);
                ImportExportEngine.ApplyAll(device, profile);
                loaded++;
            }
            return string.Format("Loaded and applied {0} device(s) from {1}; {2} saved device(s) are not on this OLT.", loaded, fileName, skipped);
        }
    }
}
