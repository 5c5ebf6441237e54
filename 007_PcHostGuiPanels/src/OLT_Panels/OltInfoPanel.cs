/*
 * A WinForms panel that lists identity values read from an OltInfoTemplate and offers device
 * actions: enable or disable now, enable or disable on next boot, restore defaults, reset and
 * firmware upgrade. Button handlers do not act on the device directly but pass a delegate to
 * PostActionDesired. RevertWidgets and the change-signal handlers marshal their work onto the GUI
 * thread with Invoke. StartPolling attaches handlers to the template's Enabled and NvsEnabled
 * objects and StopPolling detaches them, so the two calls come in pairs. A firmware upgrade runs
 * through one UpgradeEngine kept in a field, and a 240 ms timer polls it to move the progress bar
 * and report the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PcHostGui.Templates;
using System.Reflection;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Localization;

namespace PcHostGui.Panels.OLT_Panels {
	public class OltInfoPanel : TemplatedControl {
		private ListView ListViewMain;
		private ColumnHeader ColumnHeaderDescription;
		private ColumnHeader ColumnHeaderAttribute;
		private Button ButtonUpgrade;
		private Button ButtonRestore;
		private OpenFileDialog OpenFileDialogFw;
		private SharedControls.LabeledProgressBar LabeledProgressBarUpgrade;
		private Button ButtonEnable;
		private Button ButtonDisable;
		private Button ButtonReset;
		private Label LabelEnabled;
		private Button ButtonNvsDisable;
		private Button ButtonNvsEnable;
		private System.Windows.Forms.Timer tmrProgress;
		private OltInfoTemplate _t;
		/// <summary>
		/// The progress bar's Max is set to this value and the engine's Progress is multiplied by
		/// it, so a Progress of 0.375 shows as 375 of 1000.
		/// </summary>
		private const int ProgressBarGranularity = 1000;
		private IContainer components = null;

		/// <summary>
		/// Null means no upgrade is pending. ButtonUpgrade_Click sets it, and tmrProgress_Tick
		/// clears it once the engine has started and stopped running.
		/// </summary>
		private UpgradeEngine upgEngine = null;

		// Constructors
		public OltInfoPanel() {
			InitializeComponent();
		}

		/// <summary>
		/// This constructor does not create the child controls. They exist only after
		/// FinishConstruction runs, so no control may be touched before then.
		/// </summary>
		public OltInfoPanel(OltInfoTemplate pTemplate) {
			this._t = pTemplate;
		}

		// Delayed initialization
		public override void FinishConstruction() {
			InitializeComponent();
		}

		#region "Windows Form Designer generated code"

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		//Do not modify it using the code editor.
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ColumnHeaderDescription = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderAttribute = new System.Windows.Forms.ColumnHeader();
			this.ButtonUpgrade = new System.Windows.Forms.Button();
			this.ButtonRestore = new System.Windows.Forms.Button();
			this.ButtonEnable = new System.Windows.Forms.Button();
			this.ButtonDisable = new System.Windows.Forms.Button();
			this.ButtonReset = new System.Windows.Forms.Button();
			this.OpenFileDialogFw = new System.Windows.Forms.OpenFileDialog();
			this.LabeledProgressBarUpgrade = new SharedControls.LabeledProgressBar();
			this.LabelEnabled = new System.Windows.Forms.Label();
			this.ButtonNvsDisable = new System.Windows.Forms.Button();
			this.ButtonNvsEnable = new System.Windows.Forms.Button();
			this.tmrProgress = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			//
			//ListViewMain
			//
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
					this.ColumnHeaderDescription,
					this.ColumnHeaderAttribute});
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.Location = new System.Drawing.Point(4, 60);
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(488, 268);
			this.ListViewMain.TabIndex = 7;
			this.ListViewMain.UseCompatibleStateImageBehavior = false;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			//
			//ColumnHeaderDescription
			//
			this.ColumnHeaderDescription.Text = "{strDesc}";
			this.ColumnHeaderDescription.Width = 165;
			//
			//ColumnHeaderAttribute
			//
			this.ColumnHeaderAttribute.Text = "{strAttrib}";
			this.ColumnHeaderAttribute.Width = 290;
			//
			//ButtonUpgrade
			//
			this.ButtonUpgrade.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonUpgrade.Location = new System.Drawing.Point(4, 32);
			this.ButtonUpgrade.Name = "ButtonUpgrade";
			this.ButtonUpgrade.Size = new System.Drawing.Size(88, 23);
			this.ButtonUpgrade.TabIndex = 2;
			this.ButtonUpgrade.Text = "{strOltInfoPnlUpg}";
			this.ButtonUpgrade.Click += new System.EventHandler(ButtonUpgrade_Click);
			//
			//ButtonRestore
			//
			this.ButtonRestore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonRestore.Location = new System.Drawing.Point(96, 32);
			this.ButtonRestore.Name = "ButtonRestore";
			this.ButtonRestore.Size = new System.Drawing.Size(88, 23);
			this.ButtonRestore.TabIndex = 3;
			this.ButtonRestore.Text = "{strOltInfoPnlRestore}";
			this.ButtonRestore.Click += new System.EventHandler(ButtonRestore_Click);
			//
			//ButtonEnable
			//
			this.ButtonEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonEnable.Location = new System.Drawing.Point(288, 4);
			this.ButtonEnable.Name = "ButtonEnable";
			this.ButtonEnable.Size = new System.Drawing.Size(88, 23);
			this.ButtonEnable.TabIndex = 0;
			this.ButtonEnable.Text = "{strOltInfoPnlEnable}";
			this.ButtonEnable.Click += new System.EventHandler(ButtonEnable_Click);
			//
			//ButtonDisable
			//
			this.ButtonDisable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDisable.Location = new System.Drawing.Point(380, 4);
			this.ButtonDisable.Name = "ButtonDisable";
			this.ButtonDisable.Size = new System.Drawing.Size(88, 23);
			this.ButtonDisable.TabIndex = 1;
			this.ButtonDisable.Text = "{strOltInfoPnlDisable}";
			this.ButtonDisable.Click += new System.EventHandler(ButtonDisable_Click);
			//
			//ButtonReset
			//
			this.ButtonReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonReset.Location = new System.Drawing.Point(188, 32);
			this.ButtonReset.Name = "ButtonReset";
			this.ButtonReset.Size = new System.Drawing.Size(96, 23);
			this.ButtonReset.TabIndex = 4;
			this.ButtonReset.Text = "{strOltInfoPnlReset}";
			this.ButtonReset.Click += new System.EventHandler(ButtonReset_Click);
			//
			//OpenFileDialogFw
			//
			this.OpenFileDialogFw.DefaultExt = "tkf";
			this.OpenFileDialogFw.Filter = "TKF Files (*.tkf)|*.tkf|All Files (*.*)|*.*";
			this.OpenFileDialogFw.Title = "Select a Firmware File";
			//
			//LabeledProgressBarUpgrade
			//
			this.LabeledProgressBarUpgrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.LabeledProgressBarUpgrade.BorderColor = System.Drawing.Color.Black;
			this.LabeledProgressBarUpgrade.BorderWidth = 1;
			this.LabeledProgressBarUpgrade.ForeColorLeft = System.Drawing.Color.DarkSeaGreen;
			this.LabeledProgressBarUpgrade.ForeColorRight = System.Drawing.Color.White;
			this.LabeledProgressBarUpgrade.Label = "{strOltInfoPnlProgress}";
			this.LabeledProgressBarUpgrade.Location = new System.Drawing.Point(4, 332);
			this.LabeledProgressBarUpgrade.Name = "LabeledProgressBarUpgrade";
			this.LabeledProgressBarUpgrade.Size = new System.Drawing.Size(488, 18);
			this.LabeledProgressBarUpgrade.TabIndex = 6;
			//
			//LabelEnabled
			//
			this.LabelEnabled.Location = new System.Drawing.Point(4, 4);
			this.LabelEnabled.Name = "LabelEnabled";
			this.LabelEnabled.Size = new System.Drawing.Size(280, 24);
			this.LabelEnabled.TabIndex = 0;
			this.LabelEnabled.Text = "Error! Uninitialized!";
			this.LabelEnabled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//ButtonNvsDisable
			//
			this.ButtonNvsDisable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonNvsDisable.Location = new System.Drawing.Point(380, 32);
			this.ButtonNvsDisable.Name = "ButtonNvsDisable";
			this.ButtonNvsDisable.Size = new System.Drawing.Size(88, 23);
			this.ButtonNvsDisable.TabIndex = 6;
			this.ButtonNvsDisable.Text = "{strOltInfoPnlNvsDisable}";
			this.ButtonNvsDisable.Click += new System.EventHandler(ButtonNvsDisable_Click);
			//
			//ButtonNvsEnable
			//
			this.ButtonNvsEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonNvsEnable.Location = new System.Drawing.Point(288, 32);
			this.ButtonNvsEnable.Name = "ButtonNvsEnable";
			this.ButtonNvsEnable.Size = new System.Drawing.Size(88, 23);
			this.ButtonNvsEnable.TabIndex = 5;
			this.ButtonNvsEnable.Text = "{strOltInfoPnlNvsEnable}";
			this.ButtonNvsEnable.Click += new System.EventHandler(ButtonNvsEnable_Click);
			//
			//tmrProgress
			//
			this.tmrProgress.Enabled = true;
			this.tmrProgress.Interval = 240;
			this.tmrProgress.Tick += new System.EventHandler(tmrProgress_Tick);
			//
			//OltInfoPanel
			//
			this.Controls.Add(this.ButtonNvsDisable);
			this.Controls.Add(this.ButtonNvsEnable);
			this.Controls.Add(this.LabelEnabled);
			this.Controls.Add(this.LabeledProgressBarUpgrade);
			this.Controls.Add(this.ButtonReset);
			this.Controls.Add(this.ButtonDisable);
			this.Controls.Add(this.ButtonEnable);
			this.Controls.Add(this.ButtonRestore);
			this.Controls.Add(this.ButtonUpgrade);
			this.Controls.Add(this.ListViewMain);
			this.Name = "OltInfoPanel";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.Size = new System.Drawing.Size(496, 352);
			this.Load += new System.EventHandler(OltInfoPanel_Load);
			this.ResumeLayout(false);

		}

		#endregion

		// "Shared" values
		public override bool CanApply {
			get { return false; }
		}

		public override bool CanRevert {
			get { return true; }
		}

		public override DeviceTemplate Template {
			get { return this._t; }
			set
			{
				// A template of any other type is ignored and the current one is kept. Null clears
				// it.
				if (value == null || value is OltInfoTemplate) {
					this._t = value as OltInfoTemplate;
				}
			}
		}

		// Editable template-types
		public override bool CanEditTemplate(Template pTemplate) {
			return pTemplate is OltInfoTemplate;
		}

		// Population methods
		public override void RevertWidgets() {
			if (_t == null) {
				return;
			}

			// Do the actual work from the GUI thread
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui() {
			this.ListViewMain.SuspendLayout();
			ListViewMain.Items.Clear();

			AddListRow(Loc.Str("strOltInfo0"), "0x" + _t.Mac.ToString().ToUpper());
			// Only the first three OUI bytes are shown.
			AddListRow(Loc.Str("strOltInfo1"), "0x" + Hexlify(_t.Oui.ToArray(), 0, 3));
			AddListRow(Loc.Str("strOltInfo2"), "0x" + _t.ProductCode.ToString("X4"));
			AddListRow(Loc.Str("strOltInfo3"), "0x" + _t.ProductVersion.ToString("X4"));
			AddListRow(Loc.Str("strOltInfo4"), "0x" + _t.FirmwareVersion.ToString("X4"));
			for (int i = 0; i < 8; ++i) {
				// VendorInfo is shown as eight rows of 8 bytes each, and row i covers bytes i*8 to
				// i*8+7 (row 2 is bytes 16 to 23). It therefore needs at least 64 bytes, or
				// Hexlify indexes past the end.
				AddListRow(Loc.Str("strOltInfo5", i), "0x" + Hexlify(_t.VendorInfo.ToArray(), i * 8, 8));
			}
			AddListRow(Loc.Str("strOltInfo6"), "0x" + _t.JedecId.ToString("X4"));
			AddListRow(Loc.Str("strOltInfo7"), "0x" + _t.ChipId.ToString("X4"));
			var chipString = "0x" + _t.ChipVersion.ToString("X8");
			var actualString = PanelCommon.GetChipType(_t.ProductCode, _t.ChipVersion);
			// GetChipType may return null, and then only the hex value is shown.
			if (actualString != null) { chipString += " (" + actualString + ")"; }
			AddListRow(Loc.Str("strOltInfo8"), chipString);

			this.ListViewMain.ResumeLayout();
		}

		/// <summary>
		/// Writes two uppercase hex digits per byte with no separators, so bytes 0x0A and 0xFF give
		/// "0AFF".
		/// </summary>
		private static string Hexlify(byte[] pBytes, int pStart, int pLength) {
			StringBuilder sb = new StringBuilder();
			for (int i = pStart; i < pStart + pLength; ++i) {
				sb.Append(pBytes[i].ToString("X2"));
			}
			return sb.ToString();
		}

		private void AddListRow(string pDesc, string pVal) {
			ListViewMain.Items.Add(new ListViewItem(new string[] { pDesc, pVal }));
		}

		public override void StartPolling() {
			base.StartPolling();
			// The handlers are attached before the reverts below run, so any change those reverts
			// signal reaches the label.
			_t.Olt.Enabled.ChangeSignaled += Enabled_ChangeSignaled;
			_t.Olt.NvsEnabled.ChangeSignaled += NvsEnabled_ChangeSignaled;
			// DoRevert already reverts Enabled and NvsEnabled, so the two checks below only matter
			// when the template itself was not dirty.
			if (_t.Dirty) {
				DoRevert();
			}
			if (_t.Olt.Enabled.Dirty) {
				_t.Olt.Enabled.Revert();
			}
			if (_t.Olt.NvsEnabled.Dirty) {
				_t.Olt.NvsEnabled.Revert();
			}
		}

		public override void DoRevert() {
			base.DoRevert();
			_t.Olt.Enabled.Revert();
			_t.Olt.NvsEnabled.Revert();
		}

		public override void StopPolling() {
			base.StopPolling();
			_t.Olt.Enabled.ChangeSignaled -= Enabled_ChangeSignaled;
			_t.Olt.NvsEnabled.ChangeSignaled -= NvsEnabled_ChangeSignaled;
		}

		private void ButtonUpgrade_Click(object pSender, EventArgs e) {
			// Only one upgrade may be queued or running at a time.
			if (upgEngine != null) {
				return;
			}
			// An empty setting means no firmware file has been chosen yet, so the dialog opens in
			// the application folder.
			if (Settings.Current.LastFirmwareFileSelected != "") {
				OpenFileDialogFw.InitialDirectory = Path.GetDirectoryName(Settings.Current.LastFirmwareFileSelected);
			} else {
				OpenFileDialogFw.InitialDirectory = Application.StartupPath;
			}
			if (OpenFileDialogFw.ShowDialog(this) == DialogResult.OK) {
				if (!File.Exists(OpenFileDialogFw.FileName)) {
					MessageBox.Show(this, Loc.Str("strOpenFileNotExist"), Loc.Str("strOpenFileNotExistTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				Settings.Current.LastFirmwareFileSelected = OpenFileDialogFw.FileName;

				// The bar is prepared and the engine is created before Run is posted. Until then
				// the timer sees a non-null engine that is still Unstarted and ignores it.
				ShowProgressBar();
				LabeledProgressBarUpgrade.Max = ProgressBarGranularity;
				LabeledProgressBarUpgrade.Current = 0;
				upgEngine = new UpgradeEngine(_t.Olt, OpenFileDialogFw.FileName);

				PostActionDesired(false, () => upgEngine.Run());
			}
		}

		private void ShowProgressBar() {
			// The list ends 4 px above the bar. With the designer sizes that is 332 - 60 - 4 =
			// 268. HideProgressBar instead gives 352 - 60 - 4 = 288.
			ListViewMain.Height = LabeledProgressBarUpgrade.Top - ListViewMain.Top - 4;
			LabeledProgressBarUpgrade.Visible = true;
		}

		private void HideProgressBar() {
			ListViewMain.Height = Height - ListViewMain.Top - 4;
			LabeledProgressBarUpgrade.Visible = false;
		}

		private void UpdateEnabledLabel() {
			var enabledCurrent = _t.Olt.Enabled.Enabled ? Loc.Str("strEnabled") : Loc.Str("strDisabled");
			// When the current and next-boot NVS states agree, plain Enabled or Disabled is shown.
			// Otherwise the text names what the next boot will do.
			var enabledNextBoot = _t.Olt.NvsEnabled.EnabledCurrent ?
				(_t.Olt.NvsEnabled.EnabledOnNextBoot ? Loc.Str("strEnabled") : Loc.Str("strOltInfoPnlDisabledNextBoot")) :
				(_t.Olt.NvsEnabled.EnabledOnNextBoot ? Loc.Str("strOltInfoPnlEnabledNextBoot") : Loc.Str("strDisabled"));
			LabelEnabled.Text = Loc.Str("strOltInfoPnlEnabled",enabledCurrent,enabledNextBoot);
		}

		private void ButtonRestore_Click(object pSender, EventArgs e) {
			PostActionDesired(false, () => DoRestore());
		}

		private void DoRestore() {
			// Restore is skipped when there is no connection. The enable and disable actions make
			// no such check.
			if (_t.IsConnected) {
				_t.Olt.Functions.RestoreDefaults();
			}
		}

		private void ButtonEnable_Click(object pSender, EventArgs e) {
			PostActionDesired(false, () => DoEnable());
		}

		private void DoEnable() {
			// The value is set, applied, then reverted, the same three steps used by DoDisable and
			// the NVS actions.
			_t.Olt.Enabled.Enabled = true;
			_t.Olt.Enabled.Apply();
			_t.Olt.Enabled.Revert();
		}

		private void ButtonDisable_Click(object pSender, EventArgs e) {
			PostActionDesired(false, () => DoDisable());
		}

		private void DoDisable() {
			_t.Olt.Enabled.Enabled = false;
			_t.Olt.Enabled.Apply();
			_t.Olt.Enabled.Revert();
		}

		private void ButtonReset_Click(object pSender, EventArgs e) {
			// Without a connection or a StateManager, the click does nothing.
			if(_t.IsConnected && StateManager != null) {
				PostActionDesired(false, StateManager.ResetOlt);
			}
		}

		private void OltInfoPanel_Load(object pSender, EventArgs e) {
			UpdateEnabledLabel();
			HideProgressBar();
		}

		private void Enabled_ChangeSignaled(object pSender, EventArgs e) {
			// Invoke needs a window handle, so signals that arrive before the panel has one are
			// dropped. OltInfoPanel_Load fills the label once the panel loads.
			if (IsHandleCreated) {
				Invoke(new MethodInvoker(UpdateEnabledLabel));
			}
		}

		private void NvsEnabled_ChangeSignaled(object pSender, EventArgs e) {
			if (IsHandleCreated) {
				Invoke(new MethodInvoker(UpdateEnabledLabel));
			}
		}

		private void ButtonNvsEnable_Click(object pSender, EventArgs e) {
			PostActionDesired(false, () => DoNvsEnable());
		}

		private void DoNvsEnable() {
			// Only the next-boot flag changes here. The current Enabled state is left alone.
			_t.Olt.NvsEnabled.EnabledOnNextBoot = true;
			_t.Olt.NvsEnabled.Apply();
			_t.Olt.NvsEnabled.Revert();
		}

		private void ButtonNvsDisable_Click(object pSender, EventArgs e) {
			PostActionDesired(false, () => DoNvsDisable());
		}

		private void DoNvsDisable() {
			_t.Olt.NvsEnabled.EnabledOnNextBoot = false;
			_t.Olt.NvsEnabled.Apply();
			_t.Olt.NvsEnabled.Revert();
		}

		private void tmrProgress_Tick(object sender, EventArgs e) {
			// A null LastResult counts as success. Any other value is put into the failure
			// message.
			if (upgEngine != null && !upgEngine.Unstarted) {
				if (upgEngine.Running) {
					// update progress bar
					LabeledProgressBarUpgrade.Current = (int)(upgEngine.Progress * ProgressBarGranularity);
				} else {
					var result = upgEngine.LastResult;
					// The field is cleared before the modal box appears. The timer keeps ticking
					// while the box is open, and this stops it from showing the result again.
					upgEngine = null;
					HideProgressBar();
					if (null == result) {
						MessageBox.Show(this, Loc.Str("strUpgMsgComplete"), Loc.Str("strUpgMsgCompleteTitle"),
										MessageBoxButtons.OK, MessageBoxIcon.Information);
					} else {
						MessageBox.Show(this, Loc.Str("strUpgMsgFail",result), Loc.Str("strUpgMsgFailTitle"),
										MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		private class UpgradeStatus
		{
			public bool Upgrading = false;
			public string Filename = null;
			public DateTime StartTime = DateTime.MinValue;
			public int TimeShouldTake = -1;
			public string Error = null;
		}
	}
}
