/*
 * Edits an ONU port's current and physical auto-negotiation capabilities through two flag
 * selectors bound to the AutoNegoCaps enum. The template constructor defers control creation to
 * FinishConstruction, which builds the selectors and gives them the enum type and a localized name
 * getter. RevertWidgets copies template values into the selectors on the UI thread. While it does
 * so, _suspendEvents is set so the ValueChanged handlers do not write those values back. User
 * changes go straight into the template, and applying reloads the widgets afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PcHostGui;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
	/// <summary>
	/// OnuPortAutoNegoCapsPanel shows and edits the current and physical auto-negotiation capabilities of an ONU port.
	/// </summary>
	public class OnuPortAutoNegoCapsPanel : TemplatedControl
	{
		#region Member Variables
		private OnuPortAutoNegoCapsTemplate _t;
		private Label _lblCurrent;
		private SharedControls.EnumBitmapSelector _enmCurrent;
		private Label _lblPhysical;
		private SharedControls.EnumBitmapSelector _enmPhysical;

		private System.ComponentModel.IContainer components =null;    // required for component support

		/// <summary> This flag is used to suspend events while the selectors are being updated from the template. </summary>
		private bool _suspendEvents = false;
		#endregion

		#region Construction/Destruction
		/// <summary>
		/// Creates the panel and its controls.
		/// </summary>
		public OnuPortAutoNegoCapsPanel()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Creates the panel for the given template; the controls are built in FinishConstruction.
		/// </summary>
		public OnuPortAutoNegoCapsPanel(OnuPortAutoNegoCapsTemplate pTemplate)
		{
			_t = pTemplate;
		}

		/// <summary>
		/// Must run after the template constructor; it creates the controls and fills both
		/// selectors with names from GetAutoNegoCapsName.
		/// </summary>
		public override void FinishConstruction()
		{
			InitializeComponent();

			_enmCurrent.EnumType=typeof(AutoNegoCaps);
			_enmCurrent.NameGetter=new SharedControls.EnumBitmapSelector.NameGetterDelegate(GetAutoNegoCapsName);
			_enmCurrent.Populate();

			_enmPhysical.EnumType=typeof(AutoNegoCaps);
			_enmPhysical.NameGetter=new SharedControls.EnumBitmapSelector.NameGetterDelegate(GetAutoNegoCapsName);
			_enmPhysical.Populate();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region GUI Initialization
		private void InitializeComponent()
		{
			this._lblCurrent = new System.Windows.Forms.Label();
			this._enmCurrent = new SharedControls.EnumBitmapSelector();
			this._lblPhysical = new System.Windows.Forms.Label();
			this._enmPhysical = new SharedControls.EnumBitmapSelector();
			this.SuspendLayout();

			this._lblCurrent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold);
			this._lblCurrent.Location = new System.Drawing.Point(4, 4);
			this._lblCurrent.Name = "_lblCurrent";
			this._lblCurrent.Size = new System.Drawing.Size(240, 20);
			this._lblCurrent.TabIndex = 0;
			this._lblCurrent.Text = "{strOnuPrtAutoNegoCapsCurrent}:";
			this._lblCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this._enmCurrent.AutoScroll = true;
			this._enmCurrent.DependencyGetter = null;
			this._enmCurrent.EnumType = null;
			this._enmCurrent.Location = new System.Drawing.Point(8, 24);
			this._enmCurrent.Name = "_enmCurrent";
			this._enmCurrent.NameGetter = null;
			this._enmCurrent.Size = new System.Drawing.Size(232, 320);
			this._enmCurrent.TabIndex = 0;
			this._enmCurrent.ValueChanged += new System.EventHandler(this._enmCurrent_ValueChanged);

			this._lblPhysical.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold);
			this._lblPhysical.Location = new System.Drawing.Point(248, 4);
			this._lblPhysical.Name = "_lblPhysical";
			this._lblPhysical.Size = new System.Drawing.Size(240, 20);
			this._lblPhysical.TabIndex = 0;
			this._lblPhysical.Text = "{strOnuPrtAutoNegoCapsPhysical}:";
			this._lblPhysical.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this._enmPhysical.AutoScroll = true;
			this._enmPhysical.DependencyGetter = null;
			this._enmPhysical.EnumType = null;
			this._enmPhysical.Location = new System.Drawing.Point(252, 24);
			this._enmPhysical.Name = "_enmPhysical";
			this._enmPhysical.NameGetter = null;
			this._enmPhysical.Size = new System.Drawing.Size(232, 320);
			this._enmPhysical.TabIndex = 1;
			this._enmPhysical.ValueChanged += new System.EventHandler(this._enmPhysical_ValueChanged);

			this.Controls.Add(this._enmPhysical);
			this.Controls.Add(this._lblPhysical);
			this.Controls.Add(this._enmCurrent);
			this.Controls.Add(this._lblCurrent);

			this.DockPadding.All = 4;
			this.Name = "OnuPortAutoNegoCapsPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);
		}
		#endregion

		#region Overrides
		public override bool CanApply { get { return true; } }
		public override bool CanRevert { get { return true; } }

		public override PcHostGui.Templates.DeviceTemplate Template
		{
			// A non-null value of another template type is ignored and the previous template is
			// kept.
			get { return _t; } set { if (value==null || value is OnuPortAutoNegoCapsTemplate) _t=value as OnuPortAutoNegoCapsTemplate; }
		}

		public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
		{ return pTemplate is OnuPortAutoNegoCapsTemplate; }
		#endregion

		#region Data Management
		public override void RevertWidgets()
		{
			 if (_t == null) return;

			 // Marshals the widget update onto the control's thread with a synchronous Invoke.
			 Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			// Setting a selector's Value fires ValueChanged; the flag makes the handlers return
			// early instead of writing the same values back.
			_suspendEvents = true;

			_enmCurrent.Value=(object)_t.CurrentAutoNegoCaps;
			_enmPhysical.Value=(object)_t.PhysicalAutoNegoCaps;

			_suspendEvents = false;
		}

		public override void StartPolling()
		{
 			base.StartPolling();

			// Unapplied edits are discarded when polling starts, so polled values are not mixed
			// with stale user changes.
			if (_t!=null && _t.Dirty) _t.Revert();
		}

		public override void DoApply()
		{
 			base.DoApply();
			// After the base apply, the selectors are reloaded from the template.
			DoRevert();
 		}
		#endregion

		#region Event Handlers
		private void _enmCurrent_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents) return;
			// A user change is written into the template right away, not held until apply.
			_t.CurrentAutoNegoCaps=(AutoNegoCaps)_enmCurrent.Value;
		}
		private void _enmPhysical_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents) return;
			_t.PhysicalAutoNegoCaps=(AutoNegoCaps)_enmPhysical.Value;
		}
		#endregion

		#region Name Getter
		private static string GetAutoNegoCapsName(object autoNegoCaps)
		{
			AutoNegoCaps anc=(AutoNegoCaps)autoNegoCaps;
			// None gets no display name, the same result as a missing localization string.
			if (anc==AutoNegoCaps.None) return null;

			try {
				// The lookup key is the fixed prefix followed by the enum value's name; if Loc.Str
				// throws, the name is left blank.
				return Loc.Str("strOnuPrtAutoNegoCapsEnum"+anc.ToString());
			} catch (Exception) {
				// If string is not present we just leave it blank.
				return null;
			}
		}
		#endregion
	}
}
