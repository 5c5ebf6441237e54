/*
 * Shows a read-only table of MPCP counters for one link, read from the device through the link
 * template. Two radio-button pairs choose the label type (OltLink or OnuLink) and the direction.
 * Changing either choice queues DoRevert through PostActionDesired. DoRevert fetches a fresh
 * MpcpStatistics into _stats, then RevertWidgets rebuilds the list from that cached object on the
 * control's thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Panels.Common_Panels
{
	/// <summary>
	/// Summary description for LinkMpcpStatsPanel.
	/// </summary>
	public class LinkMpcpStatsPanel : TemplatedControl
	{
		private System.Windows.Forms.ListView ListViewMain;
		private LinkTemplate _t;
		private System.Windows.Forms.ColumnHeader ColumnHeaderStatistic;
		private System.Windows.Forms.ColumnHeader ColumnHeaderCount;
		/// <summary>
		/// Last statistics fetched by DoRevert. While it is null, the list is shown empty.
		/// </summary>
		private MpcpStatistics _stats=null;
		private System.Windows.Forms.GroupBox GroupBoxConfig;
		private System.Windows.Forms.Label LabelContext;
		private System.Windows.Forms.RadioButton RadioButtonOlt;
		private System.Windows.Forms.Panel PanelContext;
		private System.Windows.Forms.RadioButton RadioButtonOnu;
		private System.Windows.Forms.Panel PanelDirection;
		private System.Windows.Forms.RadioButton RadioButtonDownstream;
		private System.Windows.Forms.Label LabelDirection;
		private System.Windows.Forms.RadioButton RadioButtonUpstream;


	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	public LinkMpcpStatsPanel() : base()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();
	}

	/// <summary>
	/// This constructor skips InitializeComponent, so every widget stays null until
	/// FinishConstruction runs. That call must come before any method that reads the radio buttons
	/// or the list.
	/// </summary>
	public LinkMpcpStatsPanel(LinkTemplate pTemplate) : base()
	{
		_t=pTemplate;
	}

	/// ReInitialize display, required for localization after construction
	public override void FinishConstruction()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();
	}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ColumnHeaderStatistic = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderCount = new System.Windows.Forms.ColumnHeader();
			this.GroupBoxConfig = new System.Windows.Forms.GroupBox();
			this.PanelDirection = new System.Windows.Forms.Panel();
			this.RadioButtonDownstream = new System.Windows.Forms.RadioButton();
			this.LabelDirection = new System.Windows.Forms.Label();
			this.RadioButtonUpstream = new System.Windows.Forms.RadioButton();
			this.PanelContext = new System.Windows.Forms.Panel();
			this.RadioButtonOnu = new System.Windows.Forms.RadioButton();
			this.LabelContext = new System.Windows.Forms.Label();
			this.RadioButtonOlt = new System.Windows.Forms.RadioButton();
			this.GroupBoxConfig.SuspendLayout();
			this.PanelDirection.SuspendLayout();
			this.PanelContext.SuspendLayout();
			this.SuspendLayout();
			// 
			// ListViewMain
			// 
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.ColumnHeaderStatistic,
																							this.ColumnHeaderCount});
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.GridLines = true;
			this.ListViewMain.Location = new System.Drawing.Point(8, 8);
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(480, 256);
			this.ListViewMain.TabIndex = 0;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			// 
			// ColumnHeaderStatistic
			// 
			this.ColumnHeaderStatistic.Text = "{strStat}";
			this.ColumnHeaderStatistic.Width = 184;
			// 
			// ColumnHeaderCount
			// 
			this.ColumnHeaderCount.Text = "{strCount}";
			this.ColumnHeaderCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ColumnHeaderCount.Width = 140;
			// 
			// GroupBoxConfig
			// 
			this.GroupBoxConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.GroupBoxConfig.Controls.Add(this.PanelDirection);
			this.GroupBoxConfig.Controls.Add(this.PanelContext);
			this.GroupBoxConfig.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxConfig.Location = new System.Drawing.Point(8, 272);
			this.GroupBoxConfig.Name = "GroupBoxConfig";
			this.GroupBoxConfig.Size = new System.Drawing.Size(232, 72);
			this.GroupBoxConfig.TabIndex = 1;
			this.GroupBoxConfig.TabStop = false;
			this.GroupBoxConfig.Text = "{strLnkMpcpStatsPnlCfg}";
			// 
			// PanelDirection
			// 
			this.PanelDirection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.PanelDirection.Controls.Add(this.RadioButtonDownstream);
			this.PanelDirection.Controls.Add(this.LabelDirection);
			this.PanelDirection.Controls.Add(this.RadioButtonUpstream);
			this.PanelDirection.Location = new System.Drawing.Point(8, 40);
			this.PanelDirection.Name = "PanelDirection";
			this.PanelDirection.Size = new System.Drawing.Size(216, 24);
			this.PanelDirection.TabIndex = 1;
			// 
			// RadioButtonDownstream
			// 
			this.RadioButtonDownstream.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButtonDownstream.Location = new System.Drawing.Point(128, 0);
			this.RadioButtonDownstream.Name = "RadioButtonDownstream";
			this.RadioButtonDownstream.Size = new System.Drawing.Size(88, 24);
			this.RadioButtonDownstream.TabIndex = 1;
			this.RadioButtonDownstream.Text = "{strDownstream}";
			// 
			// LabelDirection
			// 
			this.LabelDirection.Location = new System.Drawing.Point(0, 0);
			this.LabelDirection.Name = "LabelDirection";
			this.LabelDirection.Size = new System.Drawing.Size(56, 24);
			this.LabelDirection.TabIndex = 0;
			this.LabelDirection.Text = "{strDir}:";
			this.LabelDirection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RadioButtonUpstream
			// 
			this.RadioButtonUpstream.Checked = true;
			this.RadioButtonUpstream.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButtonUpstream.Location = new System.Drawing.Point(56, 0);
			this.RadioButtonUpstream.Name = "RadioButtonUpstream";
			this.RadioButtonUpstream.Size = new System.Drawing.Size(72, 24);
			this.RadioButtonUpstream.TabIndex = 0;
			this.RadioButtonUpstream.TabStop = true;
			this.RadioButtonUpstream.Text = "{strUpstream}";
			this.RadioButtonUpstream.CheckedChanged += new System.EventHandler(this.RadioButtonUpstream_CheckedChanged);
			// 
			// PanelContext
			// 
			this.PanelContext.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.PanelContext.Controls.Add(this.RadioButtonOnu);
			this.PanelContext.Controls.Add(this.LabelContext);
			this.PanelContext.Controls.Add(this.RadioButtonOlt);
			this.PanelContext.Location = new System.Drawing.Point(8, 16);
			this.PanelContext.Name = "PanelContext";
			this.PanelContext.Size = new System.Drawing.Size(216, 24);
			this.PanelContext.TabIndex = 0;
			// 
			// RadioButtonOnu
			// 
			this.RadioButtonOnu.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButtonOnu.Location = new System.Drawing.Point(128, 0);
			this.RadioButtonOnu.Name = "RadioButtonOnu";
			this.RadioButtonOnu.Size = new System.Drawing.Size(88, 24);
			this.RadioButtonOnu.TabIndex = 1;
			this.RadioButtonOnu.Text = "{strOnu}";
			// 
			// LabelContext
			// 
			this.LabelContext.Location = new System.Drawing.Point(0, 0);
			this.LabelContext.Name = "LabelContext";
			this.LabelContext.Size = new System.Drawing.Size(56, 24);
			this.LabelContext.TabIndex = 0;
			this.LabelContext.Text = "{strLnkMpcpStatsPnlCxt}:";
			this.LabelContext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RadioButtonOlt
			// 
			this.RadioButtonOlt.Checked = true;
			this.RadioButtonOlt.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RadioButtonOlt.Location = new System.Drawing.Point(56, 0);
			this.RadioButtonOlt.Name = "RadioButtonOlt";
			this.RadioButtonOlt.Size = new System.Drawing.Size(80, 24);
			this.RadioButtonOlt.TabIndex = 0;
			this.RadioButtonOlt.TabStop = true;
			this.RadioButtonOlt.Text = "{strOlt}";
			this.RadioButtonOlt.CheckedChanged += new System.EventHandler(this.RadioButtonOlt_CheckedChanged);
			// 
			// LinkMpcpStatsPanel
			// 
			this.Controls.Add(this.GroupBoxConfig);
			this.Controls.Add(this.ListViewMain);
			this.DockPadding.All = 4;
			this.Name = "LinkMpcpStatsPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.GroupBoxConfig.ResumeLayout(false);
			this.PanelDirection.ResumeLayout(false);
			this.PanelContext.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// This panel cannot apply
		/// </summary>
		public override bool CanApply
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// This panel has revert functionality
		/// </summary>
		public override bool CanRevert
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The template corresponding to this panel
		/// This should be overridden in derived classes to accept the appropriate template type.
		/// Can be set to null, causing the control to disable.
		/// </summary>
		public override DeviceTemplate Template
		{
			get
			{
				return _t;
			}
			// A non-null template of any other type is ignored, and the previous _t is kept.
			set
			{
				if (null==value)
				{
					_t=null;
				}
				else if (value is LinkTemplate)
				{
					_t=value as LinkTemplate;
				}
			}
		}

		/// <summary>
		/// Determines if this panel knows how to edit the given template
		/// </summary>
		public override bool CanEditTemplate(Template pTemplate)
		{
			return false;
		}

		/// <summary>
		/// Update the panel to use the current (post-change) values
		/// </summary>
		public override void RevertWidgets()
		{
			if (null==_t) return;
			// Invoke runs RevertWidgetsGui on the control's thread and blocks until the list is
			// rebuilt.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		/// <summary>
		/// GUI portion of revert widgets
		/// </summary>
		private void RevertWidgetsGui()
		{
			// BeginUpdate and EndUpdate hold back repainting while the list is cleared and up to
			// eight rows are added.
			ListViewMain.BeginUpdate();

			ListViewMain.Items.Clear();

			// With no statistics the list is only cleared, so counters from an earlier scope or
			// direction never linger.
			if (_stats!=null)
			{
				// The row order is fixed: keys S0 to S7 pair in turn with Frames through
				// Registers.
				ListViewMain.Items.Add(new ListViewItem(new string[]{Loc.Str("strLnkMpcpStatsPnlS0"),_stats.Frames.ToString()}));
				ListViewMain.Items.Add(new ListViewItem(new string[]{Loc.Str("strLnkMpcpStatsPnlS1"),_stats.DiscoveryWindows.ToString()}));
				ListViewMain.Items.Add(new ListViewItem(new string[]{Loc.Str("strLnkMpcpStatsPnlS2"),_stats.DiscoveryTimeout.ToString()}));
				ListViewMain.Items.Add(new ListViewItem(new string[]{Loc.Str("strLnkMpcpStatsPnlS3"),_stats.RegisterReqs.ToString()}));
				ListViewMain.Items.Add(new ListViewItem(new string[]{Loc.Str("strLnkMpcpStatsPnlS4"),_stats.RegisterAcks.ToString()}));
				ListViewMain.Items.Add(new ListViewItem(new string[]{Loc.Str("strLnkMpcpStatsPnlS5"),_stats.RegisterReports.ToString()}));
				ListViewMain.Items.Add(new ListViewItem(new string[]{Loc.Str("strLnkMpcpStatsPnlS6"),_stats.Gates.ToString()}));
				ListViewMain.Items.Add(new ListViewItem(new string[]{Loc.Str("strLnkMpcpStatsPnlS7"),_stats.Registers.ToString()}));
			}

			ListViewMain.EndUpdate();
		}

		/// <summary>
		/// Begin polling
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling ();
			// Starting to poll fetches once at once, instead of waiting for a radio-button change.
			DoRevert();
		}

		/// <summary>
		/// There is no Apply for this panel.
		/// </summary>
		public override void DoRevert()
		{
			// Without a template or a connection, nothing is fetched, and _stats and the list keep
			// their previous contents.
			if (null!=_t&&_t.IsConnected)
			{
				TaggedLabel scope=new TaggedLabel();
				// With the designer defaults, Olt and Upstream are checked, which gives OltLink
				// scope and the Upstream direction.
				scope.Type=RadioButtonOlt.Checked?TaggedLabel.Types.OltLink:TaggedLabel.Types.OnuLink;
				scope.Mac=_t.Mac;
				Directions dir=RadioButtonUpstream.Checked?Directions.Upstream:Directions.Downstream;

				_stats=_t.Olt.Functions.GetMpcpStatistics(scope,dir);

				RevertWidgets();
			}
		}

		private void RadioButtonOlt_CheckedChanged(object pSender, System.EventArgs e)
		{
			// Only the Olt button has a handler. Both buttons share PanelContext, so checking Onu
			// unchecks Olt and raises this event as well.
			PostActionDesired(false,new MethodInvoker(DoRevert));
		}

		private void RadioButtonUpstream_CheckedChanged(object pSender, System.EventArgs e)
		{
			// As with the context pair, this one handler covers both direction buttons, because
			// they share PanelDirection.
			PostActionDesired(false,new MethodInvoker(DoRevert));
		}
	}
}
