/*
 * Lists host message IDs and their classified message types in a searchable tree box, and reports
 * which type the user picks. Repopulate builds a per-ID cache of tree box items from
 * HostMessageIDs, the optional name getter and TkMessageClassifierAttribute lookups. It then shows
 * only the groups whose first item text contains every search term. Changing the IDs, the name
 * getter or ShowSeparateSubTypes drops that cache, so the next Repopulate rebuilds it; typing in
 * the search box and loading the control both call Repopulate. Tree box selection changes are
 * forwarded as SelectionChanged, and the Selected* properties read the classifier stored in the
 * selected item's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using AutoPacker;

using MeldeRo;

using Utilities;

namespace SharedControls
{
    /// <summary>
    /// Allows users to select messages.
    /// </summary>

    [DefaultEvent("SelectionChanged")]
    public class VelvaLinelector : System.Windows.Forms.UserControl
    {
        #region Events

        /// <summary>
        /// Called whenever a new message is selected.
        /// </summary>
        [Description("Called whenever a new message is selected.")]
        public event System.EventHandler SelectionChanged;
        #endregion

        #region Properties


        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type SelectedType
        {
            get
            {
                // Reads the selected item's Tag as a TypeAndTkMessageClassifier. Single-type items
                // and sub-type items carry one, while the heading items built for multi-type IDs
                // carry null.
                if (_treeBoxMain.SelectedIndex >= 0)
                {
                    TreeBoxItem r_tbi = _treeBoxMain.SelectedItem as TreeBoxItem;
                    TypeAndTkMessageClassifier _tc = (TypeAndTkMessageClassifier)r_tbi.Tag;
                    return _tc.t;
                }
                else
                    return null;
            }
        }
        
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MessageTypes SelectedSubType
        {
            get
            {
                if (_treeBoxMain.SelectedIndex >= 0)
                {
                    TreeBoxItem r_tbi = _treeBoxMain.SelectedItem as TreeBoxItem;
                    TypeAndTkMessageClassifier _tc = (TypeAndTkMessageClassifier)r_tbi.Tag;
                    // Returns the classifier's associated MessageTypes value; with nothing
                    // selected, the enum default (its zero value) is returned.
                    return _tc.c.assocType;
                }
                else
                    return default(MessageTypes);
            }
         }


        [Description("Whether or not to show different get/set/act/etc.")]
        public bool ShowSeparateSubTypes
        {
            get { return _showSeparateMsgTypes; }
            set
            {
                // Only a real change drops the cache, so setting the same value keeps the items
                // already built; the new layout appears on the next Repopulate, which this setter
                // does not call.
                if (_showSeparateMsgTypes != value)
                    _msgIdToTreeBoxItems = null;
                _showSeparateMsgTypes = value;
            }
        }

        /// <summary>
        /// Maps a message ID to its display name; returning null hides that ID from the tree.
        /// </summary>
        public delegate string MsgNameGetter(ushort msgId);

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MsgNameGetter HostMessageNameGetter
        {
            get { return _msgNameGetter; }
            set
            {
                _msgNameGetter = value;
                // Names are baked into the cached item text, so a new getter forces a rebuild on
                // the next Repopulate.
                _msgIdToTreeBoxItems = null;
            }
        }

        [Browsable(false), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<int> HostMessageIDs
        {
            // Returns the live list; adding IDs to it in place does not drop the cache, so
            // Repopulate keeps showing the old items until the list or the name getter is
            // reassigned.
            get { return _msgIDs; }
            // Setting the list or the name getter drops the cached items, so the next Repopulate
            // rebuilds them with the new IDs and names.
            set
            {
                _msgIdToTreeBoxItems = null;
                _msgIDs = value;                
            }
        }
        #endregion

        private TreeBox _treeBoxMain;
        private System.Windows.Forms.Label _lblSelect;
        private System.Windows.Forms.TextBox _txtSearch;
       
        /// <summary>
        /// Maps each message ID to its tree box items in display order: either one item, or a
        /// heading followed by one item per classified type. Null means it must be rebuilt.
        /// </summary>
        private Utilities.ListHashTable<ushort, List<TreeBoxItem>> _msgIdToTreeBoxItems = null;
        private System.ComponentModel.Container components = null;


        /// <summary>
        /// Whether or not to show separate message types in the tree.  Determines whether messages are collapsed
        /// into single items in the tree or separated out by message type. You must call Repopulate() whenever this is changed
        /// </summary>
        private bool _showSeparateMsgTypes = true;

        private MsgNameGetter _msgNameGetter = null;
                
        /// <summary>
        /// Starts empty, so a control loaded without IDs shows an empty tree.
        /// </summary>
        private List<int> _msgIDs = new List<int>();
        
        public VelvaLinelector()
        {
            InitializeComponent();
        }

        #region Implementation

        // Dispose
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

        // load
        private void InitializeComponent()
        {
            this._treeBoxMain = new TreeBox();
            this._lblSelect = new System.Windows.Forms.Label();
            this._txtSearch = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _treeBoxMain
            // 
            this._treeBoxMain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._treeBoxMain.BackColor = System.Drawing.Color.White;
            this._treeBoxMain.IntegralHeight = false;
            this._treeBoxMain.ItemHeight = 16;
            this._treeBoxMain.Location = new System.Drawing.Point(0, 16);
            this._treeBoxMain.Name = "_treeBoxMain";
            this._treeBoxMain.RowBackColor1 = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(252)), ((System.Byte)(252)));
            this._treeBoxMain.RowBackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
            this._treeBoxMain.SelectionBackColor = System.Drawing.Color.LightGray;
            this._treeBoxMain.SelectionForeColor = System.Drawing.Color.DarkGray;
            this._treeBoxMain.Size = new System.Drawing.Size(156, 214);
            this._treeBoxMain.TabIndex = 0;
            this._treeBoxMain.SelectionReallyChanged += new TreeBox.SelectionReallyChangedHandler(this._treeBoxMain_SelectionReallyChanged);
            // 
            // _lblSelect
            // 
            this._lblSelect.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this._lblSelect.Location = new System.Drawing.Point(0, 0);
            this._lblSelect.Name = "_lblSelect";
            this._lblSelect.Size = new System.Drawing.Size(156, 16);
            this._lblSelect.TabIndex = 0;
            this._lblSelect.Text = "Select a message:";
            this._lblSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _txtSearch
            // 
            this._txtSearch.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this._txtSearch.Location = new System.Drawing.Point(0, 232);
            this._txtSearch.Name = "_txtSearch";
            this._txtSearch.Size = new System.Drawing.Size(156, 20);
            this._txtSearch.TabIndex = 0;
            this._txtSearch.Text = "";
            this._txtSearch.TextChanged += new System.EventHandler(this._txtSearch_TextChanged);
            // 
            // VelvaLinelector
            // 
            this.Controls.Add(this._treeBoxMain);
            this.Controls.Add(this._lblSelect);
            this.Controls.Add(this._txtSearch);
            this.Name = "VelvaLinelector";
            this.Size = new System.Drawing.Size(156, 252);
            this.Load += new System.EventHandler(this.VelvaLinelector_Load);
            this.ResumeLayout(false);
        }
        #endregion

        // Event spooge
        private void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        #region Public functions

        public void ClearSelection()
        {
            // Clearing the text raises TextChanged when it was non-empty, which reruns Repopulate
            // and shows every group again.
            _txtSearch.Clear();
        }

        public void SetSearchFocus()
        {
            _txtSearch.Focus();
        }

        /// <summary>
        /// Selects the message with the specified message ID in the UI
        /// </summary>
        /// <param name="msgId"></param>
        public void SelectMessageId(ushort msgId)
        {
            // Clearing the search first makes every group visible, through TextChanged and
            // Repopulate, so the target item can be found in Items.
            _txtSearch.Clear();
            foreach (TreeBoxItem r_tbi in _treeBoxMain.Items)
            {
                TypeAndTkMessageClassifier _t = (TypeAndTkMessageClassifier)r_tbi.Tag;
                // Heading items have a null Tag and are skipped, so in the separated layout the
                // first sub-type item of the ID is selected.
                if (_t != null && _t.c.msgId == msgId)
                {
                    _treeBoxMain.SelectedItem = r_tbi;
                    break;
                }
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Builds the cache only when it is null, then refills the tree box from it, filtered by
        /// the current search text, all between BeginUpdate and EndUpdate so the box does not
        /// redraw per item.
        /// </summary>
        public void Repopulate()
        {
            _treeBoxMain.BeginUpdate();
            _treeBoxMain.Items.Clear();

            //// Remove all items from the tree

            if (_msgIdToTreeBoxItems == null)
            {
                _msgIdToTreeBoxItems = new ListHashTable<ushort, List<TreeBoxItem>>();

                foreach (int _msgId in _msgIDs)
                {
                    // In the default unchecked context, IDs outside 0–65535 wrap; for example,
                    // 65537 becomes 1.
                    ushort _utmp = (ushort) _msgId;
                    // Build the name
                    string _msgName = "Message " + _utmp;

                    if (_msgNameGetter != null)
                        _msgName = _msgNameGetter(_utmp);

                    // A getter that returns null hides this ID completely: it gets no cache entry
                    // at all.
                    if (_msgName == null)
                        continue;

                    TypeAndTkMessageClassifier[] _messagesB = TkMessageClassifierAttribute.GetTypesClassifiedByMsgId(_utmp);

                    // Every type classified under this ID must derive from TkMessage or
                    // TkAutonomousMessage; otherwise Repopulate stops with an
                    // ApplicationException.
                    foreach (TypeAndTkMessageClassifier r_t in _messagesB)
                    {
                        if (!r_t.t.IsSubclassOf(typeof(VelvaLin.TkMessage))
                            && !r_t.t.IsSubclassOf(typeof(VelvaLin.TkAutonomousMessage)))
                        {
                            throw new ApplicationException("Error! Type " + r_t.t.Name + " is classified by TkMessageClassifier, but does not inherit from TkMessage or TkAutonomousMessage!");
                        }
                    }

                    List<TreeBoxItem> _tbiAssociateds = new List<TreeBoxItem>();
                    // An ID with no classified types still gets an empty list in the cache, which
                    // the filter loop below skips.
                    if (_messagesB.Length == 0)
                    {

                    }
                    else if (_messagesB.Length == 1 || _showSeparateMsgTypes == false)
                    {
                        // Just one attached message to this message ID; only add one tree box item per message ID
                        TreeBoxItem r_tbi = new TreeBoxItem(_utmp.ToString().PadLeft(3, '0') + " - " + _msgName, _messagesB[0], true, 0);
                        // The label pads the ID to three digits, for example "007 - Message 7".
                        // With several types but ShowSeparateSubTypes false, this single item's
                        // Tag holds only the first classifier, so SelectedType reports that type.
                        _tbiAssociateds.Add(r_tbi);
                    }
                    else
                    {
                        // We want to show separate tree box items for each message that it's attached to.  First, put in
                        // a categorical (heading) item for this message ID
                        TreeBoxItem r_tbiMessageHeader = new TreeBoxItem(_utmp.ToString().PadLeft(3, '0') + " - " + _msgName, null, false, 0);
                        // The heading's Tag is null, so SelectedType and SelectedSubType cannot
                        // read a classifier from it.
                        _tbiAssociateds.Add(r_tbiMessageHeader);

                        // Then add an indented item for each attached message
                        foreach (TypeAndTkMessageClassifier r_t in _messagesB)
                        {
                            // Each sub-item is labelled by GetSubItemName from its type's
                            // sub-message fields, at level 1 under the heading.
                            TreeBoxItem r_tbiAttached = new TreeBoxItem(GetSubItemName(r_t.t), r_t, true, 1);
                            _tbiAssociateds.Add(r_tbiAttached);
                        }
                    }

                    _msgIdToTreeBoxItems[_utmp] = _tbiAssociateds;
                }
            } //end if
            
            // Add the ones that contain all of the search terms to the tree box
            string[] _exps = _txtSearch.Text.Split(' ');
            // Splitting on single spaces yields empty terms for leading, trailing or doubled
            // spaces. IndexOf with an empty string returns 0, so those terms, and an empty search
            // box, match every group.
            for (int i = 0; i < _exps.Length; i++)
                _exps[i] = _exps[i].ToLower().Trim();

            foreach (ushort _key in _msgIdToTreeBoxItems.Keys)
            {
                ushort _ikey = _key;
                List<TreeBoxItem> _items = _msgIdToTreeBoxItems[_ikey];
                if (_items.Count <= 0)
                    continue;

                // Only the first item's text is searched, the "NNN - name" label, so typing "007"
                // or part of the name matches. A match adds the whole group, including its
                // sub-items.
                string _s = (_items[0].Item as string).ToLower();

                // Stays true only if every term is found in the label.
                bool _err = true;
                foreach (string _ss in _exps)
                {
                    if (_s.IndexOf(_ss) < 0)
                    {
                        _err = false;
                        break;
                    }
                }

                if (_err == true)
                    _treeBoxMain.Items.AddRange(_items.ToArray());
            } //end foreach

            _treeBoxMain.EndUpdate();
      
        }//end function Repopluate

        /// <summary>
        /// Gets a "humanized" tree box display form from the classified message type
        /// </summary>
        /// <param name="msgType"></param>
        /// <returns></returns>
        private static string GetSubItemName(Type msgType)
        {
            // List of all strings chopped out of the names of message fields
            List<string> _s = new List<string>();

            // Use reflectoids to get names of the sub-messages for this type
            foreach (System.Reflection.FieldInfo _fi in msgType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only public instance fields tagged with MessageFieldAttribute whose options
                // include isSubMessage contribute a name.
                foreach (object _o in _fi.GetCustomAttributes(typeof(MessageFieldAttribute), false))
                {
                    MessageFieldAttribute _mf = (MessageFieldAttribute)_o;
                    if ((_mf.PackAttribute & MessageFieldAttribute.Options.isSubMessage) != 0)
                    {
                        string _fiType = _fi.FieldType.Name;
                        // A "tk" prefix in any letter case is cut, so a field type TkFooStatus
                        // becomes FooStatus before it is passed on.
                        if (_fiType.ToLower().StartsWith("tk"))
                            _fiType = _fiType.Substring(2);

                        _s.Add(Utilities.util.SpaceOnCapsAndCapAcros(_fiType));
                    }
                }
            }
            // Names are joined with ", "; a type with no sub-message fields yields an empty label.
            return string.Join(", ", _s.ToArray());
        }


        /// <summary>
        /// Handler for the textchanged event of the txtSearch control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _txtSearch_TextChanged(object sender, System.EventArgs e)
        {
            // Every keystroke refilters from the cache; the cache itself is rebuilt only if a
            // property setter dropped it.
            Repopulate();
        }

        private void _treeBoxMain_SelectionReallyChanged(TreeBox pSender, int pOldSelection, int pNewSelection)
        {
            // The old and new indices are ignored; listeners read SelectedType or SelectedSubType
            // instead.
            OnSelectionChanged();
        }

        private void VelvaLinelector_Load(object sender, EventArgs e)
        {
            // The first fill runs at Load rather than in the constructor, so IDs and a name getter
            // set after construction are used.
            this.Repopulate();
            this.SetSearchFocus();
        }

        #endregion
    } //end class

} //end namespace
