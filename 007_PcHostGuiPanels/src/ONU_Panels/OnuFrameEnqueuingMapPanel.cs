/*
 * Edits an ONU frame enqueuing map template, which holds a default priority value and an ordered
 * list of tables; each table has a priority type and an ordered list of entries that map a
 * priority value to a destination queue. The template-taking constructor only stores the template,
 * so FinishConstruction must build the widgets before anything touches a control. RevertWidgets
 * copies template data into the widgets on the UI thread with events suspended, and
 * RepopulateTables rebuilds the table list and then the mappings of the selected table. Button
 * handlers change the template's tables and entries directly, then rebuild the lists and restore
 * the selection by index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PcHostGui.Localization;
using PcHostGui.Panels.ONU_Panels.Dialogs;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
  public class OnuFrameEnqueuingMapPanel : TemplatedControl
  {
		private OnuFrameEnqueuingMapTemplate _t;
		private ComboBox ComboBoxPriType;
		private Label LabelDefaultCos;
		private SharedControls.SpinnerWithUnits SpinnerDefaultCos;
		private Label LabelTables;
		private Label LabelMappings;
		private Panel PanelMappings;
		private ListView ListViewMappings;
		private Button ButtonModifyMapping;
		private Button ButtonAddMapping;
		private Button ButtonDeleteMapping;
		private Button ButtonDuplicateMapping;
		private Button ButtonUpMapping;
		private Button ButtonDownMapping;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
		private Button ButtonAddTable;
		private Button ButtonDeleteTable;
		private ListBox ListBoxTables;
		private Button ButtonUpTable;
		private Button ButtonDownTable;
		/// <summary>
		/// Set while RevertWidgetsGui writes the widgets, so the spinner and list-box handlers
		/// neither write the default value back into the template nor rebuild the mappings partway
		/// through the refresh.
		/// </summary>
		private bool _suspendEvents = false;

    public OnuFrameEnqueuingMapPanel()
    {
      // this call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

		/// <summary>
		/// Creates no controls here; FinishConstruction builds them later.
		/// </summary>
		public OnuFrameEnqueuingMapPanel(OnuFrameEnqueuingMapTemplate pTemplate)
		{
			_t = pTemplate;
		}

		/// <summary>
		/// Selecting index 0 gives ButtonAddTable_Click a valid priority type to cast even before
		/// the user picks one.
		/// </summary>
		public override void FinishConstruction()
		{
			InitializeComponent();

			// set sensible parameters
			ComboBoxPriType.SelectedIndex = 0;
		}

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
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

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
		this.SpinnerDefaultCos = new SharedControls.SpinnerWithUnits();
		this.LabelDefaultCos = new System.Windows.Forms.Label();
		this.LabelTables = new System.Windows.Forms.Label();
		this.LabelMappings = new System.Windows.Forms.Label();
		this.PanelMappings = new System.Windows.Forms.Panel();
		this.ListViewMappings = new System.Windows.Forms.ListView();
		this.ButtonModifyMapping = new System.Windows.Forms.Button();
		this.ButtonAddMapping = new System.Windows.Forms.Button();
		this.ButtonDeleteMapping = new System.Windows.Forms.Button();
		this.ButtonDuplicateMapping = new System.Windows.Forms.Button();
		this.ButtonUpMapping = new System.Windows.Forms.Button();
		this.ButtonDownMapping = new System.Windows.Forms.Button();
		this.ButtonAddTable = new System.Windows.Forms.Button();
		this.ButtonDeleteTable = new System.Windows.Forms.Button();
		this.ComboBoxPriType = new System.Windows.Forms.ComboBox();
		this.ButtonUpTable = new System.Windows.Forms.Button();
		this.ButtonDownTable = new System.Windows.Forms.Button();
		this.ListBoxTables = new System.Windows.Forms.ListBox();
		this.PanelMappings.SuspendLayout();
		this.SuspendLayout();
		// 
		// SpinnerDefaultCos
		// 
		this.SpinnerDefaultCos.LocalizableValues = new string[] {
																""};
		this.SpinnerDefaultCos.Location = new System.Drawing.Point(112, 4);
		this.SpinnerDefaultCos.Maximum = new System.Decimal(new int[] {
																		  7,
																		  0,
																		  0,
																		  0});
		this.SpinnerDefaultCos.Minimum = new System.Decimal(new int[] {
																		  0,
																		  0,
																		  0,
																		  0});
		this.SpinnerDefaultCos.Multiplier = new System.Decimal(new int[] {
																			 10,
																			 0,
																			 0,
																			 65536});
		this.SpinnerDefaultCos.Name = "SpinnerDefaultCos";
		this.SpinnerDefaultCos.Size = new System.Drawing.Size(36, 20);
		this.SpinnerDefaultCos.TabIndex = 0;
		this.SpinnerDefaultCos.UnitsLabelWidth = 0;
		this.SpinnerDefaultCos.Value = new System.Decimal(new int[] {
																		0,
																		0,
																		0,
																		0});
		this.SpinnerDefaultCos.ValueChanged += new System.EventHandler(this.SpinnerDefaultCos_ValueChanged);
		// 
		// LabelDefaultCos
		// 
		this.LabelDefaultCos.Location = new System.Drawing.Point(4, 4);
		this.LabelDefaultCos.Name = "LabelDefaultCos";
		this.LabelDefaultCos.Size = new System.Drawing.Size(108, 20);
		this.LabelDefaultCos.TabIndex = 0;
		this.LabelDefaultCos.Text = "{strOnuFrmEnqMapDefCos}:";
		this.LabelDefaultCos.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// LabelTables
		// 
		this.LabelTables.Location = new System.Drawing.Point(4, 28);
		this.LabelTables.Name = "LabelTables";
		this.LabelTables.Size = new System.Drawing.Size(144, 20);
		this.LabelTables.TabIndex = 0;
		this.LabelTables.Text = "{strOnuFrmEnqMapTbls}:";
		this.LabelTables.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// LabelMappings
		// 
		this.LabelMappings.Location = new System.Drawing.Point(0, 0);
		this.LabelMappings.Name = "LabelMappings";
		this.LabelMappings.Size = new System.Drawing.Size(272, 20);
		this.LabelMappings.TabIndex = 0;
		this.LabelMappings.Text = "{strOnuFrmEnqMapMaps}:";
		this.LabelMappings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// PanelMappings
		// 
		this.PanelMappings.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right);
		this.PanelMappings.Controls.Add(this.ListViewMappings);
		this.PanelMappings.Controls.Add(this.LabelMappings);
		this.PanelMappings.Controls.Add(this.ButtonModifyMapping);
		this.PanelMappings.Controls.Add(this.ButtonAddMapping);
		this.PanelMappings.Controls.Add(this.ButtonDeleteMapping);
		this.PanelMappings.Controls.Add(this.ButtonDuplicateMapping);
		this.PanelMappings.Controls.Add(this.ButtonUpMapping);
		this.PanelMappings.Controls.Add(this.ButtonDownMapping);
		this.PanelMappings.Location = new System.Drawing.Point(152, 28);
		this.PanelMappings.Name = "PanelMappings";
		this.PanelMappings.Size = new System.Drawing.Size(336, 324);
		this.PanelMappings.TabIndex = 7;
		this.PanelMappings.Visible = false;
		// 
		// ListViewMappings
		// 
		this.ListViewMappings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.ListViewMappings.HideSelection = false;
		this.ListViewMappings.Location = new System.Drawing.Point(0, 20);
		this.ListViewMappings.Name = "ListViewMappings";
		this.ListViewMappings.Size = new System.Drawing.Size(336, 276);
		this.ListViewMappings.TabIndex = 0;
		this.ListViewMappings.View = System.Windows.Forms.View.List;
		this.ListViewMappings.DoubleClick += new System.EventHandler(this.ListViewMappings_DoubleClick);
		// 
		// ButtonModifyMapping
		// 
		this.ButtonModifyMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonModifyMapping.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonModifyMapping.Location = new System.Drawing.Point(4, 300);
		this.ButtonModifyMapping.Name = "ButtonModifyMapping";
		this.ButtonModifyMapping.Size = new System.Drawing.Size(64, 20);
		this.ButtonModifyMapping.TabIndex = 1;
		this.ButtonModifyMapping.Text = "{strMod}";
		this.ButtonModifyMapping.Click += new System.EventHandler(this.ButtonModifyMapping_Click);
		// 
		// ButtonAddMapping
		// 
		this.ButtonAddMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonAddMapping.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonAddMapping.Location = new System.Drawing.Point(72, 300);
		this.ButtonAddMapping.Name = "ButtonAddMapping";
		this.ButtonAddMapping.Size = new System.Drawing.Size(64, 20);
		this.ButtonAddMapping.TabIndex = 2;
		this.ButtonAddMapping.Text = "{strAdd}";
		this.ButtonAddMapping.Click += new System.EventHandler(this.ButtonAddMapping_Click);
		// 
		// ButtonDeleteMapping
		// 
		this.ButtonDeleteMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonDeleteMapping.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonDeleteMapping.Location = new System.Drawing.Point(140, 300);
		this.ButtonDeleteMapping.Name = "ButtonDeleteMapping";
		this.ButtonDeleteMapping.Size = new System.Drawing.Size(64, 20);
		this.ButtonDeleteMapping.TabIndex = 3;
		this.ButtonDeleteMapping.Text = "{strDel}";
		this.ButtonDeleteMapping.Click += new System.EventHandler(this.ButtonDeleteMapping_Click);
		// 
		// ButtonDuplicateMapping
		// 
		this.ButtonDuplicateMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonDuplicateMapping.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonDuplicateMapping.Location = new System.Drawing.Point(208, 300);
		this.ButtonDuplicateMapping.Name = "ButtonDuplicateMapping";
		this.ButtonDuplicateMapping.Size = new System.Drawing.Size(64, 20);
		this.ButtonDuplicateMapping.TabIndex = 4;
		this.ButtonDuplicateMapping.Text = "{strDup}";
		this.ButtonDuplicateMapping.Click += new System.EventHandler(this.ButtonDuplicateMapping_Click);
		// 
		// ButtonUpMapping
		// 
		this.ButtonUpMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonUpMapping.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonUpMapping.Location = new System.Drawing.Point(276, 300);
		this.ButtonUpMapping.Name = "ButtonUpMapping";
		this.ButtonUpMapping.Size = new System.Drawing.Size(28, 20);
		this.ButtonUpMapping.TabIndex = 5;
		this.ButtonUpMapping.Text = "↑";
		this.ButtonUpMapping.Click += new System.EventHandler(this.ButtonUpMapping_Click);
		// 
		// ButtonDownMapping
		// 
		this.ButtonDownMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonDownMapping.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonDownMapping.Location = new System.Drawing.Point(308, 300);
		this.ButtonDownMapping.Name = "ButtonDownMapping";
		this.ButtonDownMapping.Size = new System.Drawing.Size(28, 20);
		this.ButtonDownMapping.TabIndex = 6;
		this.ButtonDownMapping.Text = "↓";
		this.ButtonDownMapping.Click += new System.EventHandler(this.ButtonDownMapping_Click);
		// 
		// ButtonAddTable
		// 
		this.ButtonAddTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonAddTable.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonAddTable.Location = new System.Drawing.Point(4, 304);
		this.ButtonAddTable.Name = "ButtonAddTable";
		this.ButtonAddTable.Size = new System.Drawing.Size(52, 20);
		this.ButtonAddTable.TabIndex = 2;
		this.ButtonAddTable.Text = "{strAdd}:";
		this.ButtonAddTable.Click += new System.EventHandler(this.ButtonAddTable_Click);
		// 
		// ButtonDeleteTable
		// 
		this.ButtonDeleteTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonDeleteTable.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonDeleteTable.Location = new System.Drawing.Point(4, 328);
		this.ButtonDeleteTable.Name = "ButtonDeleteTable";
		this.ButtonDeleteTable.Size = new System.Drawing.Size(80, 20);
		this.ButtonDeleteTable.TabIndex = 4;
		this.ButtonDeleteTable.Text = "{strDel}";
		this.ButtonDeleteTable.Click += new System.EventHandler(this.ButtonDeleteTable_Click);
		// 
		// ComboBoxPriType
		// 
		this.ComboBoxPriType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ComboBoxPriType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.ComboBoxPriType.DropDownWidth = 136;
		this.ComboBoxPriType.Items.AddRange(new object[] {
															 "{strCos}",
															 "{strTos}",
															 "{strOnuFrmEnqMapDiffServ}"});
		this.ComboBoxPriType.Location = new System.Drawing.Point(60, 304);
		this.ComboBoxPriType.Name = "ComboBoxPriType";
		this.ComboBoxPriType.Size = new System.Drawing.Size(88, 21);
		this.ComboBoxPriType.TabIndex = 3;
		// 
		// ButtonUpTable
		// 
		this.ButtonUpTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonUpTable.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonUpTable.Location = new System.Drawing.Point(88, 328);
		this.ButtonUpTable.Name = "ButtonUpTable";
		this.ButtonUpTable.Size = new System.Drawing.Size(28, 20);
		this.ButtonUpTable.TabIndex = 5;
		this.ButtonUpTable.Text = "↑";
		this.ButtonUpTable.Click += new System.EventHandler(this.ButtonUpTable_Click);
		// 
		// ButtonDownTable
		// 
		this.ButtonDownTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.ButtonDownTable.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ButtonDownTable.Location = new System.Drawing.Point(120, 328);
		this.ButtonDownTable.Name = "ButtonDownTable";
		this.ButtonDownTable.Size = new System.Drawing.Size(28, 20);
		this.ButtonDownTable.TabIndex = 6;
		this.ButtonDownTable.Text = "↓";
		this.ButtonDownTable.Click += new System.EventHandler(this.ButtonDownTable_Click);
		// 
		// ListBoxTables
		// 
		this.ListBoxTables.IntegralHeight = false;
		this.ListBoxTables.Location = new System.Drawing.Point(4, 48);
		this.ListBoxTables.Name = "ListBoxTables";
		this.ListBoxTables.Size = new System.Drawing.Size(144, 252);
		this.ListBoxTables.TabIndex = 1;
		this.ListBoxTables.SelectedIndexChanged += new System.EventHandler(this.ListBoxTables_SelectedIndexChanged);
		// 
		// OnuFrameEnqueuingMapPanel
		// 
		this.Controls.Add(this.ListBoxTables);
		this.Controls.Add(this.ButtonUpTable);
		this.Controls.Add(this.ButtonDownTable);
		this.Controls.Add(this.ComboBoxPriType);
		this.Controls.Add(this.ButtonAddTable);
		this.Controls.Add(this.ButtonDeleteTable);
		this.Controls.Add(this.PanelMappings);
		this.Controls.Add(this.LabelTables);
		this.Controls.Add(this.SpinnerDefaultCos);
		this.Controls.Add(this.LabelDefaultCos);
		this.DockPadding.All = 4;
		this.Name = "OnuFrameEnqueuingMapPanel";
		this.Size = new System.Drawing.Size(496, 352);
		this.PanelMappings.ResumeLayout(false);
		this.ResumeLayout(false);

	}
    #endregion

		public override bool CanApply
		{
			get { return true; }
		}

		public override bool CanRevert
		{
			get { return true; }
		}

		public override Templates.DeviceTemplate Template
		{
			get { return _t; }
			// A template of any other type is ignored and _t keeps its current value; null clears
			// it.
			set { if (value==null || value is OnuFrameEnqueuingMapTemplate) _t = value as OnuFrameEnqueuingMapTemplate; }
		}


		public override bool CanEditTemplate(Templates.Template pTemplate)
		{
			return pTemplate is OnuFrameEnqueuingMapTemplate;
		}


		public override void RevertWidgets()
		{
			if (_t==null)
				return;

			// Invoke runs RevertWidgetsGui on the thread that owns the control and waits for it,
			// whichever thread calls RevertWidgets.
			Invoke(new System.Windows.Forms.MethodInvoker(RevertWidgetsGui));
		}


		private void RevertWidgetsGui()
		{
			_suspendEvents = true;

			// Copy data from template to widgets
			SpinnerDefaultCos.Value = _t.DefaultPri;
			RepopulateTables();

			_suspendEvents = false;
		}


		public override void StartPolling()
		{
			base.StartPolling();

			// Unapplied edits are discarded by reverting the template when polling starts.
			if (_t!=null && _t.Dirty)
				_t.Revert();
		}


		public override void DoApply()
		{
			base.DoApply();

			DoRevert();
		}


		private void RepopulateTables()
		{
			// The selection is remembered before Items.Clear wipes it, so the same row can be
			// reselected afterwards.
			int curIndex = ListBoxTables.SelectedIndex;
			ListBoxTables.BeginUpdate();
			ListBoxTables.Items.Clear();
			int count = 1;
			// Tables are numbered from 1 in list order. The label text of a type is the combo-box
			// item at the enum's integer value, so the enum order must match the combo items.
			foreach (OnuFrameEnqueuingMapTemplate.Table table in _t.Tables)
				ListBoxTables.Items.Add(Loc.Str("strOnuFrmEnqMapTableFmt", count++.ToString(), ComboBoxPriType.Items[(int) table.PriType].ToString()));
			// Handles deleting the last row. With 3 tables and index 2 selected, a delete leaves 2
			// items, so index 1 is selected. If the list is now empty, curIndex becomes -1 and
			// nothing is selected.
			if (curIndex == ListBoxTables.Items.Count)
				curIndex = ListBoxTables.Items.Count - 1;
			if (curIndex >= 0 && curIndex < ListBoxTables.Items.Count)
				ListBoxTables.SelectedIndex = curIndex;
			ListBoxTables.EndUpdate();

			// Called explicitly so the mappings refresh even when the selection did not change or
			// events are suspended.
			RepopulateMappings();
		}


		private void RepopulateMappings()
		{
			int tableIndex = ListBoxTables.SelectedIndex;
			// With no table selected, the whole mappings panel is hidden, including its buttons.
			if (tableIndex < 0)
				PanelMappings.Visible = false;
			else
			{
				OnuFrameEnqueuingMapTemplate.Table table = _t.Tables[tableIndex];
				int curIndex = ListViewMappings.SelectedIndices.Count>0 ? ListViewMappings.SelectedIndices[0] : -1;
				ListViewMappings.BeginUpdate();
				ListViewMappings.Items.Clear();
				foreach (OnuFrameEnqueuingMapTemplate.TableEntry entry in table.Entries)
					ListViewMappings.Items.Add(Loc.Str("strOnuFrmEnqMapMappingFmt", entry.PriValue, entry.DestQueue));
				// Same clamp as for tables: after the last entry is deleted, the new last entry is
				// selected.
				if (curIndex == ListViewMappings.Items.Count)
					curIndex = ListViewMappings.Items.Count - 1;
				if (curIndex >= 0 && curIndex < ListViewMappings.Items.Count)
					ListViewMappings.Items[curIndex].Selected = true;
				ListViewMappings.EndUpdate();
				PanelMappings.Visible = true;
			}
		}


		private void ButtonAddTable_Click(object pSender, System.EventArgs e)
		{
			// The combo index (0 to 2) is cast straight to the priority type, so the item order
			// must match the enum values.
			_t.AddNewTable((OnuCosInputPriorityTypes) ComboBoxPriType.SelectedIndex);
			RepopulateTables();
		}


		private void ButtonDeleteTable_Click(object pSender, System.EventArgs e)
		{
			if (ListBoxTables.SelectedIndex >= 0)
			{
				_t.RemoveTable(ListBoxTables.SelectedIndex);
				RepopulateTables();
			}
		}


		private void ButtonUpTable_Click(object pSender, System.EventArgs e)
		{
			int tableIndex = ListBoxTables.SelectedIndex;
			if (tableIndex > 0)
			{
				OnuFrameEnqueuingMapTemplate.Table tmpTable = _t.Tables[tableIndex];
				_t.Tables[tableIndex] = _t.Tables[tableIndex-1];
				_t.Tables[tableIndex-1] = tmpTable;
				RepopulateTables();
				// RepopulateTables reselected the old index, so the selection is moved to follow
				// the swapped table. Moving the table at index 2 up swaps indexes 1 and 2 and
				// selects index 1.
				ListBoxTables.SelectedIndex = tableIndex - 1;
			}
		}


		private void ButtonDownTable_Click(object pSender, System.EventArgs e)
		{
			int tableIndex = ListBoxTables.SelectedIndex;
			// The upper bound of Count-1 keeps the last table from moving down.
			if (tableIndex >= 0 && tableIndex < _t.Tables.Count-1)
			{
				OnuFrameEnqueuingMapTemplate.Table tmpTable = _t.Tables[tableIndex];
				_t.Tables[tableIndex] = _t.Tables[tableIndex+1];
				_t.Tables[tableIndex+1] = tmpTable;
				RepopulateTables();
				ListBoxTables.SelectedIndex = tableIndex + 1;
			}
		}


		private void SpinnerDefaultCos_ValueChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents)
				return;

			// The spinner bounds set in InitializeComponent keep the value within byte range for
			// this cast.
			_t.DefaultPri = (byte) SpinnerDefaultCos.Value;
		}

		private void ListBoxTables_SelectedIndexChanged(object pSender, System.EventArgs e)
		{
			if (_suspendEvents)
				return;

			RepopulateMappings();
		}

		private void ButtonModifyMapping_Click(object pSender, System.EventArgs e)
		{
			int tableIndex = ListBoxTables.SelectedIndex;
			if (tableIndex >= 0)
			{
				if (ListViewMappings.SelectedIndices.Count > 0)
				{
					OnuFrameEnqueuingMapTemplate.Table table = _t.Tables[tableIndex];
					int mappingIndex = ListViewMappings.SelectedIndices[0];
					OnuFrameEnqueuingModifyDialog dialog = new OnuFrameEnqueuingModifyDialog();
					int priTypeIndex = (int) table.PriType;
					// Tables whose priority type has integer value 2, the third combo item, allow
					// priority values up to 63. All other tables allow values up to 7.
					dialog.PriorityMax = priTypeIndex==2 ? 63 : 7;
					dialog.PriorityValue = table.Entries[mappingIndex].PriValue;
					dialog.DestinationQueue = table.Entries[mappingIndex].DestQueue;
					dialog.StartPosition = FormStartPosition.CenterParent;
					// Entries change only when the dialog returns OK. Cancel leaves the template
					// untouched.
					if (DialogResult.OK == dialog.ShowDialog())
					{
						table.Entries[mappingIndex].PriValue = (byte) dialog.PriorityValue;
						table.Entries[mappingIndex].DestQueue = (byte) dialog.DestinationQueue;
						RepopulateMappings();
					}
				}
			}
		}

		private void ButtonAddMapping_Click(object pSender, System.EventArgs e)
		{
			int tableIndex = ListBoxTables.SelectedIndex;
			if (tableIndex >= 0)
			{
				OnuFrameEnqueuingMapTemplate.Table table = _t.Tables[tableIndex];
				// RepopulateMappings keeps the previously selected row index, so the selection
				// does not move to the new entry.
				table.AddEntry();
				RepopulateMappings();
			}
		}

		private void ButtonDeleteMapping_Click(object pSender, System.EventArgs e)
		{
			int tableIndex = ListBoxTables.SelectedIndex;
			if (tableIndex >= 0)
			{
				if (ListViewMappings.SelectedIndices.Count > 0)
				{
					OnuFrameEnqueuingMapTemplate.Table table = _t.Tables[tableIndex];
					table.RemoveEntry(ListViewMappings.SelectedIndices[0]);
					RepopulateMappings();
				}
			}
		}

		private void ButtonDuplicateMapping_Click(object pSender, System.EventArgs e)
		{
			int tableIndex = ListBoxTables.SelectedIndex;
			if (tableIndex >= 0)
			{
				if (ListViewMappings.SelectedIndices.Count > 0)
				{
					int mappingIndex = ListViewMappings.SelectedIndices[0];
					OnuFrameEnqueuingMapTemplate.Table table = _t.Tables[tableIndex];
					table.DuplicateEntry(mappingIndex);
					RepopulateMappings();
					// The selection moves from the original to the row directly after it, where
					// the copy is expected to appear.
					ListViewMappings.Items[mappingIndex].Selected = false;
					ListViewMappings.Items[mappingIndex+1].Selected = true;
				}
			}
		}

		private void ButtonUpMapping_Click(object pSender, System.EventArgs e)
		{
			int tableIndex = ListBoxTables.SelectedIndex;
			if (tableIndex >= 0)
			{
				if (ListViewMappings.SelectedIndices.Count > 0)
				{
					int mappingIndex = ListViewMappings.SelectedIndices[0];
					if (mappingIndex > 0)
					{
						OnuFrameEnqueuingMapTemplate.Table table = _t.Tables[tableIndex];
						OnuFrameEnqueuingMapTemplate.TableEntry tmpEntry = table.Entries[mappingIndex];
						table.Entries[mappingIndex] = table.Entries[mappingIndex-1];
						table.Entries[mappingIndex-1] = tmpEntry;
						RepopulateMappings();
						// RepopulateMappings reselected the old index, so that row is deselected
						// and the row the entry moved to is selected.
						ListViewMappings.Items[mappingIndex].Selected = false;
						ListViewMappings.Items[mappingIndex-1].Selected = true;
					}
				}
			}
		}

		private void ButtonDownMapping_Click(object pSender, System.EventArgs e)
		{
			int tableIndex = ListBoxTables.SelectedIndex;
			if (tableIndex >= 0)
			{
				if (ListViewMappings.SelectedIndices.Count > 0)
				{
					int mappingIndex = ListViewMappings.SelectedIndices[0];
					// The list-view count matches table.Entries after every rebuild, so it serves
					// as the bound for the last entry.
					if (mappingIndex < ListViewMappings.Items.Count-1)
					{
						OnuFrameEnqueuingMapTemplate.Table table = _t.Tables[tableIndex];
						OnuFrameEnqueuingMapTemplate.TableEntry tmpEntry = table.Entries[mappingIndex];
						table.Entries[mappingIndex] = table.Entries[mappingIndex+1];
						table.Entries[mappingIndex+1] = tmpEntry;
						RepopulateMappings();
						ListViewMappings.Items[mappingIndex].Selected = false;
						ListViewMappings.Items[mappingIndex+1].Selected = true;
					}
				}
			}
		}

		private void ListViewMappings_DoubleClick(object pSender, System.EventArgs e)
		{
			// A double-click reuses the Modify handler with all of its selection checks.
			ButtonModifyMapping.PerformClick();
		}
  }
}
