/*
 * Shows a read-only table of five load images, each row giving a localized description, a 16-bit
 * version and a 32-bit CRC in hex, all read from an OltLoadInfoTemplate. The constructor that
 * takes a template skips InitializeComponent, so the list view is only created once
 * FinishConstruction runs. RevertWidgets passes the refresh to the control's UI thread through
 * Invoke. StartPolling refreshes again whenever the template is marked dirty. CanApply is false,
 * so the panel reports that it has nothing to apply.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Panels;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
	/// <summary>
	/// Summary description for OltLoadInfoPanel.
	/// </summary>
	public class OltLoadInfoPanel : TemplatedControl
	{
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.ColumnHeader ColumnHeaderDescription;
		private System.Windows.Forms.ColumnHeader ColumnHeaderVersion;
		private System.Windows.Forms.ColumnHeader ColumnHeaderCrc;

		private OltLoadInfoTemplate _t;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public OltLoadInfoPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// FinishConstruction must be called before RevertWidgets, because ListViewMain stays null
		/// until then.
		/// </summary>
		public OltLoadInfoPanel(OltLoadInfoTemplate pTemplate)
		{
			_t = pTemplate;
		}

		public override void FinishConstruction()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ColumnHeaderDescription = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderVersion = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderCrc = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// ListViewMain
			// 
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.ColumnHeaderDescription,
																						   this.ColumnHeaderVersion,
																						   this.ColumnHeaderCrc});
			this.ListViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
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
			// ColumnHeaderVersion
			// 
			this.ColumnHeaderVersion.Text = "{strVer}";
			this.ColumnHeaderVersion.Width = 122;
			// 
			// ColumnHeaderCrc
			// 
			this.ColumnHeaderCrc.Text = "{strCrc}";
			this.ColumnHeaderCrc.Width = 173;
			// 
			// OltLoadInfoPanel
			// 
			this.Controls.Add(this.ListViewMain);
			this.DockPadding.All = 4;
			this.Name = "OltLoadInfoPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);

		}
		#endregion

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

		public override PcHostGui.Templates.DeviceTemplate Template
		{
			get
			{
				return _t;
			}
			set
			{
				// A template of any other type is ignored and the current one is kept; null clears
				// it.
				if ((value == null) || (value is OltLoadInfoTemplate))
				{
					_t = value as OltLoadInfoTemplate;
				}
			}
		}

		public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
		{
			return pTemplate is PcHostGui.Templates.OLT_Templates.OltLoadInfoTemplate;
		}

		public override void RevertWidgets()
		{
			if (_t == null)
				return;

			// Invoke blocks until the UI thread has rebuilt the rows, so the caller may be on a
			// polling thread.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			ListViewMain.SuspendLayout();
			// Clearing first keeps repeated reverts from stacking duplicate rows.
			ListViewMain.Items.Clear();
			AddListRow(Loc.Str("strLoadInfoBoot"), _t.BootVersion, _t.BootCrc);
			AddListRow(Loc.Str("strLoadInfoPers"), _t.PersVersion, _t.PersCrc);
			AddListRow(Loc.Str("strLoadInfoApp0"), _t.App0Version, _t.App0Crc);
			AddListRow(Loc.Str("strLoadInfoApp1"), _t.App1Version, _t.App1Crc);
			AddListRow(Loc.Str("strLoadInfoDiag"), _t.DiagVersion, _t.DiagCrc);
			ListViewMain.ResumeLayout();
		}

		private void AddListRow(string pDesc, ushort pVer, uint pCrc)
		{
			// Values are zero-padded to a fixed width: version 0x12 shows as "0x0012" and CRC
			// 0xABC as "0x00000ABC".
			ListViewMain.Items.Add(new ListViewItem(new string[]
			{
				pDesc,
				"0x" + pVer.ToString("X4"),
				"0x" + pCrc.ToString("X8"),
			}));
		}

		public override void StartPolling()
		{
			base.StartPolling();

			if ((_t != null) && _t.Dirty)
				DoRevert();
		}
	}
}
