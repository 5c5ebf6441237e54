using System;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
	/// <summary>
	/// Summary description for OnuTelbezoFecModePanel.
	/// </summary>
	public class OnuTelbezoFecModePanel : TemplatedControl
	{
		private System.Windows.Forms.Label _lblSupLbl;
		private System.Windows.Forms.Label _lblEnLbl;
		private System.Windows.Forms.Label _lblSupported;
		private System.Windows.Forms.Label _lblEnabled;
		private System.Windows.Forms.Button _btnEnable;
		private System.Windows.Forms.Button _btnDisable;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#region Private member data

		/// <summary>
		/// Null until a template is supplied; the button handlers check Template before writing
		/// through this field.
		/// </summary>
		OnuTelbezoFecModeTemplate _t;

		#endregion

		#region Constructors and destructor and Dispose
		public OnuTelbezoFecModePanel() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// This constructor is used when a custom panel is created
		/// </summary>
		/// <param name="pTemplate">The device template for the OnuTelbezoFecModeTemplate</param>
		public OnuTelbezoFecModePanel(OnuTelbezoFecModeTemplate pTemplate) : base()
		{
			// ok, we can't use Visual Studio's designer so we need to make sure that if we're doing
			// 'custom construction, we run this here.
		
			// First, we set whatever template was passed to us (reference assignment)
			_t = pTemplate;

			// we don't run InitializeComponent() here, since Visual Studio can't handle custom constructors.
			// so, we'll run a custom method after the template has been set and pass control back
			// to the caller.
		}

		/// <summary>
		/// This is the method that's called after the constructor has been called.
		/// Use this method to work around the limitations of the Visual Studio Windows FOrms designer
		/// and construct your user control in such a manner that you can customize it's operation
		/// However, you shouldn't use this method to change size/shape/color/lable of the window
		/// </summary>
		public override void FinishConstruction()
		{		

			this.InitializeComponent();

		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._lblSupLbl = new System.Windows.Forms.Label();
			this._lblEnLbl = new System.Windows.Forms.Label();
			this._lblSupported = new System.Windows.Forms.Label();
			this._lblEnabled = new System.Windows.Forms.Label();
			this._btnEnable = new System.Windows.Forms.Button();
			this._btnDisable = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lblSupLbl
			// 
			this._lblSupLbl.Location = new System.Drawing.Point(8, 8);
			this._lblSupLbl.Name = "_lblSupLbl";
			this._lblSupLbl.Size = new System.Drawing.Size(96, 20);
			this._lblSupLbl.TabIndex = 0;
			this._lblSupLbl.Text = "{strOnuTelbezoFecModeSupported}:";
			this._lblSupLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lblEnLbl
			// 
			this._lblEnLbl.Location = new System.Drawing.Point(8, 32);
			this._lblEnLbl.Name = "_lblEnLbl";
			this._lblEnLbl.Size = new System.Drawing.Size(96, 20);
			this._lblEnLbl.TabIndex = 0;
			this._lblEnLbl.Text = "{strOnuTelbezoFecModeEnabled}:";
			this._lblEnLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lblSupported
			// 
			this._lblSupported.Location = new System.Drawing.Point(104, 8);
			this._lblSupported.Name = "_lblSupported";
			this._lblSupported.Size = new System.Drawing.Size(96, 20);
			this._lblSupported.TabIndex = 0;
			this._lblSupported.Text = "{strUnknown}";
			this._lblSupported.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lblEnabled
			// 
			this._lblEnabled.Location = new System.Drawing.Point(104, 32);
			this._lblEnabled.Name = "_lblEnabled";
			this._lblEnabled.Size = new System.Drawing.Size(96, 20);
			this._lblEnabled.TabIndex = 0;
			this._lblEnabled.Text = "{strUnknown}";
			this._lblEnabled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _btnEnable
			// 
			this._btnEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnEnable.Location = new System.Drawing.Point(8, 64);
			this._btnEnable.Name = "_btnEnable";
			this._btnEnable.Size = new System.Drawing.Size(96, 23);
			this._btnEnable.TabIndex = 0;
			this._btnEnable.Text = "{strOnuTelbezoFecModeEnable}";
			this._btnEnable.Click += new System.EventHandler(this._btnEnable_Click);
			// 
			// _btnDisable
			// 
			this._btnDisable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnDisable.Location = new System.Drawing.Point(112, 64);
			this._btnDisable.Name = "_btnDisable";
			this._btnDisable.Size = new System.Drawing.Size(96, 23);
			this._btnDisable.TabIndex = 1;
			this._btnDisable.Text = "{strOnuTelbezoFecModeDisable}";
			this._btnDisable.Click += new System.EventHandler(this._btnDisable_Click);
			// 
			// OnuTelbezoFecModePanel
			// 
			this.Controls.Add(this._btnDisable);
			this.Controls.Add(this._btnEnable);
			this.Controls.Add(this._lblEnabled);
			this.Controls.Add(this._lblSupported);
			this.Controls.Add(this._lblEnLbl);
			this.Controls.Add(this._lblSupLbl);
			this.DockPadding.All = 4;
			this.Name = "OnuTelbezoFecModePanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Indicates if this panel can do an apply. This should return true if the currently active template (see Template) is dirty. 
		/// If there is no template, return false.
		/// </summary>
		public override bool CanApply
		{
			// Always false: the Enable and Disable buttons apply their change to the template at
			// once, so there is nothing for a separate Apply to send.
			get { return(false); }
		}
		/// <summary>
		/// Indiciates if this panel can Revert any changes made. Normally, we can recieve a template from a parent and apply() it, however,
		/// usually, we get a template associated via an edit link via another template. In the case that this panel is operating as a stand-alone type of panel
		/// with out a busy template, this method would return false, and the Template accessor would always return null, while the "Apply" type methods
		/// would also return null.
		/// but by default, this should reutrn true
		/// </summary>
		public override bool CanRevert
		{
			get { return(true); }
		}

		/// <summary>
		/// This is the template associated with the Panel. It may be null if we are operating stand-alone.
		/// Note that the changed event shouldn't fire, but if it does, you'll need to hanlde the OnChanged event
		/// and achieve the same effect as this method -- that is, grab a reference to the template and associate that template
		/// with the Panel.
		/// </summary>
		public override DeviceTemplate Template
		{
			get 
			{
				return(_t);
			}
			set 
			{
				if(value == null || value is OnuTelbezoFecModeTemplate)
					_t = value as OnuTelbezoFecModeTemplate;
			}
		}
		/// <summary>
		/// This method indiciates whether the panel can edit this template or not. Normally, it's as 
		/// easy as checking the type of the template or not, but for more complex editing, it may be
		/// neccessary to check the properties of the template so see if it's the exact kind of template required for editing.
		/// </summary>
		public override bool CanEditTemplate(Template pTemplate)
		{
			return(pTemplate is OnuTelbezoFecModeTemplate);

		}

		/// <summary>
		/// This is the method caleld to revert back to the template values. You'll use the template property
		/// to get the current template, then you'll ask the template for for it's tempalte values and popluate
		/// the widget contents in this tempalte.
		/// If you need to revert and poll periodically for updates, override StartPolling().
		/// NOTE: ONLY gui 'revert' work should be done here. so if you want to re-query the olt or something, do it
		/// in the StartPolling() method
		/// </summary>
		public override void RevertWidgets()
		{
			if (_t == null) return;

			// Invoke runs RevertWidgetsGui on the GUI thread and waits for it, so a revert from a
			// polling thread can update the labels.
			this.Invoke(new MethodInvoker(this.RevertWidgetsGui));
		}
		/// <summary>
		/// correctly calls RevertWidgets in order to update the GUI
		/// this is the same as the RevertWidgets for most classes
		/// call this method instead of RevertWidgests for your class, so you'll be using the gui thread
		/// </summary>
		private void RevertWidgetsGui()
		{
			// Ability is what the terminal supports and Current is the mode in use; both go
			// through the same mapping so they read alike.
			_lblSupported.Text = StrForFecMode(_t.Ability);
			_lblEnabled.Text = StrForFecMode(_t.Current);
		}
		/// <summary>
		/// returns a string for the specified fec mode, suitable for using in the gui
		/// </summary>
		private static string StrForFecMode(TelbezoOnuFecModes mode)
		{
			// Off and On map to the localized No and Yes; any value outside the three named cases
			// shows as an empty string rather than throwing.
			switch (mode)
			{
				case TelbezoOnuFecModes.Unknown:
					return Loc.Str("strUnknown");
				case TelbezoOnuFecModes.DisabledOrNotSupported:
					return Loc.Str("strNo");
				case TelbezoOnuFecModes.EnabledOrSupported:
					return Loc.Str("strYes");
				default:
					return "";
			}
		}

		/// <summary>
		/// This method is called when polling is started while the panel is shown.
		/// Use this method if you want to poll for updates on the template the panel is associatd with
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling ();

			// only revert if we have a template
			if (_t != null)
			{
				// revert only if the template is dirty
				if (_t.Dirty)	// template is dirty
					DoRevert();
			}
		}

		private void _btnEnable_Click(object sender, System.EventArgs e)
		{
			// With no template or no connection, nothing is written and the revert below simply
			// redraws the last known state.
			if (Template != null && Template.IsConnected)
			{
				_t.Current = TelbezoOnuFecModes.EnabledOrSupported;
				// Applied straight away rather than waiting for the panel's Apply, which this
				// panel never offers.
				_t.Apply();
			}
			// Runs on every click, whether or not the apply happened, so the labels always reflect
			// the template afterwards.
			DoRevert();
		}

		private void _btnDisable_Click(object sender, System.EventArgs e)
		{
			if (Template != null && Template.IsConnected)
			{
				_t.Current = TelbezoOnuFecModes.DisabledOrNotSupported;
				_t.Apply();
			}
			// Refreshes the labels whether or not the mode was sent.
			DoRevert();
		}
	}
}
