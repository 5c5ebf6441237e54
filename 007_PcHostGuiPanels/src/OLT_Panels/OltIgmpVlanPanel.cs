/*
 * Edits an OLT IGMP VLAN template: an FCFS pool size with alarm set and clear levels, plus up to
 * eight VLAN entries, each with network and EPON VIDs, min and max bandwidth, alarm levels and a
 * default per-channel bandwidth. Bandwidth spinners show Mbps or Kbps, and SetRealSpinnerValue and
 * GetRealSpinnerValue convert to and from the template's scale. RevertWidgets copies the template
 * into the widgets. Change handlers then write each edit back into _t. _suspendEvents is raised
 * while code fills the widgets, so those handlers do not write the loaded values straight back.
 */
using System;
using System.Windows.Forms;
using Utilities;
using SharedControls;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
	/// <summary>
	/// FinishConstruction must run before the panel is shown, because the template constructor does
	/// not build the widgets.
	/// </summary>
	public class OltIgmpVlanPanel : TemplatedControl
	{
		#region Widgets
		private Label LabelUnits;
		private ComboBox ComboBoxUnits;
		private SpinnerWithUnits SpinnerNumVlans;
		private Label LabelNumVlans;
		private GroupBox GroupBoxFcfs;
		private SpinnerWithUnits SpinnerFcfsAlarmClearLevel;
		private Label LabelFcfsAlarmClearLevel;
		private SpinnerWithUnits SpinnerFcfsPoolSize;
		private Label LabelFcfsAlarmSetLevel;
		private SpinnerWithUnits SpinnerFcfsAlarmSetLevel;
		private Label LabelFcfsPoolSize;
		private GroupBox GroupBoxIgmpVlans;
		private TreeBox TreeBoxVid;
		private Panel PanelVid;
		private Label LabelVidAlarmHint;
		private Label LabelVidDefaultPerChannelBwHint;
		private SpinnerWithUnits SpinnerVidDefaultPerChannelBw;
		private Label LabelDefaultPerChannelBw;
		private Label LabelVidAlarmClearLevel;
		private SpinnerWithUnits SpinnerVidAlarmClearLevel;
		private Label LabelVidAlarmSetLevel;
		private SpinnerWithUnits SpinnerVidAlarmSetLevel;
		private Label LabelResult;
		private VlanControl VlanEpon;
		private Label LabelEponVid;
		private VlanControl VlanNw;
		private Label LabelNwVid;
		private Label LabelSla;
		private Label LabelVidMaxBw;
		private SpinnerWithUnits SpinnerVidMaxBw;
		private Label LabelVidMinBw;
		private SpinnerWithUnits SpinnerVidMinBw;
		#endregion

		/// <summary>
		/// Template being edited; every change handler writes into it directly.
		/// </summary>
		OltIgmpVlanTemplate _t;

		/// <summary>
		/// Every spinner whose scale follows the Kbps/Mbps selector; SpinnerNumVlans is left out
		/// because it counts VLANs.
		/// </summary>
		private SpinnerWithUnits[] _bwSpinners;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public OltIgmpVlanPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary>
		/// Leaves the widgets unbuilt; FinishConstruction creates them later.
		/// </summary>
		public OltIgmpVlanPanel(OltIgmpVlanTemplate pTemplate)
		{
			_t = pTemplate;
		}

		override public void FinishConstruction()
		{
			InitializeComponent();

			// Built only after InitializeComponent, since the array holds the spinner instances it
			// creates.
			_bwSpinners = new SpinnerWithUnits[]{ SpinnerFcfsPoolSize, SpinnerFcfsAlarmSetLevel, SpinnerFcfsAlarmClearLevel,
													 SpinnerVidMinBw, SpinnerVidMaxBw, SpinnerVidAlarmSetLevel, SpinnerVidAlarmClearLevel,
													 SpinnerVidDefaultPerChannelBw };
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.SpinnerNumVlans = new SharedControls.SpinnerWithUnits();
			this.LabelNumVlans = new System.Windows.Forms.Label();
			this.GroupBoxFcfs = new System.Windows.Forms.GroupBox();
			this.SpinnerFcfsAlarmClearLevel = new SharedControls.SpinnerWithUnits();
			this.LabelFcfsAlarmClearLevel = new System.Windows.Forms.Label();
			this.SpinnerFcfsPoolSize = new SharedControls.SpinnerWithUnits();
			this.LabelFcfsAlarmSetLevel = new System.Windows.Forms.Label();
			this.SpinnerFcfsAlarmSetLevel = new SharedControls.SpinnerWithUnits();
			this.LabelFcfsPoolSize = new System.Windows.Forms.Label();
			this.LabelUnits = new System.Windows.Forms.Label();
			this.ComboBoxUnits = new System.Windows.Forms.ComboBox();
			this.GroupBoxIgmpVlans = new System.Windows.Forms.GroupBox();
			this.PanelVid = new System.Windows.Forms.Panel();
			this.LabelSla = new System.Windows.Forms.Label();
			this.LabelVidMaxBw = new System.Windows.Forms.Label();
			this.SpinnerVidMaxBw = new SharedControls.SpinnerWithUnits();
			this.SpinnerVidMinBw = new SharedControls.SpinnerWithUnits();
			this.LabelVidMinBw = new System.Windows.Forms.Label();
			this.LabelVidAlarmHint = new System.Windows.Forms.Label();
			this.LabelVidDefaultPerChannelBwHint = new System.Windows.Forms.Label();
			this.SpinnerVidDefaultPerChannelBw = new SharedControls.SpinnerWithUnits();
			this.LabelDefaultPerChannelBw = new System.Windows.Forms.Label();
			this.LabelVidAlarmClearLevel = new System.Windows.Forms.Label();
			this.SpinnerVidAlarmClearLevel = new SharedControls.SpinnerWithUnits();
			this.LabelVidAlarmSetLevel = new System.Windows.Forms.Label();
			this.SpinnerVidAlarmSetLevel = new SharedControls.SpinnerWithUnits();
			this.LabelResult = new System.Windows.Forms.Label();
			this.VlanEpon = new Utilities.VlanControl();
			this.LabelEponVid = new System.Windows.Forms.Label();
			this.VlanNw = new Utilities.VlanControl();
			this.LabelNwVid = new System.Windows.Forms.Label();
			this.TreeBoxVid = new SharedControls.TreeBox();
			this.GroupBoxFcfs.SuspendLayout();
			this.GroupBoxIgmpVlans.SuspendLayout();
			this.PanelVid.SuspendLayout();
			this.SuspendLayout();
			// 
			// SpinnerNumVlans
			// 
			this.SpinnerNumVlans.Location = new System.Drawing.Point(116, 4);
			this.SpinnerNumVlans.Maximum = new System.Decimal(new int[] {
																			8,
																			0,
																			0,
																			0});
			this.SpinnerNumVlans.Minimum = new System.Decimal(new int[] {
																			0,
																			0,
																			0,
																			0});
			this.SpinnerNumVlans.Multiplier = new System.Decimal(new int[] {
																			   0,
																			   0,
																			   0,
																			   0});
			this.SpinnerNumVlans.Name = "SpinnerNumVlans";
			this.SpinnerNumVlans.Size = new System.Drawing.Size(80, 20);
			this.SpinnerNumVlans.TabIndex = 0;
			this.SpinnerNumVlans.ThousandsSeparator = true;
			this.SpinnerNumVlans.UnitsLabelWidth = 0;
			this.SpinnerNumVlans.Value = new System.Decimal(new int[] {
																		  0,
																		  0,
																		  0,
																		  0});
			this.SpinnerNumVlans.ValueChanged += new System.EventHandler(this.SpinnerNumVlans_ValueChanged);
			// 
			// LabelNumVlans
			// 
			this.LabelNumVlans.Location = new System.Drawing.Point(4, 4);
			this.LabelNumVlans.Name = "LabelNumVlans";
			this.LabelNumVlans.Size = new System.Drawing.Size(106, 20);
			this.LabelNumVlans.TabIndex = 0;
			this.LabelNumVlans.Text = "{strOltIgmpVlanNumVlans}:";
			this.LabelNumVlans.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// GroupBoxFcfs
			// 
			this.GroupBoxFcfs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.GroupBoxFcfs.Controls.Add(this.SpinnerFcfsAlarmClearLevel);
			this.GroupBoxFcfs.Controls.Add(this.LabelFcfsAlarmClearLevel);
			this.GroupBoxFcfs.Controls.Add(this.SpinnerFcfsPoolSize);
			this.GroupBoxFcfs.Controls.Add(this.LabelFcfsAlarmSetLevel);
			this.GroupBoxFcfs.Controls.Add(this.SpinnerFcfsAlarmSetLevel);
			this.GroupBoxFcfs.Controls.Add(this.LabelFcfsPoolSize);
			this.GroupBoxFcfs.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxFcfs.Location = new System.Drawing.Point(200, 4);
			this.GroupBoxFcfs.Name = "GroupBoxFcfs";
			this.GroupBoxFcfs.Size = new System.Drawing.Size(292, 92);
			this.GroupBoxFcfs.TabIndex = 2;
			this.GroupBoxFcfs.TabStop = false;
			this.GroupBoxFcfs.Text = "{strOltIgmpVlanFcfs}";
			// 
			// SpinnerFcfsAlarmClearLevel
			// 
			this.SpinnerFcfsAlarmClearLevel.Location = new System.Drawing.Point(112, 64);
			this.SpinnerFcfsAlarmClearLevel.Maximum = new System.Decimal(new int[] {
																					   1000,
																					   0,
																					   0,
																					   0});
			this.SpinnerFcfsAlarmClearLevel.Minimum = new System.Decimal(new int[] {
																					   0,
																					   0,
																					   0,
																					   0});
			this.SpinnerFcfsAlarmClearLevel.Multiplier = new System.Decimal(new int[] {
																						  0,
																						  0,
																						  0,
																						  0});
			this.SpinnerFcfsAlarmClearLevel.Name = "SpinnerFcfsAlarmClearLevel";
			this.SpinnerFcfsAlarmClearLevel.Size = new System.Drawing.Size(120, 20);
			this.SpinnerFcfsAlarmClearLevel.TabIndex = 2;
			this.SpinnerFcfsAlarmClearLevel.ThousandsSeparator = true;
			this.SpinnerFcfsAlarmClearLevel.UnitsLabel = "{strMbps}";
			this.SpinnerFcfsAlarmClearLevel.UnitsLabelWidth = 42;
			this.SpinnerFcfsAlarmClearLevel.Value = new System.Decimal(new int[] {
																					 0,
																					 0,
																					 0,
																					 0});
			this.SpinnerFcfsAlarmClearLevel.ValueChanged += new System.EventHandler(this.SpinnerFcfsAlarmClearLevel_ValueChanged);
			// 
			// LabelFcfsAlarmClearLevel
			// 
			this.LabelFcfsAlarmClearLevel.Location = new System.Drawing.Point(8, 64);
			this.LabelFcfsAlarmClearLevel.Name = "LabelFcfsAlarmClearLevel";
			this.LabelFcfsAlarmClearLevel.Size = new System.Drawing.Size(104, 20);
			this.LabelFcfsAlarmClearLevel.TabIndex = 0;
			this.LabelFcfsAlarmClearLevel.Text = "{strOltIgmpVlanAlmClr}:";
			this.LabelFcfsAlarmClearLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerFcfsPoolSize
			// 
			this.SpinnerFcfsPoolSize.Location = new System.Drawing.Point(112, 16);
			this.SpinnerFcfsPoolSize.Maximum = new System.Decimal(new int[] {
																				1000,
																				0,
																				0,
																				0});
			this.SpinnerFcfsPoolSize.Minimum = new System.Decimal(new int[] {
																				0,
																				0,
																				0,
																				0});
			this.SpinnerFcfsPoolSize.Multiplier = new System.Decimal(new int[] {
																				   0,
																				   0,
																				   0,
																				   0});
			this.SpinnerFcfsPoolSize.Name = "SpinnerFcfsPoolSize";
			this.SpinnerFcfsPoolSize.Size = new System.Drawing.Size(120, 20);
			this.SpinnerFcfsPoolSize.TabIndex = 0;
			this.SpinnerFcfsPoolSize.ThousandsSeparator = true;
			this.SpinnerFcfsPoolSize.UnitsLabel = "{strMbps}";
			this.SpinnerFcfsPoolSize.UnitsLabelWidth = 42;
			this.SpinnerFcfsPoolSize.Value = new System.Decimal(new int[] {
																			  0,
																			  0,
																			  0,
																			  0});
			this.SpinnerFcfsPoolSize.ValueChanged += new System.EventHandler(this.SpinnerFcfsPoolSize_ValueChanged);
			// 
			// LabelFcfsAlarmSetLevel
			// 
			this.LabelFcfsAlarmSetLevel.Location = new System.Drawing.Point(8, 40);
			this.LabelFcfsAlarmSetLevel.Name = "LabelFcfsAlarmSetLevel";
			this.LabelFcfsAlarmSetLevel.Size = new System.Drawing.Size(104, 20);
			this.LabelFcfsAlarmSetLevel.TabIndex = 0;
			this.LabelFcfsAlarmSetLevel.Text = "{strOltIgmpVlanAlmSet}:";
			this.LabelFcfsAlarmSetLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerFcfsAlarmSetLevel
			// 
			this.SpinnerFcfsAlarmSetLevel.Location = new System.Drawing.Point(112, 40);
			this.SpinnerFcfsAlarmSetLevel.Maximum = new System.Decimal(new int[] {
																					 1000,
																					 0,
																					 0,
																					 0});
			this.SpinnerFcfsAlarmSetLevel.Minimum = new System.Decimal(new int[] {
																					 0,
																					 0,
																					 0,
																					 0});
			this.SpinnerFcfsAlarmSetLevel.Multiplier = new System.Decimal(new int[] {
																						0,
																						0,
																						0,
																						0});
			this.SpinnerFcfsAlarmSetLevel.Name = "SpinnerFcfsAlarmSetLevel";
			this.SpinnerFcfsAlarmSetLevel.Size = new System.Drawing.Size(120, 20);
			this.SpinnerFcfsAlarmSetLevel.TabIndex = 1;
			this.SpinnerFcfsAlarmSetLevel.ThousandsSeparator = true;
			this.SpinnerFcfsAlarmSetLevel.UnitsLabel = "{strMbps}";
			this.SpinnerFcfsAlarmSetLevel.UnitsLabelWidth = 42;
			this.SpinnerFcfsAlarmSetLevel.Value = new System.Decimal(new int[] {
																				   0,
																				   0,
																				   0,
																				   0});
			this.SpinnerFcfsAlarmSetLevel.ValueChanged += new System.EventHandler(this.SpinnerFcfsAlarmSetLevel_ValueChanged);
			// 
			// LabelFcfsPoolSize
			// 
			this.LabelFcfsPoolSize.Location = new System.Drawing.Point(8, 16);
			this.LabelFcfsPoolSize.Name = "LabelFcfsPoolSize";
			this.LabelFcfsPoolSize.Size = new System.Drawing.Size(56, 20);
			this.LabelFcfsPoolSize.TabIndex = 0;
			this.LabelFcfsPoolSize.Text = "{strOltIgmpVlanFcfsSize}:";
			this.LabelFcfsPoolSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelUnits
			// 
			this.LabelUnits.Location = new System.Drawing.Point(4, 28);
			this.LabelUnits.Name = "LabelUnits";
			this.LabelUnits.Size = new System.Drawing.Size(112, 20);
			this.LabelUnits.TabIndex = 0;
			this.LabelUnits.Text = "{strOltIgmpVlanNumUnits}";
			this.LabelUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxUnits
			// 
			this.ComboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxUnits.Items.AddRange(new object[] {
															   "{strKbps}",
															   "{strMbps}"});
			this.ComboBoxUnits.Location = new System.Drawing.Point(116, 28);
			this.ComboBoxUnits.Name = "ComboBoxUnits";
			this.ComboBoxUnits.Size = new System.Drawing.Size(80, 21);
			this.ComboBoxUnits.TabIndex = 1;
			this.ComboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.ComboBoxUnits_SelectedIndexChanged);
			// 
			// GroupBoxIgmpVlans
			// 
			this.GroupBoxIgmpVlans.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.GroupBoxIgmpVlans.Controls.Add(this.PanelVid);
			this.GroupBoxIgmpVlans.Controls.Add(this.TreeBoxVid);
			this.GroupBoxIgmpVlans.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxIgmpVlans.Location = new System.Drawing.Point(4, 100);
			this.GroupBoxIgmpVlans.Name = "GroupBoxIgmpVlans";
			this.GroupBoxIgmpVlans.Size = new System.Drawing.Size(488, 248);
			this.GroupBoxIgmpVlans.TabIndex = 3;
			this.GroupBoxIgmpVlans.TabStop = false;
			this.GroupBoxIgmpVlans.Text = "{strOltIgmpVlanIgmpVlans}";
			// 
			// PanelVid
			// 
			this.PanelVid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.PanelVid.Controls.Add(this.LabelSla);
			this.PanelVid.Controls.Add(this.LabelVidMaxBw);
			this.PanelVid.Controls.Add(this.SpinnerVidMaxBw);
			this.PanelVid.Controls.Add(this.LabelVidMinBw);
			this.PanelVid.Controls.Add(this.SpinnerVidMinBw);
			this.PanelVid.Controls.Add(this.LabelVidAlarmHint);
			this.PanelVid.Controls.Add(this.LabelVidDefaultPerChannelBwHint);
			this.PanelVid.Controls.Add(this.SpinnerVidDefaultPerChannelBw);
			this.PanelVid.Controls.Add(this.LabelDefaultPerChannelBw);
			this.PanelVid.Controls.Add(this.LabelVidAlarmClearLevel);
			this.PanelVid.Controls.Add(this.SpinnerVidAlarmClearLevel);
			this.PanelVid.Controls.Add(this.LabelVidAlarmSetLevel);
			this.PanelVid.Controls.Add(this.SpinnerVidAlarmSetLevel);
			this.PanelVid.Controls.Add(this.LabelResult);
			this.PanelVid.Controls.Add(this.VlanEpon);
			this.PanelVid.Controls.Add(this.LabelEponVid);
			this.PanelVid.Controls.Add(this.VlanNw);
			this.PanelVid.Controls.Add(this.LabelNwVid);
			this.PanelVid.Location = new System.Drawing.Point(96, 16);
			this.PanelVid.Name = "PanelVid";
			this.PanelVid.Size = new System.Drawing.Size(388, 224);
			this.PanelVid.TabIndex = 1;
			this.PanelVid.Visible = false;
			// 
			// LabelSla
			// 
			this.LabelSla.Location = new System.Drawing.Point(0, 88);
			this.LabelSla.Name = "LabelSla";
			this.LabelSla.Size = new System.Drawing.Size(40, 48);
			this.LabelSla.TabIndex = 0;
			this.LabelSla.Text = "{strOltIgmpVlanSla}:";
			this.LabelSla.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelVidMaxBw
			// 
			this.LabelVidMaxBw.Location = new System.Drawing.Point(48, 112);
			this.LabelVidMaxBw.Name = "LabelVidMaxBw";
			this.LabelVidMaxBw.Size = new System.Drawing.Size(64, 20);
			this.LabelVidMaxBw.TabIndex = 0;
			this.LabelVidMaxBw.Text = "{strOltIgmpVlanSlaMax}:";
			this.LabelVidMaxBw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerVidMaxBw
			// 
			this.SpinnerVidMaxBw.Location = new System.Drawing.Point(112, 112);
			this.SpinnerVidMaxBw.LowerBound = this.SpinnerVidMinBw;
			this.SpinnerVidMaxBw.Maximum = new System.Decimal(new int[] {
																			1000,
																			0,
																			0,
																			0});
			this.SpinnerVidMaxBw.Minimum = new System.Decimal(new int[] {
																			0,
																			0,
																			0,
																			0});
			this.SpinnerVidMaxBw.Multiplier = new System.Decimal(new int[] {
																			   0,
																			   0,
																			   0,
																			   0});
			this.SpinnerVidMaxBw.Name = "SpinnerVidMaxBw";
			this.SpinnerVidMaxBw.Size = new System.Drawing.Size(120, 20);
			this.SpinnerVidMaxBw.TabIndex = 3;
			this.SpinnerVidMaxBw.ThousandsSeparator = true;
			this.SpinnerVidMaxBw.UnitsLabel = "{strMbps}";
			this.SpinnerVidMaxBw.UnitsLabelWidth = 42;
			this.SpinnerVidMaxBw.Value = new System.Decimal(new int[] {
																		  0,
																		  0,
																		  0,
																		  0});
			this.SpinnerVidMaxBw.ValueChanged += new System.EventHandler(this.SpinnerVidMaxBw_ValueChanged);
			// 
			// SpinnerVidMinBw
			// 
			this.SpinnerVidMinBw.Location = new System.Drawing.Point(112, 88);
			this.SpinnerVidMinBw.Maximum = new System.Decimal(new int[] {
																			1000,
																			0,
																			0,
																			0});
			this.SpinnerVidMinBw.Minimum = new System.Decimal(new int[] {
																			0,
																			0,
																			0,
																			0});
			this.SpinnerVidMinBw.Multiplier = new System.Decimal(new int[] {
																			   0,
																			   0,
																			   0,
																			   0});
			this.SpinnerVidMinBw.Name = "SpinnerVidMinBw";
			this.SpinnerVidMinBw.Size = new System.Drawing.Size(120, 20);
			this.SpinnerVidMinBw.TabIndex = 2;
			this.SpinnerVidMinBw.ThousandsSeparator = true;
			this.SpinnerVidMinBw.UnitsLabel = "{strMbps}";
			this.SpinnerVidMinBw.UnitsLabelWidth = 42;
			this.SpinnerVidMinBw.UpperBound = this.SpinnerVidMaxBw;
			this.SpinnerVidMinBw.Value = new System.Decimal(new int[] {
																		  0,
																		  0,
																		  0,
																		  0});
			this.SpinnerVidMinBw.ValueChanged += new System.EventHandler(this.SpinnerVidMinBw_ValueChanged);
			// 
			// LabelVidMinBw
			// 
			this.LabelVidMinBw.Location = new System.Drawing.Point(48, 88);
			this.LabelVidMinBw.Name = "LabelVidMinBw";
			this.LabelVidMinBw.Size = new System.Drawing.Size(64, 20);
			this.LabelVidMinBw.TabIndex = 0;
			this.LabelVidMinBw.Text = "{strOltIgmpVlanSlaMin}:";
			this.LabelVidMinBw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelVidAlarmHint
			// 
			this.LabelVidAlarmHint.Location = new System.Drawing.Point(256, 152);
			this.LabelVidAlarmHint.Name = "LabelVidAlarmHint";
			this.LabelVidAlarmHint.Size = new System.Drawing.Size(88, 20);
			this.LabelVidAlarmHint.TabIndex = 0;
			this.LabelVidAlarmHint.Text = "{strOltIgmpVlanAlmDisabled}";
			this.LabelVidAlarmHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelVidDefaultPerChannelBwHint
			// 
			this.LabelVidDefaultPerChannelBwHint.Location = new System.Drawing.Point(256, 200);
			this.LabelVidDefaultPerChannelBwHint.Name = "LabelVidDefaultPerChannelBwHint";
			this.LabelVidDefaultPerChannelBwHint.Size = new System.Drawing.Size(128, 20);
			this.LabelVidDefaultPerChannelBwHint.TabIndex = 0;
			this.LabelVidDefaultPerChannelBwHint.Text = "{strOltIgmpVlanDiscardByDef}";
			this.LabelVidDefaultPerChannelBwHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerVidDefaultPerChannelBw
			// 
			this.SpinnerVidDefaultPerChannelBw.Location = new System.Drawing.Point(136, 200);
			this.SpinnerVidDefaultPerChannelBw.Maximum = new System.Decimal(new int[] {
																						  1000,
																						  0,
																						  0,
																						  0});
			this.SpinnerVidDefaultPerChannelBw.Minimum = new System.Decimal(new int[] {
																						  0,
																						  0,
																						  0,
																						  0});
			this.SpinnerVidDefaultPerChannelBw.Multiplier = new System.Decimal(new int[] {
																							 0,
																							 0,
																							 0,
																							 0});
			this.SpinnerVidDefaultPerChannelBw.Name = "SpinnerVidDefaultPerChannelBw";
			this.SpinnerVidDefaultPerChannelBw.Size = new System.Drawing.Size(120, 20);
			this.SpinnerVidDefaultPerChannelBw.TabIndex = 6;
			this.SpinnerVidDefaultPerChannelBw.ThousandsSeparator = true;
			this.SpinnerVidDefaultPerChannelBw.UnitsLabel = "{strMbps}";
			this.SpinnerVidDefaultPerChannelBw.UnitsLabelWidth = 42;
			this.SpinnerVidDefaultPerChannelBw.Value = new System.Decimal(new int[] {
																						0,
																						0,
																						0,
																						0});
			this.SpinnerVidDefaultPerChannelBw.ValueChanged += new System.EventHandler(this.SpinnerVidDefaultPerChannelBw_ValueChanged);
			// 
			// LabelDefaultPerChannelBw
			// 
			this.LabelDefaultPerChannelBw.Location = new System.Drawing.Point(0, 200);
			this.LabelDefaultPerChannelBw.Name = "LabelDefaultPerChannelBw";
			this.LabelDefaultPerChannelBw.Size = new System.Drawing.Size(136, 20);
			this.LabelDefaultPerChannelBw.TabIndex = 0;
			this.LabelDefaultPerChannelBw.Text = "{strOltIgmpVlanDefaultPcBw}";
			this.LabelDefaultPerChannelBw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelVidAlarmClearLevel
			// 
			this.LabelVidAlarmClearLevel.Location = new System.Drawing.Point(0, 176);
			this.LabelVidAlarmClearLevel.Name = "LabelVidAlarmClearLevel";
			this.LabelVidAlarmClearLevel.Size = new System.Drawing.Size(136, 20);
			this.LabelVidAlarmClearLevel.TabIndex = 0;
			this.LabelVidAlarmClearLevel.Text = "{strOltIgmpVlanAlmClr}";
			this.LabelVidAlarmClearLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerVidAlarmClearLevel
			// 
			this.SpinnerVidAlarmClearLevel.Location = new System.Drawing.Point(136, 176);
			this.SpinnerVidAlarmClearLevel.Maximum = new System.Decimal(new int[] {
																					  1000,
																					  0,
																					  0,
																					  0});
			this.SpinnerVidAlarmClearLevel.Minimum = new System.Decimal(new int[] {
																					  0,
																					  0,
																					  0,
																					  0});
			this.SpinnerVidAlarmClearLevel.Multiplier = new System.Decimal(new int[] {
																						 0,
																						 0,
																						 0,
																						 0});
			this.SpinnerVidAlarmClearLevel.Name = "SpinnerVidAlarmClearLevel";
			this.SpinnerVidAlarmClearLevel.Size = new System.Drawing.Size(120, 20);
			this.SpinnerVidAlarmClearLevel.TabIndex = 5;
			this.SpinnerVidAlarmClearLevel.ThousandsSeparator = true;
			this.SpinnerVidAlarmClearLevel.UnitsLabel = "{strMbps}";
			this.SpinnerVidAlarmClearLevel.UnitsLabelWidth = 42;
			this.SpinnerVidAlarmClearLevel.Value = new System.Decimal(new int[] {
																					0,
																					0,
																					0,
																					0});
			this.SpinnerVidAlarmClearLevel.ValueChanged += new System.EventHandler(this.SpinnerVidAlarmClearLevel_ValueChanged);
			// 
			// LabelVidAlarmSetLevel
			// 
			this.LabelVidAlarmSetLevel.Location = new System.Drawing.Point(0, 152);
			this.LabelVidAlarmSetLevel.Name = "LabelVidAlarmSetLevel";
			this.LabelVidAlarmSetLevel.Size = new System.Drawing.Size(136, 20);
			this.LabelVidAlarmSetLevel.TabIndex = 0;
			this.LabelVidAlarmSetLevel.Text = "{strOltIgmpVlanAlmSet}";
			this.LabelVidAlarmSetLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerVidAlarmSetLevel
			// 
			this.SpinnerVidAlarmSetLevel.Location = new System.Drawing.Point(136, 152);
			this.SpinnerVidAlarmSetLevel.Maximum = new System.Decimal(new int[] {
																					1000,
																					0,
																					0,
																					0});
			this.SpinnerVidAlarmSetLevel.Minimum = new System.Decimal(new int[] {
																					0,
																					0,
																					0,
																					0});
			this.SpinnerVidAlarmSetLevel.Multiplier = new System.Decimal(new int[] {
																					   0,
																					   0,
																					   0,
																					   0});
			this.SpinnerVidAlarmSetLevel.Name = "SpinnerVidAlarmSetLevel";
			this.SpinnerVidAlarmSetLevel.Size = new System.Drawing.Size(120, 20);
			this.SpinnerVidAlarmSetLevel.TabIndex = 4;
			this.SpinnerVidAlarmSetLevel.ThousandsSeparator = true;
			this.SpinnerVidAlarmSetLevel.UnitsLabel = "{strMbps}";
			this.SpinnerVidAlarmSetLevel.UnitsLabelWidth = 42;
			this.SpinnerVidAlarmSetLevel.Value = new System.Decimal(new int[] {
																				  0,
																				  0,
																				  0,
																				  0});
			this.SpinnerVidAlarmSetLevel.ValueChanged += new System.EventHandler(this.SpinnerVidAlarmSetLevel_ValueChanged);
			// 
			// LabelResult
			// 
			this.LabelResult.Location = new System.Drawing.Point(0, 48);
			this.LabelResult.Name = "LabelResult";
			this.LabelResult.Size = new System.Drawing.Size(384, 20);
			this.LabelResult.TabIndex = 0;
			this.LabelResult.Text = "{strOltIgmpVlanResult0}";
			this.LabelResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// VlanEpon
			// 
			this.VlanEpon.IntCos = ((System.Byte)(0));
			this.VlanEpon.IntMaxVid = ((System.UInt16)(4095));
			this.VlanEpon.IntMinVid = ((System.UInt16)(0));
			this.VlanEpon.IntValue = ((System.UInt16)(0));
			this.VlanEpon.IntVid = ((System.UInt16)(0));
			this.VlanEpon.Location = new System.Drawing.Point(264, 0);
			this.VlanEpon.Name = "VlanEpon";
			this.VlanEpon.Size = new System.Drawing.Size(120, 36);
			this.VlanEpon.TabIndex = 1;
			this.VlanEpon.ValueChanged += new System.EventHandler(this.VlanEpon_ValueChanged);
			// 
			// LabelEponVid
			// 
			this.LabelEponVid.Location = new System.Drawing.Point(192, 16);
			this.LabelEponVid.Name = "LabelEponVid";
			this.LabelEponVid.Size = new System.Drawing.Size(72, 20);
			this.LabelEponVid.TabIndex = 0;
			this.LabelEponVid.Text = "{strOltIgmpVlanEponVlan}:";
			this.LabelEponVid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// VlanNw
			// 
			this.VlanNw.IntCos = ((System.Byte)(0));
			this.VlanNw.IntMaxVid = ((System.UInt16)(4095));
			this.VlanNw.IntMinVid = ((System.UInt16)(0));
			this.VlanNw.IntValue = ((System.UInt16)(0));
			this.VlanNw.IntVid = ((System.UInt16)(0));
			this.VlanNw.Location = new System.Drawing.Point(64, 0);
			this.VlanNw.Name = "VlanNw";
			this.VlanNw.Size = new System.Drawing.Size(120, 36);
			this.VlanNw.TabIndex = 0;
			this.VlanNw.ValueChanged += new System.EventHandler(this.VlanNw_ValueChanged);
			// 
			// LabelNwVid
			// 
			this.LabelNwVid.Location = new System.Drawing.Point(0, 16);
			this.LabelNwVid.Name = "LabelNwVid";
			this.LabelNwVid.Size = new System.Drawing.Size(64, 20);
			this.LabelNwVid.TabIndex = 0;
			this.LabelNwVid.Text = "{strOltIgmpVlanNwVlan}:";
			this.LabelNwVid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TreeBoxVid
			// 
			this.TreeBoxVid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.TreeBoxVid.IntegralHeight = false;
			this.TreeBoxVid.Location = new System.Drawing.Point(8, 16);
			this.TreeBoxVid.Name = "treeBox1";
			this.TreeBoxVid.RowBackColor1 = System.Drawing.Color.Cornsilk;
			this.TreeBoxVid.RowBackColor2 = System.Drawing.Color.FloralWhite;
			this.TreeBoxVid.SelectionBackColor = System.Drawing.Color.LightGray;
			this.TreeBoxVid.SelectionForeColor = System.Drawing.Color.DarkGray;
			this.TreeBoxVid.Size = new System.Drawing.Size(80, 224);
			this.TreeBoxVid.TabIndex = 0;
			this.TreeBoxVid.SelectionReallyChanged += new SharedControls.TreeBox.SelectionReallyChangedHandler(this.TreeBoxVid_SelectionReallyChanged);
			// 
			// OltIgmpVlanPanel
			// 
			this.Controls.Add(this.GroupBoxIgmpVlans);
			this.Controls.Add(this.LabelUnits);
			this.Controls.Add(this.ComboBoxUnits);
			this.Controls.Add(this.GroupBoxFcfs);
			this.Controls.Add(this.SpinnerNumVlans);
			this.Controls.Add(this.LabelNumVlans);
			this.DockPadding.All = 4;
			this.Name = "OltIgmpVlanPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.Load += new System.EventHandler(this.OltIgmpVlanPanel_Load);
			this.GroupBoxFcfs.ResumeLayout(false);
			this.GroupBoxIgmpVlans.ResumeLayout(false);
			this.PanelVid.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		override public Boolean CanApply
		{
			get
			{
				return true;
			}
		}

		override public Boolean CanRevert
		{
			get
			{
				return true;
			}
		}

		override public DeviceTemplate Template
		{
			get
			{
				return _t;
			}

			// A template of another type is ignored and the current one kept; null clears it.
			set
			{
				if(value == null || value is OltIgmpVlanTemplate)
				{
					_t = value as OltIgmpVlanTemplate;
				}
			}
		}

		override public Boolean CanEditTemplate(Template pTemplate)
		{
			return (pTemplate is OltIgmpVlanTemplate);
		}

		/// <summary>
		/// While true, value-change handlers skip writing to the template, though some still
		/// refresh their hint labels.
		/// </summary>
		private Boolean _suspendEvents = false;

		override public void RevertWidgets()
		{
			if(_t == null)
			{
				return;
			}

			// Runs the widget updates on the control's UI thread, so revert may be called from
			// another thread.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			_suspendEvents = true;

			SetRealSpinnerValue(SpinnerFcfsPoolSize, _t.FcfsPoolSize);
			SetRealSpinnerValue(SpinnerFcfsAlarmSetLevel, _t.FcfsAlarmSetLevel);
			SetRealSpinnerValue(SpinnerFcfsAlarmClearLevel, _t.FcfsAlarmClearLevel);
			// Clearing the selection first hides the VLAN detail panel and avoids reloading it
			// while the list is resized.
			TreeBoxVid.SelectedIndex = -1;
			// SpinnerNumVlans_ValueChanged does not check _suspendEvents, so this still rebuilds
			// the tree nodes to match the template's VLAN count.
			SpinnerNumVlans.Value = _t.Vlans.Count;

			_suspendEvents = false;
		}

		override public void StartPolling()
		{
			base.StartPolling();

			if(_t != null && _t.Dirty)
			{
				// A dirty template is reloaded into the widgets before polling shows it.
				DoRevert();
			}
		}

		override public void DoApply()
		{
			base.DoApply();

			// For now we'll always do a revert, because this is a pretty complex panel,
			// and updates are infrequent.

			DoRevert();
		}

		private void OltIgmpVlanPanel_Load(object pSender, EventArgs e)
		{
			// Picking Mbps runs ComboBoxUnits_SelectedIndexChanged, which gives every bandwidth
			// spinner its localized unit label and 0–1000 range.
			ComboBoxUnits.SelectedIndex = 1;
		}

		private void ComboBoxUnits_SelectedIndexChanged(object pSender, EventArgs e)
		{
			_suspendEvents = true;

			this.SuspendLayout();

			bool showKbps = ComboBoxUnits.SelectedIndex == 0;

			foreach(SpinnerWithUnits spinner in _bwSpinners)
			{
				SpinnerWithUnits upper = spinner.UpperBound;
				SpinnerWithUnits lower = spinner.LowerBound;

				// Linked bounds are detached so a min/max pair cannot clamp each other while both
				// are being rescaled.
				spinner.UpperBound = null;
				spinner.LowerBound = null;

				if(showKbps)
				{
					// Maximum is raised before Value, so the larger Kbps number fits. The label
					// still reads Mbps here, so GetRealSpinnerValue multiplies: 5 becomes 5000.
					spinner.Maximum   = 1000000;
					spinner.Value     = GetRealSpinnerValue(spinner);
					spinner.UnitsLabel = Loc.Str("strKbps");
				}
				else
				{
					// The label still reads Kbps, so the raw value is read and divided with
					// integer division: 5000 becomes 5, and 1500 becomes 1. Maximum is lowered
					// only after Value is already in range.
					spinner.Value = GetRealSpinnerValue(spinner)/1000;
					spinner.UnitsLabel = Loc.Str("strMbps");
					spinner.Maximum    = 1000;
				}

				spinner.UpperBound = upper;
				spinner.LowerBound = lower;
			}

			this.ResumeLayout();

			_suspendEvents = false;
		}

		private void SpinnerNumVlans_ValueChanged(object pSender, EventArgs e)
		{
			int newNumVlans = (int)SpinnerNumVlans.Value;

			// Existing entries are kept in order; with a larger count the list is padded with new
			// default IgmpVlan objects, and with a smaller one it is truncated.
			if(newNumVlans != _t.Vlans.Count)
			{
				System.Collections.Generic.List<OltIgmpVlanTemplate.IgmpVlan> newVlans = new System.Collections.Generic.List<OltIgmpVlanTemplate.IgmpVlan>();
				
				for(int i = 0; i < newNumVlans; i++)
				{
					if(i < _t.Vlans.Count)
					{
						newVlans.Add(_t.Vlans[i]);
					}
					else
					{
						newVlans.Add(new OltIgmpVlanTemplate.IgmpVlan());
					}
				}

				_t.Vlans = newVlans;
			}

			if(newNumVlans != TreeBoxVid.Items.Count)
			{
				// We have to list items in the tree - add and delete extra nodes

				if(TreeBoxVid.Items.Count < newNumVlans)
				{
					// Need to add nodes

					for(int i = TreeBoxVid.Items.Count; i < newNumVlans; i++)
					{
						// Nodes are numbered from 1, so index 0 is shown as "VLAN 1" in its
						// localized form.
						TreeBoxVid.Items.Add(new TreeBoxItem(Loc.Str("strVlanShort") + " " + (i + 1), null, true, 0));
					}
				}
				else
				{
					// Need to delete nodes
					if(TreeBoxVid.SelectedIndex >= newNumVlans)
					{
						// Moves the selection off nodes that are about to be removed; with a count
						// of 0 this sets it to -1.
						TreeBoxVid.SelectedIndex = newNumVlans - 1;
					}

					while(TreeBoxVid.Items.Count > newNumVlans)
					{
						TreeBoxVid.Items.RemoveAt(TreeBoxVid.Items.Count - 1);
					}
				}
			}
		}

		private void TreeBoxVid_SelectionReallyChanged(TreeBox pSender, int pOldSelection, int pNewSelection)
		{
			if(pNewSelection < 0)
			{
				PanelVid.Visible = false;
			}
			else
			{
				_suspendEvents = true;

				// Not null here, since this branch runs only for a non-negative selection.
				OltIgmpVlanTemplate.IgmpVlan vlan = GetCurrentVlan();

				VlanNw.Value     = vlan.NetworkVid;
				VlanEpon.Value   = vlan.EponVid;

				// Bounds are unlinked while loading; otherwise a new minimum of 20 could be
				// clamped by the previous VLAN's maximum of 10.
				SpinnerVidMinBw.UpperBound = null;
				SpinnerVidMaxBw.LowerBound = null;

				SetRealSpinnerValue(SpinnerVidMinBw,    vlan.MinVidBw);
				SetRealSpinnerValue(SpinnerVidMaxBw,    vlan.MaxVidBw);
				SetRealSpinnerValue(SpinnerVidAlarmSetLevel,   vlan.BwAlarmSetLevel);
				SetRealSpinnerValue(SpinnerVidAlarmClearLevel, vlan.BwAlarmClearLevel);
				SetRealSpinnerValue(SpinnerVidDefaultPerChannelBw, vlan.DefaultPerChannelBw);

				SpinnerVidMinBw.UpperBound = SpinnerVidMaxBw;
				SpinnerVidMaxBw.LowerBound = SpinnerVidMinBw;

				_suspendEvents = false;

				PanelVid.Visible = true;
			}
		}

		private void SpinnerFcfsPoolSize_ValueChanged(object pSender, EventArgs e)
		{
			if(_suspendEvents) return;

			_t.FcfsPoolSize = GetRealSpinnerValue(SpinnerFcfsPoolSize);
		}

		private void SpinnerFcfsAlarmSetLevel_ValueChanged(object pSender, EventArgs e)
		{
			if(_suspendEvents) return;

			_t.FcfsAlarmSetLevel = GetRealSpinnerValue(SpinnerFcfsAlarmSetLevel);
		}

		private void SpinnerFcfsAlarmClearLevel_ValueChanged(object pSender, EventArgs e)
		{
			if(_suspendEvents) return;

			_t.FcfsAlarmClearLevel = GetRealSpinnerValue(SpinnerFcfsAlarmClearLevel);
		}

		private void VlanNw_ValueChanged(object pSender, EventArgs e)
		{
			// The results label is refreshed before the suspend check, so it also follows values
			// loaded by code.
			UpdateResultsLabel();
			
			if(_suspendEvents) return;

			GetCurrentVlan().NetworkVid = VlanNw.Value;
		}

		private void VlanEpon_ValueChanged(object pSender, EventArgs e)
		{
			UpdateResultsLabel();
			
			if(_suspendEvents) return;

			GetCurrentVlan().EponVid = VlanEpon.Value;
		}

		private void SpinnerVidMinBw_ValueChanged(object pSender, EventArgs e)
		{
			if(_suspendEvents) return;

			GetCurrentVlan().MinVidBw = GetRealSpinnerValue(SpinnerVidMinBw);
		}

		private void SpinnerVidMaxBw_ValueChanged(object pSender, EventArgs e)
		{
			if(_suspendEvents) return;

			GetCurrentVlan().MaxVidBw = GetRealSpinnerValue(SpinnerVidMaxBw);
		}

		private void SpinnerVidAlarmSetLevel_ValueChanged(object pSender, EventArgs e)
		{
			// The hint updates even while events are suspended. Any value above zero shows the
			// alarm as enabled.
			LabelVidAlarmHint.Text = (SpinnerVidAlarmSetLevel.Value > 0 ? Loc.Str("strOltIgmpVlanAlmEnabled") : Loc.Str("strOltIgmpVlanAlmDisabled"));
			
			if(_suspendEvents) return;

			GetCurrentVlan().BwAlarmSetLevel = GetRealSpinnerValue(SpinnerVidAlarmSetLevel);
		}

		private void SpinnerVidAlarmClearLevel_ValueChanged(object pSender, EventArgs e)
		{
			if(_suspendEvents) return;

			GetCurrentVlan().BwAlarmClearLevel = GetRealSpinnerValue(SpinnerVidAlarmClearLevel);
		}

		private void SpinnerVidDefaultPerChannelBw_ValueChanged(object pSender, EventArgs e)
		{
			// Zero selects the discard-by-default hint; any positive value selects the allow hint.
			LabelVidDefaultPerChannelBwHint.Text = (SpinnerVidDefaultPerChannelBw.Value > 0 ? Loc.Str("strOltIgmpVlanAllowByDef") : Loc.Str("strOltIgmpVlanDiscardByDef"));

			if(_suspendEvents) return;

			GetCurrentVlan().DefaultPerChannelBw = GetRealSpinnerValue(SpinnerVidDefaultPerChannelBw);
		}

		private OltIgmpVlanTemplate.IgmpVlan GetCurrentVlan()
		{
			if(TreeBoxVid.SelectedIndex >= 0)
			{
				// Indexes _t.Vlans by tree position, which relies on the tree and list having the
				// same count, as SpinnerNumVlans_ValueChanged keeps them.
				return _t.Vlans[TreeBoxVid.SelectedIndex];
			}
			else
			{
				return null;
			}
		}

		private void UpdateResultsLabel()
		{
			UInt16 nwVid   = VlanNw.Value;
			UInt16 eponVid = VlanEpon.Value;

			string result = Loc.Str("strNa");

			// Picks one of five localized descriptions. Both VIDs at 0 gives Result0, only EPON
			// set gives Result1, only network set gives Result2, both equal and nonzero gives
			// Result3, and both nonzero but different gives Result4.
			if(nwVid == 0 && eponVid == 0)
			{
				result = Loc.Str("strOltIgmpVlanResult0");
			}
			else if(nwVid == 0 && eponVid != 0)
			{
				result = Loc.Str("strOltIgmpVlanResult1");
			}
			else if(nwVid != 0 && eponVid == 0)
			{
				result = Loc.Str("strOltIgmpVlanResult2");
			}
			else if(nwVid != 0 && eponVid == nwVid)
			{
				result = Loc.Str("strOltIgmpVlanResult3");
			}
			else if(nwVid != 0 && eponVid != nwVid)
			{
				result = Loc.Str("strOltIgmpVlanResult4");
			}

			LabelResult.Text = result;
		}

		private static uint GetRealSpinnerValue(SpinnerWithUnits pSpinner)
		{
			// The scale is inferred from the spinner's current unit text, so the label must hold
			// exactly the Loc.Str("strMbps") result.
			if(pSpinner.UnitsLabel == Loc.Str("strMbps"))
			{
				// Mbps display is scaled up by 1000: 2.5 becomes 2500. A negative Value would not
				// fit the uint cast, but every spinner's minimum here is 0.
				return (uint)(pSpinner.Value * 1000);
			}
			else
			{
				return (uint)pSpinner.Value;
			}
		}

		private static void SetRealSpinnerValue(SpinnerWithUnits pSpinner, uint pValue)
		{
			if(pSpinner.UnitsLabel == Loc.Str("strMbps"))
			{
				// Integer division: a stored 2500 is shown as 2 in Mbps mode.
				pSpinner.Value = pValue / 1000;
			}
			else
			{
				pSpinner.Value = (decimal)pValue;
			}
		}
	}
}
