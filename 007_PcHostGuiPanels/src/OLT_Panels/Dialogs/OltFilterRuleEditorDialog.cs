/*
 * Lets the user edit one filter rule for an OLT port: its action, a precedence of 0 to 15, a
 * volatile flag and an ordered list of clauses. Each clause is a field select, an operator and a
 * match value. On load, the drop-downs are filled using the port's product code and port number.
 * The rule, or a new one when none was given, is then copied into the controls. Clause edits
 * happen only in the list view, whose items carry their Clause objects in Tag. The rule itself
 * changes only when OK is clicked, which writes the controls and the list order back into it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Localization;
using SharedControls;
using FilterOperators = OltCommunicationLib.FilterOperators;
using OltRuleResult = OltMessages.OltRuleResult;
using OltFieldSelect = OltMessages.OltFieldSelect;
using Rule = PcHostGui.Templates.Common_Templates.OltAdvFiltersTemplate.Rule;
using Clause = PcHostGui.Templates.Common_Templates.OltAdvFiltersTemplate.Clause;
using RuleFlags = PcHostGui.Templates.Common_Templates.OltAdvFiltersTemplate.RuleFlags;

namespace PcHostGui.Panels.OLT_Panels.Dialogs
{
	/// <summary>
	/// Dialog used to edit a single OLT filter rule.
	/// </summary>
	public class OltFilterRuleEditorDialog : Form
	{
		private System.Windows.Forms.Label LabelAction;
		private System.Windows.Forms.ComboBox ComboBoxAction;
		private System.Windows.Forms.Label LabelPri;
		private System.Windows.Forms.ComboBox ComboBoxPri;
		private System.Windows.Forms.CheckBox CheckBoxVolatile;
		private System.Windows.Forms.Panel PanelSingleVal;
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
		private SpinnerWithUnits SpinnerValue;
		private System.Windows.Forms.Button ButtonAdd;
		private System.Windows.Forms.Button ButtonDelete;
		private System.Windows.Forms.Button ButtonDown;
		private System.Windows.Forms.Button ButtonUp;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The caller sets this before showing the dialog and reads it afterwards. OK writes into
		/// this same object, while Cancel leaves it untouched.
		/// </summary>
		private Rule _rule = null;
		/// <summary>
		/// Must be set before the dialog loads. Its product code and port number decide which
		/// actions and field selects are offered.
		/// </summary>
		private OltPortTemplate _port = null;
		/// <summary>
		/// True while controls are filled in code, so the change handlers do not treat those
		/// changes as user input.
		/// </summary>
		private bool _suspendEvents = false;

		/// <summary>
		/// Rule that is to be populated into the dialog or receives the modified data.
		/// </summary>
		public PcHostGui.Templates.Common_Templates.OltAdvFiltersTemplate.Rule Rule
		{
			get { return _rule; }
			set { _rule = value; }
		}

		/// <summary>
		/// Port template for the port that the rule is for. Needed to populate drop-down values
		/// with the appropriate values.
		/// </summary>
		public OltPortTemplate Port
		{
			get { return _port; }
			set { _port = value; }
		}

		public OltFilterRuleEditorDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent so that all the controls whose texts it processes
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OltFilterRuleEditorDialog));
			this.LabelAction = new System.Windows.Forms.Label();
			this.ComboBoxAction = new System.Windows.Forms.ComboBox();
			this.LabelPri = new System.Windows.Forms.Label();
			this.ComboBoxPri = new System.Windows.Forms.ComboBox();
			this.CheckBoxVolatile = new System.Windows.Forms.CheckBox();
			this.PanelSingleVal = new System.Windows.Forms.Panel();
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
			this.SuspendLayout();
			// 
			// LabelAction
			// 
			this.LabelAction.Location = new System.Drawing.Point(4, 24);
			this.LabelAction.Name = "LabelAction";
			this.LabelAction.Size = new System.Drawing.Size(72, 21);
			this.LabelAction.TabIndex = 0;
			this.LabelAction.Text = "{strOltFilterDiaAct}:";
			this.LabelAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxAction
			// 
			this.ComboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxAction.Location = new System.Drawing.Point(76, 24);
			this.ComboBoxAction.Name = "ComboBoxAction";
			this.ComboBoxAction.Size = new System.Drawing.Size(216, 21);
			this.ComboBoxAction.TabIndex = 0;
			this.ComboBoxAction.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAction_SelectedIndexChanged);
			// 
			// LabelPri
			// 
			this.LabelPri.Location = new System.Drawing.Point(4, 48);
			this.LabelPri.Name = "LabelPri";
			this.LabelPri.Size = new System.Drawing.Size(72, 21);
			this.LabelPri.TabIndex = 0;
			this.LabelPri.Text = "{strOltFilterDiaPrec}:";
			this.LabelPri.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxPri
			// 
			this.ComboBoxPri.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxPri.Location = new System.Drawing.Point(76, 48);
			this.ComboBoxPri.Name = "ComboBoxPri";
			this.ComboBoxPri.Size = new System.Drawing.Size(88, 21);
			this.ComboBoxPri.TabIndex = 1;
			// 
			// CheckBoxVolatile
			// 
			this.CheckBoxVolatile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxVolatile.Location = new System.Drawing.Point(172, 48);
			this.CheckBoxVolatile.Name = "CheckBoxVolatile";
			this.CheckBoxVolatile.Size = new System.Drawing.Size(72, 21);
			this.CheckBoxVolatile.TabIndex = 2;
			this.CheckBoxVolatile.Text = "{strOltFilterDiaVol}";
			// 
			// PanelSingleVal
			// 
			this.PanelSingleVal.Location = new System.Drawing.Point(4, 72);
			this.PanelSingleVal.Name = "PanelSingleVal";
			this.PanelSingleVal.Size = new System.Drawing.Size(304, 24);
			this.PanelSingleVal.TabIndex = 3;
			this.PanelSingleVal.Visible = false;
			// 
			// LabelClauses
			// 
			this.LabelClauses.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelClauses.Location = new System.Drawing.Point(4, 104);
			this.LabelClauses.Name = "LabelClauses";
			this.LabelClauses.Size = new System.Drawing.Size(212, 16);
			this.LabelClauses.TabIndex = 0;
			this.LabelClauses.Text = "{strOltFilterDiaClauses}:";
			this.LabelClauses.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelRuleParams
			// 
			this.LabelRuleParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelRuleParams.Location = new System.Drawing.Point(4, 4);
			this.LabelRuleParams.Name = "LabelRuleParams";
			this.LabelRuleParams.Size = new System.Drawing.Size(252, 16);
			this.LabelRuleParams.TabIndex = 0;
			this.LabelRuleParams.Text = "{strOltFilterDiaParams}:";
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
			this.ListViewMain.Location = new System.Drawing.Point(4, 172);
			this.ListViewMain.MultiSelect = false;
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(376, 100);
			this.ListViewMain.TabIndex = 11;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			this.ListViewMain.SelectedIndexChanged += new System.EventHandler(this.ListViewMain_SelectedIndexChanged);
			// 
			// ColumnHeaderField
			// 
			this.ColumnHeaderField.Text = "{strOltFilterDiaFieldSel}";
			this.ColumnHeaderField.Width = 138;
			// 
			// ColumnHeaderOp
			// 
			this.ColumnHeaderOp.Text = "{strOltFilterDiaOp}";
			this.ColumnHeaderOp.Width = 85;
			// 
			// ColumnHeaderValue
			// 
			this.ColumnHeaderValue.Text = "{strVal}";
			this.ColumnHeaderValue.Width = 132;
			// 
			// LabelField
			// 
			this.LabelField.Location = new System.Drawing.Point(4, 124);
			this.LabelField.Name = "LabelField";
			this.LabelField.Size = new System.Drawing.Size(68, 21);
			this.LabelField.TabIndex = 0;
			this.LabelField.Text = "{strOltFilterDiaFieldSel}:";
			this.LabelField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelOp
			// 
			this.LabelOp.Location = new System.Drawing.Point(4, 148);
			this.LabelOp.Name = "LabelOp";
			this.LabelOp.Size = new System.Drawing.Size(68, 21);
			this.LabelOp.TabIndex = 0;
			this.LabelOp.Text = "{strOltFilterDiaOp}:";
			this.LabelOp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelValue
			// 
			this.LabelValue.Location = new System.Drawing.Point(200, 124);
			this.LabelValue.Name = "LabelValue";
			this.LabelValue.Size = new System.Drawing.Size(40, 20);
			this.LabelValue.TabIndex = 0;
			this.LabelValue.Text = "{strVal}:";
			this.LabelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxField
			// 
			this.ComboBoxField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxField.Location = new System.Drawing.Point(76, 124);
			this.ComboBoxField.Name = "ComboBoxField";
			this.ComboBoxField.Size = new System.Drawing.Size(120, 21);
			this.ComboBoxField.TabIndex = 4;
			// 
			// ComboBoxOp
			// 
			this.ComboBoxOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxOp.Location = new System.Drawing.Point(76, 148);
			this.ComboBoxOp.Name = "ComboBoxOp";
			this.ComboBoxOp.Size = new System.Drawing.Size(120, 21);
			this.ComboBoxOp.TabIndex = 5;
			// 
			// SpinnerValue
			// 
			this.SpinnerValue.Hexadecimal = true;
			this.SpinnerValue.LocalizableValues = new string[] {
																												 ""};
			this.SpinnerValue.Location = new System.Drawing.Point(256, 124);
			this.SpinnerValue.Maximum = new decimal(new int[] {
																													 -1,
																													 -1,
																													 0,
																													 0});
			this.SpinnerValue.Minimum = new decimal(new int[] {
																													0,
																													0,
																													0,
																													0});
			this.SpinnerValue.Multiplier = new decimal(new int[] {
																														 10,
																														 0,
																														 0,
																														 65536});
			this.SpinnerValue.Name = "SpinnerValue";
			this.SpinnerValue.Size = new System.Drawing.Size(124, 20);
			this.SpinnerValue.TabIndex = 6;
			this.SpinnerValue.UnitsLabelWidth = 0;
			this.SpinnerValue.Value = new decimal(new int[] {
																												0,
																												0,
																												0,
																												0});
			// 
			// LabelValueHex
			// 
			this.LabelValueHex.Location = new System.Drawing.Point(240, 124);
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
			this.ButtonOk.TabIndex = 10;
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
			this.ButtonCancel.TabIndex = 11;
			this.ButtonCancel.Text = "{strCancel}";
			// 
			// ButtonAdd
			// 
			this.ButtonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonAdd.Location = new System.Drawing.Point(200, 148);
			this.ButtonAdd.Name = "ButtonAdd";
			this.ButtonAdd.Size = new System.Drawing.Size(60, 20);
			this.ButtonAdd.TabIndex = 7;
			this.ButtonAdd.Text = "{strAdd}";
			this.ButtonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
			// 
			// ButtonDelete
			// 
			this.ButtonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDelete.Location = new System.Drawing.Point(264, 148);
			this.ButtonDelete.Name = "ButtonDelete";
			this.ButtonDelete.Size = new System.Drawing.Size(60, 20);
			this.ButtonDelete.TabIndex = 8;
			this.ButtonDelete.Text = "{strDel}";
			this.ButtonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
			// 
			// ButtonDown
			// 
			this.ButtonDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDown.Location = new System.Drawing.Point(356, 148);
			this.ButtonDown.Name = "ButtonDown";
			this.ButtonDown.Size = new System.Drawing.Size(24, 20);
			this.ButtonDown.TabIndex = 10;
			this.ButtonDown.Text = "↓";
			this.ButtonDown.Click += new System.EventHandler(this.ButtonDown_Click);
			// 
			// ButtonUp
			// 
			this.ButtonUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonUp.Location = new System.Drawing.Point(328, 148);
			this.ButtonUp.Name = "ButtonUp";
			this.ButtonUp.Size = new System.Drawing.Size(24, 20);
			this.ButtonUp.TabIndex = 9;
			this.ButtonUp.Text = "↑";
			this.ButtonUp.Click += new System.EventHandler(this.ButtonUp_Click);
			// 
			// OltFilterRuleEditorDialog
			// 
			this.AcceptButton = this.ButtonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ButtonCancel;
			this.ClientSize = new System.Drawing.Size(384, 303);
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
			this.Controls.Add(this.CheckBoxVolatile);
			this.Controls.Add(this.ComboBoxPri);
			this.Controls.Add(this.LabelPri);
			this.Controls.Add(this.ComboBoxAction);
			this.Controls.Add(this.LabelAction);
			this.Controls.Add(this.PanelSingleVal);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(392, 332);
			this.Name = "OltFilterRuleEditorDialog";
			this.ShowInTaskbar = false;
			this.Text = "{strOltFilterDiaTitle}";
			this.Load += new System.EventHandler(this.OltFilterRuleEditorDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Populates the initial rule contents.
		/// </summary>
		private void PopulateInitial()
		{
			if (_port == null)
				return;

			// Filling the combo boxes must not run the change handlers. The rule is not loaded
			// yet.
			_suspendEvents = true;

			// Populate Actions
			ComboBoxAction.BeginUpdate();
			// Only actions that PanelCommon reports as supported for this port number and product
			// code are offered. An action whose display name is null is also skipped.
			foreach (OltRuleResult result in Enum.GetValues(typeof(OltRuleResult)))
			{
				if (PanelCommon.IsSupported((int)_port.PortNum, _port.Olt.Info.ProductCode, result))
				{
					string str = PanelCommon.GetNiceName(result);
					if (str != null)
					{
						ComboBoxAction.Items.Add(new TaggedObject(str, result));
					}
				}
			}
			ComboBoxAction.EndUpdate();

			// Populate precedence
			ComboBoxPri.BeginUpdate();
			// The item index equals the precedence value, so SelectedIndex converts to and from
			// Rule.Precedence directly.
			for (int i = 0; i < 16; i++)
			{
				ComboBoxPri.Items.Add(i.ToString());
			}
			ComboBoxPri.EndUpdate();

			// Populate field selects
			ComboBoxField.BeginUpdate();
			int fieldSelects = PanelCommon.GetNumOltFieldSelects(_port.Olt.Info.ProductCode);
			// Items are added in index order. The combo box index is therefore the field select
			// value used by GetCurrentClause and SetCurrentClause. Port 0 names fields as upstream
			// and any other port as downstream.
			for (int i = 0; i < fieldSelects; i++)
			{
				ComboBoxField.Items.Add(PanelCommon.GetOltFieldSelectName(_port.Olt.Info.ProductCode, _port.PortNum == 0 ? Directions.Upstream : Directions.Downstream, (byte)i));
			}
			ComboBoxField.EndUpdate();

			// Populate operators
			ComboBoxOp.BeginUpdate();
			// Operators appear in sorted order rather than enum order, so each item carries its
			// operator in Tag instead of relying on the index.
			foreach (FilterOperators op in PanelCommon.GetFilterOperatorsSorted())
			{
				ComboBoxOp.Items.Add(new TaggedObject(PanelCommon.GetFilterOperatorSymbol(op), op));
			}
			ComboBoxOp.EndUpdate();

			_suspendEvents = false;
		}

		/// <summary>
		/// Populates the dialog based on the current rule.
		/// </summary>
		private void PopulateFromRule()
		{
			// Selecting the first row below would otherwise fire ListViewMain_SelectedIndexChanged
			// while loading is still in progress.
			_suspendEvents = true;

			foreach (TaggedObject tobj in ComboBoxAction.Items)
			{
				// If the rule's action is not among the offered items, no action is selected.
				if (_rule.Action == ((OltRuleResult)tobj.Tag))
				{
					ComboBoxAction.SelectedItem = tobj;
					break;
				}
			}
			ComboBoxPri.SelectedIndex = _rule.Precedence;
			CheckBoxVolatile.Checked = ((_rule.Flags & RuleFlags.Volatile) != 0);

			ListViewMain.BeginUpdate();
			foreach (Clause clause in _rule.Clauses)
			{
				AddClauseToList(clause);
			}
			ListViewMain.EndUpdate();

			if (ListViewMain.Items.Count > 0)
			{
				ListViewMain.Items[0].Selected = true;
			}

			_suspendEvents = false;

			// The handlers are called by hand once the flag is cleared, so they run exactly once
			// against the fully loaded state. If the list is empty, the clause inputs keep their
			// defaults.
			ComboBoxAction_SelectedIndexChanged(this, System.EventArgs.Empty);

			ListViewMain_SelectedIndexChanged(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// Pairs display text with a value for combo box items. The combo box shows ToString, which
		/// returns Obj, while code reads the enum value from Tag.
		/// </summary>
		private class TaggedObject
		{
			public object Obj;
			public object Tag;
			public TaggedObject(object pObj, object pTag)
			{
				this.Obj = pObj;
				this.Tag = pTag;
			}

			public override string ToString()
			{
				return Obj.ToString();
			}
		}

		private void OltFilterRuleEditorDialog_Load(object pSender, EventArgs e)
		{
			// PopulateInitial must run first, because PopulateFromRule selects items by searching
			// the lists it fills.
			PopulateInitial();
			if (_rule == null)
			{
				_rule = new Templates.Common_Templates.OltAdvFiltersTemplate.Rule();
			}
			PopulateFromRule();
		}

		private void ListViewMain_SelectedIndexChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents)
				return;

			// Copies the selected clause into the input fields so it can be used as a starting
			// point for a new clause.
			if (ListViewMain.SelectedItems.Count > 0)
			{
				Clause clause = (Clause)ListViewMain.SelectedItems[0].Tag;
				SetCurrentClause(clause);
			}
		}

		private void ButtonAdd_Click(object pSender, System.EventArgs e)
		{
			// Returns null when no field or operator is chosen, and then nothing is added. The new
			// clause always goes to the end of the list.
			Clause clause = GetCurrentClause();
			if (clause != null)
			{
				AddClauseToList(clause);
			}
		}

		private void ButtonDelete_Click(object pSender, EventArgs e)
		{
			if (ListViewMain.SelectedItems.Count > 0)
			{
				// For example, deleting row 1 of rows A, B and C leaves A and C and selects C.
				// Deleting the last row leaves nothing selected.
				int index = ListViewMain.SelectedIndices[0];
				ListViewMain.Items.RemoveAt(index);
				if (index < ListViewMain.Items.Count)
				{
					ListViewMain.Items[index].Selected = true;
				}
			}
		}

		private void ButtonUp_Click(object sender, EventArgs e)
		{
			if (ListViewMain.SelectedItems.Count > 0)
			{
				int index = ListViewMain.SelectedIndices[0];
				if (index > 0)
				{
					ListViewItem item = ListViewMain.Items[index];
					// The neighbour is copied into the selected slot, and the selected item is
					// then put in the neighbour's slot. For rows A, B and C with B selected, Up
					// gives B, A, C with B still selected.
					ListViewMain.Items[index] = (ListViewItem)ListViewMain.Items[index - 1].Clone();
					ListViewMain.Items[index - 1] = item;
					ListViewMain.Items[index - 1].Selected = true;
				}
			}
		}

		private void ButtonDown_Click(object sender, EventArgs e)
		{
			if (ListViewMain.SelectedItems.Count > 0)
			{
				int index = ListViewMain.SelectedIndices[0];
				// The last row cannot move down. Otherwise, the swap mirrors ButtonUp_Click with
				// the next row.
				if (index < ListViewMain.Items.Count - 1)
				{
					ListViewItem item = ListViewMain.Items[index];
					ListViewMain.Items[index] = (ListViewItem)ListViewMain.Items[index + 1].Clone();
					ListViewMain.Items[index + 1] = item;
					ListViewMain.Items[index + 1].Selected = true;
				}
			}
		}

		/// <summary>
		/// Adds the specified filter rule clause to the list of clauses.
		/// </summary>
		/// <param name="pClause"></param>
		private void AddClauseToList(Clause pClause)
		{
			// The row shows the field name, the operator symbol and the value in uppercase hex.
			// For example, a match value of 255 shows as 0xFF. Tag keeps the Clause that OK writes
			// back.
			string field = PanelCommon.GetOltFieldSelectName(_port.Olt.Info.ProductCode,
				_port.PortNum == 0 ? Directions.Upstream : Directions.Downstream, (byte)pClause.FieldSelect);
			string op = PanelCommon.GetFilterOperatorSymbol(pClause.Operator);
			string val = "0x" + pClause.MatchValue.ToString("X");
			ListViewItem item = new ListViewItem(new string[] {field, op, val});
			item.Tag = pClause;
			ListViewMain.Items.Add(item);
		}

		/// <summary>
		/// Gets the current filter rule clause specified by the controls.
		/// </summary>
		/// <returns></returns>
		private Clause GetCurrentClause()
		{
			if (ComboBoxField.SelectedIndex < 0 || ComboBoxOp.SelectedIndex < 0)
				return null;
			
			Clause clause = new Clause();
			// The field select is taken straight from the index, which works because
			// PopulateInitial added the names in field-select order. The spinner's decimal value
			// is cast to ulong for the match value.
			clause.FieldSelect = (OltFieldSelect)ComboBoxField.SelectedIndex;
			clause.Operator = (FilterOperators)((TaggedObject)ComboBoxOp.SelectedItem).Tag;
			clause.MatchValue = (ulong)SpinnerValue.Value;
			return clause;
		}

		/// <summary>
		/// Sets the current filter rule clause into the input fields.
		/// </summary>
		/// <param name="pClause"></param>
		private void SetCurrentClause(Clause pClause)
		{
			// This is the inverse of GetCurrentClause. If no operator item matches, the previous
			// operator stays selected.
			ComboBoxField.SelectedIndex = (int)pClause.FieldSelect;
			foreach (TaggedObject to in ComboBoxOp.Items)
			{
				if (pClause.Operator == (FilterOperators)to.Tag)
				{
					ComboBoxOp.SelectedItem = to;
					break;
				}
			}
			SpinnerValue.Value = pClause.MatchValue;
		}

		private void ButtonOk_Click(object pSender, EventArgs e)
		{
			// No action is selected when the loaded rule's action was filtered out; the rule then
			// keeps its action.
			if (ComboBoxAction.SelectedItem != null)
				_rule.Action = (OltRuleResult)((TaggedObject)ComboBoxAction.SelectedItem).Tag;
			// Flags is overwritten with either the volatile bit alone or no flags at all.
			_rule.Precedence = (byte)ComboBoxPri.SelectedIndex;
			_rule.Flags = CheckBoxVolatile.Checked ? RuleFlags.Volatile : RuleFlags.None;

			// The clause list is rebuilt from the list view, so additions, deletions and
			// reordering all take effect in row order. The designer sets DialogResult.OK on this
			// button, so the dialog closes after this handler returns.
			_rule.Clauses.Clear();
			foreach (ListViewItem lvitem in ListViewMain.Items)
			{
				_rule.Clauses.Add((Clause)lvitem.Tag);
			}
		}

		private void ComboBoxAction_SelectedIndexChanged(object pSender, EventArgs e)
		{
			// Runs only when events are not suspended and an action is selected. It looks up the
			// parameter type of the chosen action.
			if (_suspendEvents || ComboBoxAction.SelectedItem == null)
				return;

			OltRuleResult result = (OltRuleResult)((TaggedObject)ComboBoxAction.SelectedItem).Tag;
			FilterParameterTypes fpt = PanelCommon.GetFilterParameterType(result);

			if (fpt == FilterParameterTypes.None)
				return;
		}
	}
}
