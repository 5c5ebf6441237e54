using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PcHostGui.Panels.OLT_Panels
{
    public class OltL2EntriesPanel : TemplatedControl
    {
        private PcHostGui.Templates.OLT_Templates.OltL2EntriesTemplate _t;

        System.Windows.Forms.GroupBox GroupBoxDynamic;
        System.Windows.Forms.GroupBox GroupBoxStatic;
        System.Windows.Forms.ListView ListViewStatic;
        System.Windows.Forms.ListView ListViewDynamic;
        PcHostGui.Panels.LinkSelectorCombo LinkSelectorComboDyn;
        System.Windows.Forms.Label LabelDynLink;
        System.Windows.Forms.Button ButtonRefreshDynamic;
        System.Windows.Forms.Button ButtonAddDelete;
        PcHostGui.Panels.LinkSelectorCombo LinkSelectorComboStatic;
        System.Windows.Forms.Label LabelStaticLink;
        Utilities.MacAddrControl MacAddrControlMain;
        System.Windows.Forms.Label LabelMac;
        System.Windows.Forms.Button ButtonRefreshStatic;
        System.Windows.Forms.LinkLabel LinkLabelClearDynamicAll;
        System.Windows.Forms.LinkLabel LinkLabelClearDynamicLink;
        System.Windows.Forms.LinkLabel LinkLabelClearStaticLink;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        bool _suspendEvents = false;

        public OltL2EntriesPanel()
        {
            InitializeComponent();
        }

        public OltL2EntriesPanel(PcHostGui.Templates.OLT_Templates.OltL2EntriesTemplate
            pTemplate)
        {
            _t = pTemplate;
		}

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

        private void InitializeComponent()
        {
            this.GroupBoxDynamic = new System.Windows.Forms.GroupBox();
            this.ButtonRefreshDynamic = new System.Windows.Forms.Button();
            this.LinkSelectorComboDyn = new PcHostGui.Panels.LinkSelectorCombo();
            this.LabelDynLink = new System.Windows.Forms.Label();
            this.ListViewDynamic = new System.Windows.Forms.ListView();
            this.GroupBoxStatic = new System.Windows.Forms.GroupBox();
            this.ButtonRefreshStatic = new System.Windows.Forms.Button();
            this.LabelMac = new System.Windows.Forms.Label();
            this.MacAddrControlMain = new Utilities.MacAddrControl();
            this.LinkSelectorComboStatic = new PcHostGui.Panels.LinkSelectorCombo();
            this.LabelStaticLink = new System.Windows.Forms.Label();
            this.ListViewStatic = new System.Windows.Forms.ListView();
            this.ButtonAddDelete = new System.Windows.Forms.Button();
            this.LinkLabelClearDynamicAll = new System.Windows.Forms.LinkLabel();
            this.LinkLabelClearDynamicLink = new System.Windows.Forms.LinkLabel();
            this.LinkLabelClearStaticLink = new System.Windows.Forms.LinkLabel();
            this.GroupBoxDynamic.SuspendLayout();
            this.GroupBoxStatic.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxDynamic
            // 
            this.GroupBoxDynamic.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)); 
            this.GroupBoxDynamic.Controls.Add(this.ButtonRefreshDynamic);
            this.GroupBoxDynamic.Controls.Add(this.LinkSelectorComboDyn);
            this.GroupBoxDynamic.Controls.Add(this.LabelDynLink);
            this.GroupBoxDynamic.Controls.Add(this.ListViewDynamic);
            this.GroupBoxDynamic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxDynamic.Location = new System.Drawing.Point(4, 4);
            this.GroupBoxDynamic.Name = "GroupBoxDynamic";
            this.GroupBoxDynamic.Size = new System.Drawing.Size(228, 340);
            this.GroupBoxDynamic.TabIndex = 0;
            this.GroupBoxDynamic.TabStop = false;
            this.GroupBoxDynamic.Text = "{strOltL2EntsPnlDyn}";
            // 
            // ButtonRefreshDynamic
            // 
            this.ButtonRefreshDynamic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonRefreshDynamic.Location = new System.Drawing.Point(144, 20);
            this.ButtonRefreshDynamic.Name = "ButtonRefreshDynamic";
            this.ButtonRefreshDynamic.Size = new System.Drawing.Size(75, 20);
            this.ButtonRefreshDynamic.TabIndex = 1;
            this.ButtonRefreshDynamic.Text = "{strRefresh}";
            this.ButtonRefreshDynamic.Click += new System.EventHandler(this.ButtonRefreshDynamic_Click);
            // 
            // LinkSelectorComboDyn
            // 
            this.LinkSelectorComboDyn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LinkSelectorComboDyn.Location = new System.Drawing.Point(40, 20);
            this.LinkSelectorComboDyn.Name = "LinkSelectorComboDyn";
            this.LinkSelectorComboDyn.Size = new System.Drawing.Size(100, 21);
            this.LinkSelectorComboDyn.TabIndex = 0;
            this.LinkSelectorComboDyn.SelectedIndexChanged += new System.EventHandler(this.LinkSelectorComboDyn_SelectedIndexChanged);
            // 
            // LabelDynLink
            // 
            this.LabelDynLink.Location = new System.Drawing.Point(8, 20);
            this.LabelDynLink.Name = "LabelDynLink";
            this.LabelDynLink.Size = new System.Drawing.Size(28, 20);
            this.LabelDynLink.TabIndex = 0;
            this.LabelDynLink.Text = "{strLnk}:";
            this.LabelDynLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ListViewDynamic
            // 
            this.ListViewDynamic.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)); 
            this.ListViewDynamic.FullRowSelect = true;
            this.ListViewDynamic.Location = new System.Drawing.Point(6, 44);
            this.ListViewDynamic.MultiSelect = false;
            this.ListViewDynamic.Name = "ListViewDynamic";
            this.ListViewDynamic.Size = new System.Drawing.Size(214, 288);
            this.ListViewDynamic.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ListViewDynamic.TabIndex = 2;
            this.ListViewDynamic.UseCompatibleStateImageBehavior = false;
            this.ListViewDynamic.View = System.Windows.Forms.View.List;
            // 
            // GroupBoxStatic
            // 
            this.GroupBoxStatic.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)); 
            this.GroupBoxStatic.Controls.Add(this.ButtonRefreshStatic);
            this.GroupBoxStatic.Controls.Add(this.LabelMac);
            this.GroupBoxStatic.Controls.Add(this.MacAddrControlMain);
            this.GroupBoxStatic.Controls.Add(this.LinkSelectorComboStatic);
            this.GroupBoxStatic.Controls.Add(this.LabelStaticLink);
            this.GroupBoxStatic.Controls.Add(this.ListViewStatic);
            this.GroupBoxStatic.Controls.Add(this.ButtonAddDelete);
            this.GroupBoxStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxStatic.Location = new System.Drawing.Point(240, 4);
            this.GroupBoxStatic.Name = "GroupBoxStatic";
            this.GroupBoxStatic.Size = new System.Drawing.Size(248, 340);
            this.GroupBoxStatic.TabIndex = 3;
            this.GroupBoxStatic.TabStop = false;
            this.GroupBoxStatic.Text = "{strOltL2EntsPnlSta}";
            // 
            // ButtonRefreshStatic
            // 
            this.ButtonRefreshStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonRefreshStatic.Location = new System.Drawing.Point(164, 20);
            this.ButtonRefreshStatic.Name = "ButtonRefreshStatic";
            this.ButtonRefreshStatic.Size = new System.Drawing.Size(75, 20);
            this.ButtonRefreshStatic.TabIndex = 1;
            this.ButtonRefreshStatic.Text = "{strRefresh}";
            this.ButtonRefreshStatic.Click += new System.EventHandler(this.ButtonRefreshStatic_Click);
            // 
            // LabelMac
            // 
            this.LabelMac.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.LabelMac.Location = new System.Drawing.Point(92, 316);
            this.LabelMac.Name = "LabelMac";
            this.LabelMac.Size = new System.Drawing.Size(36, 20);
            this.LabelMac.TabIndex = 0;
            this.LabelMac.Text = "{strMacShort}:";
            this.LabelMac.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MacAddrControlMain
            // 
            this.MacAddrControlMain.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.MacAddrControlMain.Location = new System.Drawing.Point(128, 316);
            this.MacAddrControlMain.Name = "MacAddrControlMain";
            this.MacAddrControlMain.Size = new System.Drawing.Size(112, 20);
            this.MacAddrControlMain.TabIndex = 4;
            this.MacAddrControlMain.Text = "000000000000";
            this.MacAddrControlMain.TextChanged += new System.EventHandler(this.MacAddrControlMain_TextChanged);
            // 
            // LinkSelectorComboStatic
            // 
            this.LinkSelectorComboStatic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LinkSelectorComboStatic.Location = new System.Drawing.Point(40, 20);
            this.LinkSelectorComboStatic.Name = "LinkSelectorComboStatic";
            this.LinkSelectorComboStatic.Size = new System.Drawing.Size(120, 21);
            this.LinkSelectorComboStatic.TabIndex = 0;
            this.LinkSelectorComboStatic.SelectedIndexChanged += new System.EventHandler(this.LinkSelectorComboStatic_SelectedIndexChanged);
            // 
            // LabelStaticLink
            // 
            this.LabelStaticLink.Location = new System.Drawing.Point(8, 20);
            this.LabelStaticLink.Name = "LabelStaticLink";
            this.LabelStaticLink.Size = new System.Drawing.Size(28, 20);
            this.LabelStaticLink.TabIndex = 0;
            this.LabelStaticLink.Text = "{strLnk}:";
            this.LabelStaticLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ListViewStatic
            // 
            this.ListViewStatic.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)); 
            this.ListViewStatic.FullRowSelect = true;
            this.ListViewStatic.Location = new System.Drawing.Point(4, 44);
            this.ListViewStatic.MultiSelect = false;
            this.ListViewStatic.Name = "ListViewStatic";
            this.ListViewStatic.Size = new System.Drawing.Size(236, 268);
            this.ListViewStatic.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ListViewStatic.TabIndex = 2;
            this.ListViewStatic.UseCompatibleStateImageBehavior = false;
            this.ListViewStatic.View = System.Windows.Forms.View.List;
            this.ListViewStatic.SelectedIndexChanged += new System.EventHandler(this.ListViewStatic_SelectedIndexChanged);
            // 
            // ButtonAddDelete
            // 
            this.ButtonAddDelete.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.ButtonAddDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonAddDelete.Location = new System.Drawing.Point(4, 316);
            this.ButtonAddDelete.Name = "ButtonAddDelete";
            this.ButtonAddDelete.Size = new System.Drawing.Size(80, 20);
            this.ButtonAddDelete.TabIndex = 3;
            this.ButtonAddDelete.Text = "{strOltL2EntsPnlDel}";
            this.ButtonAddDelete.Click += new System.EventHandler(this.ButtonAddDelete_Click);
            // 
            // LinkLabelClearDynamicAll
            // 
            this.LinkLabelClearDynamicAll.ActiveLinkColor = System.Drawing.Color.Green;
            this.LinkLabelClearDynamicAll.AutoSize = true;
            this.LinkLabelClearDynamicAll.Location = new System.Drawing.Point(160, 4);
            this.LinkLabelClearDynamicAll.Name = "LinkLabelClearDynamicAll";
            this.LinkLabelClearDynamicAll.Size = new System.Drawing.Size(110, 13);
            this.LinkLabelClearDynamicAll.TabIndex = 2;
            this.LinkLabelClearDynamicAll.TabStop = true;
            this.LinkLabelClearDynamicAll.Text = "{strOltL2EntsPnlClrAll}";
            this.LinkLabelClearDynamicAll.VisitedLinkColor = System.Drawing.Color.Blue;
            this.LinkLabelClearDynamicAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelClearDynamicAll_LinkClicked);
            // 
            // LinkLabelClearDynamicLink
            // 
            this.LinkLabelClearDynamicLink.ActiveLinkColor = System.Drawing.Color.Green;
            this.LinkLabelClearDynamicLink.AutoSize = true;
            this.LinkLabelClearDynamicLink.Location = new System.Drawing.Point(96, 4);
            this.LinkLabelClearDynamicLink.Name = "LinkLabelClearDynamicLink";
            this.LinkLabelClearDynamicLink.Size = new System.Drawing.Size(117, 13);
            this.LinkLabelClearDynamicLink.TabIndex = 1;
            this.LinkLabelClearDynamicLink.TabStop = true;
            this.LinkLabelClearDynamicLink.Text = "{strOltL2EntsPnlClrLnk}";
            this.LinkLabelClearDynamicLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.LinkLabelClearDynamicLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelClearDynamicLink_LinkClicked);
            // 
            // LinkLabelClearStaticLink
            // 
            this.LinkLabelClearStaticLink.ActiveLinkColor = System.Drawing.Color.Green;
            this.LinkLabelClearStaticLink.AutoSize = true;
            this.LinkLabelClearStaticLink.Location = new System.Drawing.Point(332, 4);
            this.LinkLabelClearStaticLink.Name = "LinkLabelClearStaticLink";
            this.LinkLabelClearStaticLink.Size = new System.Drawing.Size(117, 13);
            this.LinkLabelClearStaticLink.TabIndex = 4;
            this.LinkLabelClearStaticLink.TabStop = true;
            this.LinkLabelClearStaticLink.Text = "{strOltL2EntsPnlClrLnk}";
            this.LinkLabelClearStaticLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.LinkLabelClearStaticLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelClearStaticLink_LinkClicked);
            // 
            // OltL2EntriesPanel
            // 
            this.Controls.Add(this.LinkLabelClearStaticLink);
            this.Controls.Add(this.LinkLabelClearDynamicLink);
            this.Controls.Add(this.LinkLabelClearDynamicAll);
            this.Controls.Add(this.GroupBoxStatic);
            this.Controls.Add(this.GroupBoxDynamic);
            this.Name = "OltL2EntriesPanel";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(496, 352);
            this.Load += new System.EventHandler(this.OltL2EntriesPanel_Load);
            this.GroupBoxDynamic.ResumeLayout(false);
            this.GroupBoxStatic.ResumeLayout(false);
            this.GroupBoxStatic.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region TemplatedControl Related

        public override bool CanApply
        {
            get
            {
                return false;
            }
        }

        public override bool CanRevert
        {
            get
            {
                return false;
            }
        }

        public override PcHostGui.Templates.DeviceTemplate Template
        {
            get
            {
                return _t;
            }

            set
            {
                if (value == null || value is PcHostGui.Templates.OLT_Templates.OltL2EntriesTemplate) _t =
                        value as PcHostGui.Templates.OLT_Templates.OltL2EntriesTemplate;
            }
        }

        public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
        {
            return (pTemplate is PcHostGui.Templates.OLT_Templates.OltL2EntriesTemplate);
        }

        public override void StartPolling()
        {
            base.StartPolling();
            RefreshDynamic();
            RefreshStatic();
        }

        public override void DoApply()
        {
            base.DoApply();
            DoRevert();
        }

        private void RefreshDynamic()
        {
            Utilities.MacAddress lTempMac = LinkSelectorComboDyn.SelectedMac;
            if (!_t.Olt.IsConnected || lTempMac == null)
            {
                return;
            }

            _t.RevertDynamicForLink(lTempMac);
            PcHostGui.Templates.OLT_Templates.OltL2EntriesTemplate.Entry
                    lTempEntry = _t.GetDynamicEntry(lTempMac);

            ListViewDynamic.BeginUpdate();
            ListViewDynamic.Items.Clear();

            if (lTempEntry != null)
            {
                foreach (Utilities.MacAddress lTempMacAddr in lTempEntry.Macs)
                {
                    ListViewDynamic.Items.Add(lTempMacAddr.ToString().ToUpper());
                }
            }

            ListViewDynamic.EndUpdate();
            UpdateAddDeleteButton();
        }

        private void RefreshStatic()
        {
            Utilities.MacAddress lTempMac = LinkSelectorComboStatic.SelectedMac;
            if (!_t.Olt.IsConnected || lTempMac == null)
            {
                return;
            }

            _t.RevertStaticForLink(lTempMac);
            PcHostGui.Templates.OLT_Templates.OltL2EntriesTemplate.Entry
                    lTempEntry = _t.GetStaticEntry(lTempMac);

            ListViewStatic.BeginUpdate();
            ListViewStatic.Items.Clear();

            if (lTempEntry != null)
            {
                foreach (Utilities.MacAddress lTempMacAddr in lTempEntry.Macs)
                {
                    ListViewStatic.Items.Add(lTempMacAddr.ToString().ToUpper());
                }
            }

            ListViewStatic.EndUpdate();
            UpdateAddDeleteButton();
        }

        private void UpdateStaticAddDeleteControls()
        {
            if (ListViewStatic.SelectedItems.Count > 0)
            {
                ListViewItem lTempItem = ListViewStatic.SelectedItems[0];
                Utilities.MacAddress lTempMac =
                        Utilities.MacAddress.Parse(lTempItem.Text);

                MacAddrControlMain.Mac = lTempMac;
            }
        }

        private void UpdateAddDeleteButton()
        {
            foreach (ListViewItem lTempItem in ListViewStatic.Items)
            {
                Utilities.MacAddress lTempMac =
                        Utilities.MacAddress.Parse(lTempItem.Text);

                if (MacAddrControlMain.Mac == lTempMac)
                {
                    ButtonAddDelete.Text = Localization.Loc.Str("strOltL2EntsPnlDel");
                    return;
                }
            }

            ButtonAddDelete.Text = Localization.Loc.Str("strOltL2EntsPnlAdd");
        }
        #endregion

        #region Event Handlers

        private void OltL2EntriesPanel_Load(System.Object pSender, System.EventArgs e)
        {
            _suspendEvents = true;

            LinkSelectorComboDyn.StateManager = this.StateManager;
            if (LinkSelectorComboDyn.Items.Count > 0) LinkSelectorComboDyn.SelectedIndex = 0;

            LinkSelectorComboStatic.StateManager = this.StateManager;
            if (LinkSelectorComboStatic.Items.Count > 0) LinkSelectorComboStatic.SelectedIndex = 0;

            _suspendEvents = false;
            UpdateAddDeleteButton();
            
        }

        private void ListViewStatic_SelectedIndexChanged(System.Object pSender, System.EventArgs e)
        {
            UpdateStaticAddDeleteControls();
        }

        private void LinkLabelClearDynamicAll_LinkClicked(System.Object pSender,
                System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(ClearDynamicAllAndRefresh));
        }

        private void LinkLabelClearDynamicLink_LinkClicked(System.Object pSender,
                System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(ClearDynamicLinkAndRefresh));
        }

        private void LinkLabelClearStaticLink_LinkClicked(System.Object pSender,
                System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(ClearStaticLinkAndRefresh));
        }

        private void ClearDynamicAllAndRefresh()
        {
            _t.ClearDynamic();
            RefreshDynamic();
        }

        private void ClearDynamicLinkAndRefresh()
        {
            if (LinkSelectorComboDyn.SelectedMac != null)
            {
                _t.ClearDynamicForLink(LinkSelectorComboDyn.SelectedMac);
                RefreshDynamic();
            }
        }

        private void ClearStaticLinkAndRefresh()
        {
            if (LinkSelectorComboStatic.SelectedMac != null)
            {
                _t.ClearStaticForLink(LinkSelectorComboStatic.SelectedMac);
                RefreshStatic();
            }
        }

        private void ButtonAddDelete_Click(object pSender, EventArgs e)
        {
            if (ButtonAddDelete.Text == Localization.Loc.Str("strOltL2EntsPnlDel"))
            {
                PostActionDesired(true, new MethodInvoker(DoDel));
            }
            else
            {
                PostActionDesired(true, new MethodInvoker(DoAdd));
            }
        }

        private void DoAdd()
        {

            if (LinkSelectorComboStatic.SelectedMac != null)
            {
                if (_t.AddStaticEntry(LinkSelectorComboStatic.SelectedMac,
                        MacAddrControlMain.Mac))
                {
                    RefreshStatic();
                }
            }
        }

        private void DoDel()
        {

            if (LinkSelectorComboStatic.SelectedMac != null)
            {
                if (_t.DeleteStaticEntry(LinkSelectorComboStatic.SelectedMac,
                        MacAddrControlMain.Mac))
                {
                    RefreshStatic();
                }
            }
        }

        private void ButtonRefreshDynamic_Click(object pSender, EventArgs e)
        {
            RefreshDynamic();
        }

        private void ButtonRefreshStatic_Click(object pSender, EventArgs e)
        {
            RefreshStatic();
        }

        private void LinkSelectorComboDyn_SelectedIndexChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            RefreshDynamic();
        }

        private void LinkSelectorComboStatic_SelectedIndexChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            RefreshStatic();
        }

        private void MacAddrControlMain_TextChanged(object pSender, EventArgs e)
        {
            UpdateAddDeleteButton();
        }
        #endregion
    }
}
