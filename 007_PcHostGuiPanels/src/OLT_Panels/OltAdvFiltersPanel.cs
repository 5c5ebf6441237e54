/*
 * Lets the user view and edit the ordered list of advanced filter rules for one OLT port or one
 * link, both reached through the overall filters template held in _t. The port combo, the two
 * radio buttons and the link combo decide which rules are shown. GetCurrentTemplate reads whether
 * the link combo is enabled, and every button handler, apply and revert call goes through it. The
 * button handlers edit the selected template's Rules list in place and rebuild the list box.
 * DoApply applies the selected template and then reverts it, and RevertWidgets moves to the GUI
 * thread to refresh the heading and list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SharedControls;
using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using Utilities;

namespace PcHostGui.Panels.OLT_Panels
{
    /// <summary>
    /// Displays advanced filter rules.  There are a variable number of
    /// rules, so it includes up/down/add/delete/mod buttons.
    /// </summary>
    public class OltAdvFiltersPanel : TemplatedControl
    {
        #region Protected Methods

        /// <summary>
        /// Accepts only the overall filters type, the same type the Template setter keeps; each
        /// port and link filter template shown here is reached from it.
        /// </summary>
        public override bool CanEditTemplate(Template pTemplate)
        {
            return (pTemplate is OltOverallFiltersTemplate);
        }
        #endregion
        
        #region Protected Methods

        /// <inheritdoc />
        public override void FinishConstruction() 
        {
            // The constructor that takes a template skips InitializeComponent, so the controls are
            // created here; the port list reads _t.Olt, so _t must already be set.
            InitializeComponent();
            
            this.LinkSelectorComboMain.StateManager = this.StateManager;
            PanelCommon.PopulateBoxWithPorts(this.ComboBoxPort, _t.Olt);
            // Setting SelectedIndex raises the SelectedIndexChanged handlers; the flag makes them
            // return early so that selecting the first entries does not call RevertIfDirty.
            _supressEvents = true;
            this.LinkSelectorComboMain.SelectedIndex = 0;
            this.ComboBoxPort.SelectedIndex = 0;
            _supressEvents = false;
        }

        public override void DoApply()
        {
            // Apply is skipped when there is no template, no connection or no valid port or link
            // selection; DoRevert runs afterwards in every case and redoes those checks itself.
            if(Template != null && Template.IsConnected)
            {
                OltAdvFiltersTemplate t = GetCurrentTemplate();
                if(t != null)
                {
                    // GetCurrentFlags returns 0, so apply and revert both get no global flags.
                    t.Apply(GetCurrentFlags());
                }
            }

            DoRevert();
        }

        public override void DoRevert()
        {
            if(Template != null && Template.IsConnected)
            {
                OltAdvFiltersTemplate t = GetCurrentTemplate();
                if(t != null)
                {
                    t.Revert(GetCurrentFlags());
                }
            }
        }

        public override void RevertWidgets()
        {           
            if(_t == null) return;
            // Invoke runs RevertWidgetsGui on the control's GUI thread and waits for it, so
            // callers on other threads can use this; without a template there is nothing to show,
            // since the refresh reads _t.Olt.
            this.Invoke(new MethodInvoker(this.RevertWidgetsGui));
        }

        // The actual function that reverts the widgets.  Must run on the GUI
        // thread.
        private void RevertWidgetsGui()
        {
            UpdateForSelectionChanged();
        }
        
        public override void StartPolling()
        {           
            base.StartPolling();

            // The apply button might be active now because our polling is
            // enabled but we haven't done any work yet.  We should do work
            // now since it'd be silly to make the user click a button twice.
            RevertIfDirty();
        }
        #endregion
        
        #region Private Methods

        private void RevertIfDirty()
        {
            // Reverts the selected port or link template only when it is marked dirty, so a
            // selection change does not revert an untouched template; with no template, no
            // connection or no valid selection it does nothing.
            if(_t == null
                || !_t.IsConnected)
            {
                return;
            }
            OltAdvFiltersTemplate advFiltersTemplate = GetCurrentTemplate();
            if(advFiltersTemplate != null
                && advFiltersTemplate.Dirty)
            {
                advFiltersTemplate.Revert();
            }
        }

        // Updates the current group box for title and selected rules.
        private void UpdateForSelectionChanged()
        {
            if(_t == null) return;

            // Stays as the localized not-available text when no port or link template is selected.
            string target = Localization.Loc.Str("strNa"); // because compiler likes initialized string
            OltAdvFiltersTemplate advFiltersTemplate = GetCurrentTemplate();
            if(advFiltersTemplate != null)
            {
                int           portNum       = advFiltersTemplate.PortNum;
                MacAddress    linkMac       = advFiltersTemplate.LinkMac;

                // A negative PortNum takes the link branch, shown as the link label plus the MAC
                // in upper case; otherwise PortNum indexes Olt.Ports for the port's display name.
                if(portNum < 0)
                {
                    target = Localization.Loc.Str("strLnk") // "Link" 
                        + " " + linkMac.ToString().ToUpper();
                }
                else
                {
                    target = _t.Olt.Ports[portNum].NiceName;
                }
            }

            LabelCurrentRules.Text = Localization.Loc.Str(
                "strOltAdvFiltersCurRulesFor",
                target);

            // The list is rebuilt after the heading so both describe the same selection.
            PopulateCurrentRules();                     
        }

        // Populates the list of current rules based on the selected port or
        // link
        private void PopulateCurrentRules()
        {
            // BeginUpdate and EndUpdate stop the list box redrawing for each added item. The old
            // selection is kept by position, not by rule, so after a rebuild it points at whatever
            // rule now sits there, which the move and duplicate handlers rely on before adjusting
            // it.
            ListBoxCurrentRules.BeginUpdate();
            int oldIndex = ListBoxCurrentRules.SelectedIndex;
            ListBoxCurrentRules.Items.Clear();

            OltAdvFiltersTemplate advFiltersTemplate = GetCurrentTemplate();
            if(advFiltersTemplate != null)
            {
                foreach(OltAdvFiltersTemplate.Rule r in
                    advFiltersTemplate.Rules)
                {
                    // Each item turns its rule into text once, using the OLT product code and the
                    // port combo's direction; the text does not follow later rule changes until
                    // the list is rebuilt.
                    ListBoxCurrentRules.Items.Add(new ListBoxItem(
                        _t.Olt.Info.ProductCode, this.GetCurrentDirection(), r));
                }
            }

            // if there's a selected index, restore it
            if(oldIndex >= 0
                && oldIndex < ListBoxCurrentRules.Items.Count)
            {
                // An index past the end leaves nothing selected. Example: deleting C at index 2
                // from [A,B,C] leaves two rules, so index 2 is not restored.
                ListBoxCurrentRules.SelectedIndex = oldIndex;
            }
            ListBoxCurrentRules.EndUpdate();            
        }
        #region Event handlers

        private void ComboBoxPort_SelectedIndexChanged(object pSender,
            EventArgs e)
        {
            if(_supressEvents)
            {
                return;
            }

            int index = this.ComboBoxPort.SelectedIndex;
            // Index 0 is the only port choice that allows the link radio; any other port disables
            // it and forces port mode. Checking RadioButtonPort fires its own handler, which
            // reverts, so that branch does not call RevertIfDirty itself.
            if(index == 0)
            {
                this.RadioButtonLink.Enabled = true;
                if(this.RadioButtonPort.Checked)
                {
                    RevertIfDirty();
                }
            }
            else if(index > 0) // A particular port
            {
                this.RadioButtonLink.Enabled = false;
                if(this.RadioButtonPort.Checked)
                {
                    RevertIfDirty();
                }
                else
                {
                    this.RadioButtonPort.Checked = true;
                }
            }
        }

        private void RadioButtonPort_CheckedChanged(object pSender, EventArgs e)
        {
            if(_supressEvents)
            {
                return;
            }
            // RadioButtonLink has no handler; both radio buttons share one container, so checking
            // either changes RadioButtonPort.Checked and lands here. Enabling the link combo is
            // what switches GetCurrentTemplate to link mode.
            this.LinkSelectorComboMain.Enabled = this.RadioButtonLink.Checked;
            RevertIfDirty();
        }

        private void LinkSelectorComboMain_SelectedIndexChanged(object pSender,
            EventArgs e)
        {
            if(_supressEvents)
            {
                return;
            }
            RevertIfDirty();
        }

        private void ListBoxCurrentRules_DoubleClick(object pSender,
            System.EventArgs e)
        {
            // Double-clicking a rule edits it exactly as the Modify button does, with the same
            // selection checks.
            this.ButtonModify.PerformClick();
        }

        private void ButtonModify_Click(object pSender, EventArgs e)
        {
            OltAdvFiltersTemplate filters = GetCurrentTemplate();
            if(filters != null)
            {
                int ruleIndex = this.ListBoxCurrentRules.SelectedIndex;
                // Nothing happens with no selection or an index beyond the rules list.
                if(ruleIndex < 0 || ruleIndex >= filters.Rules.Count)
                {
                    return;
                }
                
                Dialogs.OltFilterRuleEditorDialog dlg = new Dialogs.OltFilterRuleEditorDialog();
                // The dialog is given the port the filters belong to; the cast throws if Port is
                // not an OltPortTemplate.
                dlg.Port = (OltPortTemplate)filters.Port;
                dlg.Rule = filters.Rules[ruleIndex];
                if(dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The edited rule replaces the old one at the same position and the rebuild
                    // keeps it selected; cancelling leaves the list unchanged.
                    filters.Rules[ruleIndex] = dlg.Rule;
                    PopulateCurrentRules();
                }
            }
        }

        private void ButtonAdd_Click(object pSender, System.EventArgs e)
        {
            OltAdvFiltersTemplate filters = GetCurrentTemplate();
            if(filters != null)
            {
                Dialogs.OltFilterRuleEditorDialog dlg = new Dialogs.OltFilterRuleEditorDialog();
                dlg.Port = (OltPortTemplate)filters.Port;
                if(dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // New rules go at the end of the list, which is why the last index is selected
                    // after the rebuild.
                    filters.Rules.Add(dlg.Rule);
                    PopulateCurrentRules();

                    // Select the added template
                    this.ListBoxCurrentRules.SelectedIndex =
                        filters.Rules.Count - 1;
                }
            }
        }

        private void ButtonDelete_Click(object pSender, System.EventArgs e)
        {
            OltAdvFiltersTemplate filters = GetCurrentTemplate();
            if(filters != null)
            {
                int ruleIndex = this.ListBoxCurrentRules.SelectedIndex;
                if(ruleIndex < 0 || ruleIndex >= filters.Rules.Count)
                {
                    return;
                }

                // After the rebuild the same index selects the rule that moved up into the gap, if
                // any.
                filters.Rules.RemoveAt(ruleIndex);
                PopulateCurrentRules();
            }
        }

        private void ButtonDuplicate_Click(object pSender, System.EventArgs e)
        {
            OltAdvFiltersTemplate filters = GetCurrentTemplate();
            if(filters != null)
            {
                int ruleIndex = this.ListBoxCurrentRules.SelectedIndex;
                if(ruleIndex < 0 || ruleIndex >= filters.Rules.Count)
                {
                    return;
                }

                OltAdvFiltersTemplate.Rule dupSrc = filters.Rules[ruleIndex];
                OltAdvFiltersTemplate.Rule dupDest
                    = (OltAdvFiltersTemplate.Rule) dupSrc.Clone();
                // The clone is inserted before its source. Example: with [A,B,C] and B selected at
                // 1, the list becomes [A,B',B,C]; the rebuild restores index 1, the copy, and the
                // increment moves the selection to 2, the original B.
                filters.Rules.Insert(ruleIndex, dupDest);
                PopulateCurrentRules();
                this.ListBoxCurrentRules.SelectedIndex += 1;
            }
        }

        private void ButtonUp_Click(object pSender, System.EventArgs e)
        {
            OltAdvFiltersTemplate filters = GetCurrentTemplate();
            if(filters != null)
            {
                int ruleIndex = this.ListBoxCurrentRules.SelectedIndex;
                // The first rule cannot move up, so index 0 is rejected as well as no selection.
                if(ruleIndex <= 0 || ruleIndex >= filters.Rules.Count)
                {
                    return;
                }

                OltAdvFiltersTemplate.Rule tmp = filters.Rules[ruleIndex - 1];
                filters.Rules[ruleIndex - 1] = filters.Rules[ruleIndex];
                filters.Rules[ruleIndex] = tmp;

                // Note that we don't want to fire the event that causes
                // us to revert the widgets because the host has limitations
                // on how many times you can set the filters template
                PopulateCurrentRules();
                // The rebuild restores the old index, which now holds the other rule; stepping
                // back one keeps the moved rule selected. Example: moving C up from 2 in [A,B,C]
                // gives [A,C,B] with C selected at 1.
                this.ListBoxCurrentRules.SelectedIndex -= 1;
            }
        }

        private void ButtonDown_Click(object pSender, System.EventArgs e)
        {
            OltAdvFiltersTemplate filters = GetCurrentTemplate();
            if(filters != null)
            {
                int ruleIndex = this.ListBoxCurrentRules.SelectedIndex;
                // The last rule cannot move down; with no rules Count - 1 is -1 and every index is
                // rejected.
                if(ruleIndex < 0 || ruleIndex >= filters.Rules.Count - 1)
                {
                    return;
                }

                OltAdvFiltersTemplate.Rule tmp = filters.Rules[ruleIndex + 1];
                filters.Rules[ruleIndex + 1] = filters.Rules[ruleIndex];
                filters.Rules[ruleIndex] = tmp;

                // Note that we don't want to fire the event that causes
                // us to revert the widgets because the host has limitations
                // on how many times you can set the filters template
                PopulateCurrentRules();
                // As with moving up, the increment follows the moved rule to its new position.
                this.ListBoxCurrentRules.SelectedIndex += 1;
            }
        }

        #endregion Event handlers
        
        // Returns the current advanced filters template based on what the
        // GUI displays as the current selection.  Can return null if something
        // is wrong with the selection.
        private OltAdvFiltersTemplate GetCurrentTemplate()
        {
            // The link combo's Enabled flag, set by the radio handler, is the mode switch: enabled
            // means the link with the selected MAC, otherwise the port combo index is used
            // directly as an index into Olt.Ports. An unknown MAC or an out-of-range index gives
            // null, and _t must be non-null here.
            if(this.LinkSelectorComboMain.Enabled) // the "specific Link" selector/radio button
            {
                LinkTemplate chosenLink =
                    _t.Olt.FindLink(LinkSelectorComboMain.SelectedMac);
                if(chosenLink != null)
                {
                    return chosenLink.AdvFilters;
                }
            }
            else
            {
                int portnum = this.ComboBoxPort.SelectedIndex;
                if(portnum >= 0
                    && portnum < _t.Olt.Ports.Count)
                {
                    return _t.Olt.Ports[portnum].AdvFilters;
                }
            }
            return null;
        }

        // Returns the current GlobalFlags value based on what the
        // GUI displays.
        private OltAdvFiltersTemplate.GlobalFlags GetCurrentFlags()
        {
            return 0;   // no flags
        }

        // Returns the traffic direction the rules of the selected port
        // apply to.
        private Directions GetCurrentDirection()
        {
            // Index 0 gives upstream and any other index, including -1, gives downstream; only the
            // rule descriptions use this.
            return this.ComboBoxPort.SelectedIndex == 0
                ? Directions.Upstream
                : Directions.Downstream;
        }
        #endregion  //  Private Methods
            
        #region Public Methods

        /// <summary>
        /// Used when no template is given; creates the controls at once and leaves _t null.
        /// </summary>
        public OltAdvFiltersPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the template without creating controls, so FinishConstruction must follow before
        /// the panel is used.
        /// </summary>
        public OltAdvFiltersPanel(OltOverallFiltersTemplate pTemplate)
        {
            _t = pTemplate;
        }
        #endregion  //  Public Methods
            
        #region Public Properties

        public override bool CanApply
        {
            get
            {
                // You can apply things even if nothing has changed, just to
                // be safe.
                return true;
            }
        }
        
        public override bool CanRevert
        {
            get
            {
                // You can revert things even if nothing has changed, just to
                // be safe.  Updates your display with the current status
                // inside the host.
                return true;
            }
        }

        public override DeviceTemplate Template
        {
            get
            {
                // Just return the template we used to construct originally
                return _t;
            }
            set
            {               
                // Null clears the template; any other type is ignored and the current one kept, so
                // Template only holds what CanEditTemplate accepts.
                if (value == null
                    || value is OltOverallFiltersTemplate)
                {
                    _t = value as OltOverallFiltersTemplate;
                }
                // else don't destroy the templates.
            }
        }

        #endregion Public Properties

        #region Private data members
        #region Class internal types

        // A wrapper class for the list box which displays rules nicely.
        // Basically we just need to override the ToString function.
        private class ListBoxItem
        {
            public ListBoxItem(ushort pOltProdCode, Directions pDir,
                OltAdvFiltersTemplate.Rule pRule)
            {
                // The description is built once here, so ToString, which the list box calls to
                // draw each entry, only returns stored text.
                _str = PanelCommon.GetNiceDescription(
                    pOltProdCode,
                    pDir,
                    pRule);
            }

            public override string ToString()
            {
                return _str;
            }

            private string _str;
        }
        #endregion Class internal types

        private System.Windows.Forms.ListBox ListBoxCurrentRules;
        private System.Windows.Forms.Label LabelCurrentRules;
        private System.Windows.Forms.Button ButtonModify;
        private System.Windows.Forms.Button ButtonDelete;
        private System.Windows.Forms.Button ButtonAdd;
        private System.Windows.Forms.Button ButtonDuplicate;
        private Button ButtonDown;
        private System.Windows.Forms.Label LabelRuleOperations;
        private System.Windows.Forms.Button ButtonUp;
        private System.Windows.Forms.Label LabelPort;
        private System.Windows.Forms.ComboBox ComboBoxPort;
        private System.Windows.Forms.RadioButton RadioButtonPort;
        private System.Windows.Forms.RadioButton RadioButtonLink;
        /// <summary>
        /// Its Enabled state doubles as the port-or-link mode flag read by GetCurrentTemplate.
        /// </summary>
        private LinkSelectorCombo LinkSelectorComboMain;

        // The Designer must be able to instantiate this control directly
        // with its parameterless constructor, so we cannot require this
        // member to be non-null.
        private OltOverallFiltersTemplate _t;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Flipped on to true when we don't want to actually process some events.
        // For example, the ones we get when setting the "default index".
        private bool _supressEvents = false;

        #endregion Private data members

        #region Visual Studio Goop
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    // components holds only designer-created components; the child controls are
                    // disposed by base.Dispose as members of Controls.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ListBoxCurrentRules = new System.Windows.Forms.ListBox();
            this.LabelCurrentRules = new System.Windows.Forms.Label();
            this.ButtonModify = new System.Windows.Forms.Button();
            this.ButtonDelete = new System.Windows.Forms.Button();
            this.ButtonAdd = new System.Windows.Forms.Button();
            this.ButtonDuplicate = new System.Windows.Forms.Button();
            this.LabelRuleOperations = new System.Windows.Forms.Label();
            this.ButtonUp = new System.Windows.Forms.Button();
            this.ButtonDown = new System.Windows.Forms.Button();
            this.LabelPort = new System.Windows.Forms.Label();
            this.ComboBoxPort = new System.Windows.Forms.ComboBox();
            this.RadioButtonPort = new System.Windows.Forms.RadioButton();
            this.RadioButtonLink = new System.Windows.Forms.RadioButton();
            this.LinkSelectorComboMain = new LinkSelectorCombo();
            this.SuspendLayout();
            // 
            // ListBoxCurrentRules
            // 
            this.ListBoxCurrentRules.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListBoxCurrentRules.HorizontalScrollbar = true;
            this.ListBoxCurrentRules.IntegralHeight = false;
            this.ListBoxCurrentRules.Location = new System.Drawing.Point(4, 52);
            this.ListBoxCurrentRules.Name = "ListBoxCurrentRules";
            this.ListBoxCurrentRules.Size = new System.Drawing.Size(484, 272);
            this.ListBoxCurrentRules.TabIndex = 4;
            this.ListBoxCurrentRules.DoubleClick += new System.EventHandler(this.ListBoxCurrentRules_DoubleClick);
            // 
            // LabelCurrentRules
            // 
            this.LabelCurrentRules.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LabelCurrentRules.Location = new System.Drawing.Point(4, 32);
            this.LabelCurrentRules.Name = "LabelCurrentRules";
            this.LabelCurrentRules.Size = new System.Drawing.Size(252, 20);
            this.LabelCurrentRules.TabIndex = 0;
            this.LabelCurrentRules.Text = "{strOltAdvFiltersCurRules}:";
            this.LabelCurrentRules.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonModify
            // 
            this.ButtonModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonModify.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonModify.Location = new System.Drawing.Point(108, 328);
            this.ButtonModify.Name = "ButtonModify";
            this.ButtonModify.Size = new System.Drawing.Size(75, 20);
            this.ButtonModify.TabIndex = 5;
            this.ButtonModify.Text = "{strMod}";
            this.ButtonModify.Click += new System.EventHandler(this.ButtonModify_Click);
            // 
            // ButtonDelete
            // 
            this.ButtonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDelete.Location = new System.Drawing.Point(268, 328);
            this.ButtonDelete.Name = "ButtonDelete";
            this.ButtonDelete.Size = new System.Drawing.Size(75, 20);
            this.ButtonDelete.TabIndex = 7;
            this.ButtonDelete.Text = "{strDel}";
            this.ButtonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
            // 
            // ButtonAdd
            // 
            this.ButtonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonAdd.Location = new System.Drawing.Point(188, 328);
            this.ButtonAdd.Name = "ButtonAdd";
            this.ButtonAdd.Size = new System.Drawing.Size(75, 20);
            this.ButtonAdd.TabIndex = 6;
            this.ButtonAdd.Text = "{strAdd}";
            this.ButtonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
            // 
            // ButtonDuplicate
            // 
            this.ButtonDuplicate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonDuplicate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDuplicate.Location = new System.Drawing.Point(348, 328);
            this.ButtonDuplicate.Name = "ButtonDuplicate";
            this.ButtonDuplicate.Size = new System.Drawing.Size(75, 20);
            this.ButtonDuplicate.TabIndex = 8;
            this.ButtonDuplicate.Text = "{strDup}";
            this.ButtonDuplicate.Click += new System.EventHandler(this.ButtonDuplicate_Click);
            // 
            // LabelRuleOperations
            // 
            this.LabelRuleOperations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelRuleOperations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LabelRuleOperations.Location = new System.Drawing.Point(4, 328);
            this.LabelRuleOperations.Name = "LabelRuleOperations";
            this.LabelRuleOperations.Size = new System.Drawing.Size(100, 20);
            this.LabelRuleOperations.TabIndex = 0;
            this.LabelRuleOperations.Text = "{strOltAdvFiltersRuleOps}:";
            this.LabelRuleOperations.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonUp
            // 
            this.ButtonUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonUp.Location = new System.Drawing.Point(428, 328);
            this.ButtonUp.Name = "ButtonUp";
            this.ButtonUp.Size = new System.Drawing.Size(28, 20);
            this.ButtonUp.TabIndex = 9;
            this.ButtonUp.Text = "↑";
            this.ButtonUp.Click += new System.EventHandler(this.ButtonUp_Click);
            // 
            // ButtonDown
            // 
            this.ButtonDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDown.Location = new System.Drawing.Point(460, 328);
            this.ButtonDown.Name = "ButtonDown";
            this.ButtonDown.Size = new System.Drawing.Size(28, 20);
            this.ButtonDown.TabIndex = 10;
            this.ButtonDown.Text = "↓";
            this.ButtonDown.Click += new System.EventHandler(this.ButtonDown_Click);
            // 
            // LabelPort
            // 
            this.LabelPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LabelPort.Location = new System.Drawing.Point(8, 8);
            this.LabelPort.Name = "LabelPort";
            this.LabelPort.Size = new System.Drawing.Size(40, 21);
            this.LabelPort.TabIndex = 0;
            this.LabelPort.Text = "{strPrt}:";
            this.LabelPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ComboBoxPort
            // 
            this.ComboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxPort.Location = new System.Drawing.Point(48, 8);
            this.ComboBoxPort.Name = "ComboBoxPort";
            this.ComboBoxPort.Size = new System.Drawing.Size(121, 21);
            this.ComboBoxPort.TabIndex = 0;
            this.ComboBoxPort.SelectedIndexChanged += new System.EventHandler(this.ComboBoxPort_SelectedIndexChanged);
            // 
            // RadioButtonPort
            // 
            this.RadioButtonPort.Checked = true;
            this.RadioButtonPort.Location = new System.Drawing.Point(176, 8);
            this.RadioButtonPort.Name = "RadioButtonPort";
            this.RadioButtonPort.Size = new System.Drawing.Size(48, 21);
            this.RadioButtonPort.TabIndex = 1;
            this.RadioButtonPort.TabStop = true;
            this.RadioButtonPort.Text = "{strPrt}";
            this.RadioButtonPort.CheckedChanged += new System.EventHandler(this.RadioButtonPort_CheckedChanged);
            // 
            // RadioButtonLink
            // 
            this.RadioButtonLink.Location = new System.Drawing.Point(224, 8);
            this.RadioButtonLink.Name = "RadioButtonLink";
            this.RadioButtonLink.Size = new System.Drawing.Size(48, 21);
            this.RadioButtonLink.TabIndex = 2;
            this.RadioButtonLink.Text = "{strLnk}:";
            // 
            // LinkSelectorComboMain
            // 
            this.LinkSelectorComboMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LinkSelectorComboMain.Enabled = false;
            this.LinkSelectorComboMain.LimitToOnus = null;
            this.LinkSelectorComboMain.LocalizableValues = new string[] {
        ""};
            this.LinkSelectorComboMain.Location = new System.Drawing.Point(272, 8);
            this.LinkSelectorComboMain.Name = "LinkSelectorComboMain";
            this.LinkSelectorComboMain.SelectedMac = null;
            this.LinkSelectorComboMain.Size = new System.Drawing.Size(124, 21);
            this.LinkSelectorComboMain.StateManager = null;
            this.LinkSelectorComboMain.TabIndex = 3;
            this.LinkSelectorComboMain.SelectedIndexChanged += new System.EventHandler(this.LinkSelectorComboMain_SelectedIndexChanged);
            // 
            // OltAdvFiltersPanel
            // 
            this.Controls.Add(this.LinkSelectorComboMain);
            this.Controls.Add(this.RadioButtonLink);
            this.Controls.Add(this.RadioButtonPort);
            this.Controls.Add(this.ComboBoxPort);
            this.Controls.Add(this.LabelPort);
            this.Controls.Add(this.ButtonDown);
            this.Controls.Add(this.ButtonUp);
            this.Controls.Add(this.LabelRuleOperations);
            this.Controls.Add(this.ButtonDuplicate);
            this.Controls.Add(this.ButtonAdd);
            this.Controls.Add(this.ButtonDelete);
            this.Controls.Add(this.ButtonModify);
            this.Controls.Add(this.LabelCurrentRules);
            this.Controls.Add(this.ListBoxCurrentRules);
            this.DockPadding.All = 4;
            this.Name = "OltAdvFiltersPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion Visual Studio Goop
    }
}
