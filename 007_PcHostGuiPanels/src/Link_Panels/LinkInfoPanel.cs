using System;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Panels.Link_Panels
{
	/// <summary>
	/// Summary description for LinkInfoPanel.
	/// </summary>
	public class LinkInfoPanel : TemplatedControl
	{
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.ColumnHeader ColumnHeaderDescription;
		private System.Windows.Forms.ColumnHeader ColumnHeaderAttribute;
		private System.Windows.Forms.OpenFileDialog OpenFileDialogFw;
		private LinkInfoTemplate _t;

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	public LinkInfoPanel() : base()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();
	}

	/// <summary>
	/// This constructor leaves the controls unbuilt until FinishConstruction runs, so the localized
	/// column headers resolve after construction.
	/// </summary>
	public LinkInfoPanel(LinkInfoTemplate pTemplate) : base()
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
			this.ColumnHeaderDescription = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderAttribute = new System.Windows.Forms.ColumnHeader();
			this.OpenFileDialogFw = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// ListViewMain
			// 
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.ColumnHeaderDescription,
																							this.ColumnHeaderAttribute});
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.Location = new System.Drawing.Point(4, 4);
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(488, 344);
			this.ListViewMain.TabIndex = 0;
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
			this.ColumnHeaderAttribute.Width = 305;
			// 
			// OpenFileDialogFw
			// 
			this.OpenFileDialogFw.DefaultExt = "tkf";
			this.OpenFileDialogFw.Filter = "TKF Files (*.tkf)|*.tkf|All Files (*.*)|*.*";
			this.OpenFileDialogFw.Title = "Select a Firmware File";
			// 
			// LinkInfoPanel
			// 
			this.Controls.Add(this.ListViewMain);
			this.DockPadding.All = 5;
			this.Name = "LinkInfoPanel";
			this.Size = new System.Drawing.Size(496, 352);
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
			set
			{
				if (null==value)
				{
					_t=null;
				}
				else if (value is LinkInfoTemplate)
				{
					_t=value as LinkInfoTemplate;
				}
			}
		}

		/// <summary>
		/// Determines if this panel knows how to edit the given template
		/// </summary>
		public override bool CanEditTemplate(Template pTemplate)
		{
			// Only LinkInfoTemplate instances are claimed for editing.
			return pTemplate is LinkInfoTemplate;
		}

		/// <summary>
		/// Update the panel to use the current (post-change) values
		/// </summary>
		public override void RevertWidgets()
		{
			if (null==_t) return;
			// Invoke runs the rebuild on the control's own thread, so this may be called from
			// outside the UI thread.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		/// <summary>
		/// GUI portion of revert widgets
		/// </summary>
		private void RevertWidgetsGui()
		{
			ListViewMain.SuspendLayout();
			ListViewMain.Items.Clear();

			// The MAC row is always first. Its text is upper-cased and prefixed, so a MAC printing
			// as "00a1" shows as "0x00A1".
			AddListRow(Loc.Str("strMac"),"0x"+_t.Link.Mac.ToString().ToUpper());

			// An unassociated link gets one placeholder row in place of the device table.
			if (_t.Link.Unassociated)
			{
				AddListRow(Loc.Str("strLnkInfoPnlNone0"),Loc.Str("strLnkInfoPnlNone1"));
			}
			else
			{
				// Column 0 of the table holds the description and column 1 the value. GetLength(0)
				// gives the row count, and an empty table adds no rows.
				string[,] s=PanelCommon.GetStringTable(_t.Info);

				for (int i=0;i<s.GetLength(0);i++)
				{
					AddListRow(s[i,0],s[i,1]);
				}
			}
			ListViewMain.ResumeLayout();
		}

		private void AddListRow(string pDesc, string pVal)
		{
			ListViewMain.Items.Add(new ListViewItem(new string[]{pDesc,pVal}));
		}

		/// <summary>
		/// This panel must make its own polling
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling ();
			// The device is read again only when the template is marked dirty, not on every
			// polling start.
			if (null!=_t && _t.Dirty)
			{
				DoRevert();
			}
		}
	}
}
