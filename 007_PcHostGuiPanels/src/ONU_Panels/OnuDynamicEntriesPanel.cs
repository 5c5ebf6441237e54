/*
 * Lists the MAC address entries of an OnuDynamicEntriesTemplate and offers a button to clear them.
 * The template constructor only stores the template, and FinishConstruction builds the list view
 * and button. RevertWidgets rebuilds the list on the GUI thread. StartPolling reverts a dirty
 * template. A Clear that succeeds is followed by DoRevert so the list is reloaded.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
	public class OnuDynamicEntriesPanel : TemplatedControl
	{
		#region Members

		private	OnuDynamicEntriesTemplate _t;
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.Button ButtonClear;
		
		private	System.ComponentModel.Container components = null;

		#endregion Members
		
		#region Constructors
		public OnuDynamicEntriesPanel()
		{
			InitializeComponent();
		}

		public OnuDynamicEntriesPanel(OnuDynamicEntriesTemplate pTemplate)
		{
			_t = pTemplate;
		}
		#endregion Constructors

		#region TemplatedControl
	
		public override void FinishConstruction()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// If any GUI components need to be disposed of, do it here.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ButtonClear = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ListViewMain
			// 
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.Location = new System.Drawing.Point(8, 8);
			this.ListViewMain.MultiSelect = false;
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(472, 304);
			this.ListViewMain.TabIndex = 0;
			this.ListViewMain.View = System.Windows.Forms.View.List;
			// 
			// ButtonClear
			// 
			this.ButtonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ButtonClear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonClear.Location = new System.Drawing.Point(392, 320);
			this.ButtonClear.Name = "ButtonClear";
			this.ButtonClear.Size = new System.Drawing.Size(88, 23);
			this.ButtonClear.TabIndex = 1;
			this.ButtonClear.Text = "{strOnuDynEntsClr}";
			this.ButtonClear.Click += new System.EventHandler(this.ButtonClear_Click);
			// 
			// OnuDynamicEntriesPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ButtonClear,
																		  this.ListViewMain});
			this.DockPadding.All = 4;
			this.Name = "OnuDynamicEntriesPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);
		}

		public override bool CanApply { get { return false; } }

		public override bool CanRevert { get { return true; } }
		
		public override PcHostGui.Templates.DeviceTemplate Template
		{
			get { return _t; }
			// Accepts null or an OnuDynamicEntriesTemplate. Any other type is ignored.
			set { if ((value == null) || (value is OnuDynamicEntriesTemplate)) _t = value as OnuDynamicEntriesTemplate; }
		}

		public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
		{
			return pTemplate is OnuDynamicEntriesTemplate;
		}

		public override void RevertWidgets()
		{
			if (_t == null) return;

			// Marshals the rebuild onto the control's owning thread and waits for it to finish.
			this.Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			// BeginUpdate and EndUpdate hold off repainting while the list is cleared and refilled
			// with one upper-cased string per entry.
			ListViewMain.BeginUpdate();
			
			ListViewMain.Items.Clear();
			
			foreach (Utilities.MacAddress entry in _t.Entries)
			{
				ListViewMain.Items.Add(entry.ToString().ToUpper());
			}
			
			ListViewMain.EndUpdate();
		}

		public override void StartPolling()
		{
			base.StartPolling();
		
			if (_t != null)
			{
				if (_t.Dirty)
				{
					_t.Revert();
				}
			}
		}

		public override void DoApply()
		{
			base.DoApply ();

			DoRevert();
		}
		#endregion TemplatedControl

		#region Handlers
		private void ButtonClear_Click(object pSender, System.EventArgs e)
		{
			// DoRevert runs only when Clear returns true. On false the list is left as it was.
			if (_t.Clear())
			{
				DoRevert();
			}
		}
		#endregion Handlers
	}
}
