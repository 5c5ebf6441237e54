using System;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates.TELBEZO;

namespace PcHostGui.Panels.Link_Panels.TELBEZO
{
	/// <summary>
	/// Summary description for LinkTelbezoKeyExchangePanel.
	/// </summary>
	public class LinkTelbezoKeyExchangePanel : TemplatedControl
	{
		private SharedControls.SpinnerWithUnits SpinnerMain;
		private System.Windows.Forms.Label LabelTop;
		private System.Windows.Forms.Label LabelNote;
		private LinkTelbezoKeyExchangeTimerTemplate _t;

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;
	/// <summary>
	/// Set while the spinner is filled from the template, so that fill is not written back as a
	/// user edit.
	/// </summary>
	private bool _suspendEvents=false;

	public LinkTelbezoKeyExchangePanel() : base()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();
	}

	/// <summary>
	/// This constructor leaves the controls unbuilt until FinishConstruction runs, so the localized
	/// unit and label text resolve after construction.
	/// </summary>
	public LinkTelbezoKeyExchangePanel(LinkTelbezoKeyExchangeTimerTemplate pTemplate) : base()
	{
		_t=pTemplate;
	}

	/// ReInitialize display, required for localization after construction
	public override void FinishConstruction()
	{
		// This call is required by the Windows.Forms Designer.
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
			this.SpinnerMain = new SharedControls.SpinnerWithUnits();
			this.LabelTop = new System.Windows.Forms.Label();
			this.LabelNote = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// SpinnerMain
			// 
			this.SpinnerMain.LocalizableValues = new string[] {
																  " {strSec}"};
			this.SpinnerMain.Location = new System.Drawing.Point(176, 8);
			this.SpinnerMain.Maximum = new System.Decimal(new int[] {
																		65535,
																		0,
																		0,
																		0});
			this.SpinnerMain.Minimum = new System.Decimal(new int[] {
																		0,
																		0,
																		0,
																		0});
			this.SpinnerMain.Multiplier = new System.Decimal(new int[] {
																		   10,
																		   0,
																		   0,
																		   65536});
			this.SpinnerMain.Name = "SpinnerMain";
			this.SpinnerMain.Size = new System.Drawing.Size(240, 20);
			this.SpinnerMain.TabIndex = 1;
			this.SpinnerMain.UnitsLabel = " {strSec}";
			this.SpinnerMain.Value = new System.Decimal(new int[] {
																	  0,
																	  0,
																	  0,
																	  0});
			this.SpinnerMain.ValueChanged += new System.EventHandler(this.SpinnerMain_ValueChanged);
			// 
			// LabelTop
			// 
			this.LabelTop.Location = new System.Drawing.Point(8, 8);
			this.LabelTop.Name = "LabelTop";
			this.LabelTop.Size = new System.Drawing.Size(164, 20);
			this.LabelTop.TabIndex = 0;
			this.LabelTop.Text = "{strLnkTelbezoKeyExLbl}:";
			this.LabelTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelNote
			// 
			this.LabelNote.Location = new System.Drawing.Point(8, 40);
			this.LabelNote.Name = "LabelNote";
			this.LabelNote.Size = new System.Drawing.Size(472, 20);
			this.LabelNote.TabIndex = 0;
			this.LabelNote.Text = "{strLnkTelbezoKeyExNote}";
			this.LabelNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LinkTelbezoKeyExchangePanel
			// 
			this.Controls.Add(this.LabelNote);
			this.Controls.Add(this.LabelTop);
			this.Controls.Add(this.SpinnerMain);
			this.Name = "LinkTelbezoKeyExchangePanel";
			this.Size = new System.Drawing.Size(496, 324);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// This panel has apply functionality
		/// </summary>
		public override bool CanApply
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// This panel has revert functionality
		/// </summary>
		public override bool CanRevert
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The template corresponding to this panel
		/// This should be overridden in derived classes to accept the appropriate template type.
		/// Can be set to null, causing the control to disable.
		/// </summary>
		public override DeviceTemplate Template
		{
			get
			{
				return _t;
			}
			set
			{
				if (null==value)
				{
					_t=null;
				}
				else if (value is LinkTelbezoKeyExchangeTimerTemplate)
				{
					_t=value as LinkTelbezoKeyExchangeTimerTemplate;
				}
			}
		}

		/// <summary>
		/// Determines if this panel knows how to edit the given template
		/// </summary>
		public override bool CanEditTemplate(Template pTemplate)
		{
			// Only key exchange timer templates are claimed for editing.
			return pTemplate is LinkTelbezoKeyExchangeTimerTemplate;
		}

		/// <summary>
		/// Update the panel to use the current (post-change) values
		/// </summary>
		public override void RevertWidgets()
		{
			if (null==_t) return;
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		/// <summary>
		/// GUI portion of revert widgets
		/// </summary>
		private void RevertWidgetsGui()
		{
			// This flag blocks SpinnerMain_ValueChanged while the spinner shows the template
			// value. Without it, the fill would be written back to the template.
			_suspendEvents=true;
			SpinnerMain.Value=_t.Timer;
			_suspendEvents=false;
		}

		/// <summary>
		/// This panel must make its own polling
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling ();
			if (null!=_t && _t.Dirty)
			{
				DoRevert();
			}
		}


		/// <summary>
		/// Apply, then read back the current values
		/// </summary>
		public override void DoApply()
		{
			// After applying, the device values are read back, so the spinner shows what the
			// device now holds.
			base.DoApply ();
			DoRevert();
		}

		private void SpinnerMain_ValueChanged(object pSender, EventArgs e)
		{
			// Programmatic updates from RevertWidgetsGui stop here.
			if (_suspendEvents) return;
			// The spinner's range of 0 to 65535 is exactly the ushort range, so the cast cannot
			// overflow.
			_t.Timer=(ushort)SpinnerMain.Value;
		}
	}
}
