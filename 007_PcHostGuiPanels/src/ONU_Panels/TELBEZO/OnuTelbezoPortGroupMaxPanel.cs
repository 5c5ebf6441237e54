using System;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
	/// <summary>
	/// Summary description for OnuTelbezoPortGroupMaxPanel.
	/// </summary>
	public class OnuTelbezoPortGroupMaxPanel : TemplatedControl
	{
		private System.Windows.Forms.Label _lblTop;
		private System.Windows.Forms.Label _lblMax;
		private SharedControls.SpinnerWithUnits _spinMax;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#region Private member data

		/// <summary>
		/// Set by the template constructor or the Template setter; every handler below dereferences
		/// it without a null check, so the spinner must not fire before a template is attached.
		/// </summary>
		OnuTelbezoPortGroupMaxTemplate _t;
		/// <summary>
		/// Raised while RevertWidgetsGui writes the spinner, so that loading the template's value
		/// does not echo back as a user edit and mark the template changed.
		/// </summary>
		bool _suspendEvents = false;

		#endregion

		#region Constructors and destructor and Dispose
		public OnuTelbezoPortGroupMaxPanel() : base()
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
		/// <param name="pTemplate">The device template for the OnuTelbezoPortGroupMaxTemplate</param>
		public OnuTelbezoPortGroupMaxPanel(OnuTelbezoPortGroupMaxTemplate pTemplate) : base()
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

			// Must run before the label text below is set, because InitializeComponent creates
			// _lblTop and gives it a placeholder text that would otherwise overwrite ours.
			this.InitializeComponent();

			// correct the top label, it's wrong
			if (_t.PortNum == 0)	// EPON port special case
			{
				this._lblTop.Text = Loc.Str("strOnuTelbezoPortMaxGrpsTopEpon");
			}
			else
			{
				this._lblTop.Text = Loc.Str("strOnuTelbezoPortMaxGrpsTopUser", _t.PortNum);
			}

		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._lblTop = new System.Windows.Forms.Label();
			this._spinMax = new SharedControls.SpinnerWithUnits();
			this._lblMax = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _lblTop
			// 
			this._lblTop.Location = new System.Drawing.Point(8, 8);
			this._lblTop.Name = "_lblTop";
			this._lblTop.Size = new System.Drawing.Size(480, 20);
			this._lblTop.TabIndex = 0;
			this._lblTop.Text = "ERROR! Uninitialized!";
			this._lblTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _spinMax
			// 
			this._spinMax.Location = new System.Drawing.Point(136, 36);
			this._spinMax.Maximum = new decimal(new int[] {
															  255,
															  0,
															  0,
															  0});
			this._spinMax.Minimum = new decimal(new int[] {
															  0,
															  0,
															  0,
															  0});
			this._spinMax.Multiplier = new decimal(new int[] {
																 0,
																 0,
																 0,
																 0});
			this._spinMax.Name = "_spinMax";
			this._spinMax.Size = new System.Drawing.Size(104, 20);
			this._spinMax.TabIndex = 1;
			this._spinMax.ThousandsSeparator = true;
			this._spinMax.UnitsLabelWidth = 0;
			this._spinMax.Value = new decimal(new int[] {
															0,
															0,
															0,
															0});
			this._spinMax.ValueChanged += new System.EventHandler(this._spinMax_ValueChanged);
			// 
			// _lblMax
			// 
			this._lblMax.Location = new System.Drawing.Point(16, 36);
			this._lblMax.Name = "_lblMax";
			this._lblMax.Size = new System.Drawing.Size(120, 20);
			this._lblMax.TabIndex = 2;
			this._lblMax.Text = "{strOnuTelbezoPortMaxGrpsMax}:";
			this._lblMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OnuTelbezoPortGroupMaxPanel
			// 
			this.Controls.Add(this._lblMax);
			this.Controls.Add(this._spinMax);
			this.Controls.Add(this._lblTop);
			this.DockPadding.All = 4;
			this.Name = "OnuTelbezoPortGroupMaxPanel";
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
			// Always true: edits are already written to the template as the spinner changes, so
			// Apply only has to refresh the display.
			get { return(true); }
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
				// A template of another type is silently ignored and the previous one kept; null
				// clears it.
				if(value == null || value is OnuTelbezoPortGroupMaxTemplate)
					_t = value as OnuTelbezoPortGroupMaxTemplate;
			}
		}
		/// <summary>
		/// This method indiciates whether the panel can edit this template or not. Normally, it's as 
		/// easy as checking the type of the template or not, but for more complex editing, it may be
		/// neccessary to check the properties of the template so see if it's the exact kind of template required for editing.
		/// </summary>
		public override bool CanEditTemplate(Template pTemplate)
		{
			return(pTemplate is OnuTelbezoPortGroupMaxTemplate);

		}

		/// <summary>
		/// This is the method caleld to revert back to the template values. You'll use the template property
		/// to get the current template, then you'll ask the template for for it's tempalte values and popluate
		/// the widget contents in this tempalte.
		/// If you need to revert and poll periodically for updates, override StartPolling().
		/// </summary>
		public override void RevertWidgets()
		{
			if (_t == null) return;

			// Invoke marshals onto the GUI thread, since a revert may be raised from a polling
			// thread; it blocks the caller until the widgets are written.
			this.Invoke(new MethodInvoker(this.RevertWidgetsGui));
		}
		/// <summary>
		/// correctly calls RevertWidgets in order to update the GUI
		/// this is the same as the RevertWidgets for most classes
		/// </summary>
		private void RevertWidgetsGui()
		{
			_suspendEvents = true;
			// The spinner range 0 to 255 matches the byte held by MaxGroups, so any stored value
			// fits.
			_spinMax.Value = _t.MaxGroups;
			_suspendEvents = false;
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


		/// <summary>
		/// This methoid is used when the user presses the Apply button. Use this method if you want to
		/// take the current panel values and transcribe them onto the template that's associatd with this panel
		/// Most of the times that's all there is to it -- you don't need to pass the new values to the OLT, 
		/// you just need to transcribe the values in this method, and the caller (the ConfigPanel)
		/// will take care of passing the template to the OLT for you.
		/// This method is guarunteed at least one call to RevertWidets befoer it's called at the end, 
		/// so it's good practice NOT to cal Template.Apply() in this method, and instead let the configuration 
		/// panel class call template.Apply() for you. However, if necessary, this method will accomidate the polling
		/// in the background
		/// </summary>
		public override void DoApply()
		{
			base.DoApply ();

			// in this case, since the spinners updates IMMEDIATELY when we change them, we don't need
			// to do an apply. However, we need to do a revert, just to keep the display in sync since
			// we won't be polling...in our case.
			DoRevert();
		}

		private void _spinMax_ValueChanged(object sender, System.EventArgs e)
		{
			// Ignores the change raised by RevertWidgetsGui itself.
			if (_suspendEvents) return;

			// apply
			_t.MaxGroups = (byte)_spinMax.Value;
		}
	}
}
