/*
 * Edits the ordered list of classification rules held by an OnuTelbezoPortClassificationTemplate.
 * The list box mirrors _t.Rules. Every button changes _t.Rules in place and then calls
 * PopulateCurrentRules to rebuild the list and restore a selection. Add and Modify go through the
 * rule editor dialog, Duplicate inserts a clone, and Up and Down swap neighbouring rules. Controls
 * exist only after FinishConstruction. Revert, apply and StartPolling refill the list from the
 * template through the base class's DoRevert and RevertWidgets.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using PcHostGui.Panels.ONU_Panels.TELBEZO.Dialogs;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
    /// <summary>
    /// Summary description for OnuTelbezoClassificationPanel.
    /// </summary>
    public class OnuTelbezoClassificationPanel : TemplatedControl
    {
        private ListBox ListBoxCurrentRules;
        private Label LabelCurrentRules;
        private Button ButtonModify;
        private Button ButtonDelete;
        private Button ButtonAdd;
        private Button ButtonDuplicate;
        private Label LabelRuleOperations;
        private Button ButtonUp;
        private Button ButtonDown;
        private LinkLabel LinkLabelClearDynamic;

        OnuTelbezoPortClassificationTemplate _t;

        /// <summary>
        /// Stores the rule's description text when it is built, not the rule itself. After any rule
        /// changes, the list has to be rebuilt before the change shows.
        /// </summary>
        private class ListBoxItem
        {
            public ListBoxItem(OnuTelbezoPortClassificationTemplate.Rule pRule)
            {
                _str = OnuTelbezoPortClassificationTemplate.GetNiceDescription(pRule);
            }

            public override string ToString()
            {
                return _str;
            }

            private string _str;
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public OnuTelbezoClassificationPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Creates no controls; FinishConstruction does that later.
        /// </summary>
        public OnuTelbezoClassificationPanel(OnuTelbezoPortClassificationTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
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
            this.ListBoxCurrentRules = new System.Windows.Forms.ListBox();
            this.LabelCurrentRules = new System.Windows.Forms.Label();
            this.ButtonModify = new System.Windows.Forms.Button();
            this.ButtonDelete = new System.Windows.Forms.Button();
            this.ButtonAdd = new System.Windows.Forms.Button();
            this.ButtonDuplicate = new System.Windows.Forms.Button();
            this.LabelRuleOperations = new System.Windows.Forms.Label();
            this.ButtonUp = new System.Windows.Forms.Button();
            this.ButtonDown = new System.Windows.Forms.Button();
            this.LinkLabelClearDynamic = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // ListBoxCurrentRules
            // 
            this.ListBoxCurrentRules.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.ListBoxCurrentRules.HorizontalScrollbar = true;
            this.ListBoxCurrentRules.IntegralHeight = false;
            this.ListBoxCurrentRules.Location = new System.Drawing.Point(4, 24);
            this.ListBoxCurrentRules.Name = "ListBoxCurrentRules";
            this.ListBoxCurrentRules.Size = new System.Drawing.Size(484, 300);
            this.ListBoxCurrentRules.TabIndex = 1;
            this.ListBoxCurrentRules.DoubleClick += new System.EventHandler(this.ListBoxCurrentRules_DoubleClick);
            // 
            // LabelCurrentRules
            // 
            this.LabelCurrentRules.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LabelCurrentRules.Location = new System.Drawing.Point(4, 4);
            this.LabelCurrentRules.Name = "LabelCurrentRules";
            this.LabelCurrentRules.Size = new System.Drawing.Size(252, 20);
            this.LabelCurrentRules.TabIndex = 0;
            this.LabelCurrentRules.Text = "{strOnuTelbezoClasifCurRules}:";
            this.LabelCurrentRules.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonModify
            // 
            this.ButtonModify.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.ButtonModify.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonModify.Location = new System.Drawing.Point(108, 328);
            this.ButtonModify.Name = "ButtonModify";
            this.ButtonModify.Size = new System.Drawing.Size(75, 20);
            this.ButtonModify.TabIndex = 2;
            this.ButtonModify.Text = "{strMod}";
            this.ButtonModify.Click += new System.EventHandler(this.ButtonModify_Click);
            // 
            // ButtonDelete
            // 
            this.ButtonDelete.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.ButtonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDelete.Location = new System.Drawing.Point(268, 328);
            this.ButtonDelete.Name = "ButtonDelete";
            this.ButtonDelete.Size = new System.Drawing.Size(75, 20);
            this.ButtonDelete.TabIndex = 4;
            this.ButtonDelete.Text = "{strDel}";
            this.ButtonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
            // 
            // ButtonAdd
            // 
            this.ButtonAdd.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.ButtonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonAdd.Location = new System.Drawing.Point(188, 328);
            this.ButtonAdd.Name = "ButtonAdd";
            this.ButtonAdd.Size = new System.Drawing.Size(75, 20);
            this.ButtonAdd.TabIndex = 3;
            this.ButtonAdd.Text = "{strAdd}";
            this.ButtonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
            // 
            // ButtonDuplicate
            // 
            this.ButtonDuplicate.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.ButtonDuplicate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDuplicate.Location = new System.Drawing.Point(348, 328);
            this.ButtonDuplicate.Name = "ButtonDuplicate";
            this.ButtonDuplicate.Size = new System.Drawing.Size(75, 20);
            this.ButtonDuplicate.TabIndex = 5;
            this.ButtonDuplicate.Text = "{strDup}";
            this.ButtonDuplicate.Click += new System.EventHandler(this.ButtonDuplicate_Click);
            // 
            // LabelRuleOperations
            // 
            this.LabelRuleOperations.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.LabelRuleOperations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LabelRuleOperations.Location = new System.Drawing.Point(4, 328);
            this.LabelRuleOperations.Name = "LabelRuleOperations";
            this.LabelRuleOperations.Size = new System.Drawing.Size(100, 20);
            this.LabelRuleOperations.TabIndex = 0;
            this.LabelRuleOperations.Text = "{strOnuTelbezoClasifRuleOps}:";
            this.LabelRuleOperations.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonUp
            // 
            this.ButtonUp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.ButtonUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonUp.Location = new System.Drawing.Point(428, 328);
            this.ButtonUp.Name = "ButtonUp";
            this.ButtonUp.Size = new System.Drawing.Size(28, 20);
            this.ButtonUp.TabIndex = 6;
            this.ButtonUp.Text = "↑";
            this.ButtonUp.Click += new System.EventHandler(this.ButtonUp_Click);
            // 
            // ButtonDown
            // 
            this.ButtonDown.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.ButtonDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDown.Location = new System.Drawing.Point(460, 328);
            this.ButtonDown.Name = "ButtonDown";
            this.ButtonDown.Size = new System.Drawing.Size(28, 20);
            this.ButtonDown.TabIndex = 7;
            this.ButtonDown.Text = "↓";
            this.ButtonDown.Click += new System.EventHandler(this.ButtonDown_Click);
            // 
            // LinkLabelClearDynamic
            // 
            this.LinkLabelClearDynamic.ActiveLinkColor = System.Drawing.Color.Green;
            this.LinkLabelClearDynamic.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.LinkLabelClearDynamic.Location = new System.Drawing.Point(352, 4);
            this.LinkLabelClearDynamic.Name = "LinkLabelClearDynamic";
            this.LinkLabelClearDynamic.Size = new System.Drawing.Size(136, 20);
            this.LinkLabelClearDynamic.TabIndex = 0;
            this.LinkLabelClearDynamic.TabStop = true;
            this.LinkLabelClearDynamic.Text = "{strOnuTelbezoClasifClr}";
            this.LinkLabelClearDynamic.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LinkLabelClearDynamic.VisitedLinkColor = System.Drawing.Color.Blue;
            this.LinkLabelClearDynamic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelClearDynamic_LinkClicked);
            // 
            // OnuTelbezoClassificationPanel
            // 
            this.Controls.Add(this.LinkLabelClearDynamic);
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
            this.Name = "OnuTelbezoClassificationPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.ResumeLayout(false);
        }
        #endregion

        #region TemplatedControl Members

        public override bool CanApply
        {
            get { return true; }
        }

        public override bool CanRevert
        {
            get { return true; }
        }

        public override DeviceTemplate Template
        {
            get { return _t; }

            // A template of any other type is ignored and the current _t is kept. Null clears it.
            set
            {
                if (value == null || value is OnuTelbezoPortClassificationTemplate)
                    _t = value as OnuTelbezoPortClassificationTemplate;
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return (pTemplate is OnuTelbezoPortClassificationTemplate);
        }

        /// <summary>
        /// With no template there is nothing to show. Otherwise the list is refilled on the
        /// control's thread through Invoke.
        /// </summary>
        public override void RevertWidgets()
        {
            if (_t == null)
                return;

            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        void RevertWidgetsGui()
        {
            PopulateCurrentRules();
        }

        public override void StartPolling()
        {
            base.StartPolling();

            if (_t != null)
            {
                if (_t.Dirty)
                    // The template was modified while did not show or was not polling
                    DoRevert();
            }
        }

        /// <summary>
        /// Runs DoRevert after the base apply, so the widgets are reloaded from the template.
        /// </summary>
        public override void DoApply()
        {
            base.DoApply();
            DoRevert();
        }

        #endregion

        /// <summary>
        /// Keeps the selected index when it is still in range after the rebuild. For example, with
        /// index 3 selected among 4 rules and then deleted, 3 is no longer less than the new count
        /// of 3, so nothing stays selected.
        /// </summary>
        void PopulateCurrentRules()
        {
            ListBoxCurrentRules.BeginUpdate();

            int savedindex = ListBoxCurrentRules.SelectedIndex;

            ListBoxCurrentRules.Items.Clear();
            foreach (OnuTelbezoPortClassificationTemplate.Rule r in _t.Rules)
            {
                ListBoxCurrentRules.Items.Add(new ListBoxItem(r));
            }

            if (savedindex >= 0 && savedindex < ListBoxCurrentRules.Items.Count)
                ListBoxCurrentRules.SelectedIndex = savedindex;

            ListBoxCurrentRules.EndUpdate();
        }

        private void ListBoxCurrentRules_DoubleClick(object pSender, System.EventArgs e)
        {
            ButtonModify.PerformClick();
        }

        private void ButtonModify_Click(object pSender, System.EventArgs e)
        {
            int i = ListBoxCurrentRules.SelectedIndex;
            // Returns when nothing is selected, or when the list is out of step with _t.Rules.
            if (i < 0 || i >= _t.Rules.Count)
                return;

            OnuTelbezoClassificationRuleEditorDialog dlg = new OnuTelbezoClassificationRuleEditorDialog();

            dlg.Rule = _t.Rules[i];
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The result is written back only when the dialog closes with OK. On cancel the
                // rule stays in place.
                _t.Rules[i] = dlg.Rule;
                PopulateCurrentRules();
            }
        }

        private void ButtonAdd_Click(object pSender, System.EventArgs e)
        {
            OnuTelbezoClassificationRuleEditorDialog dlg = new OnuTelbezoClassificationRuleEditorDialog();

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                _t.Rules.Add(dlg.Rule);
                PopulateCurrentRules();
                // Selects the new rule, which is always appended at the end.
                ListBoxCurrentRules.SelectedIndex = _t.Rules.Count - 1;
            }
        }

        private void ButtonDelete_Click(object pSender, System.EventArgs e)
        {
            int i = ListBoxCurrentRules.SelectedIndex;
            if (i < 0 || i >= _t.Rules.Count)
                return;

            _t.Rules.RemoveAt(i);
            PopulateCurrentRules();
        }

        private void ButtonDuplicate_Click(object pSender, System.EventArgs e)
        {
            int i = ListBoxCurrentRules.SelectedIndex;
            if (i < 0 || i >= _t.Rules.Count)
                return;

            OnuTelbezoPortClassificationTemplate.Rule rule = _t.Rules[i];
            OnuTelbezoPortClassificationTemplate.Rule newRule = (OnuTelbezoPortClassificationTemplate.Rule)rule.Clone();
            // The clone is inserted before the original, which moves to i + 1 and stays selected.
            // For rules [A, B] with 1 selected, the result is [A, B', B] with the original B at
            // index 2 selected.
            _t.Rules.Insert(i, newRule);
            PopulateCurrentRules();
            ListBoxCurrentRules.SelectedIndex = i + 1;
        }

        private void ButtonUp_Click(object pSender, System.EventArgs e)
        {
            int i = ListBoxCurrentRules.SelectedIndex;
            // i <= 0 excludes both the top row and the no-selection value -1.
            if (i <= 0 || i >= _t.Rules.Count)
                return;

            OnuTelbezoPortClassificationTemplate.Rule rule = _t.Rules[i - 1];
            _t.Rules[i - 1] = _t.Rules[i];
            _t.Rules[i] = rule;

            PopulateCurrentRules();
            // The selection follows the moved rule.
            ListBoxCurrentRules.SelectedIndex = i - 1;
        }

        private void ButtonDown_Click(object pSender, System.EventArgs e)
        {
            int i = ListBoxCurrentRules.SelectedIndex;
            // The last row cannot move down. For example, with 3 rules and i = 2, the method
            // returns.
            if (i < 0 || i >= _t.Rules.Count - 1)
                return;

            OnuTelbezoPortClassificationTemplate.Rule rule = _t.Rules[i + 1];
            _t.Rules[i + 1] = _t.Rules[i];
            _t.Rules[i] = rule;

            PopulateCurrentRules();
            ListBoxCurrentRules.SelectedIndex = i + 1;
        }

        private void LinkLabelClearDynamic_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The template is changed directly, so DoRevert is needed to refresh the list from it.
            _t.ClearClassification();
            DoRevert();
        }
    }
}
