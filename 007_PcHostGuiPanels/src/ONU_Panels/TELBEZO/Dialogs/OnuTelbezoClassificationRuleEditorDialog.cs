/*
 * A modal dialog edits one classification rule: its precedence, destination queue, priority
 * marking and an ordered list of clauses, each a field, an operator and a match value. On Load it
 * fills the combo boxes with fixed choices, creates an empty Rule if none was supplied, and copies
 * the rule into the widgets. Each list item keeps its Clause in Tag. Add builds a clause from the
 * editor widgets, while Delete, Up and Down change the list. ButtonOk_Click is the only place that
 * writes to Rule, so Cancel leaves it unchanged. _suspendEvents stops the selection handler from
 * running during bulk population.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO.Dialogs
{
	/// <summary>
	/// Summary description for OnuTelbezoClassificationRuleEditorDialog.
	/// </summary>
	public class OnuTelbezoClassificationRuleEditorDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LabelPrec;
		private System.Windows.Forms.ComboBox ComboBoxPrec;
		private System.Windows.Forms.Label LabelClauses;
		private System.Windows.Forms.Label LabelRuleParams;
		private System.Windows.Forms.Label LabelField;
		private System.Windows.Forms.Label LabelOp;
		private System.Windows.Forms.Label LabelValue;
		private System.Windows.Forms.Label LabelValueHex;
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.Button ButtonOk;
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.ColumnHeader ColumnHeaderField;
		private System.Windows.Forms.ColumnHeader ColumnHeaderOp;
		private System.Windows.Forms.ColumnHeader ColumnHeaderValue;
		private System.Windows.Forms.ComboBox ComboBoxField;
		private System.Windows.Forms.ComboBox ComboBoxOp;
		private SharedControls.SpinnerWithUnits SpinnerValue;
		private System.Windows.Forms.Button ButtonAdd;
		private System.Windows.Forms.Button ButtonDelete;
		private System.Windows.Forms.Button ButtonDown;
		private System.Windows.Forms.Button ButtonUp;
		private System.Windows.Forms.Label LabelDestQ;
		private System.Windows.Forms.ComboBox ComboBoxDestQ;
		private System.Windows.Forms.ComboBox ComboPriMarking;
		private System.Windows.Forms.Label LabelPriMark;

		/// <summary>
		/// Callers may set this before showing the dialog; if it is still null at Load, an empty
		/// Rule is created.
		/// </summary>
		private OnuTelbezoPortClassificationTemplate.Rule _rule = null;

		public OnuTelbezoPortClassificationTemplate.Rule Rule
		{
			get
			{
				return _rule;
			}
			set
			{
				_rule = value;
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// While true, ListViewMain_SelectedIndexChanged returns at once and does not copy clauses
		/// into the editor widgets.
		/// </summary>
		private bool _suspendEvents = false;

		public OnuTelbezoClassificationRuleEditorDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// This runs after InitializeComponent so the controls whose texts hold {str...} keys
			// already exist.
			Loc.ProcessControlText(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnuTelbezoClassificationRuleEditorDialog));
			this.LabelPrec = new System.Windows.Forms.Label();
			this.ComboBoxPrec = new System.Windows.Forms.ComboBox();
			this.LabelClauses = new System.Windows.Forms.Label();
			this.LabelRuleParams = new System.Windows.Forms.Label();
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ColumnHeaderField = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderOp = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderValue = new System.Windows.Forms.ColumnHeader();
			this.LabelField = new System.Windows.Forms.Label();
			this.LabelOp = new System.Windows.Forms.Label();
			this.LabelValue = new System.Windows.Forms.Label();
			this.ComboBoxField = new System.Windows.Forms.ComboBox();
			this.ComboBoxOp = new System.Windows.Forms.ComboBox();
			this.SpinnerValue = new SharedControls.SpinnerWithUnits();
			this.LabelValueHex = new System.Windows.Forms.Label();
			this.ButtonOk = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.ButtonAdd = new System.Windows.Forms.Button();
			this.ButtonDelete = new System.Windows.Forms.Button();
			this.ButtonDown = new System.Windows.Forms.Button();
			this.ButtonUp = new System.Windows.Forms.Button();
			this.LabelDestQ = new System.Windows.Forms.Label();
			this.ComboBoxDestQ = new System.Windows.Forms.ComboBox();
			this.ComboPriMarking = new System.Windows.Forms.ComboBox();
			this.LabelPriMark = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// LabelPrec
			// 
			this.LabelPrec.Location = new System.Drawing.Point(4, 23);
			this.LabelPrec.Name = "LabelPrec";
			this.LabelPrec.Size = new System.Drawing.Size(72, 21);
			this.LabelPrec.TabIndex = 0;
			this.LabelPrec.Text = "{strOnuTelbezoClasifDiaPrec}:";
			this.LabelPrec.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxPrec
			// 
			this.ComboBoxPrec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxPrec.Location = new System.Drawing.Point(76, 24);
			this.ComboBoxPrec.Name = "ComboBoxPrec";
			this.ComboBoxPrec.Size = new System.Drawing.Size(131, 21);
			this.ComboBoxPrec.TabIndex = 0;
			// 
			// LabelClauses
			// 
			this.LabelClauses.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelClauses.Location = new System.Drawing.Point(4, 72);
			this.LabelClauses.Name = "LabelClauses";
			this.LabelClauses.Size = new System.Drawing.Size(212, 16);
			this.LabelClauses.TabIndex = 0;
			this.LabelClauses.Text = "{strOnuTelbezoClasifDiaClauses}:";
			this.LabelClauses.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelRuleParams
			// 
			this.LabelRuleParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelRuleParams.Location = new System.Drawing.Point(4, 4);
			this.LabelRuleParams.Name = "LabelRuleParams";
			this.LabelRuleParams.Size = new System.Drawing.Size(252, 16);
			this.LabelRuleParams.TabIndex = 0;
			this.LabelRuleParams.Text = "{strOnuTelbezoClasifDiaParams}:";
			this.LabelRuleParams.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ListViewMain
			// 
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.ColumnHeaderField,
																						   this.ColumnHeaderOp,
																						   this.ColumnHeaderValue});
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ListViewMain.HideSelection = false;
			this.ListViewMain.Location = new System.Drawing.Point(4, 143);
			this.ListViewMain.MultiSelect = false;
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(376, 129);
			this.ListViewMain.TabIndex = 10;
			this.ListViewMain.UseCompatibleStateImageBehavior = false;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			this.ListViewMain.SelectedIndexChanged += new System.EventHandler(this.ListViewMain_SelectedIndexChanged);
			// 
			// ColumnHeaderField
			// 
			this.ColumnHeaderField.Text = "{strOnuTelbezoClasifDiaFieldSel}";
			this.ColumnHeaderField.Width = 138;
			// 
			// ColumnHeaderOp
			// 
			this.ColumnHeaderOp.Text = "{strOnuTelbezoClasifDiaOp}";
			this.ColumnHeaderOp.Width = 85;
			// 
			// ColumnHeaderValue
			// 
			this.ColumnHeaderValue.Text = "{strVal}";
			this.ColumnHeaderValue.Width = 132;
			// 
			// LabelField
			// 
			this.LabelField.Location = new System.Drawing.Point(4, 92);
			this.LabelField.Name = "LabelField";
			this.LabelField.Size = new System.Drawing.Size(68, 21);
			this.LabelField.TabIndex = 0;
			this.LabelField.Text = "{strOnuTelbezoClasifDiaFieldSel}:";
			this.LabelField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelOp
			// 
			this.LabelOp.Location = new System.Drawing.Point(4, 116);
			this.LabelOp.Name = "LabelOp";
			this.LabelOp.Size = new System.Drawing.Size(68, 21);
			this.LabelOp.TabIndex = 0;
			this.LabelOp.Text = "{strOnuTelbezoClasifDiaOp}:";
			this.LabelOp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelValue
			// 
			this.LabelValue.Location = new System.Drawing.Point(200, 92);
			this.LabelValue.Name = "LabelValue";
			this.LabelValue.Size = new System.Drawing.Size(36, 20);
			this.LabelValue.TabIndex = 0;
			this.LabelValue.Text = "{strVal}:";
			this.LabelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxField
			// 
			this.ComboBoxField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxField.Location = new System.Drawing.Point(76, 92);
			this.ComboBoxField.Name = "ComboBoxField";
			this.ComboBoxField.Size = new System.Drawing.Size(120, 21);
			this.ComboBoxField.TabIndex = 3;
			// 
			// ComboBoxOp
			// 
			this.ComboBoxOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxOp.Location = new System.Drawing.Point(76, 116);
			this.ComboBoxOp.Name = "ComboBoxOp";
			this.ComboBoxOp.Size = new System.Drawing.Size(120, 21);
			this.ComboBoxOp.TabIndex = 5;
			// 
			// SpinnerValue
			// 
			this.SpinnerValue.Hexadecimal = true;
			this.SpinnerValue.Location = new System.Drawing.Point(256, 92);
			this.SpinnerValue.Maximum = new Decimal(new int[] {
																  -1,
																  65535,
																  0,
																  0});
			this.SpinnerValue.Minimum = new Decimal(new int[] {
																  0,
																  0,
																  0,
																  0});
			this.SpinnerValue.Multiplier = new Decimal(new int[] {
																	 10,
																	 0,
																	 0,
																	 65536});
			this.SpinnerValue.Name = "SpinnerValue";
			this.SpinnerValue.Size = new System.Drawing.Size(124, 20);
			this.SpinnerValue.TabIndex = 4;
			this.SpinnerValue.UnitsLabelWidth = 0;
			this.SpinnerValue.Value = new Decimal(new int[] {
																0,
																0,
																0,
																0});
			// 
			// LabelValueHex
			// 
			this.LabelValueHex.Location = new System.Drawing.Point(240, 92);
			this.LabelValueHex.Name = "LabelValueHex";
			this.LabelValueHex.Size = new System.Drawing.Size(16, 20);
			this.LabelValueHex.TabIndex = 0;
			this.LabelValueHex.Text = "0x";
			this.LabelValueHex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ButtonOk
			// 
			this.ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ButtonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonOk.Location = new System.Drawing.Point(224, 276);
			this.ButtonOk.Name = "ButtonOk";
			this.ButtonOk.Size = new System.Drawing.Size(75, 23);
			this.ButtonOk.TabIndex = 11;
			this.ButtonOk.Text = "{strOk}";
			this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonCancel.Location = new System.Drawing.Point(304, 276);
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
			this.ButtonCancel.TabIndex = 12;
			this.ButtonCancel.Text = "{strCancel}";
			// 
			// ButtonAdd
			// 
			this.ButtonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonAdd.Location = new System.Drawing.Point(200, 116);
			this.ButtonAdd.Name = "ButtonAdd";
			this.ButtonAdd.Size = new System.Drawing.Size(60, 20);
			this.ButtonAdd.TabIndex = 6;
			this.ButtonAdd.Text = "{strAdd}";
			this.ButtonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
			// 
			// ButtonDelete
			// 
			this.ButtonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDelete.Location = new System.Drawing.Point(264, 116);
			this.ButtonDelete.Name = "ButtonDelete";
			this.ButtonDelete.Size = new System.Drawing.Size(60, 20);
			this.ButtonDelete.TabIndex = 7;
			this.ButtonDelete.Text = "{strDel}";
			this.ButtonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
			// 
			// ButtonDown
			// 
			this.ButtonDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDown.Location = new System.Drawing.Point(356, 116);
			this.ButtonDown.Name = "ButtonDown";
			this.ButtonDown.Size = new System.Drawing.Size(24, 20);
			this.ButtonDown.TabIndex = 9;
			this.ButtonDown.Text = "↓";
			this.ButtonDown.Click += new System.EventHandler(this.ButtonDown_Click);
			// 
			// ButtonUp
			// 
			this.ButtonUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonUp.Location = new System.Drawing.Point(328, 116);
			this.ButtonUp.Name = "ButtonUp";
			this.ButtonUp.Size = new System.Drawing.Size(24, 20);
			this.ButtonUp.TabIndex = 8;
			this.ButtonUp.Text = "↑";
			this.ButtonUp.Click += new System.EventHandler(this.ButtonUp_Click);
			// 
			// LabelDestQ
			// 
			this.LabelDestQ.Location = new System.Drawing.Point(213, 23);
			this.LabelDestQ.Name = "LabelDestQ";
			this.LabelDestQ.Size = new System.Drawing.Size(72, 21);
			this.LabelDestQ.TabIndex = 0;
			this.LabelDestQ.Text = "{strOnuTelbezoClasifDiaDestQ}:";
			this.LabelDestQ.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxDestQ
			// 
			this.ComboBoxDestQ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxDestQ.Location = new System.Drawing.Point(291, 24);
			this.ComboBoxDestQ.Name = "ComboBoxDestQ";
			this.ComboBoxDestQ.Size = new System.Drawing.Size(88, 21);
			this.ComboBoxDestQ.TabIndex = 1;
			// 
			// ComboPriMarking
			// 
			this.ComboPriMarking.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboPriMarking.Location = new System.Drawing.Point(76, 48);
			this.ComboPriMarking.Name = "ComboPriMarking";
			this.ComboPriMarking.Size = new System.Drawing.Size(131, 21);
			this.ComboPriMarking.TabIndex = 2;
			// 
			// LabelPriMark
			// 
			this.LabelPriMark.Location = new System.Drawing.Point(4, 47);
			this.LabelPriMark.Name = "LabelPriMark";
			this.LabelPriMark.Size = new System.Drawing.Size(72, 21);
			this.LabelPriMark.TabIndex = 0;
			this.LabelPriMark.Text = "{strOnuTelbezoClasifDiaPriMark}:";
			this.LabelPriMark.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OnuTelbezoClassificationRuleEditorDialog
			// 
			this.AcceptButton = this.ButtonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ButtonCancel;
			this.ClientSize = new System.Drawing.Size(384, 303);
			this.Controls.Add(this.ComboPriMarking);
			this.Controls.Add(this.LabelPriMark);
			this.Controls.Add(this.ComboBoxDestQ);
			this.Controls.Add(this.LabelDestQ);
			this.Controls.Add(this.ButtonDown);
			this.Controls.Add(this.ButtonUp);
			this.Controls.Add(this.ButtonAdd);
			this.Controls.Add(this.ButtonDelete);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOk);
			this.Controls.Add(this.LabelValueHex);
			this.Controls.Add(this.SpinnerValue);
			this.Controls.Add(this.ComboBoxOp);
			this.Controls.Add(this.ComboBoxField);
			this.Controls.Add(this.LabelValue);
			this.Controls.Add(this.LabelOp);
			this.Controls.Add(this.LabelField);
			this.Controls.Add(this.ListViewMain);
			this.Controls.Add(this.LabelRuleParams);
			this.Controls.Add(this.LabelClauses);
			this.Controls.Add(this.ComboBoxPrec);
			this.Controls.Add(this.LabelPrec);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(392, 332);
			this.Name = "OnuTelbezoClassificationRuleEditorDialog";
			this.ShowInTaskbar = false;
			this.Text = "{strOnuTelbezoClasifDiaTitle}";
			this.Load += new System.EventHandler(this.OnuTelbezoClassificationRuleEditorDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void PopulateInitial()
		{
			_suspendEvents = true;

			ComboBoxPrec.BeginUpdate();
			// Offers eight entries, 0 to 7, and each index equals its value; PopulateFromRule and
			// ButtonOk_Click map index and value directly.
			for (int i=0; i<8; i++)
				ComboBoxPrec.Items.Add(i.ToString());;
			ComboBoxPrec.EndUpdate();

			ComboBoxDestQ.BeginUpdate();
			for (int i=0; i<8; i++)
				ComboBoxDestQ.Items.Add(i.ToString());;
			ComboBoxDestQ.EndUpdate();

			ComboPriMarking.BeginUpdate();
			// Index 0 means "do not set" and is stored as 0xFF; index k+1 stands for marking value
			// k.
			ComboPriMarking.Items.Add("0xFF (" + Loc.Str("strOnuTelbezoClasifDiaDoNotSet") + ")");
			for (int i=0; i<8; i++)
				ComboPriMarking.Items.Add(i + " (" + Loc.Str("strOnuTelbezoClasifDiaSet", i) + ")");;
			ComboPriMarking.EndUpdate();

			ComboBoxField.BeginUpdate();
			// GetCurrentClause and SetCurrentClause convert between combo index and Fields by
			// casting, so the combo order must match the enum values in order from 0.
			foreach(OnuTelbezoPortClassificationTemplate.Fields f in Enum.GetValues(typeof(OnuTelbezoPortClassificationTemplate.Fields)))
				ComboBoxField.Items.Add(OnuTelbezoPortClassificationTemplate.GetFieldSelectName(f));
			ComboBoxField.EndUpdate();

			ComboBoxOp.BeginUpdate();
			// Operators are listed in sorted order, so the index does not equal the enum value.
			// TaggedObject shows the symbol and keeps the enum in Tag.
			foreach(OnuTelbezoPortClassificationTemplate.Operators o in OnuTelbezoPortClassificationTemplate.GetOperatorsSorted())
				ComboBoxOp.Items.Add(new TaggedObject(OnuTelbezoPortClassificationTemplate.GetOperatorSymbol(o), o));
			ComboBoxOp.EndUpdate();

			_suspendEvents = false;
		}

		private void PopulateFromRule()
		{
			_suspendEvents = true;

			// Precedence and DestQueue must be 0 to 7; any other value makes SelectedIndex throw.
			ComboBoxPrec.SelectedIndex = Rule.Precedence;
			ComboBoxDestQ.SelectedIndex = Rule.DestQueue;

			// For example, PriMark 0xFF selects index 0, and PriMark 3 selects index 4.
			if (Rule.PriMark >= 8)
			{
				ComboPriMarking.SelectedIndex = 0;
			}
			else
			{
				ComboPriMarking.SelectedIndex = Rule.PriMark + 1;
			}

			ListViewMain.BeginUpdate();
			foreach(OnuTelbezoPortClassificationTemplate.Clause c in Rule.Clauses)
			{
				AddClauseToList(c);
			}
			ListViewMain.EndUpdate();
			if (ListViewMain.Items.Count > 0)
			{
				ListViewMain.Items[0].Selected = true;
			}

			// Events are turned back on before the handler is called by hand, so the first clause
			// is loaded into the editor once.
			_suspendEvents = false;

			ListViewMain_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private void OnuTelbezoClassificationRuleEditorDialog_Load(object pSender, System.EventArgs e)
		{
			PopulateInitial();
			// A missing rule becomes an empty one, so PopulateFromRule and ButtonOk_Click never
			// see null.
			if (_rule == null)
			{
				_rule = new OnuTelbezoPortClassificationTemplate.Rule();
			}
			PopulateFromRule();
		}

		private void ListViewMain_SelectedIndexChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents)
				return;

			if (ListViewMain.SelectedItems.Count > 0)
			{
				// The Tag set in AddClauseToList is how each item maps back to its Clause.
				OnuTelbezoPortClassificationTemplate.Clause c = (OnuTelbezoPortClassificationTemplate.Clause)ListViewMain.SelectedItems[0].Tag;
				SetCurrentClause(c);
			}
		}

		private void ButtonAdd_Click(object pSender, System.EventArgs e)
		{
			OnuTelbezoPortClassificationTemplate.Clause clause = GetCurrentClause();
			// Nothing is added unless both a field and an operator are chosen. Identical clauses
			// may be added more than once.
			if (clause != null)
			{
				AddClauseToList(clause);
			}
		}

		private void ButtonDelete_Click(object pSender, System.EventArgs e)
		{
			if (ListViewMain.SelectedItems.Count > 0)
			{
				int i = ListViewMain.SelectedIndices[0];
				ListViewMain.Items.RemoveAt(i);
				// Selection moves to the item that took the removed one's place. For example,
				// deleting index 1 of 3 selects the old index 2. Deleting the last item leaves
				// nothing selected.
				if (i < ListViewMain.Items.Count)
				{
					ListViewMain.Items[i].Selected = true;
				}
			}
		}

		private void ButtonUp_Click(object sender, System.EventArgs e)
		{
			if (ListViewMain.SelectedItems.Count > 0)
			{
				int i = ListViewMain.SelectedIndices[0];
				if (i > 0)
				{
					ListViewItem item = ListViewMain.Items[i];
					// A ListViewItem cannot sit in the list twice, so the neighbour is cloned,
					// keeping its texts and Tag, before the selected item is placed in its slot.
					ListViewMain.Items[i] = (ListViewItem)ListViewMain.Items[i-1].Clone();
					ListViewMain.Items[i-1] = item;
					ListViewMain.Items[i-1].Selected = true;
				}
			}
		}

		private void ButtonDown_Click(object sender, System.EventArgs e)
		{
			if (ListViewMain.SelectedItems.Count > 0)
			{
				int i = ListViewMain.SelectedIndices[0];
				if (i < ListViewMain.Items.Count - 1)
				{
					ListViewItem item = ListViewMain.Items[i];
					// This is the same swap as in ButtonUp_Click, but with the next item.
					ListViewMain.Items[i] = (ListViewItem)ListViewMain.Items[i+1].Clone();
					ListViewMain.Items[i+1] = item;
					ListViewMain.Items[i+1].Selected = true;
				}
			}
		}

		private void AddClauseToList(OnuTelbezoPortClassificationTemplate.Clause pClause)
		{
			string s1 = OnuTelbezoPortClassificationTemplate.GetFieldSelectName(pClause.FieldSelect);
			string s2 = OnuTelbezoPortClassificationTemplate.GetOperatorSymbol(pClause.Operator);
			// No padding is applied here, so 26 shows as "0x1A".
			string s3 = "0x" + pClause.MatchValue.ToString("X");
			ListViewItem lvi = new ListViewItem(new string[] {s1, s2, s3});
			lvi.Tag = pClause;
			ListViewMain.Items.Add(lvi);
		}

		private OnuTelbezoPortClassificationTemplate.Clause GetCurrentClause()
		{
			if (ComboBoxField.SelectedIndex < 0 || ComboBoxOp.SelectedIndex < 0)
				return null;
			// The field comes from the combo index, the operator from the TaggedObject's Tag, and
			// the value from the spinner's decimal converted to ulong.
			return new OnuTelbezoPortClassificationTemplate.Clause()
			{
				FieldSelect = (OnuTelbezoPortClassificationTemplate.Fields)ComboBoxField.SelectedIndex,
				Operator = (OnuTelbezoPortClassificationTemplate.Operators)((TaggedObject)ComboBoxOp.SelectedItem).Tag,
				MatchValue = (ulong)(decimal)(SpinnerValue.Value)
			};
		}

		private void SetCurrentClause(OnuTelbezoPortClassificationTemplate.Clause pClause)
		{
			ComboBoxField.SelectedIndex = (int)pClause.FieldSelect;
			// The operator is found by Tag rather than by index, because the combo is in sorted
			// order.
			foreach(TaggedObject o in ComboBoxOp.Items)
			{
				if (pClause.Operator == (OnuTelbezoPortClassificationTemplate.Operators)o.Tag)
				{
					ComboBoxOp.SelectedItem = o;
					break;
				}
			}
			SpinnerValue.Value = pClause.MatchValue;
		}

		private void ButtonOk_Click(object pSender, System.EventArgs e)
		{
			// Both index casts to byte rely on the 0 to 7 entries that PopulateInitial adds.
			Rule.DestQueue = (byte)ComboBoxDestQ.SelectedIndex;
			Rule.Precedence = (byte)ComboBoxPrec.SelectedIndex;
			if (ComboPriMarking.SelectedIndex == 0)
			{
				Rule.PriMark = 0xFF;
			}
			else
			{
				Rule.PriMark = (byte)(ComboPriMarking.SelectedIndex-1);
			}
			// Rule.Clauses is rebuilt from the list, so the on-screen order after Up and Down
			// becomes the clause order.
			Rule.Clauses.Clear();
			foreach(ListViewItem lvi in ListViewMain.Items)
			{
				Rule.Clauses.Add((OnuTelbezoPortClassificationTemplate.Clause)lvi.Tag);
			}
		}

		/// <summary>
		/// This pairs display text, returned by ToString, with a value kept in Tag, for use as a
		/// combo box item.
		/// </summary>
		private class TaggedObject
		{
			public object Obj;
			public object Tag;

			public TaggedObject(object pObj, object pTag)
			{
				Obj = pObj;
				Tag = pTag;
			}

			public override string ToString()
			{
				return Obj.ToString();
			}
		}
	}
}
