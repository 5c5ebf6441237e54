/*
 * Shows a read-only table of an ONU's capabilities held in its template: supported services, port
 * counts and bitmaps, queue counts and battery backup. The controls are built in
 * FinishConstruction, not in the template constructor. RevertWidgets hands the work to the UI
 * thread, which clears the list and writes one localized name/value row per field.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
	/// <summary>
	/// Summary description for OnuTelbezoCapabilitiesPanel.
	/// </summary>
	public class OnuTelbezoCapabilitiesPanel : TemplatedControl
	{
		private ListView _lstMain;
		private ColumnHeader _colName;
		private ColumnHeader _colVal;
		/// <summary>
		/// Stays null until the template constructor or the Template setter supplies it, and while
		/// it is null RevertWidgets does nothing.
		/// </summary>
		private OnuTelbezoCapabilitiesTemplate _t = null;

		private IContainer components = null;

		public OnuTelbezoCapabilitiesPanel() {
			InitializeComponent();
		}

		/// <summary>
		/// This constructor builds no controls, so FinishConstruction must run before any revert
		/// touches the list.
		/// </summary>
		public OnuTelbezoCapabilitiesPanel(OnuTelbezoCapabilitiesTemplate pTemplate) {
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
			this._lstMain = new ListView();
			this._colName = new ColumnHeader();
			this._colVal = new ColumnHeader();
			this.SuspendLayout();
			this._lstMain.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this._lstMain.Columns.AddRange(new ColumnHeader[] { this._colName, this._colVal });
			this._lstMain.Location = new Point(8, 8);
			this._lstMain.Name = "_lstMain";
			this._lstMain.Size = new Size(480, 336);
			this._lstMain.TabIndex = 0;
			this._lstMain.View = View.Details;
			this._colName.Text = "{strParam}";
			this._colName.Width = 132;
			this._colVal.Text = "{strVal}";
			this._colVal.Width = 298;
			this.Controls.Add(this._lstMain);
			this.DockPadding.All = 4;
			this.Name = "OnuTelbezoCapabilitiesPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Nothing on this panel edits the template, so apply is never offered.
		/// </summary>
		public override bool CanApply {
			get { return false; }
		}

		public override bool CanRevert {
			get { return true; }
		}

		public override DeviceTemplate Template {
			get {
				return _t;
			}
			set {
				// A template of any other type is ignored and the current one is kept, while null
				// clears it.
				if (value == null || value is OnuTelbezoCapabilitiesTemplate)
					_t = value as OnuTelbezoCapabilitiesTemplate;
			}
		}

		public override bool CanEditTemplate(Template pTemplate) {
			return (pTemplate is OnuTelbezoCapabilitiesTemplate);
		}

		public override void RevertWidgets() {
			if (_t == null)
				return;

			// Invoke runs the refill on the thread that owns the control, so callers on other
			// threads can use this.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui() {

			// The update bracket stops the list from redrawing after each of the rows added below.
			_lstMain.BeginUpdate();

			// The list is cleared first so that repeated reverts replace the rows instead of
			// appending to them.
			_lstMain.Items.Clear();
			AddItem("strOnuTelbezoCapsSupGig", (_t.Services & TelbezoOnuServicesSupported.GigEthernet) != 0);
			AddItem("strOnuTelbezoCapsSupFast", (_t.Services & TelbezoOnuServicesSupported.FastEthernet) != 0);
			AddItem("strOnuTelbezoCapsSupVoip", (_t.Services & TelbezoOnuServicesSupported.Voip) != 0);
			AddItem("strOnuTelbezoCapsSupTdm", (_t.Services & TelbezoOnuServicesSupported.Tdm) != 0);
			AddItem("strOnuTelbezoCapsNumGig", _t.NumGigEthernetPorts.ToString());
			// X16 pads to 16 upper-case hex digits, so a bitmap of 5 shows as 0x0000000000000005.
			AddItem("strOnuTelbezoCapsGigMap", "0x" + _t.GigEthernetPortBitmap.ToString("X16"));
			AddItem("strOnuTelbezoCapsNumFast", _t.NumFastEthernetPorts.ToString());
			AddItem("strOnuTelbezoCapsFastMap", "0x" + _t.FastEthernetPortBitmap.ToString("X16"));
			AddItem("strOnuTelbezoCapsNumPots", _t.NumPotsPorts.ToString());
			AddItem("strOnuTelbezoCapsNumE1", _t.NumE1Ports.ToString());
			AddItem("strOnuTelbezoCapsNumUpQ", _t.NumUpQueues.ToString());
			AddItem("strOnuTelbezoCapsMaxUpQ", _t.QueuesPerPortUp.ToString());
			AddItem("strOnuTelbezoCapsNumDnQ", _t.NumDnQueues.ToString());
			AddItem("strOnuTelbezoCapsMaxDnQ", _t.QueuesPerPortDn.ToString());
			AddItem("strOnuTelbezoCapsBattery", _t.BatteryBackup);

			_lstMain.EndUpdate();

		}

		private void AddItem(string name, string val) {
			_lstMain.Items.Add(new ListViewItem(new string[] { Loc.Str(name), val }));
		}

		private void AddItem(string name, bool val) {
			// Flag fields are shown as the localized yes or no text.
			AddItem(name, val ? Loc.Str("strYes") : Loc.Str("strNo"));
		}

		public override void StartPolling() {
			base.StartPolling();

			// revert any pending changes. these should not be pending programatically
			if (_t != null && _t.Dirty)
				DoRevert();
		}
	}
}
