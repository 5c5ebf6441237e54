/*
 * A modal dialog that copies application settings into its controls, lets the user edit them, and
 * writes them back when OK is pressed. On Load it first fills the message-suppression list from
 * the message ids that have names, then loads the controls from Settings.Current. OK copies every
 * control back into Settings.Current, saves, and closes. Default reloads the controls from
 * Settings.Default without saving, and Cancel closes with no write. The auth database is edited in
 * a child dialog and kept in a field until OK writes it back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using PcHostGui.Localization;

namespace PcHostGui
{
	public class FormSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox GroupBoxMgmtPrefs;
		private System.Windows.Forms.NumericUpDown NumKeyExTimer;
		private System.Windows.Forms.Label LabelKeyExTimer;
		private System.Windows.Forms.CheckBox CheckBoxSetKeyExTimerOnDisc;
		private System.Windows.Forms.CheckBox CheckBoxEnableStuffingOnOltEnable;
		private System.Windows.Forms.CheckBox CheckBoxEnableOltAfterBoot;
		private System.Windows.Forms.CheckBox CheckBoxEnableSlasOnDisc;
		private System.Windows.Forms.CheckBox CheckBoxAuthenticateLinks;
		private System.Windows.Forms.NumericUpDown NumAuditAlarmsPeriod;
		private System.Windows.Forms.Label LabelAuditAlarmsPeriod;
		private System.Windows.Forms.CheckBox CheckBoxAuditAlarms;
		private System.Windows.Forms.GroupBox GroupBoxFaultTolerance;
		private System.Windows.Forms.NumericUpDown NumNumRetries;
		private System.Windows.Forms.Label LabelNumRetries;
		private System.Windows.Forms.GroupBox GroupBoxConsole;
		private System.Windows.Forms.CheckBox CheckBoxLogGpioAlerts;
		private System.Windows.Forms.CheckBox CheckBoxLogStatsGathering;
		private System.Windows.Forms.CheckBox CheckBoxLogAlarmAudits;
		private System.Windows.Forms.NumericUpDown NumBufferCapacity;
		private System.Windows.Forms.Label LabelBufferCapacity;
		private System.Windows.Forms.GroupBox GroupBoxUiConfig;
		private System.Windows.Forms.CheckBox CheckBoxRememberSelectedTabs;
		private System.Windows.Forms.CheckBox CheckBoxRememberWindowPositions;
		private System.Windows.Forms.CheckBox CheckBoxRememberWindowSizes;
		private System.Windows.Forms.Button ButtonOk;
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.Button ButtonDefault;
		private System.Windows.Forms.Label LabelAdditionallySupress;
		private System.Windows.Forms.CheckedListBox CheckedListBoxSupress;

		private Button ButtonAuthDb;
		/// <summary>
		/// Maps a message id to its index in CheckedListBoxSupress, and _listItemToId maps the
		/// index back. Both are filled together in PopulateSupressBox. For example, if ids 0 to 2
		/// have names and id 3 has none, indices 0 to 2 map to ids 0 to 2 and id 0x8000 lands at
		/// index 3.
		/// </summary>
		private Dictionary<ushort, int> _idToListItem;
		private Dictionary<int, ushort> _listItemToId;

		private System.ComponentModel.Container components = null;
		private CheckBox chkHeartbeatRecording;
		private CheckBox chkHeartbeatConsole;
		private CheckBox chkHeartbeatSend;

		/// <summary>
		/// Replaced by pSettings.AuthDb in LoadSettings and by the auth dialog's result on OK. It
		/// reaches Settings only through SaveSettings.
		/// </summary>
		private AuthDb _authDb = new AuthDb();

		public FormSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent so that every control and its brace-wrapped text key
			// already exists.
			Loc.ProcessControlText(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool pDisposing)
		{
			if (pDisposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(pDisposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.GroupBox grpHeartbeat;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.GroupBoxMgmtPrefs = new System.Windows.Forms.GroupBox();
            this.ButtonAuthDb = new System.Windows.Forms.Button();
            this.NumKeyExTimer = new System.Windows.Forms.NumericUpDown();
            this.LabelKeyExTimer = new System.Windows.Forms.Label();
            this.CheckBoxSetKeyExTimerOnDisc = new System.Windows.Forms.CheckBox();
            this.CheckBoxEnableStuffingOnOltEnable = new System.Windows.Forms.CheckBox();
            this.CheckBoxEnableOltAfterBoot = new System.Windows.Forms.CheckBox();
            this.CheckBoxEnableSlasOnDisc = new System.Windows.Forms.CheckBox();
            this.CheckBoxAuthenticateLinks = new System.Windows.Forms.CheckBox();
            this.NumAuditAlarmsPeriod = new System.Windows.Forms.NumericUpDown();
            this.LabelAuditAlarmsPeriod = new System.Windows.Forms.Label();
            this.CheckBoxAuditAlarms = new System.Windows.Forms.CheckBox();
            this.GroupBoxFaultTolerance = new System.Windows.Forms.GroupBox();
            this.NumNumRetries = new System.Windows.Forms.NumericUpDown();
            this.LabelNumRetries = new System.Windows.Forms.Label();
            this.GroupBoxConsole = new System.Windows.Forms.GroupBox();
            this.CheckedListBoxSupress = new System.Windows.Forms.CheckedListBox();
            this.LabelAdditionallySupress = new System.Windows.Forms.Label();
            this.CheckBoxLogGpioAlerts = new System.Windows.Forms.CheckBox();
            this.CheckBoxLogStatsGathering = new System.Windows.Forms.CheckBox();
            this.CheckBoxLogAlarmAudits = new System.Windows.Forms.CheckBox();
            this.NumBufferCapacity = new System.Windows.Forms.NumericUpDown();
            this.LabelBufferCapacity = new System.Windows.Forms.Label();
            this.GroupBoxUiConfig = new System.Windows.Forms.GroupBox();
            this.CheckBoxRememberWindowSizes = new System.Windows.Forms.CheckBox();
            this.CheckBoxRememberWindowPositions = new System.Windows.Forms.CheckBox();
            this.CheckBoxRememberSelectedTabs = new System.Windows.Forms.CheckBox();
            this.ButtonOk = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonDefault = new System.Windows.Forms.Button();
            this.chkHeartbeatRecording = new System.Windows.Forms.CheckBox();
            this.chkHeartbeatConsole = new System.Windows.Forms.CheckBox();
            this.chkHeartbeatSend = new System.Windows.Forms.CheckBox();
            grpHeartbeat = new System.Windows.Forms.GroupBox();
            this.GroupBoxMgmtPrefs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumKeyExTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumAuditAlarmsPeriod)).BeginInit();
            this.GroupBoxFaultTolerance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumNumRetries)).BeginInit();
            this.GroupBoxConsole.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumBufferCapacity)).BeginInit();
            this.GroupBoxUiConfig.SuspendLayout();
            grpHeartbeat.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxMgmtPrefs
            // 
            this.GroupBoxMgmtPrefs.Controls.Add(this.ButtonAuthDb);
            this.GroupBoxMgmtPrefs.Controls.Add(this.NumKeyExTimer);
            this.GroupBoxMgmtPrefs.Controls.Add(this.LabelKeyExTimer);
            this.GroupBoxMgmtPrefs.Controls.Add(this.CheckBoxSetKeyExTimerOnDisc);
            this.GroupBoxMgmtPrefs.Controls.Add(this.CheckBoxEnableStuffingOnOltEnable);
            this.GroupBoxMgmtPrefs.Controls.Add(this.CheckBoxEnableOltAfterBoot);
            this.GroupBoxMgmtPrefs.Controls.Add(this.CheckBoxEnableSlasOnDisc);
            this.GroupBoxMgmtPrefs.Controls.Add(this.CheckBoxAuthenticateLinks);
            this.GroupBoxMgmtPrefs.Controls.Add(this.NumAuditAlarmsPeriod);
            this.GroupBoxMgmtPrefs.Controls.Add(this.LabelAuditAlarmsPeriod);
            this.GroupBoxMgmtPrefs.Controls.Add(this.CheckBoxAuditAlarms);
            this.GroupBoxMgmtPrefs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxMgmtPrefs.Location = new System.Drawing.Point(8, 8);
            this.GroupBoxMgmtPrefs.Name = "GroupBoxMgmtPrefs";
            this.GroupBoxMgmtPrefs.Size = new System.Drawing.Size(416, 124);
            this.GroupBoxMgmtPrefs.TabIndex = 0;
            this.GroupBoxMgmtPrefs.TabStop = false;
            this.GroupBoxMgmtPrefs.Text = "{strSettingsMgmt}";
            // 
            // ButtonAuthDb
            // 
            this.ButtonAuthDb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonAuthDb.Enabled = false;
            this.ButtonAuthDb.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonAuthDb.Location = new System.Drawing.Point(328, 16);
            this.ButtonAuthDb.Name = "ButtonAuthDb";
            this.ButtonAuthDb.Size = new System.Drawing.Size(80, 20);
            this.ButtonAuthDb.TabIndex = 8;
            this.ButtonAuthDb.Text = "{strSettingsAuthDb}";
            this.ButtonAuthDb.Click += new System.EventHandler(this.ButtonAuthDb_Click);
            // 
            // NumKeyExTimer
            // 
            this.NumKeyExTimer.Location = new System.Drawing.Point(16, 92);
            this.NumKeyExTimer.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.NumKeyExTimer.Name = "NumKeyExTimer";
            this.NumKeyExTimer.Size = new System.Drawing.Size(72, 20);
            this.NumKeyExTimer.TabIndex = 2;
            // 
            // LabelKeyExTimer
            // 
            this.LabelKeyExTimer.Location = new System.Drawing.Point(8, 68);
            this.LabelKeyExTimer.Name = "LabelKeyExTimer";
            this.LabelKeyExTimer.Size = new System.Drawing.Size(144, 20);
            this.LabelKeyExTimer.TabIndex = 0;
            this.LabelKeyExTimer.Text = "{strSettingsKet}:";
            this.LabelKeyExTimer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckBoxSetKeyExTimerOnDisc
            // 
            this.CheckBoxSetKeyExTimerOnDisc.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxSetKeyExTimerOnDisc.Location = new System.Drawing.Point(160, 96);
            this.CheckBoxSetKeyExTimerOnDisc.Name = "CheckBoxSetKeyExTimerOnDisc";
            this.CheckBoxSetKeyExTimerOnDisc.Size = new System.Drawing.Size(248, 20);
            this.CheckBoxSetKeyExTimerOnDisc.TabIndex = 7;
            this.CheckBoxSetKeyExTimerOnDisc.Text = "{strSettingsSetKet}";
            // 
            // CheckBoxEnableStuffingOnOltEnable
            // 
            this.CheckBoxEnableStuffingOnOltEnable.Enabled = false;
            this.CheckBoxEnableStuffingOnOltEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxEnableStuffingOnOltEnable.Location = new System.Drawing.Point(160, 76);
            this.CheckBoxEnableStuffingOnOltEnable.Name = "CheckBoxEnableStuffingOnOltEnable";
            this.CheckBoxEnableStuffingOnOltEnable.Size = new System.Drawing.Size(248, 20);
            this.CheckBoxEnableStuffingOnOltEnable.TabIndex = 6;
            this.CheckBoxEnableStuffingOnOltEnable.Text = "{strSettingsEnStuf}";
            // 
            // CheckBoxEnableOltAfterBoot
            // 
            this.CheckBoxEnableOltAfterBoot.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxEnableOltAfterBoot.Location = new System.Drawing.Point(160, 56);
            this.CheckBoxEnableOltAfterBoot.Name = "CheckBoxEnableOltAfterBoot";
            this.CheckBoxEnableOltAfterBoot.Size = new System.Drawing.Size(248, 20);
            this.CheckBoxEnableOltAfterBoot.TabIndex = 5;
            this.CheckBoxEnableOltAfterBoot.Text = "{strSettingsEnOlt}";
            this.CheckBoxEnableOltAfterBoot.CheckedChanged += new System.EventHandler(this.CheckBoxEnableOltAfterBoot_CheckedChanged);
            // 
            // CheckBoxEnableSlasOnDisc
            // 
            this.CheckBoxEnableSlasOnDisc.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxEnableSlasOnDisc.Location = new System.Drawing.Point(160, 36);
            this.CheckBoxEnableSlasOnDisc.Name = "CheckBoxEnableSlasOnDisc";
            this.CheckBoxEnableSlasOnDisc.Size = new System.Drawing.Size(248, 20);
            this.CheckBoxEnableSlasOnDisc.TabIndex = 4;
            this.CheckBoxEnableSlasOnDisc.Text = "{strSettingsEnSlas}";
            // 
            // CheckBoxAuthenticateLinks
            // 
            this.CheckBoxAuthenticateLinks.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxAuthenticateLinks.Location = new System.Drawing.Point(160, 16);
            this.CheckBoxAuthenticateLinks.Name = "CheckBoxAuthenticateLinks";
            this.CheckBoxAuthenticateLinks.Size = new System.Drawing.Size(248, 20);
            this.CheckBoxAuthenticateLinks.TabIndex = 3;
            this.CheckBoxAuthenticateLinks.Text = "{strSettingsAuthLinks}";
            this.CheckBoxAuthenticateLinks.CheckedChanged += new System.EventHandler(this.CheckBoxAuthenticateLinks_CheckedChanged);
            // 
            // NumAuditAlarmsPeriod
            // 
            this.NumAuditAlarmsPeriod.Location = new System.Drawing.Point(80, 40);
            this.NumAuditAlarmsPeriod.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.NumAuditAlarmsPeriod.Name = "NumAuditAlarmsPeriod";
            this.NumAuditAlarmsPeriod.Size = new System.Drawing.Size(72, 20);
            this.NumAuditAlarmsPeriod.TabIndex = 1;
            // 
            // LabelAuditAlarmsPeriod
            // 
            this.LabelAuditAlarmsPeriod.Location = new System.Drawing.Point(8, 40);
            this.LabelAuditAlarmsPeriod.Name = "LabelAuditAlarmsPeriod";
            this.LabelAuditAlarmsPeriod.Size = new System.Drawing.Size(72, 20);
            this.LabelAuditAlarmsPeriod.TabIndex = 0;
            this.LabelAuditAlarmsPeriod.Text = "{strSettingsPeriod}:";
            this.LabelAuditAlarmsPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckBoxAuditAlarms
            // 
            this.CheckBoxAuditAlarms.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxAuditAlarms.Location = new System.Drawing.Point(8, 16);
            this.CheckBoxAuditAlarms.Name = "CheckBoxAuditAlarms";
            this.CheckBoxAuditAlarms.Size = new System.Drawing.Size(104, 24);
            this.CheckBoxAuditAlarms.TabIndex = 0;
            this.CheckBoxAuditAlarms.Text = "{strSettingsAudit}";
            // 
            // GroupBoxFaultTolerance
            // 
            this.GroupBoxFaultTolerance.Controls.Add(this.NumNumRetries);
            this.GroupBoxFaultTolerance.Controls.Add(this.LabelNumRetries);
            this.GroupBoxFaultTolerance.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxFaultTolerance.Location = new System.Drawing.Point(8, 270);
            this.GroupBoxFaultTolerance.Name = "GroupBoxFaultTolerance";
            this.GroupBoxFaultTolerance.Size = new System.Drawing.Size(167, 170);
            this.GroupBoxFaultTolerance.TabIndex = 2;
            this.GroupBoxFaultTolerance.TabStop = false;
            this.GroupBoxFaultTolerance.Text = "{strSettingsFault}";
            // 
            // NumNumRetries
            // 
            this.NumNumRetries.Location = new System.Drawing.Point(16, 40);
            this.NumNumRetries.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.NumNumRetries.Name = "NumNumRetries";
            this.NumNumRetries.Size = new System.Drawing.Size(72, 20);
            this.NumNumRetries.TabIndex = 0;
            // 
            // LabelNumRetries
            // 
            this.LabelNumRetries.Location = new System.Drawing.Point(8, 16);
            this.LabelNumRetries.Name = "LabelNumRetries";
            this.LabelNumRetries.Size = new System.Drawing.Size(144, 20);
            this.LabelNumRetries.TabIndex = 0;
            this.LabelNumRetries.Text = "{strSettingsNumRetries}:";
            this.LabelNumRetries.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupBoxConsole
            // 
            this.GroupBoxConsole.Controls.Add(this.CheckedListBoxSupress);
            this.GroupBoxConsole.Controls.Add(this.LabelAdditionallySupress);
            this.GroupBoxConsole.Controls.Add(this.CheckBoxLogGpioAlerts);
            this.GroupBoxConsole.Controls.Add(this.CheckBoxLogStatsGathering);
            this.GroupBoxConsole.Controls.Add(this.CheckBoxLogAlarmAudits);
            this.GroupBoxConsole.Controls.Add(this.NumBufferCapacity);
            this.GroupBoxConsole.Controls.Add(this.LabelBufferCapacity);
            this.GroupBoxConsole.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxConsole.Location = new System.Drawing.Point(8, 136);
            this.GroupBoxConsole.Name = "GroupBoxConsole";
            this.GroupBoxConsole.Size = new System.Drawing.Size(416, 128);
            this.GroupBoxConsole.TabIndex = 1;
            this.GroupBoxConsole.TabStop = false;
            this.GroupBoxConsole.Text = "{strSettingsConsole}";
            // 
            // CheckedListBoxSupress
            // 
            this.CheckedListBoxSupress.Location = new System.Drawing.Point(176, 40);
            this.CheckedListBoxSupress.Name = "CheckedListBoxSupress";
            this.CheckedListBoxSupress.Size = new System.Drawing.Size(232, 79);
            this.CheckedListBoxSupress.TabIndex = 5;
            // 
            // LabelAdditionallySupress
            // 
            this.LabelAdditionallySupress.Location = new System.Drawing.Point(176, 16);
            this.LabelAdditionallySupress.Name = "LabelAdditionallySupress";
            this.LabelAdditionallySupress.Size = new System.Drawing.Size(232, 20);
            this.LabelAdditionallySupress.TabIndex = 4;
            this.LabelAdditionallySupress.Text = "{strSettingsSupressAdd}:";
            this.LabelAdditionallySupress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckBoxLogGpioAlerts
            // 
            this.CheckBoxLogGpioAlerts.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxLogGpioAlerts.Location = new System.Drawing.Point(16, 104);
            this.CheckBoxLogGpioAlerts.Name = "CheckBoxLogGpioAlerts";
            this.CheckBoxLogGpioAlerts.Size = new System.Drawing.Size(160, 20);
            this.CheckBoxLogGpioAlerts.TabIndex = 3;
            this.CheckBoxLogGpioAlerts.Text = "{strSettingsLogGpio}";
            // 
            // CheckBoxLogStatsGathering
            // 
            this.CheckBoxLogStatsGathering.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxLogStatsGathering.Location = new System.Drawing.Point(16, 84);
            this.CheckBoxLogStatsGathering.Name = "CheckBoxLogStatsGathering";
            this.CheckBoxLogStatsGathering.Size = new System.Drawing.Size(160, 20);
            this.CheckBoxLogStatsGathering.TabIndex = 2;
            this.CheckBoxLogStatsGathering.Text = "{strSettingsLogStats}";
            // 
            // CheckBoxLogAlarmAudits
            // 
            this.CheckBoxLogAlarmAudits.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxLogAlarmAudits.Location = new System.Drawing.Point(16, 64);
            this.CheckBoxLogAlarmAudits.Name = "CheckBoxLogAlarmAudits";
            this.CheckBoxLogAlarmAudits.Size = new System.Drawing.Size(160, 20);
            this.CheckBoxLogAlarmAudits.TabIndex = 1;
            this.CheckBoxLogAlarmAudits.Text = "{strSettingsLogAlarmAudits}";
            // 
            // NumBufferCapacity
            // 
            this.NumBufferCapacity.Location = new System.Drawing.Point(16, 40);
            this.NumBufferCapacity.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.NumBufferCapacity.Name = "NumBufferCapacity";
            this.NumBufferCapacity.Size = new System.Drawing.Size(72, 20);
            this.NumBufferCapacity.TabIndex = 0;
            // 
            // LabelBufferCapacity
            // 
            this.LabelBufferCapacity.Location = new System.Drawing.Point(8, 16);
            this.LabelBufferCapacity.Name = "LabelBufferCapacity";
            this.LabelBufferCapacity.Size = new System.Drawing.Size(168, 20);
            this.LabelBufferCapacity.TabIndex = 0;
            this.LabelBufferCapacity.Text = "{strSettingsBufCap}:";
            this.LabelBufferCapacity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupBoxUiConfig
            // 
            this.GroupBoxUiConfig.Controls.Add(this.CheckBoxRememberWindowSizes);
            this.GroupBoxUiConfig.Controls.Add(this.CheckBoxRememberWindowPositions);
            this.GroupBoxUiConfig.Controls.Add(this.CheckBoxRememberSelectedTabs);
            this.GroupBoxUiConfig.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxUiConfig.Location = new System.Drawing.Point(184, 270);
            this.GroupBoxUiConfig.Name = "GroupBoxUiConfig";
            this.GroupBoxUiConfig.Size = new System.Drawing.Size(240, 88);
            this.GroupBoxUiConfig.TabIndex = 3;
            this.GroupBoxUiConfig.TabStop = false;
            this.GroupBoxUiConfig.Text = "{strSettingsUiConfig}";
            // 
            // CheckBoxRememberWindowSizes
            // 
            this.CheckBoxRememberWindowSizes.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxRememberWindowSizes.Location = new System.Drawing.Point(8, 56);
            this.CheckBoxRememberWindowSizes.Name = "CheckBoxRememberWindowSizes";
            this.CheckBoxRememberWindowSizes.Size = new System.Drawing.Size(184, 20);
            this.CheckBoxRememberWindowSizes.TabIndex = 2;
            this.CheckBoxRememberWindowSizes.Text = "{strSettingsRememberSize}";
            // 
            // CheckBoxRememberWindowPositions
            // 
            this.CheckBoxRememberWindowPositions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxRememberWindowPositions.Location = new System.Drawing.Point(8, 36);
            this.CheckBoxRememberWindowPositions.Name = "CheckBoxRememberWindowPositions";
            this.CheckBoxRememberWindowPositions.Size = new System.Drawing.Size(184, 20);
            this.CheckBoxRememberWindowPositions.TabIndex = 1;
            this.CheckBoxRememberWindowPositions.Text = "{setSettingsRememberPos}";
            // 
            // CheckBoxRememberSelectedTabs
            // 
            this.CheckBoxRememberSelectedTabs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxRememberSelectedTabs.Location = new System.Drawing.Point(8, 16);
            this.CheckBoxRememberSelectedTabs.Name = "CheckBoxRememberSelectedTabs";
            this.CheckBoxRememberSelectedTabs.Size = new System.Drawing.Size(184, 20);
            this.CheckBoxRememberSelectedTabs.TabIndex = 0;
            this.CheckBoxRememberSelectedTabs.Text = "{strSettingsRememberTabs}";
            // 
            // ButtonOk
            // 
            this.ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonOk.Location = new System.Drawing.Point(268, 446);
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.Size = new System.Drawing.Size(75, 23);
            this.ButtonOk.TabIndex = 6;
            this.ButtonOk.Text = "{strOk}";
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonCancel.Location = new System.Drawing.Point(348, 446);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.ButtonCancel.TabIndex = 7;
            this.ButtonCancel.Text = "{strCancel}";
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // ButtonDefault
            // 
            this.ButtonDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDefault.Location = new System.Drawing.Point(8, 446);
            this.ButtonDefault.Name = "ButtonDefault";
            this.ButtonDefault.Size = new System.Drawing.Size(88, 23);
            this.ButtonDefault.TabIndex = 5;
            this.ButtonDefault.Text = "{strDefault}";
            this.ButtonDefault.Click += new System.EventHandler(this.ButtonDefault_Click);
            // 
            // grpHeartbeat
            // 
            grpHeartbeat.Controls.Add(this.chkHeartbeatRecording);
            grpHeartbeat.Controls.Add(this.chkHeartbeatConsole);
            grpHeartbeat.Controls.Add(this.chkHeartbeatSend);
            grpHeartbeat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            grpHeartbeat.Location = new System.Drawing.Point(184, 361);
            grpHeartbeat.Name = "grpHeartbeat";
            grpHeartbeat.Size = new System.Drawing.Size(239, 79);
            grpHeartbeat.TabIndex = 4;
            grpHeartbeat.TabStop = false;
            grpHeartbeat.Text = "{strSettingsHeartbeat}";
            // 
            // chkHeartbeatRecording
            // 
            this.chkHeartbeatRecording.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkHeartbeatRecording.Location = new System.Drawing.Point(8, 54);
            this.chkHeartbeatRecording.Name = "chkHeartbeatRecording";
            this.chkHeartbeatRecording.Size = new System.Drawing.Size(224, 20);
            this.chkHeartbeatRecording.TabIndex = 2;
            this.chkHeartbeatRecording.Text = "{strSettingsHeartbeatRecording}";
            // 
            // chkHeartbeatConsole
            // 
            this.chkHeartbeatConsole.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkHeartbeatConsole.Location = new System.Drawing.Point(8, 34);
            this.chkHeartbeatConsole.Name = "chkHeartbeatConsole";
            this.chkHeartbeatConsole.Size = new System.Drawing.Size(224, 20);
            this.chkHeartbeatConsole.TabIndex = 1;
            this.chkHeartbeatConsole.Text = "{strSettingsHeartbeatConsole}";
            // 
            // chkHeartbeatSend
            // 
            this.chkHeartbeatSend.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkHeartbeatSend.Location = new System.Drawing.Point(8, 14);
            this.chkHeartbeatSend.Name = "chkHeartbeatSend";
            this.chkHeartbeatSend.Size = new System.Drawing.Size(224, 20);
            this.chkHeartbeatSend.TabIndex = 0;
            this.chkHeartbeatSend.Text = "{strSettingsHeartbeatSend}";
            // 
            // FormSettings
            // 
            this.AcceptButton = this.ButtonOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(430, 475);
            this.Controls.Add(grpHeartbeat);
            this.Controls.Add(this.ButtonDefault);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOk);
            this.Controls.Add(this.GroupBoxUiConfig);
            this.Controls.Add(this.GroupBoxConsole);
            this.Controls.Add(this.GroupBoxFaultTolerance);
            this.Controls.Add(this.GroupBoxMgmtPrefs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormSettings";
            this.Text = "{strSettingsTitle}";
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.GroupBoxMgmtPrefs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumKeyExTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumAuditAlarmsPeriod)).EndInit();
            this.GroupBoxFaultTolerance.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumNumRetries)).EndInit();
            this.GroupBoxConsole.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumBufferCapacity)).EndInit();
            this.GroupBoxUiConfig.ResumeLayout(false);
            grpHeartbeat.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		private void FormSettings_Load(object pSender, System.EventArgs e)
		{
			PopulateSupressBox();
			// Must follow PopulateSupressBox, because LoadSettings finds list indices through
			// _idToListItem, which that call builds.
			LoadSettings(Settings.Current);
		}
		private void ButtonOk_Click(object pSender, System.EventArgs e)
		{
			// Writes into the live Settings.Current and persists it before the dialog closes.
			SaveSettings(Settings.Current);
			Close();
		}

		private void ButtonCancel_Click(object pSender, System.EventArgs e)
		{
			Close();
		}
		#endregion

		/// <summary>
		/// Scans three id ranges, from 0, from 0x8000 and from 0x8010. Each range stops at the
		/// first id that has no nice name, so a gap hides every later id in that range. Ids in the
		/// first range are labelled in decimal and the others in hex, e.g. "0x8003 - name".
		/// </summary>
		private void PopulateSupressBox()
		{
			_idToListItem = new Dictionary<ushort, int>();
			_listItemToId = new Dictionary<int, ushort>();

			CheckedListBoxSupress.BeginUpdate();
			
			ushort id = 0;
			string niceName;
			int listItem;

			while (id < 0x8000)
			{
				niceName = PcHostGuiCommon.GetNiceName(id);
				if (niceName == null)
				{
					// Message ids are contiguous.
					break;
				}
				// Items.Add returns the new item's index, which is recorded in both maps.
				listItem = CheckedListBoxSupress.Items.Add(id + " - " + niceName);
				_idToListItem[id] = listItem;
				_listItemToId[listItem] = id;
				id++;
			}

			id = 0x8000;
			while (id < 0x8010)
			{
				// Message ids are contiguous.
				niceName = PcHostGuiCommon.GetNiceName(id);
				if (niceName == null)
				{
					break;
				}
				listItem = CheckedListBoxSupress.Items.Add("0x" + id.ToString("X") + " - " + niceName);
				_idToListItem[id] = listItem;
				_listItemToId[listItem] = id;
				id++;
			}
			
			id = 0x8010;
			// The bound is below 0xFFFF, so id 0xFFFF is never queried and the ushort cannot wrap
			// past it back to 0.
			while (id < 0xFFFF)
			{
				// Message ids are contiguous.
				niceName = PcHostGuiCommon.GetNiceName(id);
				if (niceName == null)
				{
					break;
				}
				listItem = CheckedListBoxSupress.Items.Add("0x" + id.ToString("X") + " - " + niceName);
				_idToListItem[id] = listItem;
				_listItemToId[listItem] = id;
				id++;
				
			}
			
			CheckedListBoxSupress.EndUpdate();
		}

		private void LoadSettings(Settings pSettings)
		{
			CheckBoxAuditAlarms.Checked = pSettings.AuditAlarms;
			// NumericUpDown.Value throws ArgumentOutOfRangeException for values outside Minimum (0
			// here) to Maximum (60000 here). A stored period outside that range fails the load.
			NumAuditAlarmsPeriod.Value = (decimal)pSettings.AuditAlarmsPeriod;
			CheckBoxAuthenticateLinks.Checked = pSettings.AuthenticateLinks;
			CheckBoxEnableSlasOnDisc.Checked = pSettings.EnableSlasOnDiscovery;
			// Set before the stuffing box because a change here raises CheckedChanged, which
			// enables or clears that box. The stored stuffing value is then applied on the next
			// line.
			CheckBoxEnableOltAfterBoot.Checked = pSettings.EnableOltAfterBoot;
			CheckBoxEnableStuffingOnOltEnable.Checked = pSettings.EnableVlanStuffingOnOltEnable;
			CheckBoxSetKeyExTimerOnDisc.Checked = pSettings.SetKeyExchangeTimerOnDiscovery;
			NumKeyExTimer.Value = (decimal)pSettings.KeyExchangeTimer;
			NumNumRetries.Value = (decimal)pSettings.NumRetries;
			NumBufferCapacity.Value = (decimal)pSettings.BufferCapacity;
			CheckBoxLogAlarmAudits.Checked = pSettings.LogAlarmAudits;
			CheckBoxLogStatsGathering.Checked = pSettings.LogStatsGathering;
			CheckBoxLogGpioAlerts.Checked = pSettings.LogGpioChangeAlerts;

			CheckedListBoxSupress.BeginUpdate();

			int i;

			// Clears every check first so that a reload through Default does not keep checks left
			// from the previous load.
			for (i = 0; i < CheckedListBoxSupress.Items.Count; ++i)
			{
				CheckedListBoxSupress.SetItemChecked(i, false);
			}

			int listItem;

			foreach (ushort id in pSettings.SupressedMessageIds)
			{
				// Ids with no list item, such as those after a gap, are skipped silently, and
				// SaveSettings will not write them back.
				if (_idToListItem.ContainsKey(id))
				{
					listItem = _idToListItem[id];
					CheckedListBoxSupress.SetItemChecked(listItem, true);
				}
			}

			CheckedListBoxSupress.EndUpdate();

			CheckBoxRememberSelectedTabs.Checked = pSettings.RememberSelectedTabs;
			CheckBoxRememberWindowPositions.Checked = pSettings.RememberWindowPositions;
			CheckBoxRememberWindowSizes.Checked = pSettings.RememberWindowSizes;

			chkHeartbeatSend.Checked = pSettings.SendHeartbeat;
			chkHeartbeatConsole.Checked = pSettings.SuppressHeartbeatConsole;
			chkHeartbeatRecording.Checked = pSettings.SuppressHeartbeatRecording;


			// Keeps the settings' own AuthDb reference. ButtonAuthDb_Click may later swap it for
			// the dialog's result.
			_authDb = pSettings.AuthDb;
		}
	
		private void SaveSettings(Settings pSettings)
		{
			pSettings.AuditAlarms = CheckBoxAuditAlarms.Checked;
			pSettings.AuditAlarmsPeriod = (int)NumAuditAlarmsPeriod.Value;
			pSettings.AuthenticateLinks = CheckBoxAuthenticateLinks.Checked;
			pSettings.EnableSlasOnDiscovery = CheckBoxEnableSlasOnDisc.Checked;
			pSettings.EnableOltAfterBoot = CheckBoxEnableOltAfterBoot.Checked;
			pSettings.EnableVlanStuffingOnOltEnable = CheckBoxEnableStuffingOnOltEnable.Checked;
			pSettings.SetKeyExchangeTimerOnDiscovery = CheckBoxSetKeyExTimerOnDisc.Checked;
			pSettings.KeyExchangeTimer = (int)NumKeyExTimer.Value;
			pSettings.NumRetries = (int)NumNumRetries.Value;
			pSettings.BufferCapacity = (int)NumBufferCapacity.Value;
			pSettings.LogAlarmAudits = CheckBoxLogAlarmAudits.Checked;
			pSettings.LogStatsGathering = CheckBoxLogStatsGathering.Checked;
			pSettings.LogGpioChangeAlerts = CheckBoxLogGpioAlerts.Checked;

			List<ushort> supressedMessageIds = new List<ushort>();

			// Checked indices come back in list order, so saved ids are ordered by range and then
			// by id, not by the order they were checked.
			foreach (int listItem in CheckedListBoxSupress.CheckedIndices)
			{
				if (_listItemToId.ContainsKey(listItem))
				{
					supressedMessageIds.Add(_listItemToId[listItem]);
				}
			}
			// Replaces the whole list, so any stored id missing from the check list is dropped on
			// save.
			pSettings.SupressedMessageIds = supressedMessageIds;

			pSettings.RememberSelectedTabs = CheckBoxRememberSelectedTabs.Checked;
			pSettings.RememberWindowPositions = CheckBoxRememberWindowPositions.Checked;
			pSettings.RememberWindowSizes = CheckBoxRememberWindowSizes.Checked;

			pSettings.SendHeartbeat = chkHeartbeatSend.Checked;
			pSettings.SuppressHeartbeatConsole = chkHeartbeatConsole.Checked;
			pSettings.SuppressHeartbeatRecording = chkHeartbeatRecording.Checked;

			pSettings.AuthDb = _authDb;

			// Persists only after every field above has been assigned.
			pSettings.Save();
		}

		/// <summary>
		/// Stuffing can only be chosen while OLT-after-boot is checked. Unchecking it also clears
		/// stuffing, so SaveSettings stores false for it.
		/// </summary>
		private void CheckBoxEnableOltAfterBoot_CheckedChanged(object pSender, System.EventArgs e)
		{
			bool enabled = CheckBoxEnableOltAfterBoot.Checked;
			CheckBoxEnableStuffingOnOltEnable.Enabled = enabled;
			if (!enabled)
			{
				CheckBoxEnableStuffingOnOltEnable.Checked = false;
			}
		}

		/// <summary>
		/// Only refreshes the controls, including the auth database and suppression checks. Nothing
		/// is stored unless OK is pressed afterwards.
		/// </summary>
		private void ButtonDefault_Click(object pSender, System.EventArgs e)
		{
			LoadSettings(Settings.Default);
		}

		/// <summary>
		/// The child dialog receives the current _authDb, and its result is taken only on OK.
		/// Cancelling keeps the previous database.
		/// </summary>
		private void ButtonAuthDb_Click(object pSender, System.EventArgs e)
		{
			FormAuthDb form = new FormAuthDb();
			Loc.ProcessControlText(form);
			form.AuthDb = _authDb;
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				_authDb = form.AuthDb;
			}
		}

		/// <summary>
		/// ButtonAuthDb starts disabled. A true AuthenticateLinks value set in LoadSettings raises
		/// this handler and enables it.
		/// </summary>
		private void CheckBoxAuthenticateLinks_CheckedChanged(object pSender, System.EventArgs e)
		{
			ButtonAuthDb.Enabled = CheckBoxAuthenticateLinks.Checked;
		}
	}
}
