/*
 * Shows a device's MAC address and an information table in a two-column list, with buttons to
 * upgrade firmware, restore defaults and reset the device. Reverting rebuilds the rows on the UI
 * thread through Invoke, and starting polling does the same when the template is dirty. An upgrade
 * takes a chosen file, stores a new UpgradeEngine and hands its Run to PostActionDesired. The 240
 * ms timer then polls that engine, scales its progress onto the bar, and reports the result once
 * the engine stops. Restore and reset are posted the same way and act only while the template
 * reports a connection.
 */
namespace PcHostGui.Panels.ONU_Panels
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Localization;
    using SharedControls;
    using Templates;
    using Templates.ONU_Templates;

    public class OnuInfoPanel : TemplatedControl
    {
        #region Helper Classes

        private class UpgradeStatus
        {
            public bool Upgrading = false;
            public string Filename = null;
            public DateTime StartTime = DateTime.MinValue;
            public Int32 TimeShouldTake = -1;
            public string Error = null;
        }

        #endregion
        #region Form Designer Interface
        /// <summary>
        /// Maximum value of the upgrade bar; the engine's Progress is multiplied by this, so 0.25
        /// fills 250 of 1000 steps.
        /// </summary>
        const int ProgressBarGranularity = 1000;

        private ListView ListViewMain;
        private ColumnHeader ColumnHeaderDescription;
        private ColumnHeader ColumnHeaderAttribute;
        private Button ButtonUpgrade;
        private Button ButtonRestore;
        private Button ButtonReset;
        private OpenFileDialog OpenFileDialogFw;
        private LabeledProgressBar LabeledProgressBarUpgrade;
        private Timer tmrProgress;

        // Required designer variable.
        private IContainer components = null;
        #endregion

        private OnuInfoTemplate _t;

        /// <summary>
        /// Builds the controls at once, so the designer can show the panel without a template.
        /// </summary>
        public OnuInfoPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Leaves the controls unbuilt; FinishConstruction must be called before the panel is used.
        /// </summary>
        public OnuInfoPanel(OnuInfoTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The container owns tmrProgress, so disposing it also stops the timer.
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ListViewMain = new ListView();
            this.ColumnHeaderDescription = new ColumnHeader();
            this.ColumnHeaderAttribute = new ColumnHeader();
            this.ButtonUpgrade = new Button();
            this.ButtonRestore = new Button();
            this.ButtonReset = new Button();
            this.OpenFileDialogFw = new OpenFileDialog();
            this.LabeledProgressBarUpgrade = new LabeledProgressBar();
            this.tmrProgress = new Timer(this.components);
            this.SuspendLayout();

            //
            // ListViewMain
            //
            this.ListViewMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ListViewMain.Columns.AddRange(new ColumnHeader[] { this.ColumnHeaderDescription, this.ColumnHeaderAttribute });
            this.ListViewMain.FullRowSelect = true;
            this.ListViewMain.Location = new System.Drawing.Point(4, 32);
            this.ListViewMain.Name = "ListViewMain";
            this.ListViewMain.Size = new System.Drawing.Size(488, 296);
            this.ListViewMain.TabIndex = 0;
            this.ListViewMain.UseCompatibleStateImageBehavior = false;
            this.ListViewMain.View = System.Windows.Forms.View.Details;
            //
            // ColumnHeaderDescription
            //
            this.ColumnHeaderDescription.Text = "{strDesc}";
            this.ColumnHeaderDescription.Width = 165;
            //
            // ColumnHeaderAttribute
            //
            this.ColumnHeaderAttribute.Text = "{strAttrib}";
            this.ColumnHeaderAttribute.Width = 290;
            //
            // ButtonUpgrade
            //
            this.ButtonUpgrade.FlatStyle = FlatStyle.System;
            this.ButtonUpgrade.Location = new System.Drawing.Point(4, 4);
            this.ButtonUpgrade.Name = "ButtonUpgrade";
            this.ButtonUpgrade.Size = new System.Drawing.Size(88, 23);
            this.ButtonUpgrade.TabIndex = 1;
            this.ButtonUpgrade.Text = "{strOnuInfoPnlUpg}";
            this.ButtonUpgrade.Click += new System.EventHandler(this.ButtonUpgrade_Click);
            //
            // ButtonRestore
            //
            this.ButtonRestore.FlatStyle = FlatStyle.System;
            this.ButtonRestore.Location = new System.Drawing.Point(96, 4);
            this.ButtonRestore.Name = "ButtonRestore";
            this.ButtonRestore.Size = new System.Drawing.Size(88, 23);
            this.ButtonRestore.TabIndex = 2;
            this.ButtonRestore.Text = "{strOnuInfoPnlRestore}";
            this.ButtonRestore.Click += new System.EventHandler(this.ButtonRestore_Click);
            //
            // ButtonReset
            //
            this.ButtonReset.FlatStyle = FlatStyle.System;
            this.ButtonReset.Location = new System.Drawing.Point(188, 4);
            this.ButtonReset.Name = "ButtonReset";
            this.ButtonReset.Size = new System.Drawing.Size(96, 23);
            this.ButtonReset.TabIndex = 5;
            this.ButtonReset.Text = "{strOnuInfoPnlReset}";
            this.ButtonReset.Click += new System.EventHandler(this.ButtonReset_Click);
            //
            // OpenFileDialogFw
            //
            this.OpenFileDialogFw.DefaultExt = "tkf";
            this.OpenFileDialogFw.Filter = "TKF Files (*.tkf)|*.tkf|All Files (*.*)|*.*";
            this.OpenFileDialogFw.Title = "Select a Firmware File";
            // 
            // LabeledProgressBarUpgrade
            //
            this.LabeledProgressBarUpgrade.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LabeledProgressBarUpgrade.BorderColor = System.Drawing.Color.Black;
            this.LabeledProgressBarUpgrade.BorderWidth = 1f;
            this.LabeledProgressBarUpgrade.ForeColorLeft = System.Drawing.Color.DarkSeaGreen;
            this.LabeledProgressBarUpgrade.ForeColorRight = System.Drawing.Color.White;
            this.LabeledProgressBarUpgrade.Label = "{strOnuInfoPnlProgress}";
            this.LabeledProgressBarUpgrade.Location = new System.Drawing.Point(4, 332);
            this.LabeledProgressBarUpgrade.Name = "LabeledProgressBarUpgrade";
            this.LabeledProgressBarUpgrade.Size = new System.Drawing.Size(488, 18);
            this.LabeledProgressBarUpgrade.TabIndex = 7;
            // 
            // tmrProgress
            // 
            this.tmrProgress.Enabled = true;
            this.tmrProgress.Interval = 240;
            this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
            //
            // Self
            //
            this.Controls.Add(this.LabeledProgressBarUpgrade);
            this.Controls.Add(this.ButtonReset);
            this.Controls.Add(this.ButtonRestore);
            this.Controls.Add(this.ButtonUpgrade);
            this.Controls.Add(this.ListViewMain);
            this.Name = "OnuInfoPanel";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(496, 352);
            this.Load += new System.EventHandler(this.OnuInfoPanel_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #region TemplatedControl Members
        public override bool CanApply
        {
            get
            {
                return false;
            }
        }

        public override bool CanRevert
        {
            get
            {
                return true;
            }
        }

        public override DeviceTemplate Template
        {
            get
            {
                return _t;
            }
            set
            {
                // A template of any other type is ignored and the current one is kept; null clears
                // it.
                if (value == null || value is OnuInfoTemplate)
                {
                    _t = value as OnuInfoTemplate;
                }
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return (pTemplate is OnuInfoTemplate);
        }

        public override void RevertWidgets()
        {
            // With no template there is nothing to show, so the list keeps its old rows.
            if (_t == null)
            {
                return;
            }

            // Invoke moves the rebuild onto the UI thread, so RevertWidgets may be called from a
            // background poller.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            // Layout is suspended while every row is replaced, then resumed once at the end.
            this.ListViewMain.SuspendLayout();
            this.ListViewMain.Items.Clear();

            // Whatever Mac.ToString returns is upper-cased and then given a lowercase "0x" prefix,
            // so "a1b2" shows as "0xA1B2".
            AddListRow(Loc.Str("strMac"), "0x" + _t.Onu.Mac.ToString().ToUpper());

            // Each table row becomes one list row, with column 0 as the description and column 1
            // as the value.
            String[,] ss = PanelCommon.GetStringTable(_t.Info);
            for (int r = 0; r < ss.GetLength(0); ++r)
            {
                AddListRow(ss[r, 0], ss[r, 1]);
            }

            this.ListViewMain.ResumeLayout();
        }

        private void AddListRow(string pDesc, string pVal)
        {
            this.ListViewMain.Items.Add(new ListViewItem(new String[] { pDesc, pVal }));
        }

        #endregion

        #region Overide Control Members

        // starts the background polling if it is not currently running.
        public override void StartPolling()
        {
            base.StartPolling();

            // Refresh the widgets if the template has changed.
            if (_t != null && _t.Dirty)
            {
                // The panel refreshes only when the template is marked dirty, not on every polling
                // start.
                DoRevert();
            }
        }
        #endregion

        #region GUI

        private void ButtonUpgrade_Click(object pSender, EventArgs e)
        {
            // Only one upgrade runs at a time; the timer clears upgEngine once it has finished.
            if (upgEngine != null)
            {
                return;
            }

            // The dialog opens in the folder of the last chosen file, or in the application folder
            // the first time.
            if (Settings.Current.LastFirmwareFileSelected != "")
            {
                OpenFileDialogFw.InitialDirectory = System.IO.Path.GetDirectoryName(Settings.Current.LastFirmwareFileSelected);
            }
            else
            {
                OpenFileDialogFw.InitialDirectory = Application.StartupPath;
            }

            if (OpenFileDialogFw.ShowDialog(this) == DialogResult.OK)
            {
                // The file is checked again after the dialog closes, and the upgrade stops here if
                // it is missing.
                if (!System.IO.File.Exists(OpenFileDialogFw.FileName))
                {
                    MessageBox.Show(this,	Loc.Str("strOpenFileNotExist"),
                        Loc.Str("strOpenFileNotExistTitle"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The path is remembered before the upgrade starts, so it is kept even if the
                // upgrade fails.
                Settings.Current.LastFirmwareFileSelected = OpenFileDialogFw.FileName;

                ShowProgressBar();
                LabeledProgressBarUpgrade.Max = ProgressBarGranularity;
                LabeledProgressBarUpgrade.Current = 0;

                // upgEngine is set before the action is posted, so another click returns early
                // while the run waits to start.
                upgEngine = new UpgradeEngine(_t.Onu, OpenFileDialogFw.FileName);
                PostActionDesired(false, () => upgEngine.Run());
            }
        }

        private UpgradeEngine upgEngine = null;

        private void ShowProgressBar()
        {
            // The list is shortened to end 4 px above the bar; with the bar at 332 and the list at
            // 32, it becomes 296 px high.
            this.ListViewMain.Height = this.LabeledProgressBarUpgrade.Top - this.ListViewMain.Top - 4;
            this.LabeledProgressBarUpgrade.Visible = true;
        }

        private void HideProgressBar()
        {
            // The list is stretched down to 4 px above the bottom edge of the panel.
            this.ListViewMain.Height = this.Height - this.ListViewMain.Top - 4;
            this.LabeledProgressBarUpgrade.Visible = false;
        }

        private void ButtonRestore_Click(object pSender, EventArgs e)
        {
            PostActionDesired(false, DoRestore);
        }

        private void DoRestore()
        {
            if (_t.IsConnected)
            {
                _t.Onu.Functions.RestoreDefaults();
            }
        }

        private void ButtonReset_Click(object pSender, EventArgs e)
        {
            PostActionDesired(false, DoReset);
        }

        private void DoReset()
        {
            // A reset also needs a StateManager; without one the click does nothing.
            if (_t.IsConnected && StateManager != null)
            {
                StateManager.ResetOnu(_t.Onu);
            }
        }

        private void OnuInfoPanel_Load(object pSender, EventArgs e)
        {
            // First load, be sure to hide the progress bar.
            HideProgressBar();
        }

        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            // The timer always runs, so an engine that is missing or has not yet started is
            // skipped rather than reported as finished.
            if (upgEngine != null && !upgEngine.Unstarted)
            {
                if (!upgEngine.Running)
                {
                    // handle error messages first
                    string s = upgEngine.LastResult;
                    // The engine is cleared before the modal message box opens, because ticks that
                    // arrive while the box is shown would otherwise report the result again.
                    upgEngine = null;

                    // no longer running, so hide the progress bar
                    HideProgressBar();

                    // A null LastResult means success; any other text is inserted into the failure
                    // message.
                    if (s == null)
                    {
                        MessageBox.Show(this, Loc.Str("strUpgMsgComplete"),
                            Loc.Str("strUpgMsgCompleteTitle"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this,
                            Loc.Str("strUpgMsgFail", s),
                            Loc.Str("strUpgMsgFailTitle"),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else
                {
                    this.LabeledProgressBarUpgrade.Current = (int)(upgEngine.Progress * ProgressBarGranularity);
                }
            }
        }

        #endregion
    }
}
