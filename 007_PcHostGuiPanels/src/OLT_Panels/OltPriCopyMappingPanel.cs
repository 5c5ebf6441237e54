/*
 * Edits two 8-entry priority lookup tables (A and B), an A/B precedence choice and a default CoS,
 * all held in an OltPriCopyMappingTemplate. RevertWidgets moves to the UI thread and copies
 * template values into the combo box and spinners while _suspendEvents is set, so the change
 * handlers do not write them back. User edits flow the other way: each handler writes its
 * control's value straight into the matching template field or table slot. The table size spinners
 * show or hide rows and rebuild the table lists, keeping existing entries and padding new slots
 * with their own index.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

#endregion

namespace PcHostGui.Panels.OLT_Panels
{
public class OltPriCopyMappingPanel : TemplatedControl
{
/// <summary>
/// Template being edited; RevertWidgets returns early while it is null, but the change handlers
/// read it directly.
/// </summary>
private OltPriCopyMappingTemplate _t;

private System.Windows.Forms.Label	LabelPriA;
private System.Windows.Forms.Label	LabelPriAConst;
private System.Windows.Forms.Label	LabelPriB;
private System.Windows.Forms.Label	LabelPriBConst;
private System.Windows.Forms.Label	LabelABPrecedence;
private System.Windows.Forms.ComboBox	ComboBoxABPrecedence;
private System.Windows.Forms.Label	LabelDefaultCos;
private SharedControls.SpinnerWithUnits	SpinnerDefaultCos;
private System.Windows.Forms.GroupBox	GroupBoxTableA;
private System.Windows.Forms.GroupBox	GroupBoxTableB;
private SharedControls.SpinnerWithUnits	SpinnerTableASize;
private System.Windows.Forms.Label	LabelTableASize;
private SharedControls.SpinnerWithUnits SpinnerTableBSize;
private System.Windows.Forms.Label	LabelTableBSize;
private SharedControls.SpinnerWithUnits	SpinnerA0;
private System.Windows.Forms.Label	LabelA0;
private SharedControls.SpinnerWithUnits	SpinnerA1;
private System.Windows.Forms.Label	LabelA1;
private SharedControls.SpinnerWithUnits	SpinnerA2;
private System.Windows.Forms.Label	LabelA2;
private SharedControls.SpinnerWithUnits	SpinnerA3;
private System.Windows.Forms.Label	LabelA3;
private SharedControls.SpinnerWithUnits	SpinnerA4;
private System.Windows.Forms.Label	LabelA4;
private SharedControls.SpinnerWithUnits SpinnerA5;
private System.Windows.Forms.Label	LabelA5;
private SharedControls.SpinnerWithUnits	SpinnerA6;
private System.Windows.Forms.Label	LabelA6;
private System.Windows.Forms.Label	LabelA7;
private System.Windows.Forms.Label LabelB7;
private System.Windows.Forms.Label LabelB6;
private System.Windows.Forms.Label LabelB5;
private System.Windows.Forms.Label LabelB4;
private System.Windows.Forms.Label LabelB3;
private System.Windows.Forms.Label LabelB2;
private System.Windows.Forms.Label LabelB1;
private System.Windows.Forms.Label LabelB0;
private SharedControls.SpinnerWithUnits SpinnerA7;
private SharedControls.SpinnerWithUnits SpinnerB7;
private SharedControls.SpinnerWithUnits SpinnerB6;
private SharedControls.SpinnerWithUnits SpinnerB5;
private SharedControls.SpinnerWithUnits SpinnerB4;
private SharedControls.SpinnerWithUnits SpinnerB3;
private SharedControls.SpinnerWithUnits SpinnerB2;
private SharedControls.SpinnerWithUnits SpinnerB1;
private SharedControls.SpinnerWithUnits SpinnerB0;

/// <summary>
/// Required designer variable.
/// </summary>
private System.ComponentModel.IContainer components = null;

/// <summary>
/// Set while code assigns control values, so the change handlers return before touching the
/// template; without it a revert would write every value back and a size change would rebuild the
/// tables.
/// </summary>
private bool _suspendEvents = false;

#region Construction

/// <summary>
/// Builds the controls at once, so this form suits the designer.
/// </summary>
public OltPriCopyMappingPanel()
	: base()
{
InitializeComponent();
}

/// <summary>
/// Only stores the template; the controls exist after FinishConstruction runs InitializeComponent.
/// </summary>
public OltPriCopyMappingPanel(OltPriCopyMappingTemplate pTemplate)
	: base()
{
_t = pTemplate;
}

#endregion // Construction
#region Component Designer generated code

public override void FinishConstruction()
{
InitializeComponent();
}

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

private void InitializeComponent()
{
this.LabelPriA = new System.Windows.Forms.Label();
this.LabelPriAConst = new System.Windows.Forms.Label();
this.LabelPriB = new System.Windows.Forms.Label();
this.LabelPriBConst = new System.Windows.Forms.Label();
this.LabelABPrecedence = new System.Windows.Forms.Label();
this.ComboBoxABPrecedence = new System.Windows.Forms.ComboBox();
this.LabelDefaultCos = new System.Windows.Forms.Label();
this.SpinnerDefaultCos = new SharedControls.SpinnerWithUnits();
this.GroupBoxTableA = new System.Windows.Forms.GroupBox();
this.SpinnerA7 = new SharedControls.SpinnerWithUnits();
this.LabelA7 = new System.Windows.Forms.Label();
this.SpinnerA6 = new SharedControls.SpinnerWithUnits();
this.LabelA6 = new System.Windows.Forms.Label();
this.SpinnerA5 = new SharedControls.SpinnerWithUnits();
this.LabelA5 = new System.Windows.Forms.Label();
this.SpinnerA4 = new SharedControls.SpinnerWithUnits();
this.LabelA4 = new System.Windows.Forms.Label();
this.SpinnerA3 = new SharedControls.SpinnerWithUnits();
this.LabelA3 = new System.Windows.Forms.Label();
this.SpinnerA2 = new SharedControls.SpinnerWithUnits();
this.LabelA2 = new System.Windows.Forms.Label();
this.SpinnerA1 = new SharedControls.SpinnerWithUnits();
this.LabelA1 = new System.Windows.Forms.Label();
this.SpinnerA0 = new SharedControls.SpinnerWithUnits();
this.LabelA0 = new System.Windows.Forms.Label();
this.GroupBoxTableB = new System.Windows.Forms.GroupBox();
this.SpinnerB7 = new SharedControls.SpinnerWithUnits();
this.LabelB7 = new System.Windows.Forms.Label();
this.SpinnerB6 = new SharedControls.SpinnerWithUnits();
this.LabelB6 = new System.Windows.Forms.Label();
this.SpinnerB5 = new SharedControls.SpinnerWithUnits();
this.LabelB5 = new System.Windows.Forms.Label();
this.SpinnerB4 = new SharedControls.SpinnerWithUnits();
this.LabelB4 = new System.Windows.Forms.Label();
this.SpinnerB3 = new SharedControls.SpinnerWithUnits();
this.LabelB3 = new System.Windows.Forms.Label();
this.SpinnerB2 = new SharedControls.SpinnerWithUnits();
this.LabelB2 = new System.Windows.Forms.Label();
this.SpinnerB1 = new SharedControls.SpinnerWithUnits();
this.LabelB1 = new System.Windows.Forms.Label();
this.SpinnerB0 = new SharedControls.SpinnerWithUnits();
this.LabelB0 = new System.Windows.Forms.Label();
this.SpinnerTableASize = new SharedControls.SpinnerWithUnits();
this.LabelTableASize = new System.Windows.Forms.Label();
this.SpinnerTableBSize = new SharedControls.SpinnerWithUnits();
this.LabelTableBSize = new System.Windows.Forms.Label();
this.GroupBoxTableA.SuspendLayout();
this.GroupBoxTableB.SuspendLayout();
this.SuspendLayout();

//
// LabelPriA
//
this.LabelPriA.Location = new System.Drawing.Point(8, 8);
this.LabelPriA.Name = "LabelPriA";
this.LabelPriA.Size = new System.Drawing.Size(112, 20);
this.LabelPriA.TabIndex = 0;
this.LabelPriA.Text = "{strOltPriCopyPriA}:";
this.LabelPriA.TextAlign = ContentAlignment.MiddleLeft;

//
// LabelPriAConst
//
this.LabelPriAConst.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.LabelPriAConst.Location = new System.Drawing.Point(120, 8);
this.LabelPriAConst.Name = "LabelPriAConst";
this.LabelPriAConst.Size = new System.Drawing.Size(56, 20);
this.LabelPriAConst.TabIndex = 0;
this.LabelPriAConst.Text = "{strIpTos}";
this.LabelPriAConst.TextAlign = ContentAlignment.MiddleLeft;

//
// LabelPriB
//
this.LabelPriB.Location = new System.Drawing.Point(8, 32);
this.LabelPriB.Name = "LabelPriB";
this.LabelPriB.Size = new System.Drawing.Size(112, 20);
this.LabelPriB.TabIndex = 0;
this.LabelPriB.Text = "{strOltPriCopyPriB}:";
this.LabelPriB.TextAlign = ContentAlignment.MiddleLeft;

//
// LabelPriBConst
//
this.LabelPriBConst.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.LabelPriBConst.Location = new System.Drawing.Point(120, 32);
this.LabelPriBConst.Name = "LabelPriBConst";
this.LabelPriBConst.Size = new System.Drawing.Size(56, 20);
this.LabelPriBConst.TabIndex = 0;
this.LabelPriBConst.Text = "{strCos}";
this.LabelPriBConst.TextAlign = ContentAlignment.MiddleLeft;

//
// LabelABPrecedence
//
this.LabelABPrecedence.Location = new System.Drawing.Point(192, 8);
this.LabelABPrecedence.Name = "LabelABPrecedence";
this.LabelABPrecedence.Size = new System.Drawing.Size(112, 20);
this.LabelABPrecedence.TabIndex = 0;
this.LabelABPrecedence.Text = "{strOltPriCopyAbPrec}:";
this.LabelABPrecedence.TextAlign = ContentAlignment.MiddleLeft;

//
// ComboBoxABPrecedence
//
this.ComboBoxABPrecedence.DropDownStyle = ComboBoxStyle.DropDownList;
this.ComboBoxABPrecedence.Items.AddRange(new object[]
	{
	"{strOltPriCopyPriAOnly}",
	"{strOltPriCopyPriBOnly}",
	"{strOltPriCopyPriAOverB}",
	"{strOltPriCopyPriBOverA}"
	} );
this.ComboBoxABPrecedence.Location = new System.Drawing.Point(304, 8);
this.ComboBoxABPrecedence.Name = "ComboBoxABPrecedence";
this.ComboBoxABPrecedence.Size = new System.Drawing.Size(112, 21);
this.ComboBoxABPrecedence.TabIndex = 0;
this.ComboBoxABPrecedence.SelectedIndexChanged += new EventHandler(this.ComboBoxABPrecedence_SelectedIndexChanged);

//
// LabelDefaultCos
//
this.LabelDefaultCos.Location = new System.Drawing.Point(192, 32);
this.LabelDefaultCos.Name = "LabelDefaultCos";
this.LabelDefaultCos.Size = new System.Drawing.Size(112, 20);
this.LabelDefaultCos.TabIndex = 0;
this.LabelDefaultCos.Text = "{strOltPriCopyDefCos}:";
this.LabelDefaultCos.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerDefaultCos
//
this.SpinnerDefaultCos.Location = new System.Drawing.Point(304, 32);
this.SpinnerDefaultCos.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerDefaultCos.Minimum = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerDefaultCos.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerDefaultCos.Name = "SpinnerDefaultCos";
this.SpinnerDefaultCos.Size = new System.Drawing.Size(112, 20);
this.SpinnerDefaultCos.TabIndex = 1;
this.SpinnerDefaultCos.ThousandsSeparator = true;
this.SpinnerDefaultCos.UnitsLabelWidth = 0;
this.SpinnerDefaultCos.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerDefaultCos.ValueChanged += new EventHandler(this.SpinnerDefaultCos_ValueChanged);

//
// GroupBoxTableA
//
this.GroupBoxTableA.Controls.Add(this.SpinnerA7);
this.GroupBoxTableA.Controls.Add(this.LabelA7);
this.GroupBoxTableA.Controls.Add(this.SpinnerA6);
this.GroupBoxTableA.Controls.Add(this.LabelA6);
this.GroupBoxTableA.Controls.Add(this.SpinnerA5);
this.GroupBoxTableA.Controls.Add(this.LabelA5);
this.GroupBoxTableA.Controls.Add(this.SpinnerA4);
this.GroupBoxTableA.Controls.Add(this.LabelA4);
this.GroupBoxTableA.Controls.Add(this.SpinnerA3);
this.GroupBoxTableA.Controls.Add(this.LabelA3);
this.GroupBoxTableA.Controls.Add(this.SpinnerA2);
this.GroupBoxTableA.Controls.Add(this.LabelA2);
this.GroupBoxTableA.Controls.Add(this.SpinnerA1);
this.GroupBoxTableA.Controls.Add(this.LabelA1);
this.GroupBoxTableA.Controls.Add(this.SpinnerA0);
this.GroupBoxTableA.Controls.Add(this.LabelA0);
this.GroupBoxTableA.FlatStyle = FlatStyle.System;
this.GroupBoxTableA.Location = new System.Drawing.Point(8, 88);
this.GroupBoxTableA.Name = "GroupBoxTableA";
this.GroupBoxTableA.Size = new System.Drawing.Size(184, 216);
this.GroupBoxTableA.TabIndex = 4;
this.GroupBoxTableA.TabStop = false;
this.GroupBoxTableA.Text = "{strOltPriCopyPriATbl}";

//
// SpinnerA7
//
this.SpinnerA7.Location = new System.Drawing.Point(80, 188);
this.SpinnerA7.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerA7.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA7.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA7.Name = "SpinnerA7";
this.SpinnerA7.Size = new System.Drawing.Size(88, 20);
this.SpinnerA7.TabIndex = 7;
this.SpinnerA7.ThousandsSeparator = true;
this.SpinnerA7.UnitsLabelWidth = 0;
this.SpinnerA7.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA7.ValueChanged += new EventHandler(this.SpinnerA7_ValueChanged);

//
// LabelA7
//
this.LabelA7.Location = new System.Drawing.Point(8, 188);
this.LabelA7.Name = "LabelA7";
this.LabelA7.Size = new System.Drawing.Size(72, 20);
this.LabelA7.TabIndex = 0;
this.LabelA7.Text = "{strOltPriCopyPri:7}:";
this.LabelA7.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerA6
//
this.SpinnerA6.Location = new System.Drawing.Point(80, 164);
this.SpinnerA6.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerA6.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA6.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA6.Name = "SpinnerA6";
this.SpinnerA6.Size = new System.Drawing.Size(88, 20);
this.SpinnerA6.TabIndex = 6;
this.SpinnerA6.ThousandsSeparator = true;
this.SpinnerA6.UnitsLabelWidth = 0;
this.SpinnerA6.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA6.ValueChanged += new EventHandler(this.SpinnerA6_ValueChanged);

//
// LabelA6
//
this.LabelA6.Location = new System.Drawing.Point(8, 164);
this.LabelA6.Name = "LabelA6";
this.LabelA6.Size = new System.Drawing.Size(72, 20);
this.LabelA6.TabIndex = 0;
this.LabelA6.Text = "{strOltPriCopyPri:6}:";
this.LabelA6.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerA5
//
this.SpinnerA5.Location = new System.Drawing.Point(80, 140);
this.SpinnerA5.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerA5.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA5.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA5.Name = "SpinnerA5";
this.SpinnerA5.Size = new System.Drawing.Size(88, 20);
this.SpinnerA5.TabIndex = 5;
this.SpinnerA5.ThousandsSeparator = true;
this.SpinnerA5.UnitsLabelWidth = 0;
this.SpinnerA5.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA5.ValueChanged += new EventHandler(this.SpinnerA5_ValueChanged);

//
// LabelA5
//
this.LabelA5.Location = new System.Drawing.Point(8, 140);
this.LabelA5.Name = "LabelA5";
this.LabelA5.Size = new System.Drawing.Size(72, 20);
this.LabelA5.TabIndex = 0;
this.LabelA5.Text = "{strOltPriCopyPri:5}:";
this.LabelA5.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerA4
//
this.SpinnerA4.Location = new System.Drawing.Point(80, 116);
this.SpinnerA4.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerA4.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA4.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA4.Name = "SpinnerA4";
this.SpinnerA4.Size = new System.Drawing.Size(88, 20);
this.SpinnerA4.TabIndex = 4;
this.SpinnerA4.ThousandsSeparator = true;
this.SpinnerA4.UnitsLabelWidth = 0;
this.SpinnerA4.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA4.ValueChanged += new EventHandler(this.SpinnerA4_ValueChanged);

//
// LabelA4
//
this.LabelA4.Location = new System.Drawing.Point(8, 116);
this.LabelA4.Name = "LabelA4";
this.LabelA4.Size = new System.Drawing.Size(72, 20);
this.LabelA4.TabIndex = 0;
this.LabelA4.Text = "{strOltPriCopyPri:4}:";
this.LabelA4.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerA3
//
this.SpinnerA3.Location = new System.Drawing.Point(80, 92);
this.SpinnerA3.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerA3.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA3.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA3.Name = "SpinnerA3";
this.SpinnerA3.Size = new System.Drawing.Size(88, 20);
this.SpinnerA3.TabIndex = 3;
this.SpinnerA3.ThousandsSeparator = true;
this.SpinnerA3.UnitsLabelWidth = 0;
this.SpinnerA3.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA3.ValueChanged += new EventHandler(this.SpinnerA3_ValueChanged);

//
// LabelA3
//
this.LabelA3.Location = new System.Drawing.Point(8, 92);
this.LabelA3.Name = "LabelA3";
this.LabelA3.Size = new System.Drawing.Size(72, 20);
this.LabelA3.TabIndex = 0;
this.LabelA3.Text = "{strOltPriCopyPri:3}:";
this.LabelA3.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerA2
//
this.SpinnerA2.Location = new System.Drawing.Point(80, 68);
this.SpinnerA2.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerA2.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA2.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA2.Name = "SpinnerA2";
this.SpinnerA2.Size = new System.Drawing.Size(88, 20);
this.SpinnerA2.TabIndex = 2;
this.SpinnerA2.ThousandsSeparator = true;
this.SpinnerA2.UnitsLabelWidth = 0;
this.SpinnerA2.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA2.ValueChanged += new EventHandler(this.SpinnerA2_ValueChanged);

//
// LabelA2
//
this.LabelA2.Location = new System.Drawing.Point(8, 68);
this.LabelA2.Name = "LabelA2";
this.LabelA2.Size = new System.Drawing.Size(72, 20);
this.LabelA2.TabIndex = 0;
this.LabelA2.Text = "{strOltPriCopyPri:2}:";
this.LabelA2.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerA1
//
this.SpinnerA1.Location = new System.Drawing.Point(80, 44);
this.SpinnerA1.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerA1.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA1.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA1.Name = "SpinnerA1";
this.SpinnerA1.Size = new System.Drawing.Size(88, 20);
this.SpinnerA1.TabIndex = 1;
this.SpinnerA1.ThousandsSeparator = true;
this.SpinnerA1.UnitsLabelWidth = 0;
this.SpinnerA1.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA1.ValueChanged += new EventHandler(this.SpinnerA1_ValueChanged);

//
// LabelA1
//
this.LabelA1.Location = new System.Drawing.Point(8, 44);
this.LabelA1.Name = "LabelA1";
this.LabelA1.Size = new System.Drawing.Size(72, 20);
this.LabelA1.TabIndex = 0;
this.LabelA1.Text = "{strOltPriCopyPri:1}:";
this.LabelA1.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerA0
//
this.SpinnerA0.Location = new System.Drawing.Point(80, 20);
this.SpinnerA0.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerA0.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA0.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA0.Name = "SpinnerA0";
this.SpinnerA0.Size = new System.Drawing.Size(88, 20);
this.SpinnerA0.TabIndex = 0;
this.SpinnerA0.ThousandsSeparator = true;
this.SpinnerA0.UnitsLabelWidth = 0;
this.SpinnerA0.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerA0.ValueChanged += new EventHandler(this.SpinnerA0_ValueChanged);

//
// LabelA0
//
this.LabelA0.Location = new System.Drawing.Point(8, 20);
this.LabelA0.Name = "LabelA0";
this.LabelA0.Size = new System.Drawing.Size(72, 20);
this.LabelA0.TabIndex = 0;
this.LabelA0.Text = "{strOltPriCopyPri:0}:";
this.LabelA0.TextAlign = ContentAlignment.MiddleLeft;

//
// GroupBoxTableB
//
this.GroupBoxTableB.Controls.Add(this.SpinnerB7);
this.GroupBoxTableB.Controls.Add(this.LabelB7);
this.GroupBoxTableB.Controls.Add(this.SpinnerB6);
this.GroupBoxTableB.Controls.Add(this.LabelB6);
this.GroupBoxTableB.Controls.Add(this.SpinnerB5);
this.GroupBoxTableB.Controls.Add(this.LabelB5);
this.GroupBoxTableB.Controls.Add(this.SpinnerB4);
this.GroupBoxTableB.Controls.Add(this.LabelB4);
this.GroupBoxTableB.Controls.Add(this.SpinnerB3);
this.GroupBoxTableB.Controls.Add(this.LabelB3);
this.GroupBoxTableB.Controls.Add(this.SpinnerB2);
this.GroupBoxTableB.Controls.Add(this.LabelB2);
this.GroupBoxTableB.Controls.Add(this.SpinnerB1);
this.GroupBoxTableB.Controls.Add(this.LabelB1);
this.GroupBoxTableB.Controls.Add(this.SpinnerB0);
this.GroupBoxTableB.Controls.Add(this.LabelB0);
this.GroupBoxTableB.FlatStyle = FlatStyle.System;
this.GroupBoxTableB.Location = new System.Drawing.Point(208, 88);
this.GroupBoxTableB.Name = "GroupBoxTableB";
this.GroupBoxTableB.Size = new System.Drawing.Size(184, 216);
this.GroupBoxTableB.TabIndex = 5;
this.GroupBoxTableB.TabStop = false;
this.GroupBoxTableB.Text = "{strOltPriCopyPriBTbl}";

//
// SpinnerB7
//
this.SpinnerB7.Location = new System.Drawing.Point(80, 188);
this.SpinnerB7.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerB7.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB7.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB7.Name = "SpinnerB7";
this.SpinnerB7.Size = new System.Drawing.Size(88, 20);
this.SpinnerB7.TabIndex = 7;
this.SpinnerB7.ThousandsSeparator = true;
this.SpinnerB7.UnitsLabelWidth = 0;
this.SpinnerB7.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB7.ValueChanged += new EventHandler(this.SpinnerB7_ValueChanged);

//
// LabelB7
//
this.LabelB7.Location = new System.Drawing.Point(8, 188);
this.LabelB7.Name = "LabelB7";
this.LabelB7.Size = new System.Drawing.Size(72, 20);
this.LabelB7.TabIndex = 0;
this.LabelB7.Text = "{strOltPriCopyPri:7}:";
this.LabelB7.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerB6
//
this.SpinnerB6.Location = new System.Drawing.Point(80, 164);
this.SpinnerB6.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerB6.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB6.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB6.Name = "SpinnerB6";
this.SpinnerB6.Size = new System.Drawing.Size(88, 20);
this.SpinnerB6.TabIndex = 6;
this.SpinnerB6.ThousandsSeparator = true;
this.SpinnerB6.UnitsLabelWidth = 0;
this.SpinnerB6.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB6.ValueChanged += new EventHandler(this.SpinnerB6_ValueChanged);

//
// LabelB6
//
this.LabelB6.Location = new System.Drawing.Point(8, 164);
this.LabelB6.Name = "LabelB6";
this.LabelB6.Size = new System.Drawing.Size(72, 20);
this.LabelB6.TabIndex = 0;
this.LabelB6.Text = "{strOltPriCopyPri:6}:";
this.LabelB6.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerB5
//
this.SpinnerB5.Location = new System.Drawing.Point(80, 140);
this.SpinnerB5.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerB5.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB5.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB5.Name = "SpinnerB5";
this.SpinnerB5.Size = new System.Drawing.Size(88, 20);
this.SpinnerB5.TabIndex = 5;
this.SpinnerB5.ThousandsSeparator = true;
this.SpinnerB5.UnitsLabelWidth = 0;
this.SpinnerB5.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB5.ValueChanged += new EventHandler(this.SpinnerB5_ValueChanged);

//
// LabelB5
//
this.LabelB5.Location = new System.Drawing.Point(8, 140);
this.LabelB5.Name = "LabelB5";
this.LabelB5.Size = new System.Drawing.Size(72, 20);
this.LabelB5.TabIndex = 0;
this.LabelB5.Text = "{strOltPriCopyPri:5}:";
this.LabelB5.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerB4
//
this.SpinnerB4.Location = new System.Drawing.Point(80, 116);
this.SpinnerB4.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerB4.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB4.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB4.Name = "SpinnerB4";
this.SpinnerB4.Size = new System.Drawing.Size(88, 20);
this.SpinnerB4.TabIndex = 4;
this.SpinnerB4.ThousandsSeparator = true;
this.SpinnerB4.UnitsLabelWidth = 0;
this.SpinnerB4.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB4.ValueChanged += new EventHandler(this.SpinnerB4_ValueChanged);

//
// LabelB4
//
this.LabelB4.Location = new System.Drawing.Point(8, 116);
this.LabelB4.Name = "LabelB4";
this.LabelB4.Size = new System.Drawing.Size(72, 20);
this.LabelB4.TabIndex = 0;
this.LabelB4.Text = "{strOltPriCopyPri:4}:";
this.LabelB4.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerB3
//
this.SpinnerB3.Location = new System.Drawing.Point(80, 92);
this.SpinnerB3.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerB3.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB3.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB3.Name = "SpinnerB3";
this.SpinnerB3.Size = new System.Drawing.Size(88, 20);
this.SpinnerB3.TabIndex = 3;
this.SpinnerB3.ThousandsSeparator = true;
this.SpinnerB3.UnitsLabelWidth = 0;
this.SpinnerB3.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB3.ValueChanged += new EventHandler(this.SpinnerB3_ValueChanged);

//
// LabelB3
//
this.LabelB3.Location = new System.Drawing.Point(8, 92);
this.LabelB3.Name = "LabelB3";
this.LabelB3.Size = new System.Drawing.Size(72, 20);
this.LabelB3.TabIndex = 0;
this.LabelB3.Text = "{strOltPriCopyPri:3}:";
this.LabelB3.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerB2
//
this.SpinnerB2.Location = new System.Drawing.Point(80, 68);
this.SpinnerB2.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerB2.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB2.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB2.Name = "SpinnerB2";
this.SpinnerB2.Size = new System.Drawing.Size(88, 20);
this.SpinnerB2.TabIndex = 2;
this.SpinnerB2.ThousandsSeparator = true;
this.SpinnerB2.UnitsLabelWidth = 0;
this.SpinnerB2.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB2.ValueChanged += new EventHandler(this.SpinnerB2_ValueChanged);

//
// LabelB2
//
this.LabelB2.Location = new System.Drawing.Point(8, 68);
this.LabelB2.Name = "LabelB2";
this.LabelB2.Size = new System.Drawing.Size(72, 20);
this.LabelB2.TabIndex = 0;
this.LabelB2.Text = "{strOltPriCopyPri:2}:";
this.LabelB2.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerB1
//
this.SpinnerB1.Location = new System.Drawing.Point(80, 44);
this.SpinnerB1.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerB1.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB1.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB1.Name = "SpinnerB1";
this.SpinnerB1.Size = new System.Drawing.Size(88, 20);
this.SpinnerB1.TabIndex = 1;
this.SpinnerB1.ThousandsSeparator = true;
this.SpinnerB1.UnitsLabelWidth = 0;
this.SpinnerB1.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB1.ValueChanged += new EventHandler(this.SpinnerB1_ValueChanged);

//
// LabelB1
//
this.LabelB1.Location = new System.Drawing.Point(8, 44);
this.LabelB1.Name = "LabelB1";
this.LabelB1.Size = new System.Drawing.Size(72, 20);
this.LabelB1.TabIndex = 0;
this.LabelB1.Text = "{strOltPriCopyPri:1}:";
this.LabelB1.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerB0
//
this.SpinnerB0.Location = new System.Drawing.Point(80, 20);
this.SpinnerB0.Maximum = new decimal(new int[] 
	{
	7,
	0,
	0,
	0
	} );
this.SpinnerB0.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB0.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB0.Name = "SpinnerB0";
this.SpinnerB0.Size = new System.Drawing.Size(88, 20);
this.SpinnerB0.TabIndex = 0;
this.SpinnerB0.ThousandsSeparator = true;
this.SpinnerB0.UnitsLabelWidth = 0;
this.SpinnerB0.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerB0.ValueChanged += new EventHandler(this.SpinnerB0_ValueChanged);

//
// LabelB0
//
this.LabelB0.Location = new System.Drawing.Point(8, 20);
this.LabelB0.Name = "LabelB0";
this.LabelB0.Size = new System.Drawing.Size(72, 20);
this.LabelB0.TabIndex = 0;
this.LabelB0.Text = "{strOltPriCopyPri:0}:";
this.LabelB0.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerTableASize
//
this.SpinnerTableASize.Location = new System.Drawing.Point(148, 64);
this.SpinnerTableASize.Maximum = new decimal(new int[] 
	{
	8,
	0,
	0,
	0
	} );
this.SpinnerTableASize.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerTableASize.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerTableASize.Name = "SpinnerTableASize";
this.SpinnerTableASize.Size = new System.Drawing.Size(44, 20);
this.SpinnerTableASize.TabIndex = 2;
this.SpinnerTableASize.ThousandsSeparator = true;
this.SpinnerTableASize.UnitsLabelWidth = 0;
this.SpinnerTableASize.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerTableASize.ValueChanged += new EventHandler(this.SpinnerTableASize_ValueChanged);

//
// LabelTableASize
//
this.LabelTableASize.Location = new System.Drawing.Point(8, 64);
this.LabelTableASize.Name = "LabelTableASize";
this.LabelTableASize.Size = new System.Drawing.Size(144, 20);
this.LabelTableASize.TabIndex = 0;
this.LabelTableASize.Text = "{strOltPriCopyPriASz}:";
this.LabelTableASize.TextAlign = ContentAlignment.MiddleLeft;

//
// SpinnerTableBSize
//
this.SpinnerTableBSize.Location = new System.Drawing.Point(348, 64);
this.SpinnerTableBSize.Maximum = new decimal(new int[] 
	{
	8,
	0,
	0,
	0
	} );
this.SpinnerTableBSize.Minimum = new decimal(new int[]
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerTableBSize.Multiplier = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerTableBSize.Name = "SpinnerTableBSize";
this.SpinnerTableBSize.Size = new System.Drawing.Size(44, 20);
this.SpinnerTableBSize.TabIndex = 3;
this.SpinnerTableBSize.ThousandsSeparator = true;
this.SpinnerTableBSize.UnitsLabelWidth = 0;
this.SpinnerTableBSize.Value = new decimal(new int[] 
	{
	0,
	0,
	0,
	0
	} );
this.SpinnerTableBSize.ValueChanged += new EventHandler(this.SpinnerTableBSize_ValueChanged);

//
// LabelTableBSize
//
this.LabelTableBSize.Location = new System.Drawing.Point(208, 64);
this.LabelTableBSize.Name = "LabelTableBSize";
this.LabelTableBSize.Size = new System.Drawing.Size(144, 20);
this.LabelTableBSize.TabIndex = 0;
this.LabelTableBSize.Text = "{strOltPriCopyPriBSz}:";
this.LabelTableBSize.TextAlign = ContentAlignment.MiddleLeft;

//
// OltPriCopyMappingPanel
//
this.Controls.Add(this.SpinnerTableBSize);
this.Controls.Add(this.LabelTableBSize);
this.Controls.Add(this.SpinnerTableASize);
this.Controls.Add(this.LabelTableASize);
this.Controls.Add(this.GroupBoxTableB);
this.Controls.Add(this.GroupBoxTableA);
this.Controls.Add(this.SpinnerDefaultCos);
this.Controls.Add(this.LabelDefaultCos);
this.Controls.Add(this.ComboBoxABPrecedence);
this.Controls.Add(this.LabelABPrecedence);
this.Controls.Add(this.LabelPriBConst);
this.Controls.Add(this.LabelPriB);
this.Controls.Add(this.LabelPriAConst);
this.Controls.Add(this.LabelPriA);
base.DockPadding.All = 4;
this.Name = "OltPriCopyMappingPanel";
this.Size = new System.Drawing.Size(496, 352);
this.Load += new EventHandler(this.OltPriCopyMappingPanel_Load);
this.GroupBoxTableA.ResumeLayout(false);
this.GroupBoxTableB.ResumeLayout(false);
this.ResumeLayout(false);
}

#endregion // Component Designer generated code
#region Widgets

public override bool CanApply
{get{return true;}}

public override bool CanRevert
{get{return true;}}

public override PcHostGui.Templates.DeviceTemplate Template
{
get
	{
	return _t;
	}

// A template of any other type is ignored and leaves _t unchanged, while null clears it.
set
	{
	if (value == null || value is OltPriCopyMappingTemplate)
		{
		_t = value as OltPriCopyMappingTemplate;
		}
	}
}

public override bool CanEditTemplate(Template pTemplate)
{
return pTemplate is OltPriCopyMappingTemplate;
}

/// <summary>
/// Invoke runs RevertWidgetsGui on the control's UI thread and waits for it; without a template
/// there is nothing to show.
/// </summary>
public override void RevertWidgets()
{
if (_t == null)
	{
	return;
	}
Invoke(new System.Windows.Forms.MethodInvoker(RevertWidgetsGui));
}

private void RevertWidgetsGui()
{
_suspendEvents = true;

// The enum's numeric value is used as the item index, so the item order in InitializeComponent
// must match the enum.
ComboBoxABPrecedence.SelectedIndex = (int)_t.ABPrecedence;
SpinnerDefaultCos.Value = (decimal)_t.DefaultCos;

int	sizeA;
int	sizeB;
sizeA = _t.PriATable.Count;
sizeB = _t.PriBTable.Count;
// These assignments fire the size handlers, which still update row visibility because that work
// comes before their suspend check, but they skip rebuilding the tables.
SpinnerTableASize.Value = (decimal)sizeA;
SpinnerTableBSize.Value = (decimal)sizeB;
// Slots past the table's length show their own index, e.g. with sizeA 3, A3 shows 3; those rows
// are hidden by the size handler anyway.
SpinnerA0.Value = (decimal)((sizeA > 0)? _t.PriATable[0]: 0);
SpinnerA1.Value = (decimal)((sizeA > 1)? _t.PriATable[1]: 1);
SpinnerA2.Value = (decimal)((sizeA > 2)? _t.PriATable[2]: 2);
SpinnerA3.Value = (decimal)((sizeA > 3)? _t.PriATable[3]: 3);
SpinnerA4.Value = (decimal)((sizeA > 4)? _t.PriATable[4]: 4);
SpinnerA5.Value = (decimal)((sizeA > 5)? _t.PriATable[5]: 5);
SpinnerA6.Value = (decimal)((sizeA > 6)? _t.PriATable[6]: 6);
SpinnerA7.Value = (decimal)((sizeA > 7)? _t.PriATable[7]: 7);
SpinnerB0.Value = (decimal)((sizeB > 0)? _t.PriBTable[0]: 0);
SpinnerB1.Value = (decimal)((sizeB > 1)? _t.PriBTable[1]: 1);
SpinnerB2.Value = (decimal)((sizeB > 2)? _t.PriBTable[2]: 2);
SpinnerB3.Value = (decimal)((sizeB > 3)? _t.PriBTable[3]: 3);
SpinnerB4.Value = (decimal)((sizeB > 4)? _t.PriBTable[4]: 4);
SpinnerB5.Value = (decimal)((sizeB > 5)? _t.PriBTable[5]: 5);
SpinnerB6.Value = (decimal)((sizeB > 6)? _t.PriBTable[6]: 6);
SpinnerB7.Value = (decimal)((sizeB > 7)? _t.PriBTable[7]: 7);

_suspendEvents = false;
}

/// <summary>
/// Reloads the widgets when the template reports Dirty once polling has started.
/// </summary>
public override void StartPolling()
{
base.StartPolling();
if (_t != null && _t.Dirty)
	{
	DoRevert();
	}
}

/// <summary>
/// After the base apply, DoRevert is called.
/// </summary>
public override void DoApply()
{
base.DoApply();
DoRevert();
}

#endregion // Widgets
#region Implementation

/// <summary>
/// Shows rows 0 to size-1 of table A, then resizes the template table to match; the visibility part
/// runs even during a revert so the right rows appear.
/// </summary>
private void SpinnerTableASize_ValueChanged(object pSender, System.EventArgs e)
{
int	size = (int)SpinnerTableASize.Value;

SuspendLayout();

LabelA0.Visible = size > 0;
LabelA1.Visible = size > 1;
LabelA2.Visible = size > 2;
LabelA3.Visible = size > 3;
LabelA4.Visible = size > 4;
LabelA5.Visible = size > 5;
LabelA6.Visible = size > 6;
LabelA7.Visible = size > 7;

SpinnerA0.Visible = size > 0;
SpinnerA1.Visible = size > 1;
SpinnerA2.Visible = size > 2;
SpinnerA3.Visible = size > 3;
SpinnerA4.Visible = size > 4;
SpinnerA5.Visible = size > 5;
SpinnerA6.Visible = size > 6;
SpinnerA7.Visible = size > 7;

// Layout is suspended across the sixteen visibility changes so the panel lays out once.
ResumeLayout();

if (_suspendEvents)
	{
	return;
	}

// Keeps the first min(size, count) entries and pads the rest with their index, e.g. [5,6,7] grown
// to 5 gives [5,6,7,3,4] and shrunk to 2 gives [5,6].
List<byte> newTable = new List<byte>();

int i;
for (i = 0; i < Math.Min(size, _t.PriATable.Count); i++)
	{
	newTable.Add(_t.PriATable[i]);
	}
for (i = Math.Min(size, _t.PriATable.Count); i < size; i++)
	{
	newTable.Add((byte)i);
	}

// A new list replaces the old one, so the per-row handlers index into a list whose length equals
// the spinner value; only rows below that length are visible for editing.
_t.PriATable = newTable;

// Shows the padded values in the spinners without the row handlers writing them back.
_suspendEvents = true;

SpinnerA0.Value = (decimal)((size > 0)? _t.PriATable[0]: 0);
SpinnerA1.Value = (decimal)((size > 1)? _t.PriATable[1]: 1);
SpinnerA2.Value = (decimal)((size > 2)? _t.PriATable[2]: 2);
SpinnerA3.Value = (decimal)((size > 3)? _t.PriATable[3]: 3);
SpinnerA4.Value = (decimal)((size > 4)? _t.PriATable[4]: 4);
SpinnerA5.Value = (decimal)((size > 5)? _t.PriATable[5]: 5);
SpinnerA6.Value = (decimal)((size > 6)? _t.PriATable[6]: 6);
SpinnerA7.Value = (decimal)((size > 7)? _t.PriATable[7]: 7);

_suspendEvents = false;

}

/// <summary>
/// Same steps as the table A handler, applied to table B and its rows.
/// </summary>
private void SpinnerTableBSize_ValueChanged(object pSender, System.EventArgs e)
{
int	size = (int)SpinnerTableBSize.Value;

SuspendLayout();

LabelB0.Visible = size > 0;
LabelB1.Visible = size > 1;
LabelB2.Visible = size > 2;
LabelB3.Visible = size > 3;
LabelB4.Visible = size > 4;
LabelB5.Visible = size > 5;
LabelB6.Visible = size > 6;
LabelB7.Visible = size > 7;

SpinnerB0.Visible = size > 0;
SpinnerB1.Visible = size > 1;
SpinnerB2.Visible = size > 2;
SpinnerB3.Visible = size > 3;
SpinnerB4.Visible = size > 4;
SpinnerB5.Visible = size > 5;
SpinnerB6.Visible = size > 6;
SpinnerB7.Visible = size > 7;

ResumeLayout();

if (_suspendEvents)
	{
	return;
	}

// Same rebuild as for table A, e.g. [1,2] grown to 4 gives [1,2,2,3].
List<byte> newTable = new List<byte>();

int i;
for (i = 0; i < Math.Min(size, _t.PriBTable.Count); i++)
	{
	newTable.Add(_t.PriBTable[i]);
	}
for (i = Math.Min(size, _t.PriBTable.Count); i < size; i++)
	{
	newTable.Add((byte)i);
	}

_t.PriBTable = newTable;

_suspendEvents = true;

SpinnerB0.Value = (decimal)((size > 0)? _t.PriBTable[0]: 0);
SpinnerB1.Value = (decimal)((size > 1)? _t.PriBTable[1]: 1);
SpinnerB2.Value = (decimal)((size > 2)? _t.PriBTable[2]: 2);
SpinnerB3.Value = (decimal)((size > 3)? _t.PriBTable[3]: 3);
SpinnerB4.Value = (decimal)((size > 4)? _t.PriBTable[4]: 4);
SpinnerB5.Value = (decimal)((size > 5)? _t.PriBTable[5]: 5);
SpinnerB6.Value = (decimal)((size > 6)? _t.PriBTable[6]: 6);
SpinnerB7.Value = (decimal)((size > 7)? _t.PriBTable[7]: 7);

_suspendEvents = false;

}

/// <summary>
/// Picks the first precedence item if nothing is selected yet, under suspend so the template is not
/// changed on load.
/// </summary>
private void OltPriCopyMappingPanel_Load(object pSender, System.EventArgs e)
{
_suspendEvents = true;

if (ComboBoxABPrecedence.SelectedIndex < 0)
	{
	ComboBoxABPrecedence.SelectedIndex = 0;
	}

_suspendEvents = false;
}

private void ComboBoxABPrecedence_SelectedIndexChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents)
	{
	return;
	}
// The item index is cast back to the enum, relying on the same item order as RevertWidgetsGui.
_t.ABPrecedence = (OltPriCopyMappingTemplate.ABPrecedences)ComboBoxABPrecedence.SelectedIndex;
}

private void SpinnerA0_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
// The spinner's range of 0 to 7 keeps the byte cast exact, and the slot exists while the row is
// visible because the table length equals the size spinner.
_t.PriATable[0] = (byte)SpinnerA0.Value;
}

private void SpinnerA1_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriATable[1] = (byte)SpinnerA1.Value;
}

private void SpinnerA2_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriATable[2] = (byte)SpinnerA2.Value;
}

private void SpinnerA3_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriATable[3] = (byte)SpinnerA3.Value;
}

private void SpinnerA4_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriATable[4] = (byte)SpinnerA4.Value;
}

private void SpinnerA5_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriATable[5] = (byte)SpinnerA5.Value;
}

private void SpinnerA6_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriATable[6] = (byte)SpinnerA6.Value;
}

private void SpinnerA7_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriATable[7] = (byte)SpinnerA7.Value;
}

private void SpinnerB0_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
// Same as the table A rows, writing into table B slot 0.
_t.PriBTable[0] = (byte)SpinnerB0.Value;
}

private void SpinnerB1_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriBTable[1] = (byte)SpinnerB1.Value;
}

private void SpinnerB2_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriBTable[2] = (byte)SpinnerB2.Value;
}

private void SpinnerB3_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriBTable[3] = (byte)SpinnerB3.Value;
}

private void SpinnerB4_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriBTable[4] = (byte)SpinnerB4.Value;
}

private void SpinnerB5_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriBTable[5] = (byte)SpinnerB5.Value;
}

private void SpinnerB6_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriBTable[6] = (byte)SpinnerB6.Value;
}

private void SpinnerB7_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
_t.PriBTable[7] = (byte)SpinnerB7.Value;
}

private void SpinnerDefaultCos_ValueChanged(object pSender, System.EventArgs e)
{
if (_suspendEvents == true)
	{
	return;
	}
// The spinner's range of 0 to 7 keeps the byte cast exact.
_t.DefaultCos = (byte)SpinnerDefaultCos.Value;
}

#endregion // Implementation
} // OltPriCopyMappingPanel
} // PcHostGui.Panels.OLT_Panels
