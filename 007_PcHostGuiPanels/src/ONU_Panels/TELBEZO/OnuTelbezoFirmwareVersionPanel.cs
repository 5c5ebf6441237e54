using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
	public class OnuTelbezoFirmwareVersionPanel : TemplatedControl
	{
		/// <summary>
		/// Empty panel constructor (required for auto layout in DesignMode)
		/// </summary>
		public OnuTelbezoFirmwareVersionPanel()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Panel constructor with template.
		/// </summary>
		/// <param name="pTemplate">The OnuTelbezoFirmwareVersionTemplate template to use to display widget information.</param>
		public OnuTelbezoFirmwareVersionPanel(OnuTelbezoFirmwareVersionTemplate pTemplate)
		{
			// This constructor does not build the widgets. FinishConstruction must run before the
			// panel is shown or reverted.
			_t = pTemplate;
		}

		public override void FinishConstruction()
		{
			InitializeComponent();
			return;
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

		private IContainer components = null;

		private void InitializeComponent()
		{
			this.LabelOnly = new Label();
			this.TextBoxOnly = new TextBox();
			this.SuspendLayout();
			// 
			// LabelOnly
			// 
			this.LabelOnly.Location = new Point(8, 8);
			this.LabelOnly.Name = "LabelOnly";
			this.LabelOnly.Size = new Size(112, 20);
			this.LabelOnly.TabIndex = 0;
			this.LabelOnly.Text = "{strOnuTelbezoFwVerLbl}:";
			this.LabelOnly.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// TextBoxOnly
			// 
			this.TextBoxOnly.Location = new Point(120, 8);
			this.TextBoxOnly.Name = "TextBoxOnly";
			this.TextBoxOnly.ReadOnly = true;
			this.TextBoxOnly.Size = new Size(144, 20);
			this.TextBoxOnly.TabIndex = 0;
			this.TextBoxOnly.Text = "";
			// 
			// OnuTelbezoFirmwareVersionPanel
			// 
			this.Controls.Add(this.TextBoxOnly);
			this.Controls.Add(this.LabelOnly);
			this.DockPadding.All = 4;
			this.Name = "OnuTelbezoFirmwareVersionPanel";
			this.Size = new Size(496, 352);
			this.ResumeLayout(false);
		}

		#endregion

		#region Widgets

		private Label LabelOnly;
		private TextBox TextBoxOnly;

		#endregion

		#region States

		private OnuTelbezoFirmwareVersionTemplate _t = null;

		#endregion

		#region Control Methods

		public override bool CanApply
		{
			// The panel is read-only, so there is never anything to apply.
			get { return false; }
		}
		public override bool CanRevert
		{
			get { return true; }
		}
		public override DeviceTemplate Template
		{
			get { return _t; }
			set
			{
				// A template of any other type is ignored and the current template is kept.
				if (value == null || value is OnuTelbezoFirmwareVersionTemplate)
					_t = value as OnuTelbezoFirmwareVersionTemplate;
			}
		}
		/// <summary>
		/// A template may only be edited if the template has the correct type, an OnuTelbezoFirmwareVersionTemplate.
		/// </summary>
		/// <param name="pTemplate">The template to test.</param>
		/// <returns>True if the template can be edited by this control, false otherwise.</returns>
		public override bool CanEditTemplate(Template pTemplate)
		{
			return pTemplate is OnuTelbezoFirmwareVersionTemplate;
		}
		/// <summary>
		/// Fill the information into the widgets, in GUI Thread if need be.
		/// </summary>
		public override void RevertWidgets()
		{
			if (_t == null)
				return;
			else
				Invoke(new MethodInvoker(RevertWidgetsGui));
		}
		private void RevertWidgetsGui()
		{
			// Each byte becomes two uppercase hex digits: {0x01, 0xA2} gives "0x01A2". An empty
			// version gives just "0x".
			string s = "0x";
			foreach (byte b in _t.FirmwareVersion)
				s += b.ToString("X2");
			TextBoxOnly.Text = s;
		}
		/// <summary>
		/// For onu, start doing the revert after we have started polling.
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling();

			// Widgets are refilled only when the template is dirty once polling has started.
			if (_t != null && _t.Dirty)
				DoRevert();
		}
		#endregion

	}
}
