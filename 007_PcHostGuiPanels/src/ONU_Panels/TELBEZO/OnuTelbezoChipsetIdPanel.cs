/*
 * Shows a chipset's vendor code, ID, revision and date from a bound template in read-only text
 * boxes. The template comes from the constructor or the Template setter. The layout is built by
 * the parameterless constructor or later by FinishConstruction. RevertWidgets formats the template
 * values on the UI thread, and StartPolling triggers DoRevert when the template is dirty.
 */
using System;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
	public class OnuTelbezoChipsetIdPanel : TemplatedControl
	{
		private Label LabelJdec;
		private TextBox TextBoxJdec;
		private Label LabelId;
		private Label LabelRevision;
		private Label LabelDate;
		private TextBox TextBoxId;
		private TextBox TextBoxRevision;
		private TextBox TextBoxDate;
		private OnuTelbezoChipsetIdTemplate _t;
		private System.ComponentModel.IContainer components = null;


		#region Constructors
		public OnuTelbezoChipsetIdPanel()
		{
			InitializeComponent();
		}
		/// <summary>
		/// This constructor builds no widgets, so FinishConstruction must run before any revert
		/// touches the text boxes.
		/// </summary>
		public OnuTelbezoChipsetIdPanel(OnuTelbezoChipsetIdTemplate pTemplate)
		{
			_t = pTemplate;
		}
		public override void FinishConstruction()
		{
			InitializeComponent();
		}
		#endregion


		#region Dispose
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
		#endregion


		#region Designer
		private void InitializeComponent()
		{
			this.LabelJdec = new System.Windows.Forms.Label();
			this.TextBoxJdec = new System.Windows.Forms.TextBox();
			this.LabelId = new System.Windows.Forms.Label();
			this.LabelRevision = new System.Windows.Forms.Label();
			this.LabelDate = new System.Windows.Forms.Label();
			this.TextBoxId = new System.Windows.Forms.TextBox();
			this.TextBoxRevision = new System.Windows.Forms.TextBox();
			this.TextBoxDate = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// LabelJdec
			// 
			this.LabelJdec.Location = new System.Drawing.Point(8, 8);
			this.LabelJdec.Name = "LabelJdec";
			this.LabelJdec.Size = new System.Drawing.Size(112, 20);
			this.LabelJdec.TabIndex = 0;
			this.LabelJdec.Text = "{strOnuTelbezoChipsetIdJdec}:";
			this.LabelJdec.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxJdec
			// 
			this.TextBoxJdec.Location = new System.Drawing.Point(120, 8);
			this.TextBoxJdec.Name = "TextBoxJdec";
			this.TextBoxJdec.ReadOnly = true;
			this.TextBoxJdec.Size = new System.Drawing.Size(144, 20);
			this.TextBoxJdec.TabIndex = 0;
			this.TextBoxJdec.Text = "";
			// 
			// LabelId
			// 
			this.LabelId.Location = new System.Drawing.Point(8, 32);
			this.LabelId.Name = "LabelId";
			this.LabelId.Size = new System.Drawing.Size(112, 20);
			this.LabelId.TabIndex = 0;
			this.LabelId.Text = "{strOnuTelbezoChipsetIdId}:";
			this.LabelId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelRevision
			// 
			this.LabelRevision.Location = new System.Drawing.Point(8, 56);
			this.LabelRevision.Name = "LabelRevision";
			this.LabelRevision.Size = new System.Drawing.Size(112, 20);
			this.LabelRevision.TabIndex = 0;
			this.LabelRevision.Text = "{strOnuTelbezoChipsetRevision}:";
			this.LabelRevision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelDate
			// 
			this.LabelDate.Location = new System.Drawing.Point(8, 80);
			this.LabelDate.Name = "LabelDate";
			this.LabelDate.Size = new System.Drawing.Size(112, 20);
			this.LabelDate.TabIndex = 0;
			this.LabelDate.Text = "{strOnuTelbezoChipsetDate}:";
			this.LabelDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxId
			// 
			this.TextBoxId.Location = new System.Drawing.Point(120, 32);
			this.TextBoxId.Name = "TextBoxId";
			this.TextBoxId.ReadOnly = true;
			this.TextBoxId.Size = new System.Drawing.Size(144, 20);
			this.TextBoxId.TabIndex = 1;
			this.TextBoxId.Text = "";
			// 
			// TextBoxRevision
			// 
			this.TextBoxRevision.Location = new System.Drawing.Point(120, 56);
			this.TextBoxRevision.Name = "TextBoxRevision";
			this.TextBoxRevision.ReadOnly = true;
			this.TextBoxRevision.Size = new System.Drawing.Size(144, 20);
			this.TextBoxRevision.TabIndex = 2;
			this.TextBoxRevision.Text = "";
			// 
			// TextBoxDate
			// 
			this.TextBoxDate.Location = new System.Drawing.Point(120, 80);
			this.TextBoxDate.Name = "TextBoxDate";
			this.TextBoxDate.ReadOnly = true;
			this.TextBoxDate.Size = new System.Drawing.Size(144, 20);
			this.TextBoxDate.TabIndex = 3;
			this.TextBoxDate.Text = "";
			// 
			// OnuTelbezoChipsetIdPanel
			// 
			this.Controls.Add(this.TextBoxDate);
			this.Controls.Add(this.TextBoxRevision);
			this.Controls.Add(this.TextBoxId);
			this.Controls.Add(this.LabelDate);
			this.Controls.Add(this.LabelRevision);
			this.Controls.Add(this.LabelId);
			this.Controls.Add(this.TextBoxJdec);
			this.Controls.Add(this.LabelJdec);
			this.DockPadding.All = 4;
			this.Name = "OnuTelbezoChipsetIdPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);

		}
		#endregion


		#region Overrides
		/// <summary>
		/// Every text box is read-only, so there is nothing to apply.
		/// </summary>
		public override bool CanApply { get { return false; } }
		public override bool CanRevert { get { return true; } }
		#endregion


		#region Template Functions
		public override DeviceTemplate Template
		{
			// A template of another type is ignored and the current one kept, while null clears
			// it.
			set { if (value is OnuTelbezoChipsetIdTemplate || value == null) _t = value as OnuTelbezoChipsetIdTemplate; }
			get { return _t; }
		}
		public override bool CanEditTemplate(Template pTemplate) { return pTemplate is OnuTelbezoChipsetIdTemplate; }
		#endregion


		#region Widget Functions
		public override void RevertWidgets()
		{
			if (_t == null) return;

			// Invoke blocks until RevertWidgetsGui has run on the control's UI thread.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}
		private void RevertWidgetsGui()
		{
			// VendorId 0x1A gives "0x001A", and Revision 2 gives "0x02". The date is year, month,
			// day, so 5, 3, 9 gives "05/03/09".
			TextBoxJdec.Text = String.Format("0x{0:X4}", _t.VendorId);
			TextBoxId.Text = String.Format("0x{0:X4}", _t.ChipsetId);
			TextBoxRevision.Text = String.Format("0x{0:X2}", _t.Revision);
			TextBoxDate.Text = String.Format("{0:d2}/{1:d2}/{2:d2}", _t.DateYear, _t.DateMonth, _t.DateDay);
		}
		public override void StartPolling()
		{
			base.StartPolling();

			if ((_t != null) && _t.Dirty)
				DoRevert();
		}
		#endregion
	}
}
