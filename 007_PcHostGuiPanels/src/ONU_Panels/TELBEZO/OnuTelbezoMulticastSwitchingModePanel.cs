/*
 * Lets the user switch an ONU's multicast switching mode between IGMP snooping and the other mode
 * by using two radio buttons. RevertWidgets copies the template's mode onto the buttons on the UI
 * thread. It raises _suspendEvents during that copy so the change handler does not write it back.
 * A user's click goes through the one handler straight into the template's Mode. After an apply,
 * the panel reverts so the buttons show the template again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
	public class OnuTelbezoMulticastSwitchingModePanel : TemplatedControl
	{
		private Label _lblTop;
		private RadioButton _radioIgmpSnooping;
		private RadioButton _radioTelbezoControllable;
		/// <summary>
		/// Null until the template constructor or the Template setter supplies it.
		/// </summary>
		private OnuTelbezoMulticastSwitchingModeTemplate _t = null;

		private IContainer components = null;

		// event suppression for programmatic control changes
		bool _suspendEvents = false;


		public OnuTelbezoMulticastSwitchingModePanel() {
			InitializeComponent();
		}

		/// <summary>
		/// The controls are not built here, so FinishConstruction must be called before the panel
		/// is shown or reverted.
		/// </summary>
		public OnuTelbezoMulticastSwitchingModePanel(OnuTelbezoMulticastSwitchingModeTemplate pTemplate) {
			_t = pTemplate;
		}

		public override void FinishConstruction() {
			InitializeComponent();
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this._lblTop = new Label();
			this._radioIgmpSnooping = new RadioButton();
			this._radioTelbezoControllable = new RadioButton();
			this.SuspendLayout();
			// 
			// _lblTop
			// 
			this._lblTop.Location = new Point(8, 8);
			this._lblTop.Name = "_lblTop";
			this._lblTop.Size = new Size(188, 20);
			this._lblTop.TabIndex = 0;
			this._lblTop.Text = "{strOnuTelbezoMcastSwitchModeTop}:";
			this._lblTop.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _radioIgmpSnooping
			// 
			this._radioIgmpSnooping.Checked = true;
			this._radioIgmpSnooping.FlatStyle = FlatStyle.System;
			this._radioIgmpSnooping.Location = new Point(24, 32);
			this._radioIgmpSnooping.Name = "_radioIgmpSnooping";
			this._radioIgmpSnooping.Size = new Size(448, 20);
			this._radioIgmpSnooping.TabIndex = 0;
			this._radioIgmpSnooping.TabStop = true;
			this._radioIgmpSnooping.Text = "{strOnuTelbezoMcastSwitchModeIgmpSnoop}";
			this._radioIgmpSnooping.CheckedChanged += new EventHandler(this._radioIgmpSnooping_CheckedChanged);
			// 
			// _radioTelbezoControllable
			// 
			this._radioTelbezoControllable.FlatStyle = FlatStyle.System;
			this._radioTelbezoControllable.Location = new Point(24, 52);
			this._radioTelbezoControllable.Name = "_radioTelbezoControllable";
			this._radioTelbezoControllable.Size = new Size(448, 20);
			this._radioTelbezoControllable.TabIndex = 1;
			this._radioTelbezoControllable.Text = "{strOnuTelbezoMcastSwitchModeTelbezoControl}";
			// 
			// OnuTelbezoMulticastSwitchingModePanel
			// 
			this.Controls.Add(this._radioTelbezoControllable);
			this.Controls.Add(this._radioIgmpSnooping);
			this.Controls.Add(this._lblTop);
			this.DockPadding.All = 4;
			this.Name = "OnuTelbezoMulticastSwitchingModePanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);

		}
		#endregion

		public override bool CanApply {
			get { return true; }
		}

		public override bool CanRevert {
			get { return true; }
		}

		public override DeviceTemplate Template {
			get {
				return _t;
			}
			set {
				// Values of any other template type are ignored, which leaves the current template
				// in place.
				if (value == null || value is OnuTelbezoMulticastSwitchingModeTemplate)
					_t = value as OnuTelbezoMulticastSwitchingModeTemplate;
			}
		}

		public override bool CanEditTemplate(Template pTemplate) {
			return (pTemplate is OnuTelbezoMulticastSwitchingModeTemplate);
		}

		public override void RevertWidgets() {
			if (_t == null)
				return;

			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui() {

			_suspendEvents = true;

			// Any mode other than IgmpSnooping selects the second button.
			if (_t.Mode == OnuTelbezoMulticastSwitchingModes.IgmpSnooping)
				_radioIgmpSnooping.Checked = true;
			else
				_radioTelbezoControllable.Checked = true;

			_suspendEvents = false;

		}

		public override void StartPolling() {
			base.StartPolling();

			// revert any pending changes. these should not be pending programatically
			if (_t != null && _t.Dirty)
				DoRevert();
		}

		public override void DoApply() {
			base.DoApply();
			// Reverting after the base apply redraws the buttons from the template.
			DoRevert();
		}

		/// <summary>
		/// Only this button has a handler. When the other button is chosen, this one becomes
		/// unchecked and raises the event, so one handler covers both buttons.
		/// </summary>
		private void _radioIgmpSnooping_CheckedChanged(object sender, EventArgs e) {
			if (_suspendEvents)
				return;

			_t.Mode =
				_radioIgmpSnooping.Checked ? OnuTelbezoMulticastSwitchingModes.IgmpSnooping : OnuTelbezoMulticastSwitchingModes.TelbezoControllable;

		}
	}
}
