/*
 * Shows two groups of seven spinners that edit the UpWeights and DownWeights arrays of an
 * OltDbaShaperDropDownWeightsTemplate, with array entries 0 to 6 matching levels 1 to 7. Each
 * spinner's ValueChanged handler writes its value straight into the template. RevertWidgetsGui
 * copies the template back into the spinners while _suspendEvents is set, so those copies are not
 * written back again. When the panel is built with a template, its controls exist only after
 * FinishConstruction runs InitializeComponent, and that must happen before any revert or event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
	public class OltShaperDropDownWeightsPanel : TemplatedControl
	{
		private Button ButtonDefaultUp;
		private SharedControls.SpinnerWithUnits SpinnerUp1;
		private GroupBox GroupBoxUp;
		private SharedControls.SpinnerWithUnits SpinnerUp2;
		private SharedControls.SpinnerWithUnits SpinnerUp3;
		private GroupBox GroupBoxDn;
		private SharedControls.SpinnerWithUnits SpinnerDn3;
		private SharedControls.SpinnerWithUnits SpinnerDn2;
		private Button ButtonDefaultDn;
		private SharedControls.SpinnerWithUnits SpinnerDn1;
		private SharedControls.SpinnerWithUnits SpinnerUp7;
		private SharedControls.SpinnerWithUnits SpinnerUp6;
		private SharedControls.SpinnerWithUnits SpinnerUp5;
		private SharedControls.SpinnerWithUnits SpinnerUp4;
		private SharedControls.SpinnerWithUnits SpinnerDn7;
		private SharedControls.SpinnerWithUnits SpinnerDn6;
		private SharedControls.SpinnerWithUnits SpinnerDn5;
		private SharedControls.SpinnerWithUnits SpinnerDn4;
		
		private OltDbaShaperDropDownWeightsTemplate _t;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// True only while RevertWidgetsGui loads template values into the spinners; each handler
		/// checks it so that these loads do not rewrite the template.
		/// </summary>
		private bool _suspendEvents = false;

		public OltShaperDropDownWeightsPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Stores the template but creates no controls; FinishConstruction must run before any
		/// spinner field is touched.
		/// </summary>
		public OltShaperDropDownWeightsPanel(OltDbaShaperDropDownWeightsTemplate pTemplate)
		{
			_t = pTemplate;
		}

		public override void FinishConstruction()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Every spinner is limited to 0..255 and starts at 0; the Multiplier decimal has scale 1
		/// in its flags word, so 10 with one decimal place is 1.0.
		/// </summary>
		private void InitializeComponent()
		{
			ButtonDefaultUp = new Button();
			SpinnerUp1 = new SharedControls.SpinnerWithUnits();
			GroupBoxUp = new GroupBox();
			SpinnerUp7 = new SharedControls.SpinnerWithUnits();
			SpinnerUp6 = new SharedControls.SpinnerWithUnits();
			SpinnerUp5 = new SharedControls.SpinnerWithUnits();
			SpinnerUp4 = new SharedControls.SpinnerWithUnits();
			SpinnerUp3 = new SharedControls.SpinnerWithUnits();
			SpinnerUp2 = new SharedControls.SpinnerWithUnits();
			GroupBoxDn = new GroupBox();
			SpinnerDn7 = new SharedControls.SpinnerWithUnits();
			SpinnerDn6 = new SharedControls.SpinnerWithUnits();
			SpinnerDn5 = new SharedControls.SpinnerWithUnits();
			SpinnerDn4 = new SharedControls.SpinnerWithUnits();
			SpinnerDn3 = new SharedControls.SpinnerWithUnits();
			SpinnerDn2 = new SharedControls.SpinnerWithUnits();
			ButtonDefaultDn = new Button();
			SpinnerDn1 = new SharedControls.SpinnerWithUnits();
			var _with1 = GroupBoxUp;
			_with1.SuspendLayout();
			var _with2 = GroupBoxDn;
			_with2.SuspendLayout();
			this.SuspendLayout();
			
			//GroupBoxUp
			//
			var Label1 = new Label() {
				Location = new System.Drawing.Point(8, 24),
				Name = "LabelUp1",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:1}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var Label7 = new Label() {
				Location = new System.Drawing.Point(8, 162),
				Name = "LabelUp7",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:7}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var Label6 = new Label() {
				Location = new System.Drawing.Point(8, 139),
				Name = "LabelUp6",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:6}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var Label5 = new Label() {
				Location = new System.Drawing.Point(8, 116),
				Name = "LabelUp5",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:5}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var Label4 = new Label() {
				Location = new System.Drawing.Point(8, 93),
				Name = "LabelUp4",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:4}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var Label3 = new Label() {
				Location = new System.Drawing.Point(8, 70),
				Name = "LabelUp3",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:3}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var Label2 = new Label() {
				Location = new System.Drawing.Point(8, 47),
				Name = "LabelUp2",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:2}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			
			//GroupBoxDn
			//
			var DnLabel7 = new Label() {
				Location = new System.Drawing.Point(8, 162),
				Name = "LabelDn7",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:7}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var DnLabel6 = new Label() {
				Location = new System.Drawing.Point(8, 139),
				Name = "LabelDn6",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:6}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var DnLabel5 = new Label() {
				Location = new System.Drawing.Point(8, 116),
				Name = "LabelDn5",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:5}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var DnLabel4 = new Label() {
				Location = new System.Drawing.Point(8, 93),
				Name = "LabelDn4",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:4}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var DnLabel3 = new Label() {
				Location = new System.Drawing.Point(8, 70),
				Name = "LabelDn3",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:3}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var DnLabel2 = new Label() {
				Location = new System.Drawing.Point(8, 47),
				Name = "LabelDn2",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:2}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			var DnLabel1 = new Label() {
				Location = new System.Drawing.Point(8, 24),
				Name = "LabelDn1",
				Size = new System.Drawing.Size(88, 20),
				TabIndex = 0,
				Text = "{strOltShpDdWeightsLvl:1}",
				TextAlign = System.Drawing.ContentAlignment.MiddleLeft
			};
			
			//ButtonDefaultUp
			//
			ButtonDefaultUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			ButtonDefaultUp.Location = new System.Drawing.Point(11, 188);
			ButtonDefaultUp.Name = "ButtonDefaultUp";
			ButtonDefaultUp.Size = new System.Drawing.Size(104, 23);
			ButtonDefaultUp.TabIndex = 7;
			ButtonDefaultUp.Text = "{strDefault}";
			ButtonDefaultUp.Click += new System.EventHandler(this.ButtonDefaultUp_Click);
			
			//SpinnerUp1
			//
			SpinnerUp1.Location = new System.Drawing.Point(96, 24);
			SpinnerUp1.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerUp1.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp1.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerUp1.Name = "SpinnerUp1";
			SpinnerUp1.Size = new System.Drawing.Size(120, 20);
			SpinnerUp1.TabIndex = 0;
			SpinnerUp1.UnitsLabelWidth = 0;
			SpinnerUp1.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp1.ValueChanged += new System.EventHandler(this.SpinnerUp1_ValueChanged);
			
			//GroupBoxUp
			//
			GroupBoxUp.Controls.Add(Label7);
			GroupBoxUp.Controls.Add(SpinnerUp7);
			GroupBoxUp.Controls.Add(Label6);
			GroupBoxUp.Controls.Add(SpinnerUp6);
			GroupBoxUp.Controls.Add(Label5);
			GroupBoxUp.Controls.Add(SpinnerUp5);
			GroupBoxUp.Controls.Add(Label4);
			GroupBoxUp.Controls.Add(SpinnerUp4);
			GroupBoxUp.Controls.Add(Label3);
			GroupBoxUp.Controls.Add(SpinnerUp3);
			GroupBoxUp.Controls.Add(Label2);
			GroupBoxUp.Controls.Add(SpinnerUp2);
			GroupBoxUp.Controls.Add(ButtonDefaultUp);
			GroupBoxUp.Controls.Add(Label1);
			GroupBoxUp.Controls.Add(SpinnerUp1);
			GroupBoxUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			GroupBoxUp.Location = new System.Drawing.Point(8, 8);
			GroupBoxUp.Name = "GroupBoxUp";
			GroupBoxUp.Size = new System.Drawing.Size(232, 222);
			GroupBoxUp.TabIndex = 0;
			GroupBoxUp.TabStop = false;
			GroupBoxUp.Text = "{strOltShpDdWeightsLblUp}";
			
			//SpinnerUp7
			//
			SpinnerUp7.Location = new System.Drawing.Point(96, 162);
			SpinnerUp7.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerUp7.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp7.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerUp7.Name = "SpinnerUp7";
			SpinnerUp7.Size = new System.Drawing.Size(120, 20);
			SpinnerUp7.TabIndex = 6;
			SpinnerUp7.UnitsLabelWidth = 0;
			SpinnerUp7.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp7.ValueChanged += new System.EventHandler(this.SpinnerUp7_ValueChanged);
			
			//SpinnerUp6
			//
			SpinnerUp6.Location = new System.Drawing.Point(96, 139);
			SpinnerUp6.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerUp6.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp6.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerUp6.Name = "SpinnerUp6";
			SpinnerUp6.Size = new System.Drawing.Size(120, 20);
			SpinnerUp6.TabIndex = 5;
			SpinnerUp6.UnitsLabelWidth = 0;
			SpinnerUp6.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp6.ValueChanged += new System.EventHandler(this.SpinnerUp6_ValueChanged);
			
			//SpinnerUp5
			//
			SpinnerUp5.Location = new System.Drawing.Point(96, 116);
			SpinnerUp5.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerUp5.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp5.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerUp5.Name = "SpinnerUp5";
			SpinnerUp5.Size = new System.Drawing.Size(120, 20);
			SpinnerUp5.TabIndex = 4;
			SpinnerUp5.UnitsLabelWidth = 0;
			SpinnerUp5.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp5.ValueChanged += new System.EventHandler(this.SpinnerUp5_ValueChanged);
			
			//SpinnerUp4
			//
			SpinnerUp4.Location = new System.Drawing.Point(96, 93);
			SpinnerUp4.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerUp4.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp4.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerUp4.Name = "SpinnerUp4";
			SpinnerUp4.Size = new System.Drawing.Size(120, 20);
			SpinnerUp4.TabIndex = 3;
			SpinnerUp4.UnitsLabelWidth = 0;
			SpinnerUp4.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp4.ValueChanged += new System.EventHandler(this.SpinnerUp4_ValueChanged);
			
			//SpinnerUp3
			//
			SpinnerUp3.Location = new System.Drawing.Point(96, 70);
			SpinnerUp3.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerUp3.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp3.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerUp3.Name = "SpinnerUp3";
			SpinnerUp3.Size = new System.Drawing.Size(120, 20);
			SpinnerUp3.TabIndex = 2;
			SpinnerUp3.UnitsLabelWidth = 0;
			SpinnerUp3.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp3.ValueChanged += new System.EventHandler(this.SpinnerUp3_ValueChanged);
			
			//SpinnerUp2
			//
			SpinnerUp2.Location = new System.Drawing.Point(96, 47);
			SpinnerUp2.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerUp2.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp2.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerUp2.Name = "SpinnerUp2";
			SpinnerUp2.Size = new System.Drawing.Size(120, 20);
			SpinnerUp2.TabIndex = 1;
			SpinnerUp2.UnitsLabelWidth = 0;
			SpinnerUp2.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerUp2.ValueChanged += new System.EventHandler(this.SpinnerUp2_ValueChanged);
			
			//GroupBoxDn
			//
			GroupBoxDn.Controls.Add(DnLabel7);
			GroupBoxDn.Controls.Add(SpinnerDn7);
			GroupBoxDn.Controls.Add(DnLabel6);
			GroupBoxDn.Controls.Add(SpinnerDn6);
			GroupBoxDn.Controls.Add(DnLabel5);
			GroupBoxDn.Controls.Add(SpinnerDn5);
			GroupBoxDn.Controls.Add(DnLabel4);
			GroupBoxDn.Controls.Add(SpinnerDn4);
			GroupBoxDn.Controls.Add(DnLabel3);
			GroupBoxDn.Controls.Add(SpinnerDn3);
			GroupBoxDn.Controls.Add(DnLabel2);
			GroupBoxDn.Controls.Add(SpinnerDn2);
			GroupBoxDn.Controls.Add(ButtonDefaultDn);
			GroupBoxDn.Controls.Add(DnLabel1);
			GroupBoxDn.Controls.Add(SpinnerDn1);
			GroupBoxDn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			GroupBoxDn.Location = new System.Drawing.Point(248, 8);
			GroupBoxDn.Name = "GroupBoxDn";
			GroupBoxDn.Size = new System.Drawing.Size(232, 222);
			GroupBoxDn.TabIndex = 0;
			GroupBoxDn.TabStop = false;
			GroupBoxDn.Text = "{strOltShpDdWeightsLblDn}";
			
			//SpinnerDn7
			//
			SpinnerDn7.Location = new System.Drawing.Point(96, 162);
			SpinnerDn7.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerDn7.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn7.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerDn7.Name = "SpinnerDn7";
			SpinnerDn7.Size = new System.Drawing.Size(120, 20);
			SpinnerDn7.TabIndex = 6;
			SpinnerDn7.UnitsLabelWidth = 0;
			SpinnerDn7.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn7.ValueChanged += new System.EventHandler(this.SpinnerDn7_ValueChanged);
			
			//SpinnerDn6
			//
			SpinnerDn6.Location = new System.Drawing.Point(96, 139);
			SpinnerDn6.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerDn6.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn6.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerDn6.Name = "SpinnerDn6";
			SpinnerDn6.Size = new System.Drawing.Size(120, 20);
			SpinnerDn6.TabIndex = 5;
			SpinnerDn6.UnitsLabelWidth = 0;
			SpinnerDn6.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn6.ValueChanged += new System.EventHandler(this.SpinnerDn6_ValueChanged);
			
			//SpinnerDn5
			//
			SpinnerDn5.Location = new System.Drawing.Point(96, 116);
			SpinnerDn5.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerDn5.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn5.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerDn5.Name = "SpinnerDn5";
			SpinnerDn5.Size = new System.Drawing.Size(120, 20);
			SpinnerDn5.TabIndex = 4;
			SpinnerDn5.UnitsLabelWidth = 0;
			SpinnerDn5.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn5.ValueChanged += new System.EventHandler(this.SpinnerDn5_ValueChanged);
			
			//SpinnerDn4
			//
			SpinnerDn4.Location = new System.Drawing.Point(96, 93);
			SpinnerDn4.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerDn4.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn4.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerDn4.Name = "SpinnerDn4";
			SpinnerDn4.Size = new System.Drawing.Size(120, 20);
			SpinnerDn4.TabIndex = 3;
			SpinnerDn4.UnitsLabelWidth = 0;
			SpinnerDn4.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn4.ValueChanged += new System.EventHandler(this.SpinnerDn4_ValueChanged);
			
			//SpinnerDn3
			//
			SpinnerDn3.Location = new System.Drawing.Point(96, 70);
			SpinnerDn3.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerDn3.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn3.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerDn3.Name = "SpinnerDn3";
			SpinnerDn3.Size = new System.Drawing.Size(120, 20);
			SpinnerDn3.TabIndex = 2;
			SpinnerDn3.UnitsLabelWidth = 0;
			SpinnerDn3.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn3.ValueChanged += new System.EventHandler(this.SpinnerDn3_ValueChanged);
			
			//SpinnerDn2
			//
			SpinnerDn2.Location = new System.Drawing.Point(96, 47);
			SpinnerDn2.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerDn2.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn2.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerDn2.Name = "SpinnerDn2";
			SpinnerDn2.Size = new System.Drawing.Size(120, 20);
			SpinnerDn2.TabIndex = 1;
			SpinnerDn2.UnitsLabelWidth = 0;
			SpinnerDn2.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn2.ValueChanged += new System.EventHandler(this.SpinnerDn2_ValueChanged);
			//
			//ButtonDefaultDn
			//
			ButtonDefaultDn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			ButtonDefaultDn.Location = new System.Drawing.Point(11, 188);
			ButtonDefaultDn.Name = "ButtonDefaultDn";
			ButtonDefaultDn.Size = new System.Drawing.Size(104, 23);
			ButtonDefaultDn.TabIndex = 7;
			ButtonDefaultDn.Text = "{strDefault}";
			ButtonDefaultDn.Click += new System.EventHandler(this.ButtonDefaultDn_Click);
			//
			//SpinnerDn1
			//
			SpinnerDn1.Location = new System.Drawing.Point(96, 24);
			SpinnerDn1.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			SpinnerDn1.Minimum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn1.Multiplier = new decimal(new int[] {
				10,
				0,
				0,
				65536
			});
			SpinnerDn1.Name = "SpinnerDn1";
			SpinnerDn1.Size = new System.Drawing.Size(120, 20);
			SpinnerDn1.TabIndex = 0;
			SpinnerDn1.UnitsLabelWidth = 0;
			SpinnerDn1.Value = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			SpinnerDn1.ValueChanged += new System.EventHandler(this.SpinnerDn1_ValueChanged);
			//
			//OltShaperDropDownWeightsPanel
			//
			this.Controls.Add(GroupBoxDn);
			this.Controls.Add(GroupBoxUp);
			this.Name = "OltShaperDropDownWeightsPanel";
			this.Padding = new System.Windows.Forms.Padding(4);
			this.Size = new System.Drawing.Size(496, 352);
			var _with266 = GroupBoxUp;
			_with266.ResumeLayout(false);
			var _with267 = GroupBoxDn;
			_with267.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public override bool CanApply {
			get { return true; }
		}

		public override bool CanRevert {
			get { return true; }
		}

		public override Templates.DeviceTemplate Template {
			get { return _t; }
			set {
				// A template of any other type is ignored and the current one is kept; null clears
				// it, after which RevertWidgets does nothing.
				if (value == null || value is OltDbaShaperDropDownWeightsTemplate) {
					_t = value as OltDbaShaperDropDownWeightsTemplate;
				}
			}
		}

		public override bool CanEditTemplate(Templates.Template pTemplate)
		{
			return pTemplate is OltDbaShaperDropDownWeightsTemplate;
		}

		public override void RevertWidgets()
		{
			if (_t == null)
				return;
			
			// Invoke runs the update on the thread that owns the control's handle, so
			// RevertWidgets can be called from other threads.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		/// <summary>
		/// Must run on the UI thread; array index i feeds the spinner labelled level i+1, UpWeights
		/// first and then DownWeights.
		/// </summary>
		private void RevertWidgetsGui()
		{
			_suspendEvents = true;
			SpinnerUp1.Value = _t.UpWeights[0];
			SpinnerUp2.Value = _t.UpWeights[1];
			SpinnerUp3.Value = _t.UpWeights[2];
			SpinnerUp4.Value = _t.UpWeights[3];
			SpinnerUp5.Value = _t.UpWeights[4];
			SpinnerUp6.Value = _t.UpWeights[5];
			SpinnerUp7.Value = _t.UpWeights[6];
			SpinnerDn1.Value = _t.DownWeights[0];
			SpinnerDn2.Value = _t.DownWeights[1];
			SpinnerDn3.Value = _t.DownWeights[2];
			SpinnerDn4.Value = _t.DownWeights[3];
			SpinnerDn5.Value = _t.DownWeights[4];
			SpinnerDn6.Value = _t.DownWeights[5];
			SpinnerDn7.Value = _t.DownWeights[6];
			_suspendEvents = false;
		}

		public override void StartPolling()
		{
			base.StartPolling();
			// On polling start the widgets are reloaded only when the template reports unsaved
			// changes.
			if (_t != null && _t.Dirty)
				DoRevert();
		}

		public override void DoApply()
		{
			base.DoApply();
			// Runs DoRevert after the base apply.
			DoRevert();
		}

		private void SpinnerUp1_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			// The 0..255 spinner range keeps the byte cast in range; the decimal-to-byte
			// conversion drops any fraction, so 12.0 is stored as 12 and then widened to ushort.
			_t.UpWeights[0] = (ushort)((byte)SpinnerUp1.Value);
		}

		private void SpinnerUp2_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.UpWeights[1] = (ushort)((byte)SpinnerUp2.Value);
		}

		private void SpinnerUp3_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.UpWeights[2] = (ushort)((byte)SpinnerUp3.Value);
		}

		private void SpinnerUp4_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.UpWeights[3] = (ushort)((byte)SpinnerUp4.Value);
		}

		private void SpinnerUp5_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.UpWeights[4] = (ushort)((byte)SpinnerUp5.Value);
		}

		private void SpinnerUp6_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.UpWeights[5] = (ushort)((byte)SpinnerUp6.Value);
		}

		private void SpinnerUp7_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.UpWeights[6] = (ushort)((byte)SpinnerUp7.Value);
		}

		/// <summary>
		/// Zeroes all seven upstream weights in the template, then reloads the spinners through
		/// RevertWidgets, where _suspendEvents keeps the handlers from writing the same zeros back.
		/// </summary>
		private void ButtonDefaultUp_Click(object pSender, EventArgs e)
		{
			_t.UpWeights[0] = (ushort)0;
			_t.UpWeights[1] = (ushort)0;
			_t.UpWeights[2] = (ushort)0;
			_t.UpWeights[3] = (ushort)0;
			_t.UpWeights[4] = (ushort)0;
			_t.UpWeights[5] = (ushort)0;
			_t.UpWeights[6] = (ushort)0;
			RevertWidgets();
		}

		private void SpinnerDn1_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.DownWeights[0] = (ushort)((byte)SpinnerDn1.Value);
		}

		private void SpinnerDn2_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.DownWeights[1] = (ushort)((byte)SpinnerDn2.Value);
		}

		private void SpinnerDn3_ValueChanged(object pSender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.DownWeights[2] = (ushort)((byte)SpinnerDn3.Value);
		}

		private void SpinnerDn4_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.DownWeights[3] = (ushort)((byte)SpinnerDn4.Value);
		}

		private void SpinnerDn5_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.DownWeights[4] = (ushort)((byte)SpinnerDn5.Value);
		}

		private void SpinnerDn6_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			_t.DownWeights[5] = (ushort)((byte)SpinnerDn6.Value);
		}

		private void SpinnerDn7_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			 _t.DownWeights[6] = (ushort)((byte)SpinnerDn7.Value);
		}

		/// <summary>
		/// Applies the same reset to DownWeights.
		/// </summary>
		private void ButtonDefaultDn_Click(object pSender, EventArgs e)
		{
			_t.DownWeights[0] = (ushort)0;
			_t.DownWeights[1] = (ushort)0;
			_t.DownWeights[2] = (ushort)0;
			_t.DownWeights[3] = (ushort)0;
			_t.DownWeights[4] = (ushort)0;
			_t.DownWeights[5] = (ushort)0;
			_t.DownWeights[6] = (ushort)0;
			// Unlike the upstream button, this reloads through RevertWidgetsGui directly on the
			// click's UI thread, so there is no Invoke and no null check on the template.
			RevertWidgetsGui();
		}
	}
}
