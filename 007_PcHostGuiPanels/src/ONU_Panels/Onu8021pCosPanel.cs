/*
 * Edits a template's list of tables in a list view, one row per table: the first column shows the
 * table's priority type, and columns 1 to 8 show a [min..max] range for each output index 0 to 7.
 * Clicking a cell picks the row and the index. The output spinner's change handler then loads that
 * range into the start and end spinners, and the combo box shows the row's type. Edits in the
 * spinners, the combo box and the buttons write straight into the template's tables, then refresh
 * the affected cell or the whole list through Repopulate. The shared _suspendEvents flag is raised
 * whenever code rather than the user sets widget values, so the change handlers don't write those
 * values back.
 */
using System;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
  public class Onu8021pCosPanel : TemplatedControl
  {
    /// <summary>
    /// Formats one cell: MinPri 2 and MaxPri 5 show as [2..5].
    /// </summary>
    private const string RANGE_FMT = "[{0}..{1}]";

    /// <summary>
    /// The template being edited. It stays null until the constructor or the Template setter
    /// supplies one, and the handlers use it without a null check.
    /// </summary>
    private Onu8021pCosTemplate _t;

    private ColumnHeader ColumnHeaderType;
    private ColumnHeader ColumnHeader0;
    private ColumnHeader ColumnHeader1;
    private ColumnHeader ColumnHeader2;
    private ColumnHeader ColumnHeader3;
    private ColumnHeader ColumnHeader4;
    private ColumnHeader ColumnHeader5;
    private ColumnHeader ColumnHeader6;
    private ColumnHeader ColumnHeader7;
    private Label LabelTop;
    private ListView ListViewMain;
    private Label LabelPriType;
    private ComboBox ComboBoxPriType;
    private Button ButtonAdd;
    private Button ButtonRemove;
    private Label LabelPriRange;
    private Label LabelPriRangeEq;
    private Label LabelPriRangeEnd;
    private SharedControls.SpinnerWithUnits SpinnerRangeStart;
    private SharedControls.SpinnerWithUnits SpinnerRangeEnd;
    private Label LabelPriRangeTo;
    private SharedControls.SpinnerWithUnits SpinnerOutCos;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// True while code refills or loads widgets; the range and type handlers return early so they
    /// don't copy those values into the template.
    /// </summary>
    private bool _suspendEvents = false;

    public Onu8021pCosPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Only stores the template: the controls don't exist until FinishConstruction runs, so it has
    /// to run before Repopulate is reached.
    /// </summary>
    public Onu8021pCosPanel(Onu8021pCosTemplate pTemplate)
    {
      _t = pTemplate;
    }

    public override void FinishConstruction()
    {
      InitializeComponent();

      // Starts on the first priority type; the list is still empty here, so the type handler
      // changes no table.
      ComboBoxPriType.SelectedIndex = 0;
    }

    /// <summary>
    /// 清理正在使用的資源。
    /// </summary>
    protected override void Dispose( bool disposing )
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

    #region Component Designer generated code
    /// <summary>
    /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改這個方法的內容。
    /// </summary>
    private void InitializeComponent()
    {
      this.LabelTop = new Label();
      this.ListViewMain = new ListView();
      this.ColumnHeaderType = new ColumnHeader();
      this.ColumnHeader0 = new ColumnHeader();
      this.ColumnHeader1 = new ColumnHeader();
      this.ColumnHeader2 = new ColumnHeader();
      this.ColumnHeader3 = new ColumnHeader();
      this.ColumnHeader4 = new ColumnHeader();
      this.ColumnHeader5 = new ColumnHeader();
      this.ColumnHeader6 = new ColumnHeader();
      this.ColumnHeader7 = new ColumnHeader();
      this.LabelPriType = new Label();
      this.ComboBoxPriType = new ComboBox();
      this.ButtonAdd = new Button();
      this.ButtonRemove = new Button();
      this.LabelPriRange = new Label();
      this.SpinnerOutCos = new SharedControls.SpinnerWithUnits();
      this.LabelPriRangeEq = new Label();
      this.LabelPriRangeEnd = new Label();
      this.SpinnerRangeStart = new SharedControls.SpinnerWithUnits();
      this.SpinnerRangeEnd = new SharedControls.SpinnerWithUnits();
      this.LabelPriRangeTo = new Label();
      this.SuspendLayout();
      // 
      // LabelTop
      // 
      this.LabelTop.Location = new System.Drawing.Point( 4, 4 );
      this.LabelTop.Name = "LabelTop";
      this.LabelTop.Size = new System.Drawing.Size( 488, 20 );
      this.LabelTop.TabIndex = 0;
      this.LabelTop.Text = "{strOnu8021pInst}";
      this.LabelTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ListViewMain
      // 
      this.ListViewMain.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) 
        | AnchorStyles.Left) 
        | AnchorStyles.Right);
      this.ListViewMain.Columns.AddRange(new ColumnHeader[] {
                                                              this.ColumnHeaderType,
                                                              this.ColumnHeader0,
                                                              this.ColumnHeader1,
                                                              this.ColumnHeader2,
                                                              this.ColumnHeader3,
                                                              this.ColumnHeader4,
                                                              this.ColumnHeader5,
                                                              this.ColumnHeader6,
                                                              this.ColumnHeader7});
      this.ListViewMain.FullRowSelect = true;
      this.ListViewMain.HideSelection = false;
      this.ListViewMain.Location = new System.Drawing.Point( 4, 24 );
      this.ListViewMain.MultiSelect = false;
      this.ListViewMain.Name = "ListViewMain";
      this.ListViewMain.Size = new System.Drawing.Size( 488, 264 );
      this.ListViewMain.TabIndex = 0;
      this.ListViewMain.View = System.Windows.Forms.View.Details;
      this.ListViewMain.MouseUp += new MouseEventHandler(this.ListViewMain_MouseUp);
      // 
      // ColumnHeaderType
      // 
      this.ColumnHeaderType.Text = "{strOnu8021pCol0}";
      this.ColumnHeaderType.Width = 115;
      // 
      // ColumnHeader0
      // 
      this.ColumnHeader0.Text = "{strOnu8021pColN:0}";
      this.ColumnHeader0.Width = 45;
      // 
      // ColumnHeader1
      // 
      this.ColumnHeader1.Text = "{strOnu8021pColN:1}";
      this.ColumnHeader1.Width = 45;
      // 
      // ColumnHeader2
      // 
      this.ColumnHeader2.Text = "{strOnu8021pColN:2}";
      this.ColumnHeader2.Width = 45;
      // 
      // ColumnHeader3
      // 
      this.ColumnHeader3.Text = "{strOnu8021pColN:3}";
      this.ColumnHeader3.Width = 45;
      // 
      // ColumnHeader4
      // 
      this.ColumnHeader4.Text = "{strOnu8021pColN:4}";
      this.ColumnHeader4.Width = 45;
      // 
      // ColumnHeader5
      // 
      this.ColumnHeader5.Text = "{strOnu8021pColN:5}";
      this.ColumnHeader5.Width = 45;
      // 
      // ColumnHeader6
      // 
      this.ColumnHeader6.Text = "{strOnu8021pColN:6}";
      this.ColumnHeader6.Width = 45;
      // 
      // ColumnHeader7
      // 
      this.ColumnHeader7.Text = "{strOnu8021pColN:7}";
      this.ColumnHeader7.Width = 45;
      // 
      // LabelPriType 
      // 
      this.LabelPriType.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.LabelPriType.Location = new System.Drawing.Point( 4, 296 );
      this.LabelPriType.Name = "LabelPriType";
      this.LabelPriType.Size = new System.Drawing.Size( 100, 21 );
      this.LabelPriType.TabIndex = 0;
      this.LabelPriType.Text = "{strOnu8021pPriType}:";
      this.LabelPriType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ComboBoxPriType
      // 
      this.ComboBoxPriType.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.ComboBoxPriType.DropDownStyle = ComboBoxStyle.DropDownList;
      this.ComboBoxPriType.Items.AddRange(new object[] {
                                                         "{strCos}",
                                                         "{strTos}",
                                                         "{strOnu8021pDiffServ}"});
      this.ComboBoxPriType.Location = new System.Drawing.Point( 104, 296 );
      this.ComboBoxPriType.Name = "ComboBoxPriType";
      this.ComboBoxPriType.Size = new System.Drawing.Size( 136, 21 );
      this.ComboBoxPriType.TabIndex = 1;
      this.ComboBoxPriType.SelectedIndexChanged += new EventHandler(ComboBoxPriType_SelectedIndexChanged);
      // 
      // ButtonAdd
      // 
      this.ButtonAdd.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.ButtonAdd.FlatStyle = FlatStyle.System;
      this.ButtonAdd.Location = new System.Drawing.Point( 244, 296 );
      this.ButtonAdd.Name = "ButtonAdd";
      this.ButtonAdd.Size = new System.Drawing.Size( 75, 21 );
      this.ButtonAdd.TabIndex = 2;
      this.ButtonAdd.Text = "{strAdd}";
      this.ButtonAdd.Click += new EventHandler(ButtonAdd_Click);
      // 
      // ButtonRemove
      // 
      this.ButtonRemove.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.ButtonRemove.FlatStyle = FlatStyle.System;
      this.ButtonRemove.Location = new System.Drawing.Point( 324, 296 );
      this.ButtonRemove.Name = "ButtonRemove";
      this.ButtonRemove.Size = new System.Drawing.Size( 75, 21 );
      this.ButtonRemove.TabIndex = 3;
      this.ButtonRemove.Text = "{strRem}";
      this.ButtonRemove.Click += new EventHandler(ButtonRemove_Click);
      // 
      // LabelPriRange 
      // 
      this.LabelPriRange.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.LabelPriRange.Location = new System.Drawing.Point( 4, 324 );
      this.LabelPriRange.Name = "LabelPriRange";
      this.LabelPriRange.Size = new System.Drawing.Size( 180, 20 );
      this.LabelPriRange.TabIndex = 0;
      this.LabelPriRange.Text = "{strOnu8021pPriRng}:";
      this.LabelPriRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // SpinnerOutCos
      // 
      this.SpinnerOutCos.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.SpinnerOutCos.LocalizableValues = new string[] {
                                                            ""};
      this.SpinnerOutCos.Location = new System.Drawing.Point( 180, 324 );
      this.SpinnerOutCos.Maximum = new Decimal(new int[] {
                                                           7,
                                                           0,
                                                           0,
                                                           0});
      this.SpinnerOutCos.Minimum = new Decimal(new int[] {
                                                           0,
                                                           0,
                                                           0,
                                                           0});
      this.SpinnerOutCos.Multiplier = new Decimal(new int[] {
                                                             10,
                                                             0,
                                                             0,
                                                             65536});
      this.SpinnerOutCos.Name = "SpinnerOutCos";
      this.SpinnerOutCos.Size = new System.Drawing.Size( 36, 20 );
      this.SpinnerOutCos.TabIndex = 4;
      this.SpinnerOutCos.UnitsLabelWidth = 0;
      this.SpinnerOutCos.Value = new Decimal(new int[] {
                                                         0,
                                                         0,
                                                         0,
                                                         0});
      this.SpinnerOutCos.ValueChanged += new EventHandler(SpinnerOutCos_ValueChanged);
      // 
      // LabelPriRangeEq
      // 
      this.LabelPriRangeEq.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.LabelPriRangeEq.Location = new System.Drawing.Point( 216, 324 );
      this.LabelPriRangeEq.Name = "LabelPriRangeEq";
      this.LabelPriRangeEq.Size = new System.Drawing.Size( 20, 20 );
      this.LabelPriRangeEq.TabIndex = 0;
      this.LabelPriRangeEq.Text = "= [";
      this.LabelPriRangeEq.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // LabelPriRangeEnd 
      // 
      this.LabelPriRangeEnd.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.LabelPriRangeEnd.Location = new System.Drawing.Point( 328, 324 );
      this.LabelPriRangeEnd.Name = "LabelPriRangeEnd";
      this.LabelPriRangeEnd.Size = new System.Drawing.Size( 16, 20 );
      this.LabelPriRangeEnd.TabIndex = 9;
      this.LabelPriRangeEnd.Text = "]";
      this.LabelPriRangeEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // SpinnerRangeStart
      // 
      this.SpinnerRangeStart.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.SpinnerRangeStart.LocalizableValues = new string[] {
                                                                ""};
      this.SpinnerRangeStart.Location = new System.Drawing.Point( 236, 324 );
      this.SpinnerRangeStart.Maximum = new Decimal(new int[] {
                                                               7,
                                                               0,
                                                               0,
                                                               0});
      this.SpinnerRangeStart.Minimum = new Decimal(new int[] {
                                                               0,
                                                               0,
                                                               0,
                                                               0});
      this.SpinnerRangeStart.Multiplier = new Decimal(new int[] {
                                                                 10,
                                                                 0,
                                                                 0,
                                                                 65536});
      this.SpinnerRangeStart.Name = "SpinnerRangeStart";
      this.SpinnerRangeStart.Size = new System.Drawing.Size( 36, 20 );
      this.SpinnerRangeStart.TabIndex = 5;
      this.SpinnerRangeStart.UnitsLabelWidth = 0;
      this.SpinnerRangeStart.UpperBound = this.SpinnerRangeEnd;
      this.SpinnerRangeStart.Value = new Decimal(new int[] {
                                                             0,
                                                             0,
                                                             0,
                                                             0});
      this.SpinnerRangeStart.ValueChanged += new EventHandler(SpinnerRangeStart_ValueChanged);
      // 
      // SpinnerRangeEnd
      // 
      this.SpinnerRangeEnd.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.SpinnerRangeEnd.LocalizableValues = new string[] {
                                                              ""};
      this.SpinnerRangeEnd.Location = new System.Drawing.Point( 292, 324 );
      this.SpinnerRangeEnd.LowerBound = this.SpinnerRangeStart;
      this.SpinnerRangeEnd.Maximum = new Decimal(new int[] {
                                                             7,
                                                             0,
                                                             0,
                                                             0});
      this.SpinnerRangeEnd.Minimum = new Decimal(new int[] {
                                                             0,
                                                             0,
                                                             0,
                                                             0});
      this.SpinnerRangeEnd.Multiplier = new Decimal(new int[] {
                                                               10,
                                                               0,
                                                               0,
                                                               65536});
      this.SpinnerRangeEnd.Name = "SpinnerRangeEnd";
      this.SpinnerRangeEnd.Size = new System.Drawing.Size( 36, 20 );
      this.SpinnerRangeEnd.TabIndex = 6;
      this.SpinnerRangeEnd.UnitsLabelWidth = 0;
      this.SpinnerRangeEnd.Value = new Decimal(new int[] {
                                                           0,
                                                           0,
                                                           0,
                                                           0});
      this.SpinnerRangeEnd.ValueChanged += new EventHandler(SpinnerRangeEnd_ValueChanged);
      // 
      // LabelPriRangeTo
      // 
      this.LabelPriRangeTo.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.LabelPriRangeTo.Location = new System.Drawing.Point( 272, 324 );
      this.LabelPriRangeTo.Name = "LabelPriRangeTo";
      this.LabelPriRangeTo.Size = new System.Drawing.Size( 20, 20 );
      this.LabelPriRangeTo.TabIndex = 0;
      this.LabelPriRangeTo.Text = "{strOnu8021pPriTo}";
      this.LabelPriRangeTo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // Onu8021pCosPanel
      // 
      this.Controls.Add(this.LabelPriRangeTo);
      this.Controls.Add(this.SpinnerRangeEnd);
      this.Controls.Add(this.SpinnerRangeStart);
      this.Controls.Add(this.LabelPriRangeEnd);
      this.Controls.Add(this.LabelPriRangeEq);
      this.Controls.Add(this.SpinnerOutCos);
      this.Controls.Add(this.LabelPriRange);
      this.Controls.Add(this.ButtonRemove);
      this.Controls.Add(this.ButtonAdd);
      this.Controls.Add(this.ComboBoxPriType);
      this.Controls.Add(this.LabelPriType);
      this.Controls.Add(this.ListViewMain);
      this.Controls.Add(this.LabelTop);
      this.DockPadding.All = 4;
      this.Name = "Onu8021pCosPanel";
      this.Size = new System.Drawing.Size( 496, 352 );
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

    public override DeviceTemplate Template
    {
      set
      {
        // Other template types are ignored and leave the current template in place; null clears
        // it.
        if( value == null || value is Onu8021pCosTemplate )
          _t = value as Onu8021pCosTemplate;
      }
      get
      {
        return _t;
      }
    }

    public override bool CanEditTemplate(Template pTemplate)
    {
      return ( pTemplate is Onu8021pCosTemplate );
    }

    public override void RevertWidgets()
    {
      if( _t == null ) return;

      // Invoke runs the refill synchronously on the thread that owns the control's handle.
      Invoke( new MethodInvoker( RevertWidgetsGui ) );
    }

    private void RevertWidgetsGui()
    {
      _suspendEvents = true;
      Repopulate();
      _suspendEvents = false;
    }

    public override void StartPolling()
    {
      base.StartPolling();
      // After polling starts, a template that holds unapplied edits has its own Revert called.
      if( _t != null && _t.Dirty )
        _t.Revert();
    }

    public override void DoApply()
    {
      base.DoApply();
      DoRevert();
    }

    private void ButtonAdd_Click(object pSender, EventArgs e)
    {
      int lIndex = ComboBoxPriType.SelectedIndex;
      if( lIndex < 0 ) return;

      // The combo index is cast through byte to the priority type, so entry 0, 1 or 2 becomes type
      // value 0, 1 or 2.
      _t.AddNewTable( (OnuCosInputPriorityTypes)(byte)lIndex );
      Repopulate();
    }

    private void ButtonRemove_Click(object pSender, EventArgs e)
    {
      if( ListViewMain.SelectedIndices.Count > 0 )
      {
        int lIndex = ListViewMain.SelectedIndices[0];
        // actually remove the table
        _t.RemoveTable( lIndex );
        // Repopulate reselects the old index only while it is still in range.
        Repopulate();
        // select some of the tables
        if( ListViewMain.SelectedIndices.Count == 0 && ListViewMain.Items.Count > 0 )
        {
          // Removing the last row leaves nothing selected, so the new last row is picked: with
          // three rows and index 2 removed, index 1 gets selected.
          int lItemIndex = ListViewMain.Items.Count;
          ListViewMain.Items[ lItemIndex-1 ].Selected = true;
        }
      }
    }

    private void SpinnerRangeStart_ValueChanged(object pSender, EventArgs e)
    {
      if( _suspendEvents ) return;

      if( ListViewMain.SelectedIndices.Count <= 0 ) return;

      int lTableIndex = ListViewMain.SelectedIndices[0];
      // The output spinner names which of the eight ranges is edited; its cell is lCosIndex+1
      // because cell 0 holds the type.
      int lCosIndex = (int)SpinnerOutCos.Value;

      _t.Tables[lTableIndex].MinPri[lCosIndex] = (byte)SpinnerRangeStart.Value;
      ListViewMain.Items[lTableIndex].SubItems[lCosIndex+1].Text =
        String.Format( RANGE_FMT, 
        _t.Tables[lTableIndex].MinPri[lCosIndex], 
        _t.Tables[lTableIndex].MaxPri[lCosIndex] );
    }

    private void SpinnerRangeEnd_ValueChanged(object pSender, EventArgs e)
    {
      if( _suspendEvents ) return;

      if( ListViewMain.SelectedIndices.Count <= 0 ) return;

      int lTableIndex = ListViewMain.SelectedIndices[0];
      int lCosIndex = (int)SpinnerOutCos.Value;

      // Mirrors the start handler, writing the upper end of the same range.
      _t.Tables[lTableIndex].MaxPri[lCosIndex] = (byte)SpinnerRangeEnd.Value;
      ListViewMain.Items[lTableIndex].SubItems[lCosIndex+1].Text =
        String.Format( RANGE_FMT, 
        _t.Tables[lTableIndex].MinPri[lCosIndex], 
        _t.Tables[lTableIndex].MaxPri[lCosIndex] );
    }

    private void ComboBoxPriType_SelectedIndexChanged(object pSender, EventArgs e)
    {
      if( _suspendEvents ) return;

      int lItemIndex = ComboBoxPriType.SelectedIndex;
      if( ListViewMain.SelectedIndices.Count > 0 && lItemIndex >= 0 )
      {
        int lTableIndex = ListViewMain.SelectedIndices[0];
        // Changes only the selected table's type and its first cell; the ranges are kept.
        _t.Tables[lTableIndex].PriType = (OnuCosInputPriorityTypes)(byte)lItemIndex;
        ListViewMain.Items[lTableIndex].SubItems[0].Text = 
          ComboBoxPriType.Items[ (int)_t.Tables[lTableIndex].PriType ].ToString();
      }
    }

    private void SpinnerOutCos_ValueChanged(object pSender, EventArgs e)
    {
      // No _suspendEvents check here, because a click sets this spinner and this handler must
      // still load the range spinners.
      if( ListViewMain.SelectedIndices.Count > 0 )
      {
        int lTableIndex = ListViewMain.SelectedIndices[0];
        Onu8021pCosTemplate.Table lItem = _t.Tables[lTableIndex];
        int lCosIndex = (int)SpinnerOutCos.Value;

        _suspendEvents = true;
        // The start/end links are detached while both values are replaced and are restored
        // afterward. _suspendEvents keeps the range handlers from writing the loaded values back.
        SpinnerRangeStart.UpperBound = null;
        SpinnerRangeEnd.LowerBound = null;
        SpinnerRangeStart.Value = _t.Tables[lTableIndex].MinPri[lCosIndex];
        SpinnerRangeEnd.Value = _t.Tables[lTableIndex].MaxPri[lCosIndex];

        SpinnerRangeStart.UpperBound = SpinnerRangeEnd;
        SpinnerRangeEnd.LowerBound = SpinnerRangeStart;
        _suspendEvents = false;
      }
    }

    private void ListViewMain_MouseUp(object pSender, MouseEventArgs e)
    {
      ListViewItem lItem = ListViewMain.GetItemAt( e.X, e.Y );
      if( lItem != null )
      {
        int lColumnIndex = -1;
        int X = 0;
        // Finds the clicked column by summing widths from left to right. With widths 115 and 45,
        // X=150 passes column 0 (150>115) and stops at column 1 (150<=160), which gives output
        // index 0.
        for( int i = 0; i < ListViewMain.Columns.Count; i++ )
        {
          if( e.X > X+ListViewMain.Columns[i].Width )
          {
            X = X+ListViewMain.Columns[i].Width;
            continue;
          }
          lColumnIndex = i;
          break;
        }

        // A click on the type column, or to the right of all columns where lColumnIndex stays -1,
        // selects output index 0.
        if( lColumnIndex > 0 )
        {
          int lCosIndex = lColumnIndex-1;
          SpinnerOutCos.Value = lCosIndex;
        }
        else
          SpinnerOutCos.Value = 0;

        // Shows the clicked row's type without the type handler writing it back to the table.
        _suspendEvents = true;
        ComboBoxPriType.SelectedIndex = (int)_t.Tables[lItem.Index].PriType;
        _suspendEvents = false;
      }
    }

    private void Repopulate()
    {
      // The selection is saved because clearing the items drops it.
      int lSelectedIndex = (ListViewMain.SelectedIndices.Count > 0) ? ListViewMain.SelectedIndices[0] : -1;
      ListViewMain.BeginUpdate();
      ListViewMain.Items.Clear();
      foreach( Onu8021pCosTemplate.Table lItem in _t.Tables )
      {
        // Cell order is the type text, then the eight ranges for indices 0 to 7, matching the
        // column headers.
        ListViewMain.Items.Add( 
          new ListViewItem( new string[] {
                                           ComboBoxPriType.Items[ (int)lItem.PriType ].ToString(),
                                           String.Format( RANGE_FMT, lItem.MinPri[0], lItem.MaxPri[0] ),
                                           String.Format( RANGE_FMT, lItem.MinPri[1], lItem.MaxPri[1] ),
                                           String.Format( RANGE_FMT, lItem.MinPri[2], lItem.MaxPri[2] ),
                                           String.Format( RANGE_FMT, lItem.MinPri[3], lItem.MaxPri[3] ),
                                           String.Format( RANGE_FMT, lItem.MinPri[4], lItem.MaxPri[4] ),
                                           String.Format( RANGE_FMT, lItem.MinPri[5], lItem.MaxPri[5] ),
                                           String.Format( RANGE_FMT, lItem.MinPri[6], lItem.MaxPri[6] ),
                                           String.Format( RANGE_FMT, lItem.MinPri[7], lItem.MaxPri[7] )
                                         } ) );
      }
      if( lSelectedIndex >= 0 && lSelectedIndex < ListViewMain.Items.Count )
        ListViewMain.Items[ lSelectedIndex ].Selected = true;
      ListViewMain.EndUpdate();
    }
  }
}
