/*
 * Shows IGMP statistics from an OltIgmpStatsTemplate in two list views: a general list that pairs
 * names from STAT_NAMES with values from Stats, and a FIFO list with four rows per FIFO entry.
 * RevertWidgets marshals onto the UI thread with Invoke and rebuilds both lists from the template.
 * StartPolling calls DoRevert once instead of setting up repeated polling. The two refresh buttons
 * ask the template to re-read one group of counters each, passing the state of the matching
 * clear-on-read checkbox. The panel is display only, so there is nothing to apply.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Localization;
namespace PcHostGui.Panels.OLT_Panels
{
	/// <summary>
	/// Summary description for OltIgmpStatsPanel.
	/// </summary>
	public class OltIgmpStatsPanel : TemplatedControl
	{
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox GroupBoxGeneral;
        private System.Windows.Forms.GroupBox GroupBoxFifo;
        private System.Windows.Forms.ListView ListViewGeneral;
        private System.Windows.Forms.ColumnHeader ColumnHeaderStdStat;
        private System.Windows.Forms.ColumnHeader ColumnHeaderStdCount;
        private System.Windows.Forms.Button ButtonRefreshGeneral;
        private System.Windows.Forms.CheckBox CheckBoxClearOnReadGeneral;
        private System.Windows.Forms.Label LabelDescription;
        private System.Windows.Forms.TextBox TextBoxDescription;
        private System.Windows.Forms.CheckBox CheckBoxClearOnReadFifo;
        private System.Windows.Forms.Button ButtonRefreshFifo;
        private System.Windows.Forms.ListView ListViewFifo;
        private System.Windows.Forms.ColumnHeader ColumnHeaderFifoStat;
        private System.Windows.Forms.ColumnHeader ColumnHeaderFifoCount;
        private System.Windows.Forms.Splitter SplitterMain;
		private OltIgmpStatsTemplate _t;
        /// <summary>
        /// Constructor without a backing template.
        /// </summary>
        public OltIgmpStatsPanel()
            : base()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }


		/// <summary>
		/// Constructor for OltIgmpStatsPanel.
		/// </summary>
		/// <param name="pTemplate"></param>
		public OltIgmpStatsPanel(OltIgmpStatsTemplate pTemplate)
		{
			// This constructor only stores the template and does not build the widgets, so every
			// control field stays null until FinishConstruction runs.
			_t = pTemplate;
		}


        public override void FinishConstruction() 
        {
            // Must run before RevertWidgets, because RevertWidgetsGui uses both list views.
            InitializeComponent();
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

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.GroupBoxGeneral = new System.Windows.Forms.GroupBox();
			this.TextBoxDescription = new System.Windows.Forms.TextBox();
			this.LabelDescription = new System.Windows.Forms.Label();
			this.CheckBoxClearOnReadGeneral = new System.Windows.Forms.CheckBox();
			this.ButtonRefreshGeneral = new System.Windows.Forms.Button();
			this.ListViewGeneral = new System.Windows.Forms.ListView();
			this.ColumnHeaderStdStat = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderStdCount = new System.Windows.Forms.ColumnHeader();
			this.GroupBoxFifo = new System.Windows.Forms.GroupBox();
			this.CheckBoxClearOnReadFifo = new System.Windows.Forms.CheckBox();
			this.ButtonRefreshFifo = new System.Windows.Forms.Button();
			this.ListViewFifo = new System.Windows.Forms.ListView();
			this.ColumnHeaderFifoStat = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderFifoCount = new System.Windows.Forms.ColumnHeader();
			this.SplitterMain = new System.Windows.Forms.Splitter();
			this.GroupBoxGeneral.SuspendLayout();
			this.GroupBoxFifo.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroupBoxGeneral
			// 
			this.GroupBoxGeneral.Controls.Add(this.TextBoxDescription);
			this.GroupBoxGeneral.Controls.Add(this.LabelDescription);
			this.GroupBoxGeneral.Controls.Add(this.CheckBoxClearOnReadGeneral);
			this.GroupBoxGeneral.Controls.Add(this.ButtonRefreshGeneral);
			this.GroupBoxGeneral.Controls.Add(this.ListViewGeneral);
			this.GroupBoxGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GroupBoxGeneral.Location = new System.Drawing.Point(4, 4);
			this.GroupBoxGeneral.Name = "GroupBoxGeneral";
			this.GroupBoxGeneral.Size = new System.Drawing.Size(488, 202);
			this.GroupBoxGeneral.TabIndex = 18;
			this.GroupBoxGeneral.TabStop = false;
			this.GroupBoxGeneral.Text = "{strOltIgmpStatsGen}";
			// 
			// TextBoxDescription
			// 
			this.TextBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.TextBoxDescription.Location = new System.Drawing.Point(8, 145);
			this.TextBoxDescription.Multiline = true;
			this.TextBoxDescription.Name = "TextBoxDescription";
			this.TextBoxDescription.ReadOnly = true;
			this.TextBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.TextBoxDescription.Size = new System.Drawing.Size(376, 52);
			this.TextBoxDescription.TabIndex = 5;
			this.TextBoxDescription.Text = "";
			// 
			// LabelDescription
			// 
			this.LabelDescription.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.LabelDescription.Location = new System.Drawing.Point(8, 125);
			this.LabelDescription.Name = "LabelDescription";
			this.LabelDescription.Size = new System.Drawing.Size(68, 20);
			this.LabelDescription.TabIndex = 4;
			this.LabelDescription.Text = "{strDesc}:";
			this.LabelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CheckBoxClearOnReadGeneral
			// 
			this.CheckBoxClearOnReadGeneral.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.CheckBoxClearOnReadGeneral.Location = new System.Drawing.Point(388, 40);
			this.CheckBoxClearOnReadGeneral.Name = "CheckBoxClearOnReadGeneral";
			this.CheckBoxClearOnReadGeneral.Size = new System.Drawing.Size(96, 24);
			this.CheckBoxClearOnReadGeneral.TabIndex = 3;
			this.CheckBoxClearOnReadGeneral.Text = "{strClrOnRead}";
			// 
			// ButtonRefreshGeneral
			// 
			this.ButtonRefreshGeneral.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ButtonRefreshGeneral.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonRefreshGeneral.Location = new System.Drawing.Point(388, 16);
			this.ButtonRefreshGeneral.Name = "ButtonRefreshGeneral";
			this.ButtonRefreshGeneral.TabIndex = 2;
			this.ButtonRefreshGeneral.Text = "{strRefresh}";
			this.ButtonRefreshGeneral.Click += new System.EventHandler(this.ButtonRefreshGeneral_Click);
			// 
			// ListViewGeneral
			// 
			this.ListViewGeneral.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ListViewGeneral.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							   this.ColumnHeaderStdStat,
																							   this.ColumnHeaderStdCount});
			this.ListViewGeneral.FullRowSelect = true;
			this.ListViewGeneral.Location = new System.Drawing.Point(8, 16);
			this.ListViewGeneral.Name = "ListViewGeneral";
			this.ListViewGeneral.Size = new System.Drawing.Size(376, 105);
			this.ListViewGeneral.TabIndex = 1;
			this.ListViewGeneral.View = System.Windows.Forms.View.Details;
			this.ListViewGeneral.SelectedIndexChanged += new System.EventHandler(this.ListViewGeneral_SelectedIndexChanged);
			// 
			// ColumnHeaderStdStat
			// 
			this.ColumnHeaderStdStat.Text = "{strStat}";
			this.ColumnHeaderStdStat.Width = 250;
			// 
			// ColumnHeaderStdCount
			// 
			this.ColumnHeaderStdCount.Text = "{strCount}";
			this.ColumnHeaderStdCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ColumnHeaderStdCount.Width = 100;
			// 
			// GroupBoxFifo
			// 
			this.GroupBoxFifo.Controls.Add(this.CheckBoxClearOnReadFifo);
			this.GroupBoxFifo.Controls.Add(this.ButtonRefreshFifo);
			this.GroupBoxFifo.Controls.Add(this.ListViewFifo);
			this.GroupBoxFifo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.GroupBoxFifo.Location = new System.Drawing.Point(4, 212);
			this.GroupBoxFifo.Name = "GroupBoxFifo";
			this.GroupBoxFifo.Size = new System.Drawing.Size(488, 136);
			this.GroupBoxFifo.TabIndex = 19;
			this.GroupBoxFifo.TabStop = false;
			this.GroupBoxFifo.Text = "{strOltIgmpStatsFifo}";
			// 
			// CheckBoxClearOnReadFifo
			// 
			this.CheckBoxClearOnReadFifo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.CheckBoxClearOnReadFifo.Location = new System.Drawing.Point(386, 44);
			this.CheckBoxClearOnReadFifo.Name = "CheckBoxClearOnReadFifo";
			this.CheckBoxClearOnReadFifo.Size = new System.Drawing.Size(96, 24);
			this.CheckBoxClearOnReadFifo.TabIndex = 6;
			this.CheckBoxClearOnReadFifo.Text = "{strClrOnRead}";
			// 
			// ButtonRefreshFifo
			// 
			this.ButtonRefreshFifo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ButtonRefreshFifo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonRefreshFifo.Location = new System.Drawing.Point(386, 20);
			this.ButtonRefreshFifo.Name = "ButtonRefreshFifo";
			this.ButtonRefreshFifo.TabIndex = 5;
			this.ButtonRefreshFifo.Text = "{strRefresh}";
			this.ButtonRefreshFifo.Click += new System.EventHandler(this.ButtonRefreshFifo_Click);
			// 
			// ListViewFifo
			// 
			this.ListViewFifo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ListViewFifo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.ColumnHeaderFifoStat,
																							this.ColumnHeaderFifoCount});
			this.ListViewFifo.FullRowSelect = true;
			this.ListViewFifo.Location = new System.Drawing.Point(6, 20);
			this.ListViewFifo.Name = "ListViewFifo";
			this.ListViewFifo.Size = new System.Drawing.Size(376, 108);
			this.ListViewFifo.TabIndex = 4;
			this.ListViewFifo.View = System.Windows.Forms.View.Details;
			// 
			// ColumnHeaderFifoStat
			// 
			this.ColumnHeaderFifoStat.Text = "{strStat}";
			this.ColumnHeaderFifoStat.Width = 200;
			// 
			// ColumnHeaderFifoCount
			// 
			this.ColumnHeaderFifoCount.Text = "{strCount}";
			this.ColumnHeaderFifoCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ColumnHeaderFifoCount.Width = 150;
			// 
			// SplitterMain
			// 
			this.SplitterMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.SplitterMain.Location = new System.Drawing.Point(4, 206);
			this.SplitterMain.Name = "SplitterMain";
			this.SplitterMain.Size = new System.Drawing.Size(488, 6);
			this.SplitterMain.TabIndex = 20;
			this.SplitterMain.TabStop = false;
			// 
			// OltIgmpStatsPanel
			// 
			this.Controls.Add(this.GroupBoxGeneral);
			this.Controls.Add(this.SplitterMain);
			this.Controls.Add(this.GroupBoxFifo);
			this.DockPadding.All = 4;
			this.Name = "OltIgmpStatsPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.GroupBoxGeneral.ResumeLayout(false);
			this.GroupBoxFifo.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion


		/// <summary>
		/// Readonly property indicating whether this TemplatedControl has 
		/// user-editable settings.
		/// </summary>
		public override bool CanApply
		{
			// Every widget here only displays counters, so there are no settings to apply.
			get { return false; }
		}


		/// <summary>
		/// Readonly property indicating whether this TemplatedControl can
		/// revert settings to their previously-saved values when instructed to 
		/// do so.
		/// </summary>
		public override bool CanRevert
		{
			get { return true; }  // Set to false if pane is static
		}


		/// <summary>
		/// Property connecting the DeviceTemplate that backs this TemplatedControl.
		/// </summary>
		public override DeviceTemplate Template
		{
			set 
			{
				// A template of any other type is ignored and _t keeps its old value, while null
				// clears it.
				if(value == null || value is OltIgmpStatsTemplate)
				{ 
					_t = value as OltIgmpStatsTemplate;
				}
			}
			get { return _t; }
		}


		/// <summary>
		/// Method used to determine if a given Template type is compatible with
		/// this TemplatedControl.
		/// </summary>
		/// <param name="pTemplate">
		/// The template to be evaluated.  Can be assumed to NOT be null.
		/// </param>
		public override bool CanEditTemplate(Template pTemplate)
		{
			return pTemplate is OltIgmpStatsTemplate;
		}


		/// <summary>
		/// When called, this method is expected to read the Template and use
		/// it to update the state of its widgets to match the Template.
		/// </summary>
		public override void RevertWidgets() 
		{
			// With no template the method returns early and the lists keep whatever they showed
			// before.
			if(_t == null)
				return;
			// Invoke runs RevertWidgetsGui on the thread that owns this control and waits for it
			// to finish, so callers on other threads can use RevertWidgets.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}


		/// <summary>
		/// RevertWidgets() marshalls to this method.
		/// </summary>
		private void RevertWidgetsGui()
		{
			// Standard stats...
			ListViewGeneral.BeginUpdate();
			ListViewGeneral.Items.Clear();

			// Rows are limited to the shorter of the name table and the value list; with 10 names
			// and 8 values only 8 rows appear, and values with no name are never shown.
			int numItems = Math.Min(OltIgmpStatsTemplate.STAT_NAMES.Length,
									_t.Stats.Count);
			for(int i = 0; i < numItems; ++i)
				ListViewGeneral.Items.Add(new ListViewItem(new string[]
										  {
											  OltIgmpStatsTemplate.STAT_NAMES[i],
											  _t.Stats[i].ToString(),
										  }));

			ListViewGeneral.EndUpdate();

			// FIFO stats...
			ListViewFifo.BeginUpdate();
			ListViewFifo.Items.Clear();

			// Each FIFO entry adds four rows in a fixed order: bytes sent, frames sent, bytes
			// dropped and frames dropped. Each row is labelled by a localized string built from a
			// key and the index i, so 3 entries give 12 rows.
			for(int i = 0; i < _t.FifoStats.Count; ++i)
			{
				ListViewFifo.Items.Add(new ListViewItem(new string[]
									   {
										   Loc.Str("strOltIgmpStatsBytesTx", i),
										   _t.FifoStats[i].BytesTransmitted.ToString(),
									   }));

				ListViewFifo.Items.Add(new ListViewItem(new string[]
									   {
										   Loc.Str("strOltIgmpStatsFramesTx", i),
										   _t.FifoStats[i].FramesTransmitted.ToString(),
									   }));

				ListViewFifo.Items.Add(new ListViewItem(new string[]
									   {
										   Loc.Str("strOltIgmpStatsBytesDropped", i),
										   _t.FifoStats[i].BytesDropped.ToString(),
									   }));

				ListViewFifo.Items.Add(new ListViewItem(new string[]
									   {
										   Loc.Str("strOltIgmpStatsFramesDropped", i),
										   _t.FifoStats[i].FramesDropped.ToString(),
									   }));

			}

			ListViewFifo.EndUpdate();
		}


		/// <summary>
		/// Called by StateManager to indicate that the current polled template
		/// should be monitoring state.
		/// </summary>
		public override void StartPolling()
		{
			// The base start runs first, then a single DoRevert asks for the counters once per
			// StartPolling.
			base.StartPolling();

			// One-shot query...
			DoRevert();
		}


		/// <summary>
		/// Handles selection changed event from ListView...
		/// </summary>
		/// <param name="pSender"></param>
		/// <param name="e"></param>
		private void ListViewGeneral_SelectedIndexChanged(object pSender, EventArgs e)
		{
			// A row's index is also its index in STAT_DESCRIPTIONS, because rows are added from
			// index 0 in STAT_NAMES order. Clearing the selection blanks the description box.
			if(ListViewGeneral.SelectedIndices.Count == 0)
				TextBoxDescription.Text = "";
			else
				TextBoxDescription.Text = OltIgmpStatsTemplate.STAT_DESCRIPTIONS[ListViewGeneral.SelectedIndices[0]];
		}


		/// <summary>
		/// Refresh button...
		/// </summary>
		/// <param name="pSender"></param>
		/// <param name="e"></param>
		private void ButtonRefreshGeneral_Click(object pSender, EventArgs e)
		{
			// The checkbox state tells the template whether to clear the general counters as it
			// reads them. This handler only calls the template and does not redraw the list
			// itself.
			_t.RevertStandardStats(CheckBoxClearOnReadGeneral.Checked);
		}


		/// <summary>
		/// Refresh button...
		/// </summary>
		/// <param name="pSender"></param>
		/// <param name="e"></param>
		private void ButtonRefreshFifo_Click(object pSender, EventArgs e)
		{
			// The FIFO counters are handled the same way, using the FIFO group's own checkbox.
			_t.RevertFifoStats(CheckBoxClearOnReadFifo.Checked);
		}
	}
}
