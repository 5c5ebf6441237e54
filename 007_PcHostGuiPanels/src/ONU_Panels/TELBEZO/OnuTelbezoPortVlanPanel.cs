/*
 * A WinForms panel that edits a port VLAN template: a mode (transparent, tag or translate), the
 * tag EtherType and tag value, and an ordered list of old-to-new VLAN translations. Template
 * values reach the widgets through RevertWidgets and RevertWidgetsGui. While these run,
 * _suspendEvents keeps the change handlers from writing the same values back. The mode, EtherType
 * and tag handlers write straight into the template. Translation rows change only through the
 * add/delete/modify button and the up/down swap buttons, and each such change rebuilds the whole
 * list from the template. The parameterless constructor builds the controls at once, while the
 * template constructor leaves that to FinishConstruction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SharedControls;
using PcHostGui.Templates;
using Utilities;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels.TELBEZO
{
	public class OnuTelbezoPortVlanPanel : TemplatedControl
	{
        #region Form designer widgets
        
        private ColumnHeader _colOldEtherType;
        private ColumnHeader _colOldVlan;
        private ColumnHeader _colNewEtherType;
        private ColumnHeader _colNewVlan;
        private Label _lblMode;
        private ComboBox _comboMode;
        private Label _lblTagEthType;
        private Label _lblTagTag;
        private VlanControl _vlanCtrlTag;
        private SpinnerWithUnits _spinTagEthType;
        private Label _lblTagHex;
        private Panel _pnlTagParams;
        private Panel _pnlTransParams;
        private Panel _pnlTransControls;
        private GroupBox _grpNew;
        private Label _lblNewHex;
        private SpinnerWithUnits _spinNewEthType;
        private Label _lblNewEthType;
        private VlanControl _vlanCtrlNew;
        private Label _lblNewTag;
        private GroupBox _grpOld;
        private Label _lblOldHex;
        private SpinnerWithUnits _spinOldEthType;
        private Label _lblOldEthType;
        private VlanControl _vlanCtrlOld;
        private Label _lblOldTag;
        private Button _btnDown;
        private Button _btnUp;
        private Button _btnAddDel;
        private ListView _lstTranslations;
        private Label _lblTranslations;

        #endregion

        /// <summary>
        /// Template being edited; set by the template constructor or the Template setter, and
        /// RevertWidgets does nothing while it is null.
        /// </summary>
        private PcHostGui.Templates.ONU_Templates.TELBEZO.OnuTelbezoPortVlanTemplate _t;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// True while RevertWidgetsGui assigns widget values, so the mode, EtherType and tag
        /// handlers do not copy those values back into the template.
        /// </summary>
        private bool _suspendEvents = false;

        public OnuTelbezoPortVlanPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

		/// <summary>
		/// Initialize panel to specific object
		/// </summary>
		/// <param name="pTemplate">Object to edit</param>
		public OnuTelbezoPortVlanPanel( PcHostGui.Templates.ONU_Templates.TELBEZO.OnuTelbezoPortVlanTemplate pTemplate )
		{
            // InitializeComponent is not called on this path, so the controls only exist once
            // FinishConstruction runs.
            _t = pTemplate;
		}

        /// <summary>
        /// Perform interesting init functions here
        /// </summary>
        public override void FinishConstruction()
        {
            // Creates the controls for a panel built with the template constructor.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._lblMode = new System.Windows.Forms.Label();
            this._comboMode = new System.Windows.Forms.ComboBox();
            this._lblTagEthType = new System.Windows.Forms.Label();
            this._lblTagTag = new System.Windows.Forms.Label();
            this._vlanCtrlTag = new Utilities.VlanControl();
            this._spinTagEthType = new SharedControls.SpinnerWithUnits();
            this._lblTagHex = new System.Windows.Forms.Label();
            this._pnlTagParams = new System.Windows.Forms.Panel();
            this._pnlTransParams = new System.Windows.Forms.Panel();
            this._pnlTransControls = new System.Windows.Forms.Panel();
            this._grpNew = new System.Windows.Forms.GroupBox();
            this._lblNewHex = new System.Windows.Forms.Label();
            this._spinNewEthType = new SharedControls.SpinnerWithUnits();
            this._lblNewEthType = new System.Windows.Forms.Label();
            this._vlanCtrlNew = new Utilities.VlanControl();
            this._lblNewTag = new System.Windows.Forms.Label();
            this._grpOld = new System.Windows.Forms.GroupBox();
            this._lblOldHex = new System.Windows.Forms.Label();
            this._spinOldEthType = new SharedControls.SpinnerWithUnits();
            this._lblOldEthType = new System.Windows.Forms.Label();
            this._vlanCtrlOld = new Utilities.VlanControl();
            this._lblOldTag = new System.Windows.Forms.Label();
            this._btnDown = new System.Windows.Forms.Button();
            this._btnUp = new System.Windows.Forms.Button();
            this._btnAddDel = new System.Windows.Forms.Button();
            this._lstTranslations = new System.Windows.Forms.ListView();
            this._colOldEtherType = new System.Windows.Forms.ColumnHeader();
            this._colOldVlan = new System.Windows.Forms.ColumnHeader();
            this._colNewEtherType = new System.Windows.Forms.ColumnHeader();
            this._colNewVlan = new System.Windows.Forms.ColumnHeader();
            this._lblTranslations = new System.Windows.Forms.Label();
            this._pnlTagParams.SuspendLayout();
            this._pnlTransParams.SuspendLayout();
            this._pnlTransControls.SuspendLayout();
            this._grpNew.SuspendLayout();
            this._grpOld.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblMode
            // 
            this._lblMode.Location = new System.Drawing.Point(4, 4);
            this._lblMode.Name = "_lblMode";
            this._lblMode.Size = new System.Drawing.Size(72, 21);
            this._lblMode.TabIndex = 0;
            this._lblMode.Text = "{strOnuTelbezoPortVlanMode}:";
            this._lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboMode
            // 
            this._comboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboMode.Items.AddRange(new object[] {
            "Transparent",
            "Tag",
            "Translate"});
            this._comboMode.Location = new System.Drawing.Point(76, 4);
            this._comboMode.Name = "_comboMode";
            this._comboMode.Size = new System.Drawing.Size(148, 21);
            this._comboMode.TabIndex = 0;
            this._comboMode.SelectedIndexChanged += new System.EventHandler(this._comboMode_SelectedIndexChanged);
            // 
            // _lblTagEthType
            // 
            this._lblTagEthType.Location = new System.Drawing.Point(0, 0);
            this._lblTagEthType.Name = "_lblTagEthType";
            this._lblTagEthType.Size = new System.Drawing.Size(100, 20);
            this._lblTagEthType.TabIndex = 0;
            this._lblTagEthType.Text = "{strOnuTelbezoPortVlanEthTypeV}:";
            this._lblTagEthType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblTagTag
            // 
            this._lblTagTag.Location = new System.Drawing.Point(0, 40);
            this._lblTagTag.Name = "_lblTagTag";
            this._lblTagTag.Size = new System.Drawing.Size(100, 20);
            this._lblTagTag.TabIndex = 0;
            this._lblTagTag.Text = "{strOnuTelbezoPortVlanTagV}:";
            this._lblTagTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _vlanCtrlTag
            // 
            this._vlanCtrlTag.IntCos = 0;
            this._vlanCtrlTag.IntMaxVid = 4095;
            this._vlanCtrlTag.IntMinVid = 0;
            this._vlanCtrlTag.IntValue = 0;
            this._vlanCtrlTag.IntVid = 0;
            this._vlanCtrlTag.Location = new System.Drawing.Point(100, 24);
            this._vlanCtrlTag.Name = "_vlanCtrlTag";
            this._vlanCtrlTag.Size = new System.Drawing.Size(120, 36);
            this._vlanCtrlTag.TabIndex = 1;
            this._vlanCtrlTag.ValueChanged += new System.EventHandler(this._vlanCtrlTag_ValueChanged);
            // 
            // _spinTagEthType
            // 
            this._spinTagEthType.Hexadecimal = true;
            this._spinTagEthType.Location = new System.Drawing.Point(116, 0);
            this._spinTagEthType.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._spinTagEthType.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._spinTagEthType.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._spinTagEthType.Name = "_spinTagEthType";
            this._spinTagEthType.Size = new System.Drawing.Size(104, 20);
            this._spinTagEthType.TabIndex = 0;
            this._spinTagEthType.ThousandsSeparator = true;
            this._spinTagEthType.UnitsLabelWidth = 0;
            this._spinTagEthType.Value = new decimal(new int[] {
            33024,
            0,
            0,
            0});
            this._spinTagEthType.ValueChanged += new System.EventHandler(this._spinTagEthType_ValueChanged);
            // 
            // _lblTagHex
            // 
            this._lblTagHex.Location = new System.Drawing.Point(100, 0);
            this._lblTagHex.Name = "_lblTagHex";
            this._lblTagHex.Size = new System.Drawing.Size(16, 20);
            this._lblTagHex.TabIndex = 0;
            this._lblTagHex.Text = "0x";
            this._lblTagHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _pnlTagParams
            // 
            this._pnlTagParams.Controls.Add(this._lblTagTag);
            this._pnlTagParams.Controls.Add(this._lblTagEthType);
            this._pnlTagParams.Controls.Add(this._vlanCtrlTag);
            this._pnlTagParams.Controls.Add(this._spinTagEthType);
            this._pnlTagParams.Controls.Add(this._lblTagHex);
            this._pnlTagParams.Location = new System.Drawing.Point(4, 32);
            this._pnlTagParams.Name = "_pnlTagParams";
            this._pnlTagParams.Size = new System.Drawing.Size(220, 60);
            this._pnlTagParams.TabIndex = 1;
            this._pnlTagParams.Visible = false;
            // 
            // _pnlTransParams
            // 
            this._pnlTransParams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pnlTransParams.Controls.Add(this._pnlTransControls);
            this._pnlTransParams.Controls.Add(this._lstTranslations);
            this._pnlTransParams.Controls.Add(this._lblTranslations);
            this._pnlTransParams.Location = new System.Drawing.Point(4, 100);
            this._pnlTransParams.Name = "_pnlTransParams";
            this._pnlTransParams.Size = new System.Drawing.Size(484, 244);
            this._pnlTransParams.TabIndex = 2;
            this._pnlTransParams.Visible = false;
            // 
            // _pnlTransControls
            // 
            this._pnlTransControls.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._pnlTransControls.Controls.Add(this._grpNew);
            this._pnlTransControls.Controls.Add(this._grpOld);
            this._pnlTransControls.Controls.Add(this._btnDown);
            this._pnlTransControls.Controls.Add(this._btnUp);
            this._pnlTransControls.Controls.Add(this._btnAddDel);
            this._pnlTransControls.Location = new System.Drawing.Point(4, 160);
            this._pnlTransControls.Name = "_pnlTransControls";
            this._pnlTransControls.Size = new System.Drawing.Size(480, 88);
            this._pnlTransControls.TabIndex = 1;
            // 
            // _grpNew
            // 
            this._grpNew.Controls.Add(this._lblNewHex);
            this._grpNew.Controls.Add(this._spinNewEthType);
            this._grpNew.Controls.Add(this._lblNewEthType);
            this._grpNew.Controls.Add(this._vlanCtrlNew);
            this._grpNew.Controls.Add(this._lblNewTag);
            this._grpNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._grpNew.Location = new System.Drawing.Point(200, 0);
            this._grpNew.Name = "_grpNew";
            this._grpNew.Size = new System.Drawing.Size(196, 84);
            this._grpNew.TabIndex = 1;
            this._grpNew.TabStop = false;
            this._grpNew.Text = "{strOnuTelbezoPortVlanNewVlan}";
            // 
            // _lblNewHex
            // 
            this._lblNewHex.Location = new System.Drawing.Point(68, 16);
            this._lblNewHex.Name = "_lblNewHex";
            this._lblNewHex.Size = new System.Drawing.Size(16, 20);
            this._lblNewHex.TabIndex = 22;
            this._lblNewHex.Text = "0x";
            this._lblNewHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _spinNewEthType
            // 
            this._spinNewEthType.Hexadecimal = true;
            this._spinNewEthType.Location = new System.Drawing.Point(84, 16);
            this._spinNewEthType.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._spinNewEthType.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._spinNewEthType.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._spinNewEthType.Name = "_spinNewEthType";
            this._spinNewEthType.Size = new System.Drawing.Size(104, 20);
            this._spinNewEthType.TabIndex = 0;
            this._spinNewEthType.ThousandsSeparator = true;
            this._spinNewEthType.UnitsLabelWidth = 0;
            this._spinNewEthType.Value = new decimal(new int[] {
            33024,
            0,
            0,
            0});
            this._spinNewEthType.ValueChanged += new System.EventHandler(this._spinNewEthType_ValueChanged);
            // 
            // _lblNewEthType
            // 
            this._lblNewEthType.Location = new System.Drawing.Point(4, 16);
            this._lblNewEthType.Name = "_lblNewEthType";
            this._lblNewEthType.Size = new System.Drawing.Size(64, 20);
            this._lblNewEthType.TabIndex = 0;
            this._lblNewEthType.Text = "{strOnuTelbezoPortVlanEthType}:";
            this._lblNewEthType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _vlanCtrlNew
            // 
            this._vlanCtrlNew.IntCos = 0;
            this._vlanCtrlNew.IntMaxVid = 4095;
            this._vlanCtrlNew.IntMinVid = 0;
            this._vlanCtrlNew.IntValue = 0;
            this._vlanCtrlNew.IntVid = 0;
            this._vlanCtrlNew.Location = new System.Drawing.Point(68, 40);
            this._vlanCtrlNew.Name = "_vlanCtrlNew";
            this._vlanCtrlNew.Size = new System.Drawing.Size(120, 36);
            this._vlanCtrlNew.TabIndex = 1;
            this._vlanCtrlNew.ValueChanged += new System.EventHandler(this._vlanCtrlNew_ValueChanged);
            // 
            // _lblNewTag
            // 
            this._lblNewTag.Location = new System.Drawing.Point(4, 56);
            this._lblNewTag.Name = "_lblNewTag";
            this._lblNewTag.Size = new System.Drawing.Size(64, 20);
            this._lblNewTag.TabIndex = 0;
            this._lblNewTag.Text = "{strOnuTelbezoPortVlanTag}:";
            this._lblNewTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _grpOld
            // 
            this._grpOld.Controls.Add(this._lblOldHex);
            this._grpOld.Controls.Add(this._spinOldEthType);
            this._grpOld.Controls.Add(this._lblOldEthType);
            this._grpOld.Controls.Add(this._vlanCtrlOld);
            this._grpOld.Controls.Add(this._lblOldTag);
            this._grpOld.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._grpOld.Location = new System.Drawing.Point(0, 0);
            this._grpOld.Name = "_grpOld";
            this._grpOld.Size = new System.Drawing.Size(196, 84);
            this._grpOld.TabIndex = 0;
            this._grpOld.TabStop = false;
            this._grpOld.Text = "{strOnuTelbezoPortVlanOldVlan}";
            // 
            // _lblOldHex
            // 
            this._lblOldHex.Location = new System.Drawing.Point(68, 16);
            this._lblOldHex.Name = "_lblOldHex";
            this._lblOldHex.Size = new System.Drawing.Size(16, 20);
            this._lblOldHex.TabIndex = 0;
            this._lblOldHex.Text = "0x";
            this._lblOldHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _spinOldEthType
            // 
            this._spinOldEthType.Hexadecimal = true;
            this._spinOldEthType.Location = new System.Drawing.Point(84, 16);
            this._spinOldEthType.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._spinOldEthType.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._spinOldEthType.Multiplier = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._spinOldEthType.Name = "_spinOldEthType";
            this._spinOldEthType.Size = new System.Drawing.Size(104, 20);
            this._spinOldEthType.TabIndex = 0;
            this._spinOldEthType.ThousandsSeparator = true;
            this._spinOldEthType.UnitsLabelWidth = 0;
            this._spinOldEthType.Value = new decimal(new int[] {
            33024,
            0,
            0,
            0});
            this._spinOldEthType.ValueChanged += new System.EventHandler(this._spinOldEthType_ValueChanged);
            // 
            // _lblOldEthType
            // 
            this._lblOldEthType.Location = new System.Drawing.Point(4, 16);
            this._lblOldEthType.Name = "_lblOldEthType";
            this._lblOldEthType.Size = new System.Drawing.Size(64, 20);
            this._lblOldEthType.TabIndex = 0;
            this._lblOldEthType.Text = "{strOnuTelbezoPortVlanEthType}:";
            this._lblOldEthType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _vlanCtrlOld
            // 
            this._vlanCtrlOld.IntCos = 0;
            this._vlanCtrlOld.IntMaxVid = 4095;
            this._vlanCtrlOld.IntMinVid = 0;
            this._vlanCtrlOld.IntValue = 0;
            this._vlanCtrlOld.IntVid = 0;
            this._vlanCtrlOld.Location = new System.Drawing.Point(68, 40);
            this._vlanCtrlOld.Name = "_vlanCtrlOld";
            this._vlanCtrlOld.Size = new System.Drawing.Size(120, 36);
            this._vlanCtrlOld.TabIndex = 1;
            this._vlanCtrlOld.ValueChanged += new System.EventHandler(this._vlanCtrlOld_ValueChanged);
            // 
            // _lblOldTag
            // 
            this._lblOldTag.Location = new System.Drawing.Point(4, 56);
            this._lblOldTag.Name = "_lblOldTag";
            this._lblOldTag.Size = new System.Drawing.Size(64, 20);
            this._lblOldTag.TabIndex = 0;
            this._lblOldTag.Text = "{strOnuTelbezoPortVlanTag}:";
            this._lblOldTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _btnDown
            // 
            this._btnDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnDown.Location = new System.Drawing.Point(444, 24);
            this._btnDown.Name = "_btnDown";
            this._btnDown.Size = new System.Drawing.Size(36, 20);
            this._btnDown.TabIndex = 4;
            this._btnDown.Text = "↓";
            this._btnDown.Click += new System.EventHandler(this._btnDown_Click);
            // 
            // _btnUp
            // 
            this._btnUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnUp.Location = new System.Drawing.Point(400, 24);
            this._btnUp.Name = "_btnUp";
            this._btnUp.Size = new System.Drawing.Size(36, 20);
            this._btnUp.TabIndex = 3;
            this._btnUp.Text = "↑";
            this._btnUp.Click += new System.EventHandler(this._btnUp_Click);
            // 
            // _btnAddDel
            // 
            this._btnAddDel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnAddDel.Location = new System.Drawing.Point(400, 0);
            this._btnAddDel.Name = "_btnAddDel";
            this._btnAddDel.Size = new System.Drawing.Size(80, 20);
            this._btnAddDel.TabIndex = 2;
            this._btnAddDel.Text = "{strDel}";
            this._btnAddDel.Click += new System.EventHandler(this._btnAddDel_Click);
            // 
            // _lstTranslations
            // 
            this._lstTranslations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lstTranslations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._colOldEtherType,
            this._colOldVlan,
            this._colNewEtherType,
            this._colNewVlan});
            this._lstTranslations.FullRowSelect = true;
            this._lstTranslations.GridLines = true;
            this._lstTranslations.HideSelection = false;
            this._lstTranslations.Location = new System.Drawing.Point(0, 20);
            this._lstTranslations.MultiSelect = false;
            this._lstTranslations.Name = "_lstTranslations";
            this._lstTranslations.Size = new System.Drawing.Size(484, 136);
            this._lstTranslations.TabIndex = 0;
            this._lstTranslations.View = System.Windows.Forms.View.Details;
            this._lstTranslations.SelectedIndexChanged += new System.EventHandler(this._lstTranslations_SelectedIndexChanged);
            // 
            // _colOldEtherType
            // 
            this._colOldEtherType.Text = "{strOnuTelbezoPortVlanOldEthType}";
            this._colOldEtherType.Width = 110;
            // 
            // _colOldVlan
            // 
            this._colOldVlan.Text = "{strOnuTelbezoPortVlanOldTag}";
            this._colOldVlan.Width = 110;
            // 
            // _colNewEtherType
            // 
            this._colNewEtherType.Text = "{strOnuTelbezoPortVlanNewEthType}";
            this._colNewEtherType.Width = 110;
            // 
            // _colNewVlan
            // 
            this._colNewVlan.Text = "{strOnuTelbezoPortVlanNewTag}";
            this._colNewVlan.Width = 110;
            // 
            // _lblTranslations
            // 
            this._lblTranslations.Location = new System.Drawing.Point(0, 0);
            this._lblTranslations.Name = "_lblTranslations";
            this._lblTranslations.Size = new System.Drawing.Size(176, 20);
            this._lblTranslations.TabIndex = 0;
            this._lblTranslations.Text = "{strOnuTelbezoPortVlanTranslations}:";
            this._lblTranslations.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OnuTelbezoPortVlanPanel
            // 
            this.Controls.Add(this._pnlTransParams);
            this.Controls.Add(this._pnlTagParams);
            this.Controls.Add(this._comboMode);
            this.Controls.Add(this._lblMode);
            this.DockPadding.All = 4;
            this.Name = "OnuTelbezoPortVlanPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this._pnlTagParams.ResumeLayout(false);
            this._pnlTransParams.ResumeLayout(false);
            this._pnlTransControls.ResumeLayout(false);
            this._grpNew.ResumeLayout(false);
            this._grpOld.ResumeLayout(false);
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

        /// <summary>
        /// Set this templated widget to much with a new template data store
        /// </summary>
        public override Templates.DeviceTemplate Template
        {
            get { return _t; }
            set
            {
                // Accepts null or an OnuTelbezoPortVlanTemplate; a template of any other type is
                // ignored, and the previous one is kept.
                if( value == null || value is PcHostGui.Templates.ONU_Templates.TELBEZO.OnuTelbezoPortVlanTemplate )
                    _t = value as PcHostGui.Templates.ONU_Templates.TELBEZO.OnuTelbezoPortVlanTemplate;
            }
        }

        /// <summary>
        /// Determine if this templated widget can edit a specific template type
        /// </summary>
        /// <param name="pTemplate">Example template to identify</param>
        /// <returns></returns>
        public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
        {
            return pTemplate is PcHostGui.Templates.ONU_Templates.TELBEZO.OnuTelbezoPortVlanTemplate;
        }

        /// <summary>
        /// Update the GUI components from the template data
        /// </summary>
        public override void RevertWidgets()
        {
            if (_t == null)
                return;

            // Invoke runs RevertWidgetsGui on the UI thread and waits for it, so callers on other
            // threads can use this; it needs the control's window handle to exist.
            Invoke(new MethodInvoker(this.RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            this._suspendEvents = true;
            
            // Panels are shown from the template's mode here, because the combo handler returns
            // early while events are suspended and will not do it.
            UpdateVisibilityForModeChange();

            // The enum value is used as the combo index, so this relies on Transparent, Tag and
            // Translate matching items 0, 1 and 2 in that order.
            _comboMode.SelectedIndex = (int)_t.Mode;            
            _spinTagEthType.Value = _t.EtherType;
            _vlanCtrlTag.Value = _t.Tag;
            
            // Remembers the selected row so it can be selected again after the rebuild, e.g. row 2
            // of 3 selected, one row deleted, then i is clamped below to 1.
            int i = -1;
            if (_lstTranslations.SelectedIndices.Count > 0)
            {
                i = _lstTranslations.SelectedIndices[0];
            }

            _lstTranslations.BeginUpdate();
            _lstTranslations.Items.Clear();
            // Rows are added in template order, so a list index equals a Translations index, which
            // the other handlers rely on. Each field shows as "0x" plus four uppercase hex digits,
            // e.g. 4095 becomes "0x0FFF".
            foreach (TelbezoOnuPortVlanTranslation o in _t.Translations)
            {
                _lstTranslations.Items.Add(
                    new ListViewItem(
                        new string[] 
							{
								"0x"+o.OldEtherType.ToString("X4"),
                                "0x"+o.OldTag.ToString("X4"),
                                "0x"+o.NewEtherType.ToString("X4"),
                                "0x"+o.NewTag.ToString("X4")
                            } ) );
            }
            if (i >= _lstTranslations.Items.Count)
            {
                i = _lstTranslations.Items.Count - 1;
            }
            if (i >= 0)
            {
                // Selecting the row can raise SelectedIndexChanged, which copies that translation
                // into the old/new editors.
                _lstTranslations.Items[i].Selected = true;
            }
            _lstTranslations.EndUpdate();

            // Runs after the rebuild because UpdateButtonText reads the list rows, not the
            // template.
            UpdateButtonText();

            this._suspendEvents = false;
        }

        /// <summary>
        /// Widget is visible, so do any visual related updates.
        /// </summary>
        public override void StartPolling()
        {
            base.StartPolling();
            // The template is reloaded only when it reports Dirty.
            if (_t != null && _t.Dirty)
            {
                DoRevert();
            }
        }

        /// <summary>
        /// Apply the widget changes to the device template
        /// </summary>
        public override void DoApply()
        {
            base.DoApply ();
            // After the base apply, the widgets are reloaded so they show the template's current
            // state.
            DoRevert();
        }

        private void UpdateVisibilityForModeChange()
        {
            // Tag parameters are shown in both Tag and Translate modes, while the translation list
            // is shown only in Translate mode.
            _pnlTagParams.Visible =
                _t.Mode != TelbezoOnuPortVlanModes.Transparent;

            _pnlTransParams.Visible =
                _t.Mode == TelbezoOnuPortVlanModes.Translate;
        }

        /// <summary>
        /// Sets the button label to the action _btnAddDel_Click would take. The first row whose old
        /// EtherType and tag match the editors decides: if all four values match, the label is Del;
        /// if only the old pair matches, it is Mod. When no row matches, the label is Add. Rows are
        /// compared by parsing their displayed text, so this must use the same matching rule as the
        /// click handler.
        /// </summary>
        private void UpdateButtonText()
        {
            ushort oldEtherType = (ushort)this._spinOldEthType.Value;
            ushort oldTag = this._vlanCtrlOld.Value;
            ushort newEtherType = (ushort)this._spinNewEthType.Value;
            ushort newTag = this._vlanCtrlNew.Value;
            ushort tmpEtherType, tmpTag;
            ushort tmpNewEtherType,tmpNewTag;
            
            foreach( ListViewItem item in this._lstTranslations.Items )
            {
                // Stripping "0x" leaves text such as "0FFF", which HexNumber parses to 4095.
                tmpEtherType = ushort.Parse( item.SubItems[0].Text.Replace("0x",""),
                    System.Globalization.NumberStyles.HexNumber);
                tmpTag = ushort.Parse( item.SubItems[1].Text.Replace("0x",""),
                    System.Globalization.NumberStyles.HexNumber);
                tmpNewEtherType = ushort.Parse( item.SubItems[2].Text.Replace("0x",""),
                    System.Globalization.NumberStyles.HexNumber);
                tmpNewTag = ushort.Parse( item.SubItems[3].Text.Replace("0x",""),
                    System.Globalization.NumberStyles.HexNumber);

                if( oldEtherType == tmpEtherType && oldTag == tmpTag )
                {
                    if( newEtherType == tmpNewEtherType && newTag == tmpNewTag )
                    {
                        this._btnAddDel.Text = Localization.Loc.Str("strDel");
                    }
                    else
                    {
                        this._btnAddDel.Text = Localization.Loc.Str("strMod");
                    }
                    return;
                }
            }
            this._btnAddDel.Text = Localization.Loc.Str("strAdd");
            return;
        }

        private void _comboMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._suspendEvents)
                return;

            // Indices are mapped to the enum one by one, so an index outside 0 to 2 leaves the
            // mode unchanged.
            switch (this._comboMode.SelectedIndex)
            {
                case 0: //transparent
                    _t.Mode = TelbezoOnuPortVlanModes.Transparent;
                    break;
                case 1: //tag
                    _t.Mode = TelbezoOnuPortVlanModes.Tag;
                    break;
                case 2: //translate
                    _t.Mode = TelbezoOnuPortVlanModes.Translate;
                    break;
            }

            // Shows or hides the tag and translation panels for the new mode.
            UpdateVisibilityForModeChange();
        }

        private void _lstTranslations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection, for example while the list is cleared during a rebuild, the
            // editors keep their current values.
            if (this._lstTranslations.SelectedIndices.Count > 0)
            {
                int i = this._lstTranslations.SelectedIndices[0];
                if (i >= 0)
                {
                    // Each assignment below raises its editor's ValueChanged, which refreshes the
                    // button label.
                    _spinOldEthType.Value = _t.Translations[i].OldEtherType;
                    _vlanCtrlOld.Value = _t.Translations[i].OldTag;
                    _spinNewEthType.Value = _t.Translations[i].NewEtherType;
                    _vlanCtrlNew.Value = _t.Translations[i].NewTag;
                }
            }
        }

        private void _spinTagEthType_ValueChanged(object sender, EventArgs e)
        {
            if (this._suspendEvents)
                return;

            // The spinner's range of 0 to 65535 keeps this cast within ushort.
            _t.EtherType = (ushort)this._spinTagEthType.Value;
        }

        private void _vlanCtrlTag_ValueChanged(object sender, EventArgs e)
        {
            if (this._suspendEvents)
                return;

            _t.Tag = this._vlanCtrlTag.Value;
        }

        private void _spinOldEthType_ValueChanged(object sender, EventArgs e)
        {
            // These four editor handlers ignore _suspendEvents, because they only relabel the
            // button and never touch the template.
            UpdateButtonText();
        }

        private void _vlanCtrlOld_ValueChanged(object sender, EventArgs e)
        {
            UpdateButtonText();
        }

        private void _spinNewEthType_ValueChanged(object sender, EventArgs e)
        {
            UpdateButtonText();
        }

        private void _vlanCtrlNew_ValueChanged(object sender, EventArgs e)
        {
            UpdateButtonText();
        }

        private void _btnAddDel_Click(object sender, EventArgs e)
        {
            // Looks up rows by the old EtherType and tag, the same key UpdateButtonText uses, so
            // the click matches the current label.
            ushort oldEtherType = (ushort)this._spinOldEthType.Value;
            ushort oldTag = this._vlanCtrlOld.Value;
            ushort newEtherType = (ushort)this._spinNewEthType.Value;
            ushort newTag = this._vlanCtrlNew.Value;
            ushort tmpEtherType, tmpTag;
            ushort tmpNewEtherType, tmpNewTag;

            for (int i = 0; i < this._lstTranslations.Items.Count; i++)
            {
                ListViewItem item = this._lstTranslations.Items[i];

                tmpEtherType = ushort.Parse(item.SubItems[0].Text.Replace("0x", ""),
                    System.Globalization.NumberStyles.HexNumber);
                tmpTag = ushort.Parse(item.SubItems[1].Text.Replace("0x", ""),
                    System.Globalization.NumberStyles.HexNumber);
                tmpNewEtherType = ushort.Parse(item.SubItems[2].Text.Replace("0x", ""),
                    System.Globalization.NumberStyles.HexNumber);
                tmpNewTag = ushort.Parse(item.SubItems[3].Text.Replace("0x", ""),
                    System.Globalization.NumberStyles.HexNumber);

                if (oldEtherType == tmpEtherType && oldTag == tmpTag)
                {
                    //delete or modify this vlan translation
                    if (newEtherType == tmpNewEtherType && newTag == tmpNewTag)
                    {
                        // All four values match, so the entry is removed, and row i maps to
                        // Translations[i] because the list mirrors template order.
                        _t.Translations.RemoveAt(i);
                    }
                    else
                    {
                        // Only the new values are overwritten, so the entry keeps its old key and
                        // its position in the list.
                        _t.Translations[i].NewEtherType = newEtherType;
                        _t.Translations[i].NewTag = newTag;
                    }
                    // Rebuilds the list and the label; the editors keep their values, so after a
                    // delete the label reads Add.
                    this.RevertWidgetsGui();
                    return;
                }
            }

            //otherwise add, order implies priority
            TelbezoOnuPortVlanTranslation newone = new TelbezoOnuPortVlanTranslation();
            newone.OldEtherType = oldEtherType;
            newone.OldTag = oldTag;
            newone.NewEtherType = newEtherType;
            newone.NewTag = newTag;
            // The new entry is appended, so it sits last in the list.
            _t.Translations.Add(newone);

            this.RevertWidgetsGui();
            return;
        }

        private void _btnUp_Click(object sender, EventArgs e)
        {
            if (this._lstTranslations.SelectedIndices.Count > 0)
            {
                int i = this._lstTranslations.SelectedIndices[0];
                // The top row cannot move up.
                if (i > 0)
                {
                    TelbezoOnuPortVlanTranslation temp = _t.Translations[i];
                    _t.Translations[i] = _t.Translations[i - 1];
                    _t.Translations[i - 1] = temp;

                    // Moves the selection to the new position before the rebuild, so
                    // RevertWidgetsGui restores it there; with MultiSelect off, row i is
                    // deselected. For example, moving row 2 up leaves row 1 selected.
                    this._lstTranslations.Items[i - 1].Selected = true;
                    RevertWidgetsGui();
                }
            }
        }

        private void _btnDown_Click(object sender, EventArgs e)
        {
            if (this._lstTranslations.SelectedIndices.Count > 0)
            {
                int i = this._lstTranslations.SelectedIndices[0];
                // The last row cannot move down.
                if (i < _t.Translations.Count-1)
                {
                    TelbezoOnuPortVlanTranslation temp = _t.Translations[i];
                    _t.Translations[i] = _t.Translations[i + 1];
                    _t.Translations[i + 1] = temp;

                    // Same reasoning as the up button: the selection follows the moved entry to i
                    // + 1.
                    this._lstTranslations.Items[i + 1].Selected = true;
                    RevertWidgetsGui();
                }
            }
        }
    }
}
