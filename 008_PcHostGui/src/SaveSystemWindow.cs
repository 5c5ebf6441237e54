/*
 * Saves a StateManager's whole system to one XML file, from a small window built by the static
 * BuildContent and run by the static Run, which other windows can call too. The Save button hands
 * SaveSystem to Run. Run calls it on a background thread and puts its summary or its error in the
 * status line. SaveSystem writes the OLT, then its ONUs, then its links, each as one child element
 * under a System root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Microsoft.Win32;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui
{
    /// <summary>
    /// Saves the settings of a whole system (the OLT of a StateManager, its ONUs and its links) to
    /// one XML file, which LoadSystemWindow loads back: &lt;System&gt;&lt;Olt/&gt;&lt;Onu Mac=""/&gt;&lt;Link Mac=""/&gt;.
    /// Each device's settings are read from the OLT first where they were never read.
    /// </summary>
    public class SaveSystemWindow : Window
    {
        /// <summary>
        /// Filter for both file dialogs: XML files first, with an all-files choice.
        /// </summary>
        public const string FileFilter = "System Files (*.xml)|*.xml|All Files (*.*)|*.*";

        private readonly StateManager stateManager;
        private readonly TextBox txtFile = new TextBox { Margin = new Thickness(4), MinWidth = 320 };
        private readonly TextBlock txtStatus = new TextBlock { Margin = new Thickness(4), TextWrapping = TextWrapping.Wrap };
        private readonly Button btnGo = new Button { Content = "_Save", Margin = new Thickness(4), Padding = new Thickness(12, 1, 12, 1) };

        public SaveSystemWindow(StateManager stateManager)
        {
            this.stateManager = stateManager;
            Title = "Save System";
            txtFile.Text = Path.Combine(ImportExportEngine.NetworkSavesFolder, "system.xml");
            Content = BuildContent(this, txtFile, txtStatus, btnGo, true);
            btnGo.Click += (s, e) => Run(this, btnGo, txtStatus, txtFile.Text, () => SaveSystem(this.stateManager.Olt, txtFile.Text));
        }

        /// <summary>Writes the file; returns what was saved.</summary>
        public static string SaveSystem(OltTemplate olt, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("System");
            doc.AppendChild(root);

            // This order, OLT then ONUs then links, is the order of the elements in the file.
            List<FirstClassDeviceTemplate> devices = new List<FirstClassDeviceTemplate> { olt };
            devices.AddRange(olt.GetAllOnus());
            devices.AddRange(olt.GetAllLinks());
            foreach (FirstClassDeviceTemplate device in devices)
            {
                // The element name comes from the template type, and any device that is neither an
                // OLT nor an ONU is written as Link.
                XmlElement el = doc.CreateElement(device is OltTemplate ? "Olt" : device is Templates.ONU_Templates.OnuTemplate ? "Onu" : "Link");
                // The OLT gets no Mac attribute, while each ONU and link is told apart by its MAC.
                if (!(device is OltTemplate))
                    el.SetAttribute("Mac", device.Mac.ToString());
                // Each device gets a fresh profile filled with all of its own templates, so every
                // setting goes into its element.
                ImportExportProfile profile = new ImportExportProfile();
                profile.LoadAllFromDevice(device);
                ImportExportEngine.RevertAll(device, profile, true);
                ImportExportEngine.ExportToElement(device, profile, el);
                root.AppendChild(el);
            }

            // GetFullPath resolves a bare or relative name against the current directory, so its
            // folder can be created before Save. CreateDirectory does nothing for a folder that
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            doc.Save(fileName);
            // Run shows the returned text in the status line.
            return string.Format("Saved the OLT, {0} ONU(s) and {1} link(s) to {2}.", olt.GetAllOnus().Count, olt.GetAllLinks().Count, fileName);
        }

        /// <summary>The layout both system windows share: file box, Browse, action button, status line.</summary>
        internal static UIElement BuildContent(Window win, TextBox txtFile, TextBlock txtStatus, Button btnGo, bool save)
        {
            win.SizeToContent = SizeToContent.WidthAndHeight;
            win.ResizeMode = ResizeMode.NoResize;
            Button btnBrowse = new Button { Content = "_Browse...", Margin = new Thickness(4), Padding = new Thickness(8, 1, 8, 1) };
            btnBrowse.Click += (s, e) =>
            {
                // With save set this is a SaveFileDialog, otherwise an OpenFileDialog, and both
                // start at the name in the box.
                FileDialog dlg = save ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
                dlg.Filter = FileFilter;
                dlg.FileName = txtFile.Text;
                // ShowDialog returns a nullable bool, so only an explicit OK updates the box and
                // Cancel leaves it as it was.
                if (dlg.ShowDialog(win) == true)
                    txtFile.Text = dlg.FileName;
            };
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
            row.Children.Add(new Label { Content = "File:" });
            row.Children.Add(txtFile);
            row.Children.Add(btnBrowse);
            row.Children.Add(btnGo);
            StackPanel panel = new StackPanel { Margin = new Thickness(6) };
            panel.Children.Add(row);
            panel.Children.Add(txtStatus);
            return panel;
        }

        /// <summary>Runs the work off the UI thread and shows its result or error in the status line.</summary>
        internal static void Run(Window win, Button btnGo, TextBlock txtStatus, string fileName, Func<string> work)
        {
            // The button stays disabled until the result is posted back, so a second click can't
            // start an overlapping run.
            btnGo.IsEnabled = false;
            txtStatus.Text = "Working...";
            Thread t = new Thread(() =>
            {
                string result;
                try { result = work(); }
                catch (Exception ex) { result = "Failed: " + ex.Message; }
                // WPF controls belong to the UI thread, so the result is set there through the
                // window's dispatcher.
                win.Dispatcher.Invoke(new Action(() => { txtStatus.Text = result; btnGo.IsEnabled = true; }));
            });
            // A background thread doesn't keep the process alive if the window is closed while the
            // work is running.
            t.IsBackground = true;
            t.Start();
        }
    }
}
