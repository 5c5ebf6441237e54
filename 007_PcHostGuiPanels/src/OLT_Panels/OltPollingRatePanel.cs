/*
 * Edits the eight 16-bit entries of an OltDbaPollingRateTemplate's Rates array, using one spinner
 * per index. When the user edits a spinner, its value is written straight into the template's
 * Rates. RevertWidgets does the reverse: it copies Rates back into the spinners on the GUI thread,
 * with _suspendEvents raised so those assignments are not written back again. The default button,
 * StartPolling and DoApply each end by going through the revert path. The constructor that takes a
 * template does not build the controls, so FinishConstruction must run before any spinner is
 * touched.
 */
using System;
using System.Drawing;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
   public class OltPollingRatePanel : TemplatedControl
   {
      #region Private Fields

      private System.Windows.Forms.Button ButtonDefault;
      private System.Windows.Forms.Label Label0;
      private SharedControls.SpinnerWithUnits Spinner0;
      private System.Windows.Forms.Label Label2;
      private SharedControls.SpinnerWithUnits Spinner2;
      private System.Windows.Forms.Label Label1;
      private SharedControls.SpinnerWithUnits Spinner1;
      private System.Windows.Forms.Label Label3;
      private SharedControls.SpinnerWithUnits Spinner3;
      private System.Windows.Forms.Label Label4;
      private SharedControls.SpinnerWithUnits Spinner4;
      private System.Windows.Forms.Label Label5;
      private SharedControls.SpinnerWithUnits Spinner5;
      private System.Windows.Forms.Label Label6;
      private SharedControls.SpinnerWithUnits Spinner6;
      private System.Windows.Forms.Label Label7;
      private SharedControls.SpinnerWithUnits Spinner7;

      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      
      /// <summary>
      /// Template being edited. It stays null until the constructor or the Template setter supplies
      /// one, and RevertWidgets returns early while it is null.
      /// </summary>
      private OltDbaPollingRateTemplate _t = null;
      /// <summary>
      /// Set true only for the duration of RevertWidgetsGui, so the ValueChanged handlers ignore
      /// the values it assigns instead of copying them back into Rates.
      /// </summary>
      private bool _suspendEvents = false;

      #endregion

      #region Constructors
      
      public OltPollingRatePanel() { InitializeComponent(); }

      /// <summary>
      /// Only stores the template and creates no child controls; InitializeComponent runs later
      /// from FinishConstruction.
      /// </summary>
      public OltPollingRatePanel(OltDbaPollingRateTemplate pTemplate)
      {
         _t = pTemplate;
      }

      public override void FinishConstruction()
      {
         InitializeComponent();
      }


      #endregion
      #region IDispose Interface

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null) { components.Dispose(); }
         }
         base.Dispose(disposing);
      }

      #endregion
      #region Generated Code

      /// <summary>
      /// Every spinner gets the range 0 to 65535, which matches ushort. Values the spinners accept
      /// therefore fit the casts in the ValueChanged handlers.
      /// </summary>
      private void InitializeComponent()
      {
         this.ButtonDefault = new System.Windows.Forms.Button();
         this.Label0 = new System.Windows.Forms.Label();
         this.Spinner0 = new SharedControls.SpinnerWithUnits();
         this.Label2 = new System.Windows.Forms.Label();
         this.Spinner2 = new SharedControls.SpinnerWithUnits();
         this.Label1 = new System.Windows.Forms.Label();
         this.Spinner1 = new SharedControls.SpinnerWithUnits();
         this.Label3 = new System.Windows.Forms.Label();
         this.Spinner3 = new SharedControls.SpinnerWithUnits();
         this.Label4 = new System.Windows.Forms.Label();
         this.Spinner4 = new SharedControls.SpinnerWithUnits();
         this.Label5 = new System.Windows.Forms.Label();
         this.Spinner5 = new SharedControls.SpinnerWithUnits();
         this.Label6 = new System.Windows.Forms.Label();
         this.Spinner6 = new SharedControls.SpinnerWithUnits();
         this.Label7 = new System.Windows.Forms.Label();
         this.Spinner7 = new SharedControls.SpinnerWithUnits();
         this.SuspendLayout();
         // 
         // ButtonDefault
         // 
         this.ButtonDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.ButtonDefault.Location = new System.Drawing.Point(11, 322);
         this.ButtonDefault.Name = "ButtonDefault";
         this.ButtonDefault.Size = new System.Drawing.Size(104, 23);
         this.ButtonDefault.TabIndex = 8;
         this.ButtonDefault.Text = "{strDefault}";
         this.ButtonDefault.Click += new System.EventHandler(this.ButtonDefault_Click);
         // 
         // Label0
         // 
         this.Label0.Location = new System.Drawing.Point(8, 8);
         this.Label0.Name = "Label0";
         this.Label0.Size = new System.Drawing.Size(128, 20);
         this.Label0.TabIndex = 0;
         this.Label0.Text = "{strOltPollRtLvl:0}";
         this.Label0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // Spinner0
         // 
         this.Spinner0.Location = new System.Drawing.Point(136, 8);
         this.Spinner0.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.Spinner0.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner0.Multiplier = new decimal(new int[] {
            655,
            0,
            0,
            65536});
         this.Spinner0.Name = "Spinner0";
         this.Spinner0.Size = new System.Drawing.Size(288, 20);
         this.Spinner0.TabIndex = 0;
         this.Spinner0.UnitsLabel = " {strOltPollRtUnits}";
         this.Spinner0.UnitsLabelWidth = 150;
         this.Spinner0.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
         this.Spinner0.ValueChanged += new System.EventHandler(this.Spinner0_ValueChanged);
         // 
         // Label2
         // 
         this.Label2.Location = new System.Drawing.Point(8, 54);
         this.Label2.Name = "Label2";
         this.Label2.Size = new System.Drawing.Size(128, 20);
         this.Label2.TabIndex = 0;
         this.Label2.Text = "{strOltPollRtLvl:2}";
         this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // Spinner2
         // 
         this.Spinner2.Location = new System.Drawing.Point(136, 54);
         this.Spinner2.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.Spinner2.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner2.Multiplier = new decimal(new int[] {
            655,
            0,
            0,
            65536});
         this.Spinner2.Name = "Spinner2";
         this.Spinner2.Size = new System.Drawing.Size(288, 20);
         this.Spinner2.TabIndex = 2;
         this.Spinner2.UnitsLabel = " {strOltPollRtUnits}";
         this.Spinner2.UnitsLabelWidth = 150;
         this.Spinner2.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
         this.Spinner2.ValueChanged += new System.EventHandler(this.Spinner2_ValueChanged);
         // 
         // Label1
         // 
         this.Label1.Location = new System.Drawing.Point(8, 31);
         this.Label1.Name = "Label1";
         this.Label1.Size = new System.Drawing.Size(128, 20);
         this.Label1.TabIndex = 0;
         this.Label1.Text = "{strOltPollRtLvl:1}";
         this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // Spinner1
         // 
         this.Spinner1.Location = new System.Drawing.Point(136, 31);
         this.Spinner1.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.Spinner1.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner1.Multiplier = new decimal(new int[] {
            655,
            0,
            0,
            65536});
         this.Spinner1.Name = "Spinner1";
         this.Spinner1.Size = new System.Drawing.Size(288, 20);
         this.Spinner1.TabIndex = 1;
         this.Spinner1.UnitsLabel = " {strOltPollRtUnits}";
         this.Spinner1.UnitsLabelWidth = 150;
         this.Spinner1.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
         this.Spinner1.ValueChanged += new System.EventHandler(this.Spinner1_ValueChanged);
         // 
         // Label3
         // 
         this.Label3.Location = new System.Drawing.Point(8, 77);
         this.Label3.Name = "Label3";
         this.Label3.Size = new System.Drawing.Size(128, 20);
         this.Label3.TabIndex = 0;
         this.Label3.Text = "{strOltPollRtLvl:3}";
         this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // Spinner3
         // 
         this.Spinner3.Location = new System.Drawing.Point(136, 77);
         this.Spinner3.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.Spinner3.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner3.Multiplier = new decimal(new int[] {
            655,
            0,
            0,
            65536});
         this.Spinner3.Name = "Spinner3";
         this.Spinner3.Size = new System.Drawing.Size(288, 20);
         this.Spinner3.TabIndex = 3;
         this.Spinner3.UnitsLabel = " {strOltPollRtUnits}";
         this.Spinner3.UnitsLabelWidth = 150;
         this.Spinner3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner3.ValueChanged += new System.EventHandler(this.Spinner3_ValueChanged);
         // 
         // Label4
         // 
         this.Label4.Location = new System.Drawing.Point(8, 100);
         this.Label4.Name = "Label4";
         this.Label4.Size = new System.Drawing.Size(128, 20);
         this.Label4.TabIndex = 0;
         this.Label4.Text = "{strOltPollRtLvl:4}";
         this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // Spinner4
         // 
         this.Spinner4.Location = new System.Drawing.Point(136, 100);
         this.Spinner4.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.Spinner4.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner4.Multiplier = new decimal(new int[] {
            655,
            0,
            0,
            65536});
         this.Spinner4.Name = "Spinner4";
         this.Spinner4.Size = new System.Drawing.Size(288, 20);
         this.Spinner4.TabIndex = 4;
         this.Spinner4.UnitsLabel = " {strOltPollRtUnits}";
         this.Spinner4.UnitsLabelWidth = 150;
         this.Spinner4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner4.ValueChanged += new System.EventHandler(this.Spinner4_ValueChanged);
         // 
         // Label5
         // 
         this.Label5.Location = new System.Drawing.Point(8, 123);
         this.Label5.Name = "Label5";
         this.Label5.Size = new System.Drawing.Size(128, 20);
         this.Label5.TabIndex = 0;
         this.Label5.Text = "{strOltPollRtLvl:5}";
         this.Label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // Spinner5
         // 
         this.Spinner5.Location = new System.Drawing.Point(136, 123);
         this.Spinner5.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.Spinner5.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner5.Multiplier = new decimal(new int[] {
            655,
            0,
            0,
            65536});
         this.Spinner5.Name = "Spinner5";
         this.Spinner5.Size = new System.Drawing.Size(288, 20);
         this.Spinner5.TabIndex = 5;
         this.Spinner5.UnitsLabel = " {strOltPollRtUnits}";
         this.Spinner5.UnitsLabelWidth = 150;
         this.Spinner5.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner5.ValueChanged += new System.EventHandler(this.Spinner5_ValueChanged);
         // 
         // Label6
         // 
         this.Label6.Location = new System.Drawing.Point(8, 146);
         this.Label6.Name = "Label6";
         this.Label6.Size = new System.Drawing.Size(128, 20);
         this.Label6.TabIndex = 0;
         this.Label6.Text = "{strOltPollRtLvl:6}";
         this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // Spinner6
         // 
         this.Spinner6.Location = new System.Drawing.Point(136, 146);
         this.Spinner6.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.Spinner6.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner6.Multiplier = new decimal(new int[] {
            655,
            0,
            0,
            65536});
         this.Spinner6.Name = "Spinner6";
         this.Spinner6.Size = new System.Drawing.Size(288, 20);
         this.Spinner6.TabIndex = 6;
         this.Spinner6.UnitsLabel = " {strOltPollRtUnits}";
         this.Spinner6.UnitsLabelWidth = 150;
         this.Spinner6.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner6.ValueChanged += new System.EventHandler(this.Spinner6_ValueChanged);
         // 
         // Label7
         // 
         this.Label7.Location = new System.Drawing.Point(8, 169);
         this.Label7.Name = "Label7";
         this.Label7.Size = new System.Drawing.Size(128, 20);
         this.Label7.TabIndex = 0;
         this.Label7.Text = "{strOltPollRtLvl:7}";
         this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // Spinner7
         // 
         this.Spinner7.Location = new System.Drawing.Point(136, 169);
         this.Spinner7.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.Spinner7.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner7.Multiplier = new decimal(new int[] {
            655,
            0,
            0,
            65536});
         this.Spinner7.Name = "Spinner7";
         this.Spinner7.Size = new System.Drawing.Size(288, 20);
         this.Spinner7.TabIndex = 7;
         this.Spinner7.UnitsLabel = " {strOltPollRtUnits}";
         this.Spinner7.UnitsLabelWidth = 150;
         this.Spinner7.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
         this.Spinner7.ValueChanged += new System.EventHandler(this.Spinner7_ValueChanged);
         // 
         // OltPollingRatePanel
         // 
         this.Controls.Add(this.Label7);
         this.Controls.Add(this.Spinner7);
         this.Controls.Add(this.Label6);
         this.Controls.Add(this.Spinner6);
         this.Controls.Add(this.Label5);
         this.Controls.Add(this.Spinner5);
         this.Controls.Add(this.Label4);
         this.Controls.Add(this.Spinner4);
         this.Controls.Add(this.Label3);
         this.Controls.Add(this.Spinner3);
         this.Controls.Add(this.Label0);
         this.Controls.Add(this.Label2);
         this.Controls.Add(this.Spinner2);
         this.Controls.Add(this.Label1);
         this.Controls.Add(this.Spinner1);
         this.Controls.Add(this.Spinner0);
         this.Controls.Add(this.ButtonDefault);
         this.Name = "OltPollingRatePanel";
         this.Padding = new System.Windows.Forms.Padding(4);
         this.Size = new System.Drawing.Size(496, 352);
         this.ResumeLayout(false);

      }
      #endregion

      #region TemplatedControl Abstract Members

      public override bool CanApply { get { return true; } }
      public override bool CanRevert { get { return true; } }

      public override PcHostGui.Templates.DeviceTemplate Template
      {
         get { return _t; }
         set
         {
            // A template of any other type is ignored and the current one is kept, while null
            // clears it.
            if ((value == null) || (value is OltDbaPollingRateTemplate))
               _t = value as OltDbaPollingRateTemplate;
         }
      }
      public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
      {
         return pTemplate is OltDbaPollingRateTemplate;
      }
      public override void RevertWidgets()
      {
         if (_t == null) return;
         // Invoke runs RevertWidgetsGui on the thread that owns this control and blocks until it
         // finishes, so this method can be called from a non-GUI thread.
         Invoke(new System.Windows.Forms.MethodInvoker(RevertWidgetsGui));
      }
      private void RevertWidgetsGui()
      {
         // The flag is needed because each Value assignment below raises ValueChanged, which would
         // otherwise write the same value straight back into Rates.
         _suspendEvents = true;
         Spinner0.Value = _t.Rates[0];
         Spinner1.Value = _t.Rates[1];
         Spinner2.Value = _t.Rates[2];
         Spinner3.Value = _t.Rates[3];
         Spinner4.Value = _t.Rates[4];
         Spinner5.Value = _t.Rates[5];
         Spinner6.Value = _t.Rates[6];
         Spinner7.Value = _t.Rates[7];
         _suspendEvents = false;
      }
      public override void StartPolling()
      {
         base.StartPolling();
         if ((_t != null) && _t.Dirty) DoRevert();
      }

      public override void DoApply()
      {
         base.DoApply();
         DoRevert();
      }

      private void Spinner0_ValueChanged(object pSender, System.EventArgs e)
      {
         if (_suspendEvents) return;
         // Casting decimal to ushort drops any fraction, so for example 30.7 is stored as 30.
         _t.Rates[0] = (ushort)Spinner0.Value;
      }
      private void Spinner1_ValueChanged(object pSender, System.EventArgs e)
      {
         if (_suspendEvents) return;
         _t.Rates[1] = (ushort)Spinner1.Value;
      }
      private void Spinner2_ValueChanged(object pSender, System.EventArgs e)
      {
         if (_suspendEvents) return;
         _t.Rates[2] = (ushort)Spinner2.Value;
      }
      private void Spinner3_ValueChanged(object sender, System.EventArgs e)
      {
         if (_suspendEvents) return;
         _t.Rates[3] = (ushort)Spinner3.Value;
      }
      private void Spinner4_ValueChanged(object sender, System.EventArgs e)
      {
         if (_suspendEvents) return;
         _t.Rates[4] = (ushort)Spinner4.Value;
      }
      private void Spinner5_ValueChanged(object sender, System.EventArgs e)
      {
         if (_suspendEvents) return;
         _t.Rates[5] = (ushort)Spinner5.Value;
      }
      private void Spinner6_ValueChanged(object sender, System.EventArgs e)
      {
         if (_suspendEvents) return;
         _t.Rates[6] = (ushort)Spinner6.Value;
      }
      private void Spinner7_ValueChanged(object sender, System.EventArgs e)
      {
         if (_suspendEvents) return;
         _t.Rates[7] = (ushort)Spinner7.Value;
      }
      private void ButtonDefault_Click(object pSender, System.EventArgs e)
      {
         // Writes 15, 30, 60 and then five zeros into the template, the same values the spinners
         // start with in InitializeComponent. RevertWidgets then copies them into the spinners
         // while events are suspended.
         _t.Rates[0] = 15;
         _t.Rates[1] = 30;
         _t.Rates[2] = 60;
         _t.Rates[3] = 0;
         _t.Rates[4] = 0;
         _t.Rates[5] = 0;
         _t.Rates[6] = 0;
         _t.Rates[7] = 0;
         RevertWidgets();
      }
      

      #endregion
   }
}
