/*
 * Edits one setting of a multicast port template, the StripVlanTag flag, through a single
 * checkbox. The template constructor stores the template and leaves the controls to
 * FinishConstruction, while the parameterless one builds them at once. RevertWidgets copies the
 * template into the checkbox on the UI thread, and user changes to the checkbox are written
 * straight back into the template.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using TemplateCommon = PcHostGui.Templates.TemplateCommon;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
    public class OnuTelbezoPortMulticastConfigPanel : TemplatedControl
    {
        private System.Windows.Forms.CheckBox _chkStrip;

        private OnuTelbezoPortMulticastConfigTemplate _t = null;

        /// <summary>
        /// Set while the checkbox is filled from the template so the CheckedChanged handler does
        /// not write the same value back.
        /// </summary>
        private bool _suspendEvents = false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OnuTelbezoPortMulticastConfigPanel()
        {
			InitializeComponent();
		}

        /// <summary>
        /// InitializeComponent is not called here; FinishConstruction must run before the panel's
        /// controls exist.
        /// </summary>
        public OnuTelbezoPortMulticastConfigPanel(OnuTelbezoPortMulticastConfigTemplate pTemplate)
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
            this._chkStrip = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _chkStrip
            // 
            this._chkStrip.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._chkStrip.Location = new System.Drawing.Point(8, 8);
            this._chkStrip.Name = "_chkStrip";
            this._chkStrip.Size = new System.Drawing.Size(200, 20);
            this._chkStrip.TabIndex = 0;
            this._chkStrip.Text = "{strOnuTelbezoPortMcastCfgStrip}";
            this._chkStrip.CheckedChanged += new System.EventHandler(this._chkStrip_CheckedChanged);
            // 
            // OnuTelbezoPortMulticastConfigPanel
            // 
            this.Controls.Add(this._chkStrip);
            this.DockPadding.All = 4;
            this.Name = "OnuTelbezoPortMulticastConfigPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.ResumeLayout(false);

        }
		#endregion


        // Working methods //

        public override bool CanApply
        {
            get { return true; }
        }

        public override bool CanRevert
        {
            get { return true; }
        }

        public override DeviceTemplate Template
        {
            get
            {
                return _t;
            }
            set
            {
                // Values of other template types are ignored and the current template kept; null
                // clears it.
                if ((value == null) || (value is OnuTelbezoPortMulticastConfigTemplate))
                {
                    _t = value as OnuTelbezoPortMulticastConfigTemplate;
                }
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return (pTemplate is OnuTelbezoPortMulticastConfigTemplate);
        }

        public override void RevertWidgets()
        {
            if (_t == null) return;
            // Invoke runs the widget update on the thread that owns the control, so RevertWidgets
            // can be called from another thread.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            _suspendEvents = true;
            _chkStrip.Checked = _t.StripVlanTag;
            _suspendEvents = false;
        }

        public override void StartPolling()
        {
            base.StartPolling();
            if (_t != null)
            {
                // A dirty template is reloaded into the checkbox when polling starts.
                if (_t.Dirty)
                {
                    DoRevert();
                }
            }
        }

        public override void DoApply()
        {
            base.DoApply();
            // After applying, the checkbox is refreshed from the template.
            DoRevert();
        }

        // Event Handlers //

        private void _chkStrip_CheckedChanged(object sender, System.EventArgs e)
        {
            // Skips changes made by RevertWidgetsGui.
            if (_suspendEvents) return;
            _t.StripVlanTag = _chkStrip.Checked;
        }
    }
}
