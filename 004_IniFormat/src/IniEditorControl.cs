/*
 * Builds a scrollable editor for an IniFile. Sync throws away all child controls and stacks one
 * CollapseBox per non-excluded category, each holding a label and an editor row per key. The
 * IniInfoCollection chooses each row's label text and editor kind. Every editor carries its key
 * name in Tag and sits in a box whose Text is the category, so the change handlers write each edit
 * straight back into the IniFile. SyncJustValues and ManipulateTextBoxes reuse the existing rows
 * to push values in or rewrite text, and boxes are restacked with a 6-pixel gap whenever one
 * raises Collapsed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IniFormat
{
	public class IniEditorControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Fixed width of every field label; editors start 4 pixels to its right, so with the label
        /// at Left 8 they begin at x = 192.
        /// </summary>
        private const int LABEL_WIDTH = 180;

        private IniFile _ini;
        private IniInfoCollection _info;
        /// <summary>
        /// One CollapseBox per shown category in on-screen order, rebuilt by Sync; DoVerticalLayout
        /// and GetLastCollapseBox rely on each entry sitting directly below the one before it.
        /// </summary>
        private ArrayList _collapseBoxes;

        /// <summary>
        /// Replacing the file only redirects later edits, because the handlers read this property;
        /// the rows still show the previous file's keys until Sync runs.
        /// </summary>
        public IniFile Ini
        {
            get { return _ini; }
            set { _ini = value; }
        }

        /// <summary>
        /// Read by AddValueField while rows are built, so a new collection changes labels and
        /// editor kinds only at the next Sync.
        /// </summary>
        public IniInfoCollection IniInfo
        {
            get { return _info; }
            set { _info = value; }
        }

        /// <summary>
        /// Names are matched exactly through Array.IndexOf and skipped by Sync; the array must not
        /// be null, and a change shows only after Sync.
        /// </summary>
        public string[] ExcludedCategories
        {
            get { return _excludedCategories; }
            set { _excludedCategories = value; }
        }

        /// <summary>
        /// Without arguments the editor opens iniFile.ini with an empty info collection, so every
        /// key gets a plain text box labelled with its own name.
        /// </summary>
        public IniEditorControl() : this(new IniFile("iniFile.ini")) { }
        public IniEditorControl(IniFile pIniFile) : this(pIniFile, new IniInfoCollection()) { }

        /// <summary>
        /// Field initializers run before any constructor body, so the Sync call in the constructor
        /// already sees this empty exclusion list despite the declaration order.
        /// </summary>
        private string[] _excludedCategories = new string[0];

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The rows are built at once here, so Ini, IniInfo and ExcludedCategories set later take
		/// effect only when Sync is called again.
		/// </summary>
		public IniEditorControl(IniFile pIniFile, IniInfoCollection pIniInfo)
		{
            _ini = pIniFile;
            _info = pIniInfo;
			InitializeComponent();
            Sync();
		}

        /// <summary>
        /// Copies current INI values into the existing editors without adding or removing rows, so
        /// keys added since the last Sync stay invisible. Labels carry no Tag and Browse/Help
        /// buttons carry a TextBox, so the as-string test skips them, and keys whose value is null
        /// are left as they are. Setting each control raises its change handler, which writes the
        /// same value back. Unlike Sync, it does not marshal to the UI thread.
        /// </summary>
        public void SyncJustValues()
        {
            foreach (Utilities.CollapseBox vBox in _collapseBoxes)
            {
                string vCategoryName = vBox.Text;
                foreach (Control vControl in vBox.Controls)
                {
                    string vValueName = vControl.Tag as string;
                    if (vValueName != null)
                    {
                        string vValue = _ini[vCategoryName, vValueName];
                        if (vValue != null)
                        {
                            // bool.Parse accepts only True or False in any case, which is the form
                            // InnerCheckBox_CheckedChanged stores; the NumericUpDown Value setter
                            // throws for numbers outside Minimum..Maximum, and neither case is
                            // caught here.
                            if (vControl is TextBox)
                            {
                                ((TextBox)vControl).Text = vValue;
                            }
                            else if (vControl is CheckBox)
                            {
                                ((CheckBox)vControl).Checked = bool.Parse(vValue);
                            }
                            else if (vControl is NumericUpDown)
                            {
                                ((NumericUpDown)vControl).Value = decimal.Parse(vValue);
                            }
                        }
                    }
                }
            }
        }

        public void Sync()
        {
            // When called from another thread, Sync re-runs itself on the thread that owns the
            // control, and Invoke blocks until the rebuild is done.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Sync));
            }
            else
            {
                this.SuspendLayout();

                // clear out our controls
                ArrayList vOld = new ArrayList(this.Controls);
                // The old controls are copied out first, so they can be disposed after Clear
                // without enumerating a collection that is changing.
                this.Controls.Clear();
                foreach (Control vControl in vOld)
                {
                    vControl.Dispose();
                }

                // create new ones
                _collapseBoxes = new ArrayList();

                // Each box is added to _collapseBoxes before the next CreateCollapseBox call,
                // because that call reads the last list entry to place the new box 6 pixels below
                // it; the first box, created while the list is empty, lands at Top 0.
                foreach (string vName in Ini.GetAllCategories())
                {
                    if (Array.IndexOf(_excludedCategories, vName) < 0)
                    {
                        Utilities.CollapseBox vCategoryItem = CreateCollapseBox(vName);
                        // Collapse runs before the next box is created, so the next Top is
                        // computed from this box's Bottom after collapsing.
                        vCategoryItem.Collapse();
                        _collapseBoxes.Add(vCategoryItem);
                        this.Controls.Add(vCategoryItem);
                    }
                }

                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Passes every TextBox's text, including multi-line and path boxes, through pFunc and
        /// stores non-null results; a null result leaves that box alone. Each change raises
        /// InnerTextBox_TextChanged, so the new text also goes into the IniFile.
        /// </summary>
        public void ManipulateTextBoxes(ChangeString pFunc)
        {
            foreach (Utilities.CollapseBox vBox in _collapseBoxes)
            {
                foreach (Control vControl in vBox.Controls)
                {
                    if (vControl is TextBox)
                    {
                        string vNewText = pFunc(((TextBox)vControl).Text);
                        if (vNewText != null)
                        {
                            ((TextBox)vControl).Text = vNewText;
                        }
                    }
                }
            }
        }

        private Utilities.CollapseBox GetLastCollapseBox()
        {
            try
            {
                // With no boxes the index is -1, ArrayList throws ArgumentOutOfRangeException, and
                // the catch turns that into null, which CreateCollapseBox reads as the first-box
                // case.
                return (Utilities.CollapseBox)_collapseBoxes[_collapseBoxes.Count - 1];
            }
            catch (Exception)
            {
                return null;
            }
        }

        private Utilities.CollapseBox CreateCollapseBox(string pName)
        {
            Utilities.CollapseBox vLast = GetLastCollapseBox();
            Utilities.CollapseBox vCollapseBox = new Utilities.CollapseBox();

            if (vLast == null)
            {
                vCollapseBox.Top = 0;
            }
            else
            {
                vCollapseBox.Top = vLast.Bottom + 6;
            }

            vCollapseBox.Text = pName;
            // The box is two pixels narrower than the editor and anchored on both sides, so it
            // stretches with the control's width.
            vCollapseBox.Width = this.Width - 2;
            vCollapseBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Only the Collapsed event is wired; each time it fires, every box is restacked below
            // its predecessor.
            vCollapseBox.Collapsed += new EventHandler(CollapseBox_SizeChanged);

            // Rows come back with the key name in column 0 and the value in column 1, and one
            // editor row is built per key in that order.
            string[,] vAllValues = Ini.GetAllValues(pName);
            
            for (int i = 0; i < vAllValues.GetLength(0); i++)
            {
                AddValueField(vCollapseBox, vAllValues[i, 0], vAllValues[i, 1]);
            }
            // Height is set after all rows exist, so the box ends 8 pixels below its lowest child.
            FitHeightToControls(vCollapseBox);
            return vCollapseBox;
        }

        private void AddValueField(Utilities.CollapseBox pBox, string pName, string pValue)
        {
            // A missing entry (null) still gets a row, labelled with the raw key name and edited
            // as String.
            IniInfo vInfo = IniInfo[pBox.Text, pName];
            
            // dont create a control for a field whose info has no description
            if ((vInfo != null) && (vInfo.Description == null))
            {
                // Keys with info but a null Description get no row at all, so they can neither be
                // seen nor edited here.
                return;
            }
            
            // Each row starts 2 pixels below whichever child was added last, so the order in which
            // each case adds its controls decides where the next row goes; the box must already
            // hold at least one child.
            int vTop = pBox.Controls[pBox.Controls.Count - 1].Bottom + 2;

            Label vLabel = new Label();
            vLabel.Text = vInfo == null ? pName : vInfo.Description;
            vLabel.Top = vTop;
            vLabel.Left = 8;
            vLabel.Width = LABEL_WIDTH;
            vLabel.Height = 20;
            vLabel.TextAlign = ContentAlignment.MiddleLeft;
            pBox.Controls.Add(vLabel);

            // Info is null only on the String path, which is why the Int and help cases read
            // vInfo.MinValue, MaxValue and Help without a check.
            IniInfo.FieldTypes vType = vInfo == null ? IniFormat.IniInfo.FieldTypes.String : vInfo.DataType;
            switch (vType)
            {
                case IniFormat.IniInfo.FieldTypes.Bool:
                    CheckBox vCheckBox = new CheckBox();
                    vCheckBox.Top = vTop;
                    vCheckBox.Left = vLabel.Right + 4;
                    vCheckBox.Text = "";
                    vCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
                    vCheckBox.Height = 20;
                    // Checked is set before CheckedChanged is subscribed, so building the row does
                    // not write back to the IniFile; text other than True or False makes
                    // bool.Parse throw out of Sync.
                    vCheckBox.Checked = bool.Parse(pValue);
                    vCheckBox.Tag = pName;
                    vCheckBox.CheckedChanged += new EventHandler(InnerCheckBox_CheckedChanged);
                    pBox.Controls.Add(vCheckBox);
                    break;
                case IniFormat.IniInfo.FieldTypes.Int:
                    NumericUpDown vNumUpDown = new NumericUpDown();
                    vNumUpDown.Top = vTop;
                    vNumUpDown.Left = vLabel.Right + 4;
                    // A 12-pixel right margin is kept; with a 294-pixel box the editor spans x =
                    // 192 to 282, which is 90 pixels.
                    vNumUpDown.Width = pBox.Width - vNumUpDown.Left - 12;
                    vNumUpDown.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    // The range is set before Value, so any stored number within
                    // MinValue..MaxValue is accepted.
                    vNumUpDown.Minimum = (decimal)vInfo.MinValue;
                    vNumUpDown.Maximum = (decimal)vInfo.MaxValue;
                    // Text that is not an integer, or a number outside the range, throws and is
                    // swallowed, leaving the control at the Value it already holds; the handlers
                    // are attached only afterwards.
                    try
                    {
                        vNumUpDown.Value = (decimal)int.Parse(pValue);
                    }
                    catch (Exception) { }
                    vNumUpDown.Tag = pName;
                    vNumUpDown.TextChanged += new EventHandler(InnerNumUpDown_TextChanged);
                    vNumUpDown.ValueChanged += new EventHandler(InnerNumUpDown_ValueChanged);
                    pBox.Controls.Add(vNumUpDown);
                    break;
                case IniFormat.IniInfo.FieldTypes.String:
                    TextBox vTextBox = new TextBox();
                    vTextBox.Top = vTop;
                    vTextBox.Left = vLabel.Right + 4;
                    vTextBox.Width = pBox.Width - vTextBox.Left - 12;
                    vTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    vTextBox.Text = pValue;
                    vTextBox.Tag = pName;
                    vTextBox.TextChanged += new EventHandler(InnerTextBox_TextChanged);
                    pBox.Controls.Add(vTextBox);
                    break;
                case IniFormat.IniInfo.FieldTypes.MultiLineString:
                    // A gray hint label sits under the field label, while the text box beside it
                    // is four times the default height; the text box is added last, so the next
                    // row starts below it.
                    Label vMultiLineHelp = new Label();
                    vMultiLineHelp.Left = vLabel.Left;
                    vMultiLineHelp.Top = vLabel.Bottom;
                    vMultiLineHelp.Width = vLabel.Width;
                    vMultiLineHelp.Height = vLabel.Height;
                    vMultiLineHelp.TextAlign = ContentAlignment.MiddleLeft;
                    vMultiLineHelp.Text = "(one per line)";
                    vMultiLineHelp.ForeColor = SystemColors.ControlDark;
                    pBox.Controls.Add(vMultiLineHelp);

                    vTextBox = new TextBox();
                    vTextBox.Multiline = true;
                    vTextBox.AcceptsTab = true;
                    vTextBox.AcceptsReturn = true;
                    vTextBox.ScrollBars = ScrollBars.Vertical;
                    vTextBox.Top = vTop;
                    vTextBox.Left = vLabel.Right + 4;
                    vTextBox.Width = pBox.Width - vTextBox.Left - 12;
                    vTextBox.Height *= 4;
                    vTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    vTextBox.Text = pValue;
                    vTextBox.Tag = pName;
                    vTextBox.TextChanged += new EventHandler(InnerTextBox_TextChanged);
                    pBox.Controls.Add(vTextBox);
                    break;
                case IniFormat.IniInfo.FieldTypes.FilePath:
                case IniFormat.IniInfo.FieldTypes.FolderPath:
                    vTextBox = new TextBox();

                    Button vBrowseButton = new Button();
                    vBrowseButton.FlatStyle = FlatStyle.System;
                    vBrowseButton.Text = "Browse";
                    vBrowseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    vBrowseButton.Top = vTop;
                    vBrowseButton.Height = 20;

                    vTextBox.Top = vTop;
                    vTextBox.Left = vLabel.Right + 4;
                    // Room is left for the button. With a 294-pixel box and button width w, the
                    // text box ends at 280 - w and the button starts at 282 - w. The button's
                    // right edge is then at 282, the same 12-pixel margin other editors keep.
                    vTextBox.Width = pBox.Width - vTextBox.Left - 14 - vBrowseButton.Width;

                    vBrowseButton.Left = vTextBox.Right + 2;

                    vTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    vTextBox.Text = pValue;
                    vTextBox.Tag = pName;
                    // The button finds its text box through Tag; a chosen path is written into
                    // that box, whose TextChanged handler then stores it.
                    vBrowseButton.Tag = vTextBox;
                    vTextBox.TextChanged += new EventHandler(InnerTextBox_TextChanged);

                    // FilePath opens a file picker and FolderPath a folder picker; both kinds
                    // otherwise share this code.
                    vBrowseButton.Click += vType == IniFormat.IniInfo.FieldTypes.FilePath ? new System.EventHandler(BrowseFile_Click) : new System.EventHandler(BrowseFolder_Click);

                    pBox.Controls.Add(vTextBox);
                    pBox.Controls.Add(vBrowseButton);
                    break;
                case IniFormat.IniInfo.FieldTypes.StringWithHelp:
                    vTextBox = new TextBox();
                    vBrowseButton = new Button();

                    vBrowseButton.FlatStyle = FlatStyle.System;
                    vBrowseButton.Text = "Help";
                    vBrowseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    vBrowseButton.Top = vTop;
                    vBrowseButton.Height = 20;

                    vTextBox.Top = vTop;
                    vTextBox.Left = vLabel.Right + 4;
                    vTextBox.Width = pBox.Width - vTextBox.Left - 14 - vBrowseButton.Width;

                    vBrowseButton.Left = vTextBox.Right + 2;

                    vTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    vTextBox.Text = pValue;
                    vTextBox.Tag = pName;
                    vBrowseButton.Tag = vTextBox;
                    vTextBox.TextChanged += new EventHandler(InnerTextBox_TextChanged);

                    // Each help button gets its own HelpWindowCreator holding this key's Help
                    // text.
                    HelpWindowCreator vHelpWindowCreator = new HelpWindowCreator(vInfo.Help);
                    vBrowseButton.Click += new System.EventHandler(vHelpWindowCreator.OnButtonClick);

                    // The button is added before the text box; both start at vTop, so the next row
                    // is measured from the text box.
                    pBox.Controls.Add(vBrowseButton);
                    pBox.Controls.Add(vTextBox);
                    break;
                case IniFormat.IniInfo.FieldTypes.MultiLineStringWithHelp:
                    vMultiLineHelp = new Label();
                    vMultiLineHelp.Left = vLabel.Left;
                    vMultiLineHelp.Top = vLabel.Bottom;
                    vMultiLineHelp.Width = vLabel.Width;
                    vMultiLineHelp.Height = vLabel.Height;
                    vMultiLineHelp.TextAlign = ContentAlignment.MiddleLeft;
                    vMultiLineHelp.Text = "(one per line)";
                    vMultiLineHelp.ForeColor = SystemColors.ControlDark;
                    pBox.Controls.Add(vMultiLineHelp);

                    vTextBox = new TextBox();
                    vBrowseButton = new Button();

                    vBrowseButton.FlatStyle = FlatStyle.System;
                    vBrowseButton.Text = "Help";
                    // In this variant the Help button sits under the hint label on the left,
                    // anchored left, instead of beside the text box.
                    vBrowseButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    vBrowseButton.Left = vMultiLineHelp.Left;
                    vBrowseButton.Top = vMultiLineHelp.Bottom + 4;
                    vBrowseButton.Height = 20;

                    vTextBox.Multiline = true;
                    vTextBox.AcceptsTab = true;
                    vTextBox.AcceptsReturn = true;
                    vTextBox.ScrollBars = ScrollBars.Vertical;
                    vTextBox.Top = vTop;
                    vTextBox.Left = vLabel.Right + 4;
                    vTextBox.Width = pBox.Width - vTextBox.Left - 12;
                    vTextBox.Height *= 4;
                    vTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    vTextBox.Text = pValue;
                    vTextBox.Tag = pName;
                    vBrowseButton.Tag = vTextBox;
                    vTextBox.TextChanged += new EventHandler(InnerTextBox_TextChanged);

                    vHelpWindowCreator = new HelpWindowCreator(vInfo.Help);
                    vBrowseButton.Click += new System.EventHandler(vHelpWindowCreator.OnButtonClick);

                    pBox.Controls.Add(vBrowseButton);
                    pBox.Controls.Add(vTextBox);
                    break;
            }
        }

        /// <summary>
        /// Restacks boxes from index 1 on, each 6 pixels below the previous box's Bottom, while the
        /// first box keeps its Top. For example, if box 0 ends at 40, box 1 moves to 46.
        /// </summary>
        private void DoVerticalLayout()
        {
            for (int i = 1; i < _collapseBoxes.Count; i++)
            {
                Utilities.CollapseBox vPrevBox = (Utilities.CollapseBox)_collapseBoxes[i - 1];
                Utilities.CollapseBox vCurrBox = (Utilities.CollapseBox)_collapseBoxes[i];
                
                vCurrBox.Top = vPrevBox.Bottom + 6;
            }
        }

        /// <summary>
        /// Example: children ending at 22, 44 and 124 give a height of 132; with no children the
        /// height is 8.
        /// </summary>
        private static void FitHeightToControls(Control pControl)
        {
            // get the bottom max from the controls
            int vBottom = 0;
            foreach(Control vControl in pControl.Controls)
            {
                if (vControl.Bottom > vBottom)
                {
                    vBottom = vControl.Bottom;
                }
            }

            pControl.Height = vBottom + 8;
        }

		protected override void Dispose( bool pDisposing )
		{
			if( pDisposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( pDisposing );
		}

		/// <summary>
		/// AutoScroll lets the stacked boxes scroll once they grow past the control's height.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScroll = true;
			this.Name = "IniEditorControl";
			this.Size = new System.Drawing.Size(296, 144);
		}

        #region Events
        private void CollapseBox_SizeChanged(object pSender, EventArgs e)
        {
            DoVerticalLayout();
        }

        /// <summary>
        /// The category comes from the parent box's Text and the key from Tag, as set in
        /// CreateCollapseBox and AddValueField; every keystroke writes through to the IniFile.
        /// </summary>
        private void InnerTextBox_TextChanged(object pSender, EventArgs e)
        {
            string vContainingCat = ((TextBox)pSender).Parent.Text;
            string vValueToChange = (string)((TextBox)pSender).Tag;

            Ini[vContainingCat, vValueToChange] = ((TextBox)pSender).Text;
        }
        private void InnerCheckBox_CheckedChanged(object pSender, EventArgs e)
        {
            string vContainingCat = ((CheckBox)pSender).Parent.Text;
            string vValueToChange = (string)((CheckBox)pSender).Tag;

            // Stored as True or False, the form that SyncJustValues later reads back with
            // bool.Parse.
            Ini[vContainingCat, vValueToChange] = ((CheckBox)pSender).Checked.ToString();
        }
        private void InnerNumUpDown_TextChanged(object pSender, EventArgs e)
        {
            decimal vVal = ((NumericUpDown)pSender).Value;
        }
        private void InnerNumUpDown_ValueChanged(object pSender, EventArgs e)
        {
            string vContainingCat = ((NumericUpDown)pSender).Parent.Text;
            string vValueToChange = (string)((NumericUpDown)pSender).Tag;

            // The decimal is stored through ToString, which decimal.Parse in SyncJustValues reads
            // back.
            Ini[vContainingCat, vValueToChange] = ((NumericUpDown)pSender).Value.ToString();
        }
        private void BrowseFile_Click(object pSender, EventArgs e)
        {
            Control vCaller = (Control)pSender;
            OpenFileDialog vDialog = new OpenFileDialog();
            vDialog.Filter = "All Files (*.*)|*.*";
            vDialog.Title = "Select a File";
            // The dialog opens at the current text. On Cancel the box and the IniFile stay
            // unchanged; on OK the new name flows through TextChanged into the IniFile.
            vDialog.FileName = ((TextBox)vCaller.Tag).Text;
            if (vDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                ((TextBox)vCaller.Tag).Text = vDialog.FileName;
            }
        }
        private void BrowseFolder_Click(object pSender, EventArgs e)
        {
            Control vCaller = (Control)pSender;
            FolderBrowserDialog vDialog = new FolderBrowserDialog();
            vDialog.Description = "Select a folder:";
            vDialog.SelectedPath = ((TextBox)vCaller.Tag).Text;
            if (vDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ((TextBox)vCaller.Tag).Text = vDialog.SelectedPath;
            }
        }
        #endregion

        /// <summary>
        /// Holds one help string per button, so the shared Click signature can show field-specific
        /// text in an information box.
        /// </summary>
        private class HelpWindowCreator
        {
            private string _stringToShow;

            public HelpWindowCreator(string pStringToShow)
            {
                _stringToShow = pStringToShow;
            }

            public void OnButtonClick(object pSender, EventArgs pArgs)
            {
                MessageBox.Show(_stringToShow, "BriroVio Field Help", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
