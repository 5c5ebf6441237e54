/*
 * Loads a saved network configuration file and applies it to a list of devices through a two-step
 * wizard. Step 0 shows a file path box, prefilled from the first device's ID, and a browse button.
 * Step 1 checks that the file exists, then runs the loading on a background thread while the UI
 * thread keeps handling messages. The worker puts every distinct OLT into batch mode and imports
 * one template list per device. It then applies all devices in parallel, shows any failures and
 * ends batch mode. Errors, including ones from the worker, end in a message box and closing the
 * form.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.DevicePersonality_Templates;
using Ixnedex.PcHostGui.Plugin;

// ************************************* NOTICE ************************************
// Any mention of a network is actually meant to refer to a Pon Tree configured
// device.  A network may contain numerous devices along side the PON tree itself.
// The names have been kept in this code since Network configured devices are
// more versatile.
// *********************************************************************************

namespace PcHostGui
{
    public class LoadProvisioningForm : FormMultiStep
    {
        /// <summary>
        /// Tracks one device's apply run: the templates to apply, the failed templates returned by
        /// the engine, and a flag that DoLoadAndApply polls.
        /// </summary>
        private class SingleProvInfo
        {
            public List<DeviceTemplate> ToApply { get; private set; }
            public List<DeviceTemplate> Failed { get; private set; }
            public bool Done { get; private set; }

            public SingleProvInfo(List<DeviceTemplate> toApply)
            {
                ToApply = toApply;
                Failed = new List<DeviceTemplate>();
                Done = false;
            }

            public void Start()
            {
                // Start returns at once, so the runs of all devices overlap on thread-pool
                // threads.
                ThreadPool.QueueUserWorkItem(StartCallback);
            }

            private void StartCallback(Object state)
            {
                // Failed is replaced with ApplyAll's result before Done is set, and DoLoadAndApply
                // reads Failed only after seeing Done.
                Failed = BatchOperationEngine.ApplyAll(ToApply);
                Done = true;
            }
        }

        private System.ComponentModel.IContainer components;
        private List<FirstClassDeviceTemplate> devices;
        /// <summary>
        /// One entry per device, cleared and refilled on each load.
        /// </summary>
        private List<SingleProvInfo> provs = new List<SingleProvInfo>();
        private TextBox loadFileBox;
        private Thread loadProvisioningThread;
        /// <summary>
        /// Carries an exception from the worker thread to WaitForProvisioningThread, which rethrows
        /// it on the UI thread.
        /// </summary>
        private Exception loadError;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public LoadProvisioningForm(List<FirstClassDeviceTemplate> templates)
            : base(new string[] { "Select a File Name", "Read Data from File" })
        {
            // An empty list is rejected because the default file name is built from the first
            // device.
            if (templates == null || templates.Count == 0)
            {
                throw new ArgumentException("templates");
            }
            devices = templates;
            Text = "Load Network Configuration";
            InitializeComponent();
        }

        protected override void OnCurrentStepChanged(int curStep)
        {
            try
            {
                switch (curStep)
                {
                    case 0:
                        InstallLoadLocationLabel();
                        break;
                    // Step 1 blocks until the worker ends, and a rethrown error skips the done
                    // label.
                    case 1:
                        SpawnProvisioningThread();
                        WaitForProvisioningThread();
                        InstallDoneLabel();
                        break;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, String.Format("An error has occurred while loading! {0}", e.Message),
                        "An Error Has Occurred", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // The form closes on any error, so a retry means opening it again.
                Close();
            }
        }

        private String GetLoadFile()
        {
            return loadFileBox.Text;
        }

        private FirstClassDeviceTemplate GetFirstDevice()
        {
            return devices[0];
        }

        private void InstallLoadLocationLabel()
        {
            Panel panel = new Panel();

            loadFileBox = new TextBox();
            loadFileBox.Width = 220;
            loadFileBox.Location = new Point(129, 4);
            // The default is NetworkSavesFolder plus "All_", the first device's ID string and
            // ".xml"; for example, ID string "7" gives All_7.xml in that folder.
            loadFileBox.Text = Path.Combine(ImportExportEngine.NetworkSavesFolder,
                "All_" + GetFirstDevice().GetIDString() + ".xml");
            
            Label loadFileLabel = new Label();
            loadFileLabel.TextAlign = ContentAlignment.MiddleLeft;
            loadFileLabel.Text = "Select an input file:";
            loadFileLabel.Size = new Size(125, loadFileBox.Height);
            loadFileLabel.Location = new Point(4, 4);

            Button browse = new Button();
            browse.BackColor = SystemColors.Control;
            browse.Text = "Browse";
            browse.Height = loadFileBox.Height;
            browse.Location = new Point(loadFileBox.Right + 4, loadFileBox.Top);
            browse.Click += (sender, e) =>
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
                // An existing file is preselected; otherwise only its folder is opened if that
                // exists, and if neither exists the dialog keeps its default location.
                if (File.Exists(loadFileBox.Text))
                {
                    dialog.FileName = loadFileBox.Text;
                }
                else if (Directory.Exists(Path.GetDirectoryName(loadFileBox.Text)))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(loadFileBox.Text);
                }
                dialog.Title = "Select an XML File";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    loadFileBox.Text = dialog.FileName;
                }
            };

            panel.Controls.Add(loadFileBox);
            panel.Controls.Add(loadFileLabel);
            panel.Controls.Add(browse);

            InstallControl(panel);

            // With these anchors, the box stretches and the button stays at the right edge when
            // the panel is resized.
            loadFileBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            browse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        }

        private void InstallDoneLabel()
        {
            Label loadLabel = new Label();
            loadLabel.TextAlign = ContentAlignment.MiddleCenter;
            loadLabel.Text = String.Format("Done! Your data has been loaded from {0}!", GetLoadFile());
            InstallControl(loadLabel);
        }

        private void SpawnProvisioningThread()
        {
            // The check runs on the UI thread, so a missing file is reported before batch mode
            // starts.
            if (!File.Exists(GetLoadFile()))
            {
                throw new FileNotFoundException("File doesn't exist: " + GetLoadFile());
            }

            // An error of the worker (e.g. a file that is no provisioning XML) is kept and thrown
            // again on this thread by WaitForProvisioningThread, so it is reported as well.
            loadError = null;
            // A worker error also ends batch mode here, because DoLoadAndApply's own ExitBatchMode
            // call is skipped when it throws.
            loadProvisioningThread = new Thread(() => { try { DoLoadAndApply(); } catch (Exception e) { loadError = e; ExitBatchMode(); } });
            loadProvisioningThread.Name = "Load Provisioning";
            loadProvisioningThread.IsBackground = true;
            loadProvisioningThread.Start();
        }

        private void WaitForProvisioningThread()
        {
            Cursor = Cursors.WaitCursor;
            // Joining with a 200 ms timeout and calling DoEvents keeps the form repainting while
            // the worker runs, where a plain Join would freeze it.
            while (!loadProvisioningThread.Join(200))
            {
                Application.DoEvents();
            }
            Cursor = Cursors.Default;
            // The rethrow sends the worker's error to the catch in OnCurrentStepChanged.
            if (loadError != null)
                throw loadError;
        }

        private void DoLoadAndApply()
        {
            // Batch mode stays on for the whole import and apply, and the matching ExitBatchMode
            // call comes after the failure dialog.
            EnterBatchMode();

            ImportExportProfile profile = new ImportExportProfile();

            provs.Clear();

            // Devices are imported one at a time in list order, and no apply starts until every
            // import has returned, so an import error applies nothing.
            foreach (FirstClassDeviceTemplate device in devices)
            {
                Application.DoEvents();

                // Load the settings from the device.
                profile.LoadAllFromDevice(device);
                // Import settings from a file into a table object.
                List<DeviceTemplate> toApply = ImportExportEngine.Import(device, profile, GetLoadFile());

                provs.Add(new SingleProvInfo(toApply));
            }

            foreach (SingleProvInfo pi in provs)
            {
                pi.Start();
            }
            
            {
                bool didNotCompleteWaiting = true;
                while (didNotCompleteWaiting)
                {
                    // Polls every 200 ms until every run reports Done; the sleep also runs after
                    // the final check.
                    didNotCompleteWaiting = !provs.TrueForAll(p => { return p.Done; });
                    Thread.Sleep(200);
                }

                {
                    List<DeviceTemplate> failed = new List<DeviceTemplate>();
                    foreach (SingleProvInfo pi in provs)
                    {
                        failed.AddRange(pi.Failed);
                    }

                    if (failed.Count > 0)
                    {
                        FailedApplyDialog frm = new FailedApplyDialog(failed);
                        // Invoke shows the dialog on the UI thread and blocks this worker until
                        // the user closes it, so batch mode ends only afterwards.
                        Invoke((MethodInvoker)(() => frm.ShowDialog(this)));
                    }

                    ExitBatchMode();
                }
            }
        }

        private HashSet<OltTemplate> GetAllOlts()
        {
            // A set makes an OLT shared by several devices appear once; for example, three devices
            // on two OLTs give two entries, each started and ended once.
            HashSet<OltTemplate> allOlts = new HashSet<OltTemplate>();
            foreach (FirstClassDeviceTemplate device in devices)
            {
                allOlts.Add(device.Olt);
            }
            return allOlts;
        }

        private void EnterBatchMode()
        {
            foreach (OltTemplate olt in GetAllOlts())
            {
                olt.StartBatchUpdate();
            }
        }

        private void ExitBatchMode()
        {
            foreach (OltTemplate olt in GetAllOlts())
            {
                olt.EndBatchUpdate();
            }
        }
    }
}
