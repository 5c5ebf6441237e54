/*
 * Edits three values of an OLT flow-control template through spinners: queue size, high watermark
 * and low watermark. Each spinner change writes its value to the template, unless a revert is
 * loading template values into the widgets. The queue size also sets the multiplier of both
 * watermark spinners.
 */
namespace PcHostGui.Panels.OLT_Panels
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using SharedControls;
	using PcHostGui.Templates;
	using PcHostGui.Templates.OLT_Templates;

	public class OltFlowControlParamsPanel : TemplatedControl
	{
		private OltFlowControlParamsTemplate _t = null;
		private System.Windows.Forms.Label LabelQueueSize;
		private SharedControls.SpinnerWithUnits SpinnerQueueSize;
		private System.Windows.Forms.Label LableLow;
		private SharedControls.SpinnerWithUnits SpinnerLow;
		private System.Windows.Forms.Label LabelHigh;
		private SharedControls.SpinnerWithUnits SpinnerHigh;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// True while RevertWidgetsGui loads template values, so the ValueChanged handlers don't
		/// write them straight back.
		/// </summary>
		bool _suspendEvents = false;

		public OltFlowControlParamsPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only stores the template; the widgets are built later, when FinishConstruction calls
		/// InitializeComponent.
		/// </summary>
		public OltFlowControlParamsPanel(OltFlowControlParamsTemplate pTemplate)
		{
			_t = pTemplate;
		}
		public override void FinishConstruction()
		{
			InitializeComponent();
			UpdateSpinnerMultipliers();
		}
		protected override void Dispose(bool disposing)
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

		private void InitializeComponent()
		{
			this.LabelQueueSize = new System.Windows.Forms.Label();
			this.SpinnerQueueSize = new SharedControls.SpinnerWithUnits();
			this.LableLow = new System.Windows.Forms.Label();
			this.SpinnerLow = new SharedControls.SpinnerWithUnits();
			this.LabelHigh = new System.Windows.Forms.Label();
			this.SpinnerHigh = new SharedControls.SpinnerWithUnits();
			this.SuspendLayout();
			// 
			// LabelQueueSize
			// 
			this.LabelQueueSize.Location = new System.Drawing.Point(8, 8);
			this.LabelQueueSize.Name = "LabelQueueSize";
			this.LabelQueueSize.Size = new System.Drawing.Size(136, 20);
			this.LabelQueueSize.TabIndex = 0;
			this.LabelQueueSize.Text = "{strOltFlowCtrlQSize}:";
			this.LabelQueueSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerQueueSize
			// 
			this.SpinnerQueueSize.LocalizableValues = new string[] {
				" {strKbytes}"};
			this.SpinnerQueueSize.Location = new System.Drawing.Point(144, 8);
			this.SpinnerQueueSize.Maximum = new System.Decimal(new int[] {
																			 640,
																			 0,
																			 0,
																			 0});
			this.SpinnerQueueSize.Minimum = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
			this.SpinnerQueueSize.Multiplier = new System.Decimal(new int[] {
																				10,
																				0,
																				0,
																				65536});
			this.SpinnerQueueSize.Name = "SpinnerQueueSize";
			this.SpinnerQueueSize.Size = new System.Drawing.Size(208, 20);
			this.SpinnerQueueSize.TabIndex = 0;
			this.SpinnerQueueSize.UnitsLabel = " {strKbytes}";
			this.SpinnerQueueSize.UnitsLabelWidth = 50;
			this.SpinnerQueueSize.Value = new System.Decimal(new int[] {
																		   90,
																		   0,
																		   0,
																		   0});
			this.SpinnerQueueSize.ValueChanged += new System.EventHandler(this.SpinnerQueueSize_ValueChanged);
			// 
			// LableLow
			// 
			this.LableLow.Location = new System.Drawing.Point(8, 64);
			this.LableLow.Name = "LableLow";
			this.LableLow.Size = new System.Drawing.Size(104, 20);
			this.LableLow.TabIndex = 0;
			this.LableLow.Text = "{strOltFlowCtrlLoWm}:";
			this.LableLow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerLow
			// 
			this.SpinnerLow.LocalizableValues = new string[] {
				" {strOltFlowCtrlWmUnits}"};
			this.SpinnerLow.Location = new System.Drawing.Point(112, 64);
			this.SpinnerLow.Maximum = new System.Decimal(new int[] {
																	   99,
																	   0,
																	   0,
																	   0});
			this.SpinnerLow.Minimum = new System.Decimal(new int[] {
																	   0,
																	   0,
																	   0,
																	   0});
			this.SpinnerLow.Multiplier = new System.Decimal(new int[] {
																		  0,
																		  0,
																		  0,
																		  0});
			this.SpinnerLow.Name = "SpinnerLow";
			this.SpinnerLow.Size = new System.Drawing.Size(288, 20);
			this.SpinnerLow.TabIndex = 2;
			this.SpinnerLow.UnitsLabel = " {strOltFlowCtrlWmUnits}";
			this.SpinnerLow.UnitsLabelWidth = 220;
			this.SpinnerLow.Value = new System.Decimal(new int[] {
																	 25,
																	 0,
																	 0,
																	 0});
			this.SpinnerLow.ValueChanged += new System.EventHandler(this.SpinnerLow_ValueChanged);
			// 
			// LabelHigh
			// 
			this.LabelHigh.Location = new System.Drawing.Point(8, 40);
			this.LabelHigh.Name = "LabelHigh";
			this.LabelHigh.Size = new System.Drawing.Size(104, 20);
			this.LabelHigh.TabIndex = 0;
			this.LabelHigh.Text = "{strOltFlowCtrlHiWm}:";
			this.LabelHigh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerHigh
			// 
			this.SpinnerHigh.LocalizableValues = new string[] {
				" {strOltFlowCtrlWmUnits}"};
			this.SpinnerHigh.Location = new System.Drawing.Point(112, 40);
			this.SpinnerHigh.Maximum = new System.Decimal(new int[] {
																		100,
																		0,
																		0,
																		0});
			this.SpinnerHigh.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.SpinnerHigh.Multiplier = new System.Decimal(new int[] {
																		   0,
																		   0,
																		   0,
																		   0});
			this.SpinnerHigh.Name = "SpinnerHigh";
			this.SpinnerHigh.Size = new System.Drawing.Size(288, 20);
			this.SpinnerHigh.TabIndex = 1;
			this.SpinnerHigh.UnitsLabel = " {strOltFlowCtrlWmUnits}";
			this.SpinnerHigh.UnitsLabelWidth = 220;
			this.SpinnerHigh.Value = new System.Decimal(new int[] {
																	  75,
																	  0,
																	  0,
																	  0});
			this.SpinnerHigh.ValueChanged += new System.EventHandler(this.SpinnerHigh_ValueChanged);
			// 
			// OltFlowControlParamsPanel
			// 
			this.Controls.Add(this.LableLow);
			this.Controls.Add(this.SpinnerLow);
			this.Controls.Add(this.LabelHigh);
			this.Controls.Add(this.SpinnerHigh);
			this.Controls.Add(this.LabelQueueSize);
			this.Controls.Add(this.SpinnerQueueSize);
			this.DockPadding.All = 4;
			this.Name = "OltFlowControlParamsPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);

		}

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
				// A template of any other type is ignored and the current one kept; null clears
				// it.
				if(value == null || value is OltFlowControlParamsTemplate)
					_t = value as OltFlowControlParamsTemplate;
			}
		}

		public override bool CanEditTemplate(Template pTemplate)
		{
			return pTemplate is OltFlowControlParamsTemplate;
		}

		public override void RevertWidgets()
		{
			if(_t == null) return;
			// Widget updates are marshalled to the control's thread through Invoke.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		void RevertWidgetsGui()
		{
			_suspendEvents = true;
			SpinnerHigh.Value = _t.HighWaterMark;
			SpinnerLow.Value = _t.LowWaterMark;
			SpinnerQueueSize.Value = _t.QueueSize;
			_suspendEvents = false;
		}

		public override void StartPolling()
		{
			base.StartPolling ();
			// Widgets are reloaded at the start of polling only when the template reports Dirty.
			if(_t != null && _t.Dirty)
				DoRevert();
		}

		public override void DoApply()
		{
			base.DoApply ();
			DoRevert();
		}

		/// <summary>
		/// Both watermark spinners use one hundredth of the queue size as their multiplier; for
		/// example, a queue size of 90 gives 0.9 to each.
		/// </summary>
		void UpdateSpinnerMultipliers()
		{
			//multipliers in kbytes, to make things easier on the user
			SpinnerHigh.Multiplier = SpinnerQueueSize.Value / 100.0M;
			SpinnerLow.Multiplier = SpinnerQueueSize.Value / 100.0M;
        }

		private void SpinnerQueueSize_ValueChanged(object pSender, System.EventArgs e)
		{
            // Multipliers are refreshed before the suspend check, so they follow the queue size
            // even while reverting.
            UpdateSpinnerMultipliers();
            if (_suspendEvents) return;
            // The spinner ranges (1–640, 1–100, 0–99) keep this ushort cast and the two below in
            // range.
            _t.QueueSize = (ushort)SpinnerQueueSize.Value;
		}

		private void SpinnerHigh_ValueChanged(object pSender, System.EventArgs e)
		{
            if (_suspendEvents) return;
            _t.HighWaterMark = (ushort)SpinnerHigh.Value;
		}

		private void SpinnerLow_ValueChanged(object pSender, System.EventArgs e)
		{
            if (_suspendEvents) return;
			_t.LowWaterMark = (ushort) SpinnerLow.Value;
		}

	}
}
