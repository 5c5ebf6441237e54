using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
	/// <summary>
	/// Summary description for OnuTelbezoEthernetPortStatusPanel.
	/// </summary>
	public class OnuTelbezoEthernetPortStatusPanel : TemplatedControl
	{

		private System.Windows.Forms.Label lblLinkUp;
		private System.Windows.Forms.Label lblFlowCtrl;
		private System.Windows.Forms.CheckBox chkLinkUp;
		private System.Windows.Forms.CheckBox chkFlowCtrl;
		private System.Windows.Forms.Label lblPhy;
		private System.Windows.Forms.CheckBox chkPhy;
		private System.Windows.Forms.Label lblAutoNego;
		private System.Windows.Forms.CheckBox chkAutoNego;
		private System.Windows.Forms.Label lblActualLbl;
		private System.Windows.Forms.Label lblAdvert;
		private System.Windows.Forms.Label lblAdvertLbl;
		private System.Windows.Forms.Label lblActual;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Private member data

		OnuTelbezoEthernetPortStatusTemplate _t;
		/// <summary>
		/// Raised while RevertWidgetsGui loads the check boxes so that loading does not write the
		/// same values back into the template.
		/// </summary>
		bool _suppressEvents = false;
		private System.Windows.Forms.Label lblReneg;
		private System.Windows.Forms.CheckBox chkReneg;

		#endregion

		#region Constructors and destructor and Dispose
		public OnuTelbezoEthernetPortStatusPanel() : base()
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
		/// <param name="pTemplate">The device template for the OnuTelbezoEthernetPortStatusTemplate</param>
		public OnuTelbezoEthernetPortStatusPanel(OnuTelbezoEthernetPortStatusTemplate pTemplate) : base()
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
			this.lblAdvert = new System.Windows.Forms.Label();
			this.lblAdvertLbl = new System.Windows.Forms.Label();
			this.lblActual = new System.Windows.Forms.Label();
			this.lblActualLbl = new System.Windows.Forms.Label();
			this.chkAutoNego = new System.Windows.Forms.CheckBox();
			this.lblAutoNego = new System.Windows.Forms.Label();
			this.chkPhy = new System.Windows.Forms.CheckBox();
			this.lblPhy = new System.Windows.Forms.Label();
			this.chkFlowCtrl = new System.Windows.Forms.CheckBox();
			this.lblFlowCtrl = new System.Windows.Forms.Label();
			this.lblLinkUp = new System.Windows.Forms.Label();
			this.chkLinkUp = new System.Windows.Forms.CheckBox();
			this.lblReneg = new System.Windows.Forms.Label();
			this.chkReneg = new System.Windows.Forms.CheckBox();
			System.Windows.Forms.TableLayoutPanel tblPanel;
			tblPanel = new System.Windows.Forms.TableLayoutPanel();
			tblPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tblPanel
			// 
			tblPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			tblPanel.AutoSize = true;
			tblPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			tblPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Outset;
			tblPanel.ColumnCount = 2;
			tblPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
			tblPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tblPanel.Controls.Add(this.lblAdvert, 1, 5);
			tblPanel.Controls.Add(this.lblAdvertLbl, 0, 5);
			tblPanel.Controls.Add(this.lblActual, 1, 4);
			tblPanel.Controls.Add(this.lblActualLbl, 0, 4);
			tblPanel.Controls.Add(this.chkAutoNego, 1, 3);
			tblPanel.Controls.Add(this.lblAutoNego, 0, 3);
			tblPanel.Controls.Add(this.chkPhy, 1, 2);
			tblPanel.Controls.Add(this.lblPhy, 0, 2);
			tblPanel.Controls.Add(this.chkFlowCtrl, 1, 1);
			tblPanel.Controls.Add(this.lblFlowCtrl, 0, 1);
			tblPanel.Controls.Add(this.lblLinkUp, 0, 0);
			tblPanel.Controls.Add(this.chkLinkUp, 1, 0);
			tblPanel.Controls.Add(this.lblReneg, 0, 6);
			tblPanel.Controls.Add(this.chkReneg, 1, 6);
			tblPanel.Location = new System.Drawing.Point(7, 7);
			tblPanel.Name = "tblPanel";
			tblPanel.RowCount = 7;
			tblPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblPanel.Size = new System.Drawing.Size(479, 214);
			tblPanel.TabIndex = 0;
			// 
			// lblAdvert
			// 
			this.lblAdvert.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblAdvert.AutoSize = true;
			this.lblAdvert.Location = new System.Drawing.Point(157, 156);
			this.lblAdvert.Name = "lblAdvert";
			this.lblAdvert.Size = new System.Drawing.Size(317, 24);
			this.lblAdvert.TabIndex = 0;
			this.lblAdvert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAdvertLbl
			// 
			this.lblAdvertLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblAdvertLbl.Location = new System.Drawing.Point(5, 156);
			this.lblAdvertLbl.Name = "lblAdvertLbl";
			this.lblAdvertLbl.Size = new System.Drawing.Size(143, 24);
			this.lblAdvertLbl.TabIndex = 0;
			this.lblAdvertLbl.Text = "{strOnuEthPortStatusAdvert}:";
			this.lblAdvertLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActual
			// 
			this.lblActual.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblActual.AutoSize = true;
			this.lblActual.Location = new System.Drawing.Point(157, 130);
			this.lblActual.Name = "lblActual";
			this.lblActual.Size = new System.Drawing.Size(317, 24);
			this.lblActual.TabIndex = 0;
			this.lblActual.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActualLbl
			// 
			this.lblActualLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblActualLbl.Location = new System.Drawing.Point(5, 130);
			this.lblActualLbl.Name = "lblActualLbl";
			this.lblActualLbl.Size = new System.Drawing.Size(143, 24);
			this.lblActualLbl.TabIndex = 0;
			this.lblActualLbl.Text = "{strOnuEthPortStatusActual}:";
			this.lblActualLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkAutoNego
			// 
			this.chkAutoNego.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.chkAutoNego.Location = new System.Drawing.Point(157, 101);
			this.chkAutoNego.Name = "chkAutoNego";
			this.chkAutoNego.Size = new System.Drawing.Size(15, 24);
			this.chkAutoNego.TabIndex = 3;
			this.chkAutoNego.UseVisualStyleBackColor = true;
			this.chkAutoNego.CheckedChanged += new System.EventHandler(this.chkAutoNego_CheckedChanged);
			// 
			// lblAutoNego
			// 
			this.lblAutoNego.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblAutoNego.Location = new System.Drawing.Point(5, 98);
			this.lblAutoNego.Name = "lblAutoNego";
			this.lblAutoNego.Size = new System.Drawing.Size(143, 30);
			this.lblAutoNego.TabIndex = 0;
			this.lblAutoNego.Text = "{strOnuEthPortStatusAutoNeg}:";
			this.lblAutoNego.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkPhy
			// 
			this.chkPhy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.chkPhy.Location = new System.Drawing.Point(157, 69);
			this.chkPhy.Name = "chkPhy";
			this.chkPhy.Size = new System.Drawing.Size(15, 24);
			this.chkPhy.TabIndex = 2;
			this.chkPhy.UseVisualStyleBackColor = true;
			this.chkPhy.CheckedChanged += new System.EventHandler(this.chkPhy_CheckedChanged);
			// 
			// lblPhy
			// 
			this.lblPhy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblPhy.Location = new System.Drawing.Point(5, 66);
			this.lblPhy.Name = "lblPhy";
			this.lblPhy.Size = new System.Drawing.Size(143, 30);
			this.lblPhy.TabIndex = 0;
			this.lblPhy.Text = "{strOnuEthPortStatusPhy}:";
			this.lblPhy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkFlowCtrl
			// 
			this.chkFlowCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.chkFlowCtrl.Location = new System.Drawing.Point(157, 37);
			this.chkFlowCtrl.Name = "chkFlowCtrl";
			this.chkFlowCtrl.Size = new System.Drawing.Size(15, 24);
			this.chkFlowCtrl.TabIndex = 1;
			this.chkFlowCtrl.UseVisualStyleBackColor = true;
			this.chkFlowCtrl.CheckedChanged += new System.EventHandler(this.chkFlowCtrl_CheckedChanged);
			// 
			// lblFlowCtrl
			// 
			this.lblFlowCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblFlowCtrl.Location = new System.Drawing.Point(5, 34);
			this.lblFlowCtrl.Name = "lblFlowCtrl";
			this.lblFlowCtrl.Size = new System.Drawing.Size(143, 30);
			this.lblFlowCtrl.TabIndex = 0;
			this.lblFlowCtrl.Text = "{strOnuEthPortStatusFlowCtrl}:";
			this.lblFlowCtrl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLinkUp
			// 
			this.lblLinkUp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblLinkUp.Location = new System.Drawing.Point(5, 2);
			this.lblLinkUp.Name = "lblLinkUp";
			this.lblLinkUp.Size = new System.Drawing.Size(143, 30);
			this.lblLinkUp.TabIndex = 0;
			this.lblLinkUp.Text = "{strOnuEthPortStatusLinkUp}:";
			this.lblLinkUp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkLinkUp
			// 
			this.chkLinkUp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.chkLinkUp.Enabled = false;
			this.chkLinkUp.Location = new System.Drawing.Point(157, 5);
			this.chkLinkUp.Name = "chkLinkUp";
			this.chkLinkUp.Size = new System.Drawing.Size(15, 24);
			this.chkLinkUp.TabIndex = 0;
			this.chkLinkUp.UseVisualStyleBackColor = true;
			// 
			// lblReneg
			// 
			this.lblReneg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblReneg.Location = new System.Drawing.Point(5, 182);
			this.lblReneg.Name = "lblReneg";
			this.lblReneg.Size = new System.Drawing.Size(143, 30);
			this.lblReneg.TabIndex = 0;
			this.lblReneg.Text = "{strOnuEthPortStatusReneg}:";
			this.lblReneg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkReneg
			// 
			this.chkReneg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.chkReneg.Location = new System.Drawing.Point(157, 185);
			this.chkReneg.Name = "chkReneg";
			this.chkReneg.Size = new System.Drawing.Size(15, 24);
			this.chkReneg.TabIndex = 4;
			this.chkReneg.UseVisualStyleBackColor = true;
			this.chkReneg.CheckedChanged += new System.EventHandler(this.chkReneg_CheckedChanged);
			// 
			// OnuTelbezoEthernetPortStatusPanel
			// 
			this.Controls.Add(tblPanel);
			this.Name = "OnuTelbezoEthernetPortStatusPanel";
			this.Padding = new System.Windows.Forms.Padding(4);
			this.Size = new System.Drawing.Size(496, 352);
			tblPanel.ResumeLayout(false);
			tblPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Indicates if this panel can do an apply. This should return true if the currently active template (see Template) is dirty. 
		/// If there is no template, return false.
		/// </summary>
		public override bool CanApply
		{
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
				if(value == null || value is OnuTelbezoEthernetPortStatusTemplate)
					_t = value as OnuTelbezoEthernetPortStatusTemplate;
			}
		}
		/// <summary>
		/// This method indiciates whether the panel can edit this template or not. Normally, it's as 
		/// easy as checking the type of the template or not, but for more complex editing, it may be
		/// neccessary to check the properties of the template so see if it's the exact kind of template required for editing.
		/// </summary>
		public override bool CanEditTemplate(Template pTemplate)
		{
			return(pTemplate is OnuTelbezoEthernetPortStatusTemplate);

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

			this.Invoke(new MethodInvoker(this.RevertWidgetsGui));
		}
		/// <summary>
		/// correctly calls RevertWidgets in order to update the GUI
		/// this is the same as the RevertWidgets for most classes
		/// </summary>
		private void RevertWidgetsGui()
		{
			_suppressEvents = true;

			// The link-up box is disabled in the designer and has no handler, so it only displays
			// the state.
			chkLinkUp.Checked = _t.LinkUp;
			chkFlowCtrl.Checked = _t.FlowControlEnabled;
			chkPhy.Checked = _t.PhyEnabled;
			chkAutoNego.Checked = _t.AutoNegotiationEnabled;
			// Loaded like the other settings so the box shows whether a restart is still pending
			// for the next apply.
			chkReneg.Checked = _t.RestartAutoNegotiationOnNextApply;

			// Each ability value is looked up as a localized string named by its integer value,
			// e.g. value 3 reads strOnuEthPortStatusEnum3; the names are then joined one per line.
			List<string> strs = new List<string>();
			for (int i = 0; i < _t.ActualAbilities.Count; ++i)
			{
				string str;
				try
				{
					str = Loc.Str("strOnuEthPortStatusEnum" + ((int)_t.ActualAbilities[i]).ToString());
				}
				catch (System.ApplicationException)
				{
					// A value with no localized string is shown as the Unknown text followed by
					// its number, so one unexpected value does not abort the whole refresh.
					str = Loc.Str("strUnknown") + " (" + ((int)_t.ActualAbilities[i]).ToString() + ")";
				}
				strs.Add(str);
			}
			// An empty ability list leaves the label blank.
			lblActual.Text = string.Join("\n", strs.ToArray());


			strs = new List<string>();
			for (int i = 0; i < _t.AdvertisedAbilities.Count; ++i)
			{
				string str;
				try
				{
					str = Loc.Str("strOnuEthPortStatusEnum" + ((int)_t.AdvertisedAbilities[i]).ToString());
				}
				catch (System.ApplicationException)
				{
					str = Loc.Str("strUnknown") + " (" + ((int)_t.AdvertisedAbilities[i]).ToString() + ")";
				}
				strs.Add(str);
			}
			lblAdvert.Text = string.Join("\n", strs.ToArray());

			// Cleared only at the end, after every box and label is written; an exception part way
			// through would leave user edits ignored until the next full revert.
			_suppressEvents = false;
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

			// in this case, since the check boxes update the template IMMEDIATELY when we change them, we don't need
			// to do an apply. However, we need to do a revert, just to keep the display in sync since
			// we won't be polling...in our case.
			DoRevert();
		}

		private void chkFlowCtrl_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_suppressEvents) return;
			// Writes straight into the template; the caller's Apply sends it to the device.
			_t.FlowControlEnabled = chkFlowCtrl.Checked;
		}

		private void chkPhy_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_suppressEvents) return;
			_t.PhyEnabled = chkPhy.Checked;
		}

		private void chkAutoNego_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_suppressEvents) return;
			_t.AutoNegotiationEnabled = chkAutoNego.Checked;
		}

		private void chkReneg_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_suppressEvents) return;
			// Only marks a restart of auto-negotiation for the next apply; it is not sent on its
			// own.
			_t.RestartAutoNegotiationOnNextApply = chkReneg.Checked;
		}


	}
}
