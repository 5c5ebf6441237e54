using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;


namespace PcHostGui.Panels.ONU_Panels
{
	/// <summary>
	/// Read-only field/value view of a template's string table; nothing is ever applied back.
	/// </summary>
	public class OnuRstpStatusPanel : TemplatedControl
	{
		#region Windows Controls & Templates

		private System.Windows.Forms.ListView ListViewMain;

		private System.Windows.Forms.ColumnHeader ColumnHeaderField;
		private System.Windows.Forms.ColumnHeader ColumnHeaderStatus;

		private OnuRstpStatusTemplate _t = null;

		private System.ComponentModel.IContainer components = null;

		#endregion


		/// <summary>
		/// Required constructor for Designer Support 
		/// </summary>
		public OnuRstpStatusPanel()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Constructor the panel. The template used by this panel is needed.
		/// </summary>
		/// <param name="pTemplate">Template used by this panel</param>
		public OnuRstpStatusPanel(OnuRstpStatusTemplate pTemplate) : base()
		{
			// The designer controls are not created here; FinishConstruction must run before any
			// refresh touches ListViewMain.
			_t = pTemplate;
		}


		/// <summary>
		/// This method is called after the template has been set
		/// </summary>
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
				if(components != null)
				{
					components.Dispose();
				}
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
			this.ColumnHeaderField = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderStatus = new System.Windows.Forms.ColumnHeader();

			this.SuspendLayout();
			// 
			// ListViewMain
			// 
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                           this.ColumnHeaderField,
                                                                                           this.ColumnHeaderStatus});
			this.ListViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.Location = new System.Drawing.Point(4, 4);
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(488, 344);
			this.ListViewMain.TabIndex = 1;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			// 
			// ColumnHeaderField
			// 
			this.ColumnHeaderField.Text = "{strField}";
			this.ColumnHeaderField.Width = 220;
			// 
			// ColumnHeaderStatus
			// 
			this.ColumnHeaderStatus.Text = "{strStatus}";
			this.ColumnHeaderStatus.Width = 220;
			// 
			// OnuRstpStatusPanel
			// 
			this.Controls.Add(this.ListViewMain);

			this.DockPadding.All = 4;
			this.Name = "OnuRstpStatusPanel";
			this.Size = new System.Drawing.Size(496, 352);

			this.ResumeLayout(false);

		}
		#endregion


		#region Overriden Properties

		/// <summary>
		/// Gets whether the apply button makes sense
		/// </summary>
		public override bool CanApply
		{
			get
			{
				// Status is only read, so Apply stays off while Revert re-reads it.
				return false;
			}
		}


		/// <summary>
		/// Gets whether the revert button makes sense.
		/// </summary>
		public override bool CanRevert
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// Template displayed by the panel.
		/// If the template has been set to a value that can't be casted 
		/// into an OnuRstpStatusTemplate, the template that the panel 
		/// holds won't be changed.
		/// </summary>
		public override DeviceTemplate Template
		{
			get 
			{ 
				return _t; 
			}
			set 
			{ 
				// A null value clears the template, after which RevertWidgets does nothing.
				if ((value == null) || (value is OnuRstpStatusTemplate))
				{
					_t = value as OnuRstpStatusTemplate;
				}
			} 
		}

		#endregion


		#region Overriden Methods

		/// <summary>
		/// Determines whether the panel can edit a template.
		/// </summary>
		/// <returns>Whether the panel can edit a template</returns>
		public override bool CanEditTemplate(Templates.Template pTemplate)
		{
			return (pTemplate is OnuRstpStatusTemplate);
		}
		
		
		/// <summary>
		/// Refreshes the widgets on the control from the template, 
		/// passing the work along the "Invoke" method of the panel.
		/// </summary>
		public override void RevertWidgets()
		{
			if (_t == null)
			{
				return;
			}

			// Invoke runs the refresh on the control's own thread and waits, so the control's
			// handle must already exist.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}


		private void RevertWidgetsGui()
		{
			ListViewMain.BeginUpdate();

			// Clearing first stops rows piling up on repeated refreshes.
			ListViewMain.Items.Clear();
			foreach (string key in _t.StringTable.Keys)
			{
				// Rows follow the table's key order, and each value must be a string or the cast
				// throws.
				ListViewMain.Items.Add(new ListViewItem(new string[] { key, (string)_t.StringTable[key] }));
			}

			ListViewMain.EndUpdate();
		}


		/// <summary>
		/// Called to start polling information.
		/// If the template is still invalid, it will ask for it now.
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling();

			if ((_t != null) && _t.IsConnected)
			{
				// The template is re-read only when connected and dirty; otherwise the shown
				// values stay as they are.
				if (_t.Dirty)
				{
					_t.Revert();
				}
			}
		}

		#endregion
	}
}
