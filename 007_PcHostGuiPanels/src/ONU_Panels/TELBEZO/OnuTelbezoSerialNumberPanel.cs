/*
 * Shows an ONU's serial-number data (vendor, model, MAC, hardware and software version) in
 * read-only text boxes. The data comes from the bound template: RevertWidgets formats its fields
 * onto the UI thread, and StartPolling triggers a revert when the template is dirty. Nothing is
 * editable, so CanApply is false and no change handlers are wired up.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
    public class OnuTelbezoSerialNumberPanel : TemplatedControl
    {
        private System.Windows.Forms.Label LabelVendorId;
        private System.Windows.Forms.TextBox TextBoxVendorId;
        private System.Windows.Forms.Label LabelModel;
        private System.Windows.Forms.Label LabelMac;
        private System.Windows.Forms.Label LabelHwVer;
        private System.Windows.Forms.Label LabelSwVer;
        private System.Windows.Forms.TextBox TextBoxModel;
        private System.Windows.Forms.TextBox TextBoxMac;
        private System.Windows.Forms.TextBox TextBoxHwVer;
        private System.Windows.Forms.TextBox TextBoxSwVer;

        private OnuTelbezoSerialNumberTemplate _t = null;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OnuTelbezoSerialNumberPanel()
        {
			InitializeComponent();
		}

        /// <summary>
        /// InitializeComponent is not called here; FinishConstruction must run before the text
        /// boxes exist.
        /// </summary>
        public OnuTelbezoSerialNumberPanel(OnuTelbezoSerialNumberTemplate pTemplate)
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
            this.LabelVendorId = new System.Windows.Forms.Label();
            this.TextBoxVendorId = new System.Windows.Forms.TextBox();
            this.LabelModel = new System.Windows.Forms.Label();
            this.LabelMac = new System.Windows.Forms.Label();
            this.LabelHwVer = new System.Windows.Forms.Label();
            this.LabelSwVer = new System.Windows.Forms.Label();
            this.TextBoxModel = new System.Windows.Forms.TextBox();
            this.TextBoxMac = new System.Windows.Forms.TextBox();
            this.TextBoxHwVer = new System.Windows.Forms.TextBox();
            this.TextBoxSwVer = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // LabelVendorId
            // 
            this.LabelVendorId.Location = new System.Drawing.Point(8, 8);
            this.LabelVendorId.Name = "LabelVendorId";
            this.LabelVendorId.Size = new System.Drawing.Size(112, 20);
            this.LabelVendorId.TabIndex = 0;
            this.LabelVendorId.Text = "{strOnuTelbezoSnVendorId}:";
            this.LabelVendorId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TextBoxVendorId
            // 
            this.TextBoxVendorId.Location = new System.Drawing.Point(120, 8);
            this.TextBoxVendorId.Name = "TextBoxVendorId";
            this.TextBoxVendorId.ReadOnly = true;
            this.TextBoxVendorId.Size = new System.Drawing.Size(144, 20);
            this.TextBoxVendorId.TabIndex = 0;
            this.TextBoxVendorId.Text = "";
            // 
            // LabelModel
            // 
            this.LabelModel.Location = new System.Drawing.Point(8, 32);
            this.LabelModel.Name = "LabelModel";
            this.LabelModel.Size = new System.Drawing.Size(112, 20);
            this.LabelModel.TabIndex = 0;
            this.LabelModel.Text = "{strOnuTelbezoSnModel}:";
            this.LabelModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelMac
            // 
            this.LabelMac.Location = new System.Drawing.Point(8, 56);
            this.LabelMac.Name = "LabelMac";
            this.LabelMac.Size = new System.Drawing.Size(112, 20);
            this.LabelMac.TabIndex = 0;
            this.LabelMac.Text = "{strOnuTelbezoSnMac}:";
            this.LabelMac.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelHwVer
            // 
            this.LabelHwVer.Location = new System.Drawing.Point(8, 80);
            this.LabelHwVer.Name = "LabelHwVer";
            this.LabelHwVer.Size = new System.Drawing.Size(112, 20);
            this.LabelHwVer.TabIndex = 0;
            this.LabelHwVer.Text = "{strOnuTelbezoSnHwVer}:";
            this.LabelHwVer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelSwVer
            // 
            this.LabelSwVer.Location = new System.Drawing.Point(8, 104);
            this.LabelSwVer.Name = "LabelSwVer";
            this.LabelSwVer.Size = new System.Drawing.Size(112, 20);
            this.LabelSwVer.TabIndex = 0;
            this.LabelSwVer.Text = "{strOnuTelbezoSnSwVer}:";
            this.LabelSwVer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TextBoxModel
            // 
            this.TextBoxModel.Location = new System.Drawing.Point(120, 32);
            this.TextBoxModel.Name = "TextBoxModel";
            this.TextBoxModel.ReadOnly = true;
            this.TextBoxModel.Size = new System.Drawing.Size(144, 20);
            this.TextBoxModel.TabIndex = 1;
            this.TextBoxModel.Text = "";
            // 
            // TextBoxMac
            // 
            this.TextBoxMac.Location = new System.Drawing.Point(120, 56);
            this.TextBoxMac.Name = "TextBoxMac";
            this.TextBoxMac.ReadOnly = true;
            this.TextBoxMac.Size = new System.Drawing.Size(144, 20);
            this.TextBoxMac.TabIndex = 2;
            this.TextBoxMac.Text = "";
            // 
            // TextBoxHwVer
            // 
            this.TextBoxHwVer.Location = new System.Drawing.Point(120, 80);
            this.TextBoxHwVer.Name = "TextBoxHwVer";
            this.TextBoxHwVer.ReadOnly = true;
            this.TextBoxHwVer.Size = new System.Drawing.Size(144, 20);
            this.TextBoxHwVer.TabIndex = 3;
            this.TextBoxHwVer.Text = "";
            // 
            // TextBoxSwVer
            // 
            this.TextBoxSwVer.Location = new System.Drawing.Point(120, 104);
            this.TextBoxSwVer.Name = "TextBoxSwVer";
            this.TextBoxSwVer.ReadOnly = true;
            this.TextBoxSwVer.Size = new System.Drawing.Size(144, 20);
            this.TextBoxSwVer.TabIndex = 4;
            this.TextBoxSwVer.Text = "";
            // 
            // OnuTelbezoSerialNumberPanel
            // 
            this.Controls.Add(this.TextBoxSwVer);
            this.Controls.Add(this.TextBoxHwVer);
            this.Controls.Add(this.TextBoxMac);
            this.Controls.Add(this.TextBoxModel);
            this.Controls.Add(this.LabelSwVer);
            this.Controls.Add(this.LabelHwVer);
            this.Controls.Add(this.LabelMac);
            this.Controls.Add(this.LabelModel);
            this.Controls.Add(this.TextBoxVendorId);
            this.Controls.Add(this.LabelVendorId);
            this.DockPadding.All = 4;
            this.Name = "OnuTelbezoSerialNumberPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.ResumeLayout(false);
		}
		#endregion

        // Working methods //

        public override bool CanApply
        {
            // The text boxes are read-only, so there is nothing to apply.
            get { return false; }
        }

        public override bool CanRevert
        {
            get { return true; }
        }

        public override Templates.DeviceTemplate Template
        {
            get
            {
                return _t;
            }
            set
            {
                // Values of other template types are ignored and the current template kept; null
                // clears it.
                if ((value == null) || (value is OnuTelbezoSerialNumberTemplate))
                {
                    _t = value as OnuTelbezoSerialNumberTemplate;
                }
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return (pTemplate is OnuTelbezoSerialNumberTemplate);
        }

        public override void RevertWidgets()
        {
            if (_t == null) return;
            // Invoke runs the update on the thread that owns the control, so this can be called
            // from another thread.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            TextBoxVendorId.Text = _t.VendorId;
            // The model is shown as eight uppercase hex digits, zero-padded: 0x1A2B becomes
            // 0x00001A2B.
            TextBoxModel.Text = string.Format("0x{0:X8}", _t.OnuModel);
            // The MAC gets a 0x prefix in front of its uppercased ToString text, whose layout
            // comes from the MAC value's own type.
            TextBoxMac.Text = "0x" + _t.OnuMac.ToString().ToUpper();
            TextBoxHwVer.Text = _t.HardwareVersion;
            TextBoxSwVer.Text = _t.SoftwareVersion;
        }


        public override void StartPolling()
        {
            base.StartPolling();
            if (_t != null)
            {
                // A dirty template is reloaded into the text boxes when polling starts.
                if (_t.Dirty)
                {
                    DoRevert();
                }
            }
        }
    }
}
