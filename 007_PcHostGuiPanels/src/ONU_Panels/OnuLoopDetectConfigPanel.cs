/*
 * Binds one check box to the Enabled flag of an OnuLoopDetectConfigTemplate. The template
 * constructor stores the template, and FinishConstruction builds the check box. RevertWidgets
 * copies Enabled into the box on the GUI thread with _suspendEvents set, so the change handler
 * does not write it back. User clicks write the new state into the template. StartPolling reverts
 * a dirty template only while it is connected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
	public class OnuLoopDetectConfigPanel : TemplatedControl
	{
		#region Members

		private	OnuLoopDetectConfigTemplate		_t;
		private System.Windows.Forms.CheckBox CheckBoxEnable;
		
		private	System.ComponentModel.Container components = null;

		/// <summary>
		/// True only inside RevertWidgetsGui.
		/// </summary>
		private bool _suspendEvents = false;
		#endregion Members
		
		#region Constructors
		public OnuLoopDetectConfigPanel()
		{
			InitializeComponent();
		}

		public OnuLoopDetectConfigPanel(OnuLoopDetectConfigTemplate pTemplate)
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
			this.CheckBoxEnable = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// CheckBoxEnable
			// 
			this.CheckBoxEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxEnable.Location = new System.Drawing.Point(8, 8);
			this.CheckBoxEnable.Name = "CheckBoxEnable";
			this.CheckBoxEnable.Size = new System.Drawing.Size(216, 20);
			this.CheckBoxEnable.TabIndex = 0;
			this.CheckBoxEnable.Text = "Enable Loop Detection";
			this.CheckBoxEnable.CheckedChanged += new System.EventHandler(this.CheckBoxEnable_CheckedChanged);
			// 
			// OnuLoopDetectConfigPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.CheckBoxEnable});
			this.DockPadding.All = 4;
			this.Name = "OnuLoopDetectConfigPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);
		}

		public override bool CanApply { get { return true; } }

		public override bool CanRevert { get { return true; } }
		
		public override PcHostGui.Templates.DeviceTemplate Template
		{
			get { return _t; }
			// Accepts null or an OnuLoopDetectConfigTemplate. Any other type is ignored.
			set { if ((value == null) || (value is OnuLoopDetectConfigTemplate)) _t = value as OnuLoopDetectConfigTemplate; }
		}

		public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
		{
			return pTemplate is OnuLoopDetectConfigTemplate;
		}

		public override void RevertWidgets()
		{
			if (_t == null) return;

			// Invoke runs the update synchronously on the control's owning thread.
			this.Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			_suspendEvents = true;
			
			CheckBoxEnable.Checked = _t.Enabled;
			
			_suspendEvents = false;
		}

		public override void StartPolling()
		{
			base.StartPolling();
		
			if (_t != null)
			{
				if (_t.IsConnected)
				{
					if (_t.Dirty)
					{
						_t.Revert();
					}
				}
			}
		}

		public override void DoApply()
		{
			base.DoApply ();

			// DoRevert follows the base apply so the check box reflects the template again.
			DoRevert();
		}
		#endregion TemplatedControl

		#region Handlers
		private void CheckBoxEnable_CheckedChanged(object pSender, System.EventArgs e)
		{
			// Requires _t to be set, since only the suspend flag is checked before it is used.
			if (_suspendEvents == true) return;

			_t.Enabled = CheckBoxEnable.Checked;
		}
		#endregion Handlers
	}
}
