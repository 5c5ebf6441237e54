/*
 * Edits a template's DBA priority range: the link count for each of three priority levels, plus
 * the TDM link count. Each spinner writes its value into the template as soon as it changes.
 * Reloading sets all four spinners with events suspended, so nothing is written back. Apply defers
 * to the base class and then reverts. The default button writes fixed values into the template and
 * then shows them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PcHostGui.Panels.OLT_Panels
{
	public class OltPriorityRangePanel : TemplatedControl
	{
		private System.Windows.Forms.Button ButtonDefault;
		private PcHostGui.Templates.OLT_Templates.OltDbaPriorityRangeTemplate _t;
		private System.Windows.Forms.Label Label0;
		private SharedControls.SpinnerWithUnits Spinner0;
		private SharedControls.SpinnerWithUnits Spinner1;
		private System.Windows.Forms.Label Label1;
		private SharedControls.SpinnerWithUnits Spinner2;
		private System.Windows.Forms.Label Label2;
		private SharedControls.SpinnerWithUnits SpinnerTdm;
		private System.Windows.Forms.Label LabelTdm;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// True only while RevertWidgetsGui loads the spinners. The four ValueChanged handlers skip
		/// their writes while it is set.
		/// </summary>
		private bool _suspendEvents = false;

		public OltPriorityRangePanel()
		{

		}

		/// <summary>
		/// Chains to the empty constructor. Child controls are created only when FinishConstruction
		/// runs.
		/// </summary>
		public OltPriorityRangePanel(PcHostGui.Templates.OLT_Templates.OltDbaPriorityRangeTemplate pTemplate) :
			this()
		{
			_t = pTemplate;
		}

		public override void FinishConstruction()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(this.components!=null)
				{
					this.components.Dispose();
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
			this.ButtonDefault = new System.Windows.Forms.Button();
			this.Label0 = new System.Windows.Forms.Label();
			this.Spinner0 = new SharedControls.SpinnerWithUnits();
			this.Spinner1 = new SharedControls.SpinnerWithUnits();
			this.Label1 = new System.Windows.Forms.Label();
			this.Spinner2 = new SharedControls.SpinnerWithUnits();
			this.Label2 = new System.Windows.Forms.Label();
			this.SpinnerTdm = new SharedControls.SpinnerWithUnits();
			this.LabelTdm = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ButtonDefault
			// 
			this.ButtonDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDefault.Location = new System.Drawing.Point(8, 120);
			this.ButtonDefault.Name = "ButtonDefault";
			this.ButtonDefault.Size = new System.Drawing.Size(104, 23);
			this.ButtonDefault.TabIndex = 4;
			this.ButtonDefault.Text = "{strDefault}";
			this.ButtonDefault.Click += new System.EventHandler(this.ButtonDefault_Click);
			// 
			// Label0
			// 
			this.Label0.Location = new System.Drawing.Point(8, 8);
			this.Label0.Name = "Label0";
			this.Label0.Size = new System.Drawing.Size(176, 20);
			this.Label0.TabIndex = 0;
			this.Label0.Text = "{strOltPriRngNumLnks:0}:";
			this.Label0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Spinner0
			// 
			this.Spinner0.LocalizableValues = new string[] {
                                                               ""};
			this.Spinner0.Location = new System.Drawing.Point(184, 8);
			this.Spinner0.Maximum = new System.Decimal(new int[] {
                                                                     239,
                                                                     0,
                                                                     0,
                                                                     0});
			this.Spinner0.Minimum = new System.Decimal(new int[] {
                                                                     0,
                                                                     0,
                                                                     0,
                                                                     0});
			this.Spinner0.Multiplier = new System.Decimal(new int[] {
                                                                        10,
                                                                        0,
                                                                        0,
                                                                        65536});
			this.Spinner0.Name = "Spinner0";
			this.Spinner0.Size = new System.Drawing.Size(144, 20);
			this.Spinner0.TabIndex = 0;
			this.Spinner0.UnitsLabelWidth = 0;
			this.Spinner0.Value = new System.Decimal(new int[] {
                                                                   32,
                                                                   0,
                                                                   0,
                                                                   0});
			this.Spinner0.ValueChanged += new System.EventHandler(this.Spinner0_ValueChanged);
			// 
			// Spinner1
			// 
			this.Spinner1.LocalizableValues = new string[] {
                                                               ""};
			this.Spinner1.Location = new System.Drawing.Point(184, 32);
			this.Spinner1.Maximum = new System.Decimal(new int[] {
                                                                     239,
                                                                     0,
                                                                     0,
                                                                     0});
			this.Spinner1.Minimum = new System.Decimal(new int[] {
                                                                     0,
                                                                     0,
                                                                     0,
                                                                     0});
			this.Spinner1.Multiplier = new System.Decimal(new int[] {
                                                                        10,
                                                                        0,
                                                                        0,
                                                                        65536});
			this.Spinner1.Name = "Spinner1";
			this.Spinner1.Size = new System.Drawing.Size(144, 20);
			this.Spinner1.TabIndex = 1;
			this.Spinner1.UnitsLabelWidth = 0;
			this.Spinner1.Value = new System.Decimal(new int[] {
                                                                   128,
                                                                   0,
                                                                   0,
                                                                   0});
			this.Spinner1.ValueChanged += new System.EventHandler(this.Spinner1_ValueChanged);
			// 
			// Label1
			// 
			this.Label1.Location = new System.Drawing.Point(8, 32);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(176, 20);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "{strOltPriRngNumLnks:1}:";
			this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Spinner2
			// 
			this.Spinner2.LocalizableValues = new string[] {
                                                               ""};
			this.Spinner2.Location = new System.Drawing.Point(184, 56);
			this.Spinner2.Maximum = new System.Decimal(new int[] {
                                                                     239,
                                                                     0,
                                                                     0,
                                                                     0});
			this.Spinner2.Minimum = new System.Decimal(new int[] {
                                                                     0,
                                                                     0,
                                                                     0,
                                                                     0});
			this.Spinner2.Multiplier = new System.Decimal(new int[] {
                                                                        10,
                                                                        0,
                                                                        0,
                                                                        65536});
			this.Spinner2.Name = "Spinner2";
			this.Spinner2.Size = new System.Drawing.Size(144, 20);
			this.Spinner2.TabIndex = 2;
			this.Spinner2.UnitsLabelWidth = 0;
			this.Spinner2.Value = new System.Decimal(new int[] {
                                                                   64,
                                                                   0,
                                                                   0,
                                                                   0});
			this.Spinner2.ValueChanged += new System.EventHandler(this.Spinner2_ValueChanged);
			// 
			// Label2
			// 
			this.Label2.Location = new System.Drawing.Point(8, 56);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(176, 20);
			this.Label2.TabIndex = 0;
			this.Label2.Text = "{strOltPriRngNumLnks:2}:";
			this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerTdm
			// 
			this.SpinnerTdm.LocalizableValues = new string[] {
                                                                 ""};
			this.SpinnerTdm.Location = new System.Drawing.Point(184, 88);
			this.SpinnerTdm.Maximum = new System.Decimal(new int[] {
                                                                       63,
                                                                       0,
                                                                       0,
                                                                       0});
			this.SpinnerTdm.Minimum = new System.Decimal(new int[] {
                                                                       0,
                                                                       0,
                                                                       0,
                                                                       0});
			this.SpinnerTdm.Multiplier = new System.Decimal(new int[] {
                                                                          10,
                                                                          0,
                                                                          0,
                                                                          65536});
			this.SpinnerTdm.Name = "SpinnerTdm";
			this.SpinnerTdm.Size = new System.Drawing.Size(144, 20);
			this.SpinnerTdm.TabIndex = 3;
			this.SpinnerTdm.UnitsLabelWidth = 0;
			this.SpinnerTdm.Value = new System.Decimal(new int[] {
                                                                     15,
                                                                     0,
                                                                     0,
                                                                     0});
			this.SpinnerTdm.ValueChanged += new System.EventHandler(this.SpinnerTdm_ValueChanged);
			// 
			// LabelTdm
			// 
			this.LabelTdm.Location = new System.Drawing.Point(8, 88);
			this.LabelTdm.Name = "LabelTdm";
			this.LabelTdm.Size = new System.Drawing.Size(176, 20);
			this.LabelTdm.TabIndex = 0;
			this.LabelTdm.Text = "{strOltPriRngNumTdmLnks}:";
			this.LabelTdm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OltPriorityRangePanel
			// 
			this.Controls.Add(this.SpinnerTdm);
			this.Controls.Add(this.LabelTdm);
			this.Controls.Add(this.Spinner2);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.Spinner1);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.Spinner0);
			this.Controls.Add(this.Label0);
			this.Controls.Add(this.ButtonDefault);
			this.DockPadding.All = 4;
			this.Name = "OltPriorityRangePanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);

		}
		#endregion

		public override bool CanApply
		{
			get
			{
				return true;
			}
		}

		public override bool CanRevert
		{
			get
			{
				return true;
			}
		}

		public override PcHostGui.Templates.DeviceTemplate Template
		{
			get
			{
				return _t;
			}
			set
			{
				if(value == null || value is PcHostGui.Templates.OLT_Templates.OltDbaPriorityRangeTemplate)
					_t = value as PcHostGui.Templates.OLT_Templates.OltDbaPriorityRangeTemplate;
			}
		}

		public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
		{
			return pTemplate is PcHostGui.Templates.OLT_Templates.OltDbaPriorityRangeTemplate;
		}

		public override void RevertWidgets()
		{
			if(_t == null) return;

			this.Invoke(new MethodInvoker(this.RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			_suspendEvents = true;

			// Each spinner is loaded from one template field. With events suspended, the order of
			// these four assignments has no side effects.
			Spinner0.Value = (decimal) _t.NumLinks[0];
			Spinner1.Value = (decimal) _t.NumLinks[1];
			Spinner2.Value = (decimal) _t.NumLinks[2];
			SpinnerTdm.Value = (decimal) _t.NumTdmLinks;

			_suspendEvents = false;
		}

		public override void StartPolling()
		{
			base.StartPolling();

			if(_t != null && _t.Dirty)
				this.DoRevert();

			return;
		}

		public override void DoApply()
		{
			base.DoApply ();

			// Follows the base apply with a revert, the same call StartPolling makes for a dirty
			// template.
			this.DoRevert();
			return;
		}

		private void ButtonDefault_Click(object pSender, System.EventArgs e)
		{
			// Writes the defaults straight into the template: 32, 128 and 64 links for levels 0 to
			// 2 and 15 TDM links. It then reloads the spinners, with events suspended, so the
			// shown values are not written back a second time.
			_t.NumLinks[0] = 32;
			_t.NumLinks[1] = 128;
			_t.NumLinks[2] = 64;
			_t.NumTdmLinks = 15;

			this.RevertWidgets ();
		}

		private void Spinner0_ValueChanged(object pSender, System.EventArgs e)
		{
			if(_suspendEvents) return;

			// The byte cast cannot overflow, because the spinner's range is 0 to 239.
			_t.NumLinks[0] = (byte) Spinner0.Value;
			return;
		}

		private void Spinner1_ValueChanged(object pSender, System.EventArgs e)
		{
			if(_suspendEvents) return;

			_t.NumLinks[1] = (byte) Spinner1.Value;
			return;
		}

		private void Spinner2_ValueChanged(object pSender, System.EventArgs e)
		{
			if(_suspendEvents) return;

			_t.NumLinks[2] = (byte) Spinner2.Value;
			return;
		}

		private void SpinnerTdm_ValueChanged(object pSender, System.EventArgs e)
		{
			if(_suspendEvents) return;

			// The TDM spinner's range is 0 to 63, well within a byte.
			_t.NumTdmLinks = (byte) SpinnerTdm.Value;
			return;
		}
	} //end of class
} //end of namespace
