/*
 * Shows and edits the ONU field definitions of one port at a time. The outer template holds fields
 * for every port, and GetRealTemplate picks the per-port fields template through the port combo's
 * selected index. RevertWidgets runs on the UI thread and fills the list with one row per field.
 * Selecting a row loads that field into the graphical control and the layer combo. Edits in the
 * graphical control are written back into the Field object stored on the row. Apply and Revert act
 * on the per-port template, and changing the port triggers a revert.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Utilities;

using PcHostGui.Localization;
using SharedControls;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
    public class OnuFieldsPanel : TemplatedControl
    {
        #region Data Members

        /// <summary>
        /// Outer template covering all ports; may be null, in which case RevertWidgets and
        /// GetRealTemplate do nothing.
        /// </summary>
        private OnuOverallFieldsTemplate _t;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label LabelPort;
        private System.Windows.Forms.ComboBox ComboBoxPort;
        private System.Windows.Forms.ListView ListViewMain;
        private System.Windows.Forms.Label LabelLayer;
        private System.Windows.Forms.Label LabelInstructions;
        private PcHostGui.Panels.ONU_Panels.Graphical.OnuFieldsControl OnuFieldsControlMain;
        private System.Windows.Forms.Panel PanelLayerSelect;
        private System.Windows.Forms.ComboBox ComboBoxLayer;
        private System.Windows.Forms.ColumnHeader ColumnHeaderName;
        private System.Windows.Forms.ColumnHeader ColumnHeaderRefCount;
        private System.Windows.Forms.ColumnHeader ColumnHeaderLayer;
        private System.Windows.Forms.ColumnHeader ColumnHeaderDWord;
        private System.Windows.Forms.ColumnHeader ColumnHeaderBitOffset;
        private System.Windows.Forms.ColumnHeader ColumnHeaderBitWidth;

        /// <summary>
        /// Set while code assigns ComboBoxLayer.SelectedItem, so ComboBoxLayer_SelectedIndexChanged
        /// ignores that change instead of resetting the graphical control to defaults.
        /// </summary>
        private bool _suspendEvents = false;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Builds the controls at once, unlike the template constructor, which leaves that to
        /// FinishConstruction.
        /// </summary>
        public OnuFieldsPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Controls are not created here; FinishConstruction must run before the panel is shown or
        /// any widget is touched.
        /// </summary>
        public OnuFieldsPanel(OnuOverallFieldsTemplate pTemplate)
        {
            _t = pTemplate;
        }

        #endregion

        #region TemplatedControl Methods

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from the finalizer
            // path.
            if(disposing)
            {
                if(components != null)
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
            this.LabelPort = new System.Windows.Forms.Label();
            this.ComboBoxPort = new System.Windows.Forms.ComboBox();
            this.ListViewMain = new System.Windows.Forms.ListView();
            this.ColumnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderRefCount = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderLayer = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDWord = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderBitOffset = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderBitWidth = new System.Windows.Forms.ColumnHeader();
            this.LabelLayer = new System.Windows.Forms.Label();
            this.LabelInstructions = new System.Windows.Forms.Label();
            this.OnuFieldsControlMain = new PcHostGui.Panels.ONU_Panels.Graphical.OnuFieldsControl();
            this.PanelLayerSelect = new System.Windows.Forms.Panel();
            this.ComboBoxLayer = new System.Windows.Forms.ComboBox();
            this.PanelLayerSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelPort
            // 
            this.LabelPort.Location = new System.Drawing.Point(4, 4);
            this.LabelPort.Name = "LabelPort";
            this.LabelPort.Size = new System.Drawing.Size(48, 21);
            this.LabelPort.TabIndex = 0;
            this.LabelPort.Text = "{strPrt}:";
            this.LabelPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ComboBoxPort
            // 
            this.ComboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxPort.Location = new System.Drawing.Point(52, 4);
            this.ComboBoxPort.Name = "ComboBoxPort";
            this.ComboBoxPort.Size = new System.Drawing.Size(96, 21);
            this.ComboBoxPort.TabIndex = 0;
            this.ComboBoxPort.SelectedIndexChanged += new System.EventHandler(this.ComboBoxPort_SelectedIndexChanged);
            // 
            // ListViewMain
            // 
            this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                            this.ColumnHeaderName,
                                                                                            this.ColumnHeaderRefCount,
                                                                                            this.ColumnHeaderLayer,
                                                                                            this.ColumnHeaderDWord,
                                                                                            this.ColumnHeaderBitOffset,
                                                                                            this.ColumnHeaderBitWidth});
            this.ListViewMain.FullRowSelect = true;
            this.ListViewMain.HideSelection = false;
            this.ListViewMain.Location = new System.Drawing.Point(4, 28);
            this.ListViewMain.MultiSelect = false;
            this.ListViewMain.Name = "ListViewMain";
            this.ListViewMain.Size = new System.Drawing.Size(488, 120);
            this.ListViewMain.TabIndex = 1;
            this.ListViewMain.View = System.Windows.Forms.View.Details;
            this.ListViewMain.SelectedIndexChanged += new System.EventHandler(this.ListViewMain_SelectedIndexChanged);
            // 
            // ColumnHeaderName
            // 
            this.ColumnHeaderName.Text = "{strOnuFldsCol0}";
            this.ColumnHeaderName.Width = 128;
            // 
            // ColumnHeaderRefCount
            // 
            this.ColumnHeaderRefCount.Text = "{strOnuFldsCol1}";
            this.ColumnHeaderRefCount.Width = 65;
            // 
            // ColumnHeaderLayer
            // 
            this.ColumnHeaderLayer.Text = "{strOnuFldsCol2}";
            this.ColumnHeaderLayer.Width = 65;
            // 
            // ColumnHeaderDWord
            // 
            this.ColumnHeaderDWord.Text = "{strOnuFldsCol3}";
            this.ColumnHeaderDWord.Width = 65;
            // 
            // ColumnHeaderBitOffset
            // 
            this.ColumnHeaderBitOffset.Text = "{strOnuFldsCol4}";
            this.ColumnHeaderBitOffset.Width = 65;
            // 
            // ColumnHeaderBitWidth
            // 
            this.ColumnHeaderBitWidth.Text = "{strOnuFldsCol5}";
            this.ColumnHeaderBitWidth.Width = 65;
            // 
            // LabelLayer
            // 
            this.LabelLayer.Location = new System.Drawing.Point(0, 0);
            this.LabelLayer.Name = "LabelLayer";
            this.LabelLayer.Size = new System.Drawing.Size(72, 21);
            this.LabelLayer.TabIndex = 0;
            this.LabelLayer.Text = "{strOnuFldsLyrSel}:";
            this.LabelLayer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelInstructions
            // 
            this.LabelInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelInstructions.Location = new System.Drawing.Point(4, 152);
            this.LabelInstructions.Name = "LabelInstructions";
            this.LabelInstructions.Size = new System.Drawing.Size(488, 28);
            this.LabelInstructions.TabIndex = 0;
            this.LabelInstructions.Text = "{strOnuFldsInst}";
            this.LabelInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OnuFieldsControlMain
            // 
            this.OnuFieldsControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OnuFieldsControlMain.BitOffset = 32;
            this.OnuFieldsControlMain.BitWidth = 0;
            this.OnuFieldsControlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.OnuFieldsControlMain.DWord = 0;
            this.OnuFieldsControlMain.Layer = -1;
            this.OnuFieldsControlMain.Location = new System.Drawing.Point(4, 184);
            this.OnuFieldsControlMain.Name = "OnuFieldsControlMain";
            this.OnuFieldsControlMain.OverrideString = null;
            this.OnuFieldsControlMain.ReadOnly = false;
            this.OnuFieldsControlMain.Size = new System.Drawing.Size(488, 140);
            this.OnuFieldsControlMain.TabIndex = 2;
            this.OnuFieldsControlMain.ValueChanged += new System.EventHandler(this.OnuFieldsControlMain_ValueChanged);
            // 
            // PanelLayerSelect
            // 
            this.PanelLayerSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelLayerSelect.Controls.Add(this.ComboBoxLayer);
            this.PanelLayerSelect.Controls.Add(this.LabelLayer);
            this.PanelLayerSelect.Enabled = false;
            this.PanelLayerSelect.Location = new System.Drawing.Point(4, 328);
            this.PanelLayerSelect.Name = "PanelLayerSelect";
            this.PanelLayerSelect.Size = new System.Drawing.Size(488, 24);
            this.PanelLayerSelect.TabIndex = 3;
            // 
            // ComboBoxLayer
            // 
            this.ComboBoxLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ComboBoxLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxLayer.Location = new System.Drawing.Point(72, 0);
            this.ComboBoxLayer.Name = "ComboBoxLayer";
            this.ComboBoxLayer.Size = new System.Drawing.Size(416, 21);
            this.ComboBoxLayer.TabIndex = 0;
            this.ComboBoxLayer.SelectedIndexChanged += new System.EventHandler(this.ComboBoxLayer_SelectedIndexChanged);
            // 
            // OnuFieldsPanel
            // 
            this.Controls.Add(this.PanelLayerSelect);
            this.Controls.Add(this.OnuFieldsControlMain);
            this.Controls.Add(this.LabelInstructions);
            this.Controls.Add(this.ListViewMain);
            this.Controls.Add(this.ComboBoxPort);
            this.Controls.Add(this.LabelPort);
            this.DockPadding.All = 4;
            this.Name = "OnuFieldsPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.Load += new EventHandler(this.OnuFieldsPanel_Load);
            this.PanelLayerSelect.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region Overrides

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
            get
            {
                return _t;
            }
            // Any other template type is ignored, and the previous value is kept.
            set
            {
                // Allow nulls or ONU fields templates
                if(value == null || (value is OnuOverallFieldsTemplate))
                    _t = value as OnuOverallFieldsTemplate;
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return (pTemplate is OnuOverallFieldsTemplate);
        }

        public override void RevertWidgets()
        {
            if(_t == null)
                return;

            // Invoke marshals the list rebuild onto the control's UI thread, so this may be called
            // from a polling thread.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }
        private void RevertWidgetsGui()
        {
            OnuFieldsTemplate t = GetRealTemplate();
            if(t != null)
            {
                ListViewMain.BeginUpdate();
                ListViewMain.Items.Clear();
                // Row index equals field index, and ListViewMain_SelectedIndexChanged matches that
                // index against the HardCoded pairs.
                for(int i = 0;i < t.Fields.Count;i++)
                {
                    OnuFieldsTemplate.Field f = t.Fields[i];
                    ListViewItem l;
                    // Hard-coded fields show only their name; the other five columns are dashes.
                    if (t.IsHardCoded(i))
                    {
                        l = new ListViewItem(new string[] { Layer.GetProperName(t, i), "-", "-", "-", "-", "-" });
                    }
                    else
                    {
                        l = new ListViewItem(
                            new string[] 
                            {
                                Layer.GetProperName(t, i), 
                                f.ReferenceCount.ToString(), 
                                f.LayerSelect.ToString(), 
                                f.DWordOffset.ToString(), 
                                f.BitOffset.ToString(), 
                                f.BitWidth.ToString()
                            });
                    }
                    // The Tag holds the template's own Field object, so later edits change the
                    // template directly.
                    l.Tag = f;
                    ListViewMain.Items.Add(l);
                }
                ListViewMain.EndUpdate();

                // Clearing the list drops the selection, so the detail area is reset to match.
                ListViewMain_SelectedIndexChanged(ListViewMain, EventArgs.Empty);
            }
        }

        public override void StartPolling()
        {
            base.StartPolling();

            OnuFieldsTemplate t = GetRealTemplate();
            // Unapplied edits on the current port are thrown away when polling starts.
            if ((t != null) && ((DeviceTemplate) t).Dirty)
            {
                ((Template) t).Revert();
            }
        }

        public override void DoApply()
        {
            if((Template != null) && Template.IsConnected)
            {
                OnuFieldsTemplate t = GetRealTemplate();
                if(t != null)
                {
                    ((Template) t).Apply();
                }
            }
            // After applying, the values are read back so the list shows what the template now
            // holds.
            DoRevert();
        }
        public override void DoRevert()
        {
            if((Template != null) && Template.IsConnected)
            {
                OnuFieldsTemplate t = GetRealTemplate();
                if(t != null)
                {
                    ((Template) t).Revert();
                }
            }
        }

        /// <summary>
        /// Returns null when there is no template or no port is selected; with port index 1 it
        /// returns _t.GetFields(1).
        /// </summary>
        private OnuFieldsTemplate GetRealTemplate()
        {
            if(_t == null)
                return null;
            int pIdx = ComboBoxPort.SelectedIndex;
            if(pIdx < 0)
                return null;
            return _t.GetFields(pIdx);
        }
        #endregion

        private void OnuFieldsPanel_Load(object pSender, System.EventArgs e)
        {
            // The graphical control stays read-only until a selected row allows editing.
            OnuFieldsControlMain.ReadOnly = true;

            // The port list comes from the ONU of the template. Setting index 0 raises
            // ComboBoxPort_SelectedIndexChanged, which runs DoRevert.
            PanelCommon.PopulateBoxWithPorts(ComboBoxPort, ((OnuSettingsTemplate) _t).Onu, true);
            ComboBoxPort.SelectedIndex = 0;

            ComboBoxLayer.BeginUpdate();
            // The items are Layer objects, so SelectedItem can be cast back to Layer and compared
            // by reference.
            foreach(int i in Layer.ValidLayers)
            {
                Layer l = Layer.GetLayerForNumber(i);
                ComboBoxLayer.Items.Add(l);
            }
            ComboBoxLayer.EndUpdate();
            ComboBoxLayer.SelectedIndex = 0;
        }
        private void ComboBoxPort_SelectedIndexChanged(object pSender, System.EventArgs e)
        {
            DoRevert();
        }
        private void ListViewMain_SelectedIndexChanged(object pSender, System.EventArgs e)
        {
            if(ListViewMain.SelectedItems.Count == 0)
            {
                // Layer -1 is the control's "no layer" value, used whenever nothing editable is
                // shown.
                OnuFieldsControlMain.Layer = -1;
                PanelLayerSelect.Enabled = false;
                OnuFieldsControlMain.Refresh();
            }
            else
            {
                List<Pair<int,string>> hardcoded = GetRealTemplate().HardCoded;
                ListViewItem lvi = ListViewMain.SelectedItems[0];

                string hintMessage = null;
                // HardCoded pairs a field index (First) with hint text (Second); the first match
                // wins.
                foreach (Pair<int, string> p in hardcoded)
                {
                    if(lvi.Index == p.First)
                    {
                        hintMessage = p.Second;
                        break;
                    }
                }

                // A hard-coded field is fully locked and shows a localized message built from its
                // hint instead of a layout.
                if (hintMessage != null)
                {
                    PanelLayerSelect.Enabled = false;
                    ComboBoxLayer.SelectedIndex = -1;
                    OnuFieldsControlMain.Layer = -1;
                    OnuFieldsControlMain.ReadOnly = true;
                    OnuFieldsControlMain.OverrideString = Loc.Str("strOnuFldsHardCoded", hintMessage);
                }
                else
                {
                    OnuFieldsControlMain.OverrideString = null;

                    OnuFieldsTemplate.Field f = (OnuFieldsTemplate.Field) lvi.Tag;
                    Layer l = Layer.GetLayerForNumber(f.LayerSelect);
                    // The field's layer number maps to no known Layer, so the layer panel is
                    // enabled for the user to pick one. The control stays read-only until a layer
                    // is chosen.
                    if(l == null)
                    {
                        PanelLayerSelect.Enabled = true;

                        ComboBoxLayer.SelectedIndex = -1;
                        OnuFieldsControlMain.Layer = -1;
                        OnuFieldsControlMain.ReadOnly = true;
                    }
                    else
                    {
                        // A field that is still referenced cannot be edited. With ReferenceCount 2
                        // the control is read-only and the layer panel is disabled; with 0 both
                        // are editable.
                        OnuFieldsControlMain.ReadOnly = (f.ReferenceCount > 0);
                        PanelLayerSelect.Enabled = !OnuFieldsControlMain.ReadOnly;

                        if (f.IsProper)
                        {
                            OnuFieldsControlMain.Layer = f.LayerSelect;
                            OnuFieldsControlMain.DWord = f.DWordOffset;
                            OnuFieldsControlMain.BitOffset = f.BitOffset;
                            OnuFieldsControlMain.BitWidth = f.BitWidth;

                            _suspendEvents = true;
                            ComboBoxLayer.SelectedItem = l;
                            _suspendEvents = false;
                        }
                        else
                        {
                            // A field that is not proper is shown with the IPv4 header layer and
                            // the defaults DWord 0, BitOffset 32, BitWidth 0. These match the
                            // designer's initial values.
                            OnuFieldsControlMain.Layer = Layer.IpV4Header.LayerNum;
                            OnuFieldsControlMain.DWord = 0;
                            OnuFieldsControlMain.BitOffset = 32;
                            OnuFieldsControlMain.BitWidth = 0;
                            
                            _suspendEvents = true;
                            ComboBoxLayer.SelectedItem = Layer.IpV4Header;
                            _suspendEvents = false;
                        }
                    }
                }
                OnuFieldsControlMain.Refresh();
            }
        }

        private void OnuFieldsControlMain_ValueChanged(object pSender, System.EventArgs e)
        {
            // t is used only to rebuild the row's display name after the field changes.
            OnuFieldsTemplate t = GetRealTemplate();
            if(ListViewMain.SelectedItems.Count > 0)
            {
                ListViewItem lvi = ListViewMain.SelectedItems[0];
                OnuFieldsTemplate.Field f = (OnuFieldsTemplate.Field) lvi.Tag;
                // Each value is cast to byte, so in an unchecked context a control value of 300 is
                // stored as 44.
                if(f.ReferenceCount == 0)
                {
                    f.LayerSelect = (byte) OnuFieldsControlMain.Layer;
                    f.DWordOffset = (byte) OnuFieldsControlMain.DWord;
                    f.BitOffset = (byte) OnuFieldsControlMain.BitOffset;
                    f.BitWidth = (byte) OnuFieldsControlMain.BitWidth;

                    // The name column is recomputed because Layer.GetProperName takes the template
                    // and index, and its result may change with the new layout.
                    lvi.SubItems[0].Text = Layer.GetProperName(t, lvi.Index);
                    lvi.SubItems[2].Text = f.LayerSelect.ToString();
                    lvi.SubItems[3].Text = f.DWordOffset.ToString();
                    lvi.SubItems[4].Text = f.BitOffset.ToString();
                    lvi.SubItems[5].Text = f.BitWidth.ToString();
                }
            }
        }
        private void ComboBoxLayer_SelectedIndexChanged(object pSender, System.EventArgs e)
        {
            // Skips the changes made in code from ListViewMain_SelectedIndexChanged.
            if (_suspendEvents)
                return;
            Layer l = ComboBoxLayer.SelectedItem as Layer;
            if(l != null)
            {
                // The new layer number appears only in the row's layer column and in the control,
                // which resets to offset defaults and becomes editable. The Field object is
                // written only when OnuFieldsControlMain_ValueChanged runs.
                if(PanelLayerSelect.Enabled && (ListViewMain.SelectedItems.Count > 0))
                {
                    ListViewItem lvi = ListViewMain.SelectedItems[0];
                    lvi.SubItems[2].Text = l.LayerNum.ToString();
                    OnuFieldsControlMain.DWord = 0;
                    OnuFieldsControlMain.BitOffset = 32;
                    OnuFieldsControlMain.BitWidth = 0;
                    OnuFieldsControlMain.ReadOnly = false;
                    OnuFieldsControlMain.Layer = l.LayerNum;
                    OnuFieldsControlMain.Refresh();
                }
            }
        }
    }
}
