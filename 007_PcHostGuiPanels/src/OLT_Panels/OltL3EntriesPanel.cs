/*
 * Shows an OLT's dynamic and static layer-3 entries from an OltL3EntriesTemplate in two list
 * views, and lets the user add or delete static entries. RevertWidgets rebuilds both lists from
 * the template on the UI thread. The link combo, IP control and VID spinner form the edit fields
 * for a static entry. Whenever the fields or the list contents change, UpdateAddDeleteButton sets
 * the shared button to Delete if the fields match an existing static row, or to Add if not. The
 * click handler reads that label to choose DoDel or DoAdd, and both reload the template when they
 * succeed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using Utilities;

namespace PcHostGui.Panels.OLT_Panels
{
    public class OltL3EntriesPanel : TemplatedControl
    {
        #region Code-Behind


            #region Construction
            public OltL3EntriesPanel()
            {
                InitializeComponent();
            }

            /// <summary>
            /// Stores the template but does not build any controls; on this path the widgets exist
            /// only after FinishConstruction runs InitializeComponent.
            /// </summary>
            public OltL3EntriesPanel(OltL3EntriesTemplate pTemplate)
            {
                _t = pTemplate;
            }
            #endregion
            #region Public Members

                /// <summary>
                /// Changes are sent to the device one action at a time by the add, delete and clear
                /// handlers, so there is no pending edit set to apply.
                /// </summary>
                public override bool CanApply
                {
                    get { return false; }
                }

                public override bool CanRevert
                {
                    get { return true; }
                }

                public override DeviceTemplate Template
                {
                    get { return _t; }
                    // A value of any other template type is ignored and the current template is
                    // kept, so a caller cannot tell from the setter whether its assignment was
                    // taken.
                    set
                    {
                        if ( value == null || value is OltL3EntriesTemplate )
                        {
                            _t = value as OltL3EntriesTemplate;
                        }
                    }
                }

                public override bool CanEditTemplate( Template pTemplate )
                {
                    return pTemplate is OltL3EntriesTemplate;
                }

                public override void FinishConstruction()
                {
                    InitializeComponent();
                }

                /// <summary>
                /// Returns early while no template is attached; otherwise it uses Invoke so the
                /// list views are rebuilt on the thread that owns the control, which also blocks
                /// the caller until the rebuild is done.
                /// </summary>
                public override void RevertWidgets()
                {
                    if ( _t == null)
                    {
                        return;
                    }

                    this.Invoke( new MethodInvoker( RevertWidgetsGui ) );
                }
            #endregion
            #region Unclassified

                private OltL3EntriesTemplate _t;

                /// <summary>
                /// Clears and refills both list views from the template's entry collections, and
                /// leaves a list empty when its collection is empty. BeginUpdate and EndUpdate hold
                /// off repainting during the bulk fill. The six values per row follow the column
                /// order set in InitializeComponent.
                /// </summary>
                private void RevertWidgetsGui()
                {
                    ListViewDynamic.BeginUpdate();
                    ListViewDynamic.Items.Clear();

                    foreach ( OltL3EntriesTemplate.Entry vEntry in _t.DynamicEntries )
                    {
                        OltL3EntriesTemplate.Entry vCurrEntry = vEntry;

                        string[] vValues = new string[6];
                        vValues[0] = vCurrEntry.LinkLabel.ToString();
                        vValues[1] = vCurrEntry.Ip.ToString();
                        vValues[2] = vCurrEntry.Mac.ToString();
                        vValues[3] = vCurrEntry.Vid.ToString();
                        vValues[4] = vCurrEntry.LeaseTime.ToString();
                        vValues[5] = vCurrEntry.LeaseAge.ToString();
                        
                        ListViewItem vItem = new ListViewItem( vValues );
                        // The entry object is kept on the row so selection handling and the
                        // add/delete label check can read link, IP and VID back without parsing
                        // the displayed text.
                        vItem.Tag = vCurrEntry;

                        ListViewDynamic.Items.Add( vItem );
                    }

                    ListViewDynamic.EndUpdate();

                    ListViewStatic.BeginUpdate();
                    ListViewStatic.Items.Clear();

                    foreach ( OltL3EntriesTemplate.Entry vEntry in _t.StaticEntries )
                    {
                        OltL3EntriesTemplate.Entry vCurrEntry = vEntry;

                        string[] vValues = new string[6];
                        vValues[0] = vCurrEntry.LinkLabel.ToString();
                        vValues[1] = vCurrEntry.Ip.ToString();
                        vValues[2] = vCurrEntry.Mac.ToString();
                        vValues[3] = vCurrEntry.Vid.ToString();
                        vValues[4] = vCurrEntry.LeaseTime.ToString();
                        vValues[5] = vCurrEntry.LeaseAge.ToString();
                        
                        ListViewItem vItem = new ListViewItem( vValues );
                        vItem.Tag = vCurrEntry;

                        ListViewStatic.Items.Add( vItem );
                    }

                    ListViewStatic.EndUpdate();

                    // The static rows have just changed, so an unchanged set of edit fields may
                    // now match a row or stop matching one.
                    UpdateAddDeleteButton();
                }

                public override void StartPolling()
                {
                    base.StartPolling();

                    // Reloads only when the template reports unsaved or stale state, after the
                    // base class has started polling.
                    if ( _t != null && _t.Dirty )
                    {
                        DoRevert();
                    }
                }

                /// <summary>
                /// Copies the selected static row's link, IP and VID into the edit fields so that
                /// it can be deleted with one click. With no selection, which includes the moment a
                /// row is deselected, the fields keep their current values.
                /// </summary>
                private void UpdateStaticAddDeleteControls()
                {
                    if ( ListViewStatic.SelectedItems.Count > 0 )
                    {
                        ListViewItem vItem = ListViewStatic.SelectedItems[0];
                        OltL3EntriesTemplate.Entry vEntry = (OltL3EntriesTemplate.Entry)vItem.Tag;

                        LinkSelectorComboMain.SelectedMac = vEntry.LinkLabel;
                        IpCtrlMain.Address = vEntry.Ip;
                        SpinnerVid.Value = vEntry.Vid;
                    }
                }

                /// <summary>
                /// Scans the static rows in a linear pass and stops at the first row whose link, IP
                /// and VID all equal the edit fields. For example, fields holding the same link, IP
                /// and VID 100 as an existing row give Delete, and changing the VID to 101 gives
                /// Add.
                /// </summary>
                private void UpdateAddDeleteButton()
                {
                    foreach ( ListViewItem vItem in ListViewStatic.Items )
                    {
                        OltL3EntriesTemplate.Entry vEntry = (OltL3EntriesTemplate.Entry)vItem.Tag;

                        if ( LinkSelectorComboMain.SelectedMac == vEntry.LinkLabel
                            && IpCtrlMain.Address == vEntry.Ip
                            && (ushort)SpinnerVid.Value == vEntry.Vid )
                        {
                            ButtonAddDelete.Text = Loc.Str( "strOltL3EntsPnlDel" );
                            return;
                        }
                    }
                    
                    ButtonAddDelete.Text = Loc.Str( "strOltL3EntsPnlAdd" );
                }
            #region Events

                /// <summary>
                /// The combo gets the panel's StateManager here, before any link lookup, and the
                /// label is recomputed so the designer's initial Delete text is replaced.
                /// </summary>
                private void OltL3EntriesPanel_Load( object pSender, EventArgs e )
                {
                    LinkSelectorComboMain.StateManager = StateManager;
                    UpdateAddDeleteButton();
                }

                private void ListViewStatic_SelectedIndexChanged( object pSender, EventArgs e )
                {
                    UpdateStaticAddDeleteControls();
                }

                private void LinkSelectorComboMain_SelectedIndexChanged( object pSender, EventArgs e )
                {
                    UpdateAddDeleteButton();
                }

                private void IpCtrlMain_AddressChanged( object pSender, EventArgs e )
                {
                    UpdateAddDeleteButton();
                }

                private void SpinnerVid_ValueChanged( object pSender, EventArgs e )
                {
                    UpdateAddDeleteButton();
                }

                private void LinkLabelClearDynamic_LinkClicked( object pSender, LinkLabelLinkClickedEventArgs e )
                {
                    // The clear runs through PostActionDesired rather than being called directly,
                    // like every other change this panel makes.
                    PostActionDesired( false, new MethodInvoker( _t.ClearDynamic ) );
                }

                private void LinkLabelClearStatic_LinkClicked( object pSender, LinkLabelLinkClickedEventArgs e )
                {
                    PostActionDesired( false, new MethodInvoker( _t.ClearStatic ) );
                }

                private void ButtonAddDelete_Click( object pSender, EventArgs e )
                {
                    // The button's current localized label is the only record of which mode it is
                    // in, so this comparison must use the same localization key that
                    // UpdateAddDeleteButton sets.
                    if ( ButtonAddDelete.Text == Loc.Str( "strOltL3EntsPnlDel" ) )
                    {
                        PostActionDesired( true, new MethodInvoker( DoDel ) );
                    }
                    else
                    {
                        PostActionDesired( true, new MethodInvoker( DoAdd ) );
                    }
                }

                /// <summary>
                /// Does nothing while no link is selected. After SetStaticEntry succeeds, the
                /// template is reverted so the lists can show the new entry.
                /// </summary>
                private void DoAdd()
                {
                    if ( LinkSelectorComboMain.SelectedMac != null )
                    {
                        if ( _t.SetStaticEntry( LinkSelectorComboMain.SelectedMac,
                                    IpCtrlMain.Address, (ushort)SpinnerVid.Value ) )
                        {
                            _t.Revert();
                        }
                    }
                }

                /// <summary>
                /// Uses the same guard and reload as DoAdd, and passes the edit fields as the key
                /// of the entry to remove.
                /// </summary>
                private void DoDel()
                {
                    if ( LinkSelectorComboMain.SelectedMac != null )
                    {
                        if ( _t.DeleteStaticEntry( LinkSelectorComboMain.SelectedMac,
                                    IpCtrlMain.Address, (ushort)SpinnerVid.Value ) )
                        {
                            _t.Revert();
                        }
                    }
                }
            #endregion
            #endregion
        #endregion
        #region Graphical Editor


            #region Construction

                /// <summary>
                /// Releases the designer's components container when it exists, then the base
                /// control.
                /// </summary>
                protected override void Dispose( bool disposing )
                {
                    if ( disposing && ( components != null ) )
                    {
                        components.Dispose();
                    }
                    base.Dispose( disposing );
                }

                private System.Windows.Forms.GroupBox GroupBoxDynamic;
                private System.Windows.Forms.GroupBox GroupBoxStatic;
                private SharedControls.SpinnerWithUnits SpinnerVid;
                private System.Windows.Forms.Label LabelVid;
                private System.Windows.Forms.Label LabelIp;
                private System.Windows.Forms.Label LabelLink;
                private System.Windows.Forms.LinkLabel LinkLabelClearDynamic;
                private System.Windows.Forms.LinkLabel LinkLabelClearStatic;
                /// <summary>
                /// Holds the IP field of the static-entry editor; its AddressChanged event triggers
                /// a recheck of the add/delete label.
                /// </summary>
                private Utilities.CompactIpV4Control IpCtrlMain;
                private System.Windows.Forms.ListView ListViewStatic;
                private System.Windows.Forms.ColumnHeader ColumnHeaderLinkMac;
                private System.Windows.Forms.ColumnHeader ColumnHeaderIp;
                private System.Windows.Forms.ColumnHeader ColumnHeaderMac;
                private System.Windows.Forms.ColumnHeader ColumnHeaderVid;
                private System.Windows.Forms.ColumnHeader ColumnHeaderLeaseTime;
                private System.Windows.Forms.ColumnHeader ColumnHeaderLeaseAge;
                private System.Windows.Forms.ListView ListViewDynamic;
                private System.Windows.Forms.ColumnHeader ColumnHeaderDynLinkMac;
                private System.Windows.Forms.ColumnHeader ColumnHeaderDynIp;
                private System.Windows.Forms.ColumnHeader ColumnHeaderDynMac;
                private System.Windows.Forms.ColumnHeader ColumnHeaderDynVid;
                private System.Windows.Forms.ColumnHeader ColumnHeaderDynLeaseTime;
                private System.Windows.Forms.ColumnHeader ColumnHeaderDynLeaseAge;
                private LinkSelectorCombo LinkSelectorComboMain;
                /// <summary>
                /// Its Text is both what the user sees and the mode state that
                /// ButtonAddDelete_Click reads.
                /// </summary>
                private System.Windows.Forms.Button ButtonAddDelete;

                /// <summary>
                /// Stays null here because InitializeComponent never assigns it, so Dispose skips
                /// it.
                /// </summary>
                private System.ComponentModel.IContainer components = null;

                /// <summary>
                /// Builds the layout: a dynamic group holding one list, and a static group holding
                /// a list plus a bottom row with the button, link combo, IP field and VID spinner.
                /// The column widths and headers are the same in both lists. The event wiring here
                /// is what connects the edit fields to UpdateAddDeleteButton and the selection to
                /// UpdateStaticAddDeleteControls.
                /// </summary>
                private void InitializeComponent()
                {
            IpAddress ipA = new IpAddress();
            this.GroupBoxDynamic = new System.Windows.Forms.GroupBox();
            this.ListViewDynamic = new System.Windows.Forms.ListView();
            this.ColumnHeaderDynLinkMac = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDynIp = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDynMac = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDynVid = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDynLeaseTime = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDynLeaseAge = new System.Windows.Forms.ColumnHeader();
            this.GroupBoxStatic = new System.Windows.Forms.GroupBox();
            this.LinkSelectorComboMain = new LinkSelectorCombo();
            this.ListViewStatic = new System.Windows.Forms.ListView();
            this.ColumnHeaderLinkMac = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderIp = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderMac = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderVid = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderLeaseTime = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderLeaseAge = new System.Windows.Forms.ColumnHeader();
            this.SpinnerVid = new SharedControls.SpinnerWithUnits();
            this.LabelVid = new System.Windows.Forms.Label();
            this.LabelIp = new System.Windows.Forms.Label();
            this.ButtonAddDelete = new System.Windows.Forms.Button();
            this.IpCtrlMain = new Utilities.CompactIpV4Control();
            this.LabelLink = new System.Windows.Forms.Label();
            this.LinkLabelClearDynamic = new System.Windows.Forms.LinkLabel();
            this.LinkLabelClearStatic = new System.Windows.Forms.LinkLabel();
            this.GroupBoxDynamic.SuspendLayout();
            this.GroupBoxStatic.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxDynamic
            // 
            this.GroupBoxDynamic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxDynamic.Controls.Add(this.ListViewDynamic);
            this.GroupBoxDynamic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxDynamic.Location = new System.Drawing.Point(4, 4);
            this.GroupBoxDynamic.Name = "GroupBoxDynamic";
            this.GroupBoxDynamic.Size = new System.Drawing.Size(488, 160);
            this.GroupBoxDynamic.TabIndex = 0;
            this.GroupBoxDynamic.TabStop = false;
            this.GroupBoxDynamic.Text = "{strOltL3EntsPnlDyn}";
            // 
            // ListViewDynamic
            // 
            this.ListViewDynamic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewDynamic.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderDynLinkMac,
            this.ColumnHeaderDynIp,
            this.ColumnHeaderDynMac,
            this.ColumnHeaderDynVid,
            this.ColumnHeaderDynLeaseTime,
            this.ColumnHeaderDynLeaseAge});
            this.ListViewDynamic.FullRowSelect = true;
            this.ListViewDynamic.Location = new System.Drawing.Point(6, 16);
            this.ListViewDynamic.MultiSelect = false;
            this.ListViewDynamic.Name = "ListViewDynamic";
            this.ListViewDynamic.Size = new System.Drawing.Size(476, 140);
            this.ListViewDynamic.TabIndex = 0;
            this.ListViewDynamic.UseCompatibleStateImageBehavior = false;
            this.ListViewDynamic.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeaderDynLinkMac
            // 
            this.ColumnHeaderDynLinkMac.Text = "{strOltL3EntsPnlColLnkMac}";
            this.ColumnHeaderDynLinkMac.Width = 84;
            // 
            // ColumnHeaderDynIp
            // 
            this.ColumnHeaderDynIp.Text = "{strIp}";
            this.ColumnHeaderDynIp.Width = 90;
            // 
            // ColumnHeaderDynMac
            // 
            this.ColumnHeaderDynMac.Text = "{strMac}";
            this.ColumnHeaderDynMac.Width = 93;
            // 
            // ColumnHeaderDynVid
            // 
            this.ColumnHeaderDynVid.Text = "{strVid}";
            this.ColumnHeaderDynVid.Width = 62;
            // 
            // ColumnHeaderDynLeaseTime
            // 
            this.ColumnHeaderDynLeaseTime.Text = "{strOltL3EntsPnlColLeaseTime}";
            this.ColumnHeaderDynLeaseTime.Width = 75;
            // 
            // ColumnHeaderDynLeaseAge
            // 
            this.ColumnHeaderDynLeaseAge.Text = "{strOltL3EntsPnlColLeaseAge}";
            this.ColumnHeaderDynLeaseAge.Width = 68;
            // 
            // GroupBoxStatic
            // 
            this.GroupBoxStatic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxStatic.Controls.Add(this.LinkSelectorComboMain);
            this.GroupBoxStatic.Controls.Add(this.ListViewStatic);
            this.GroupBoxStatic.Controls.Add(this.SpinnerVid);
            this.GroupBoxStatic.Controls.Add(this.LabelVid);
            this.GroupBoxStatic.Controls.Add(this.LabelIp);
            this.GroupBoxStatic.Controls.Add(this.ButtonAddDelete);
            this.GroupBoxStatic.Controls.Add(this.IpCtrlMain);
            this.GroupBoxStatic.Controls.Add(this.LabelLink);
            this.GroupBoxStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxStatic.Location = new System.Drawing.Point(4, 168);
            this.GroupBoxStatic.Name = "GroupBoxStatic";
            this.GroupBoxStatic.Size = new System.Drawing.Size(488, 180);
            this.GroupBoxStatic.TabIndex = 1;
            this.GroupBoxStatic.TabStop = false;
            this.GroupBoxStatic.Text = "{strOltL3EntsPnlSta}";
            // 
            // LinkSelectorComboMain
            // 
            this.LinkSelectorComboMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LinkSelectorComboMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LinkSelectorComboMain.Location = new System.Drawing.Point(120, 156);
            this.LinkSelectorComboMain.Name = "LinkSelectorComboMain";
            this.LinkSelectorComboMain.Size = new System.Drawing.Size(116, 21);
            this.LinkSelectorComboMain.TabIndex = 2;
            this.LinkSelectorComboMain.SelectedIndexChanged += new System.EventHandler(this.LinkSelectorComboMain_SelectedIndexChanged);
            // 
            // ListViewStatic
            // 
            this.ListViewStatic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewStatic.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderLinkMac,
            this.ColumnHeaderIp,
            this.ColumnHeaderMac,
            this.ColumnHeaderVid,
            this.ColumnHeaderLeaseTime,
            this.ColumnHeaderLeaseAge});
            this.ListViewStatic.FullRowSelect = true;
            this.ListViewStatic.Location = new System.Drawing.Point(4, 16);
            this.ListViewStatic.MultiSelect = false;
            this.ListViewStatic.Name = "ListViewStatic";
            this.ListViewStatic.Size = new System.Drawing.Size(476, 136);
            this.ListViewStatic.TabIndex = 0;
            this.ListViewStatic.UseCompatibleStateImageBehavior = false;
            this.ListViewStatic.View = System.Windows.Forms.View.Details;
            this.ListViewStatic.SelectedIndexChanged += new System.EventHandler(this.ListViewStatic_SelectedIndexChanged);
            // 
            // ColumnHeaderLinkMac
            // 
            this.ColumnHeaderLinkMac.Text = "{strOltL3EntsPnlColLnkMac}";
            this.ColumnHeaderLinkMac.Width = 84;
            // 
            // ColumnHeaderIp
            // 
            this.ColumnHeaderIp.Text = "{strIp}";
            this.ColumnHeaderIp.Width = 90;
            // 
            // ColumnHeaderMac
            // 
            this.ColumnHeaderMac.Text = "{strMac}";
            this.ColumnHeaderMac.Width = 93;
            // 
            // ColumnHeaderVid
            // 
            this.ColumnHeaderVid.Text = "{strVid}";
            this.ColumnHeaderVid.Width = 62;
            // 
            // ColumnHeaderLeaseTime
            // 
            this.ColumnHeaderLeaseTime.Text = "{strOltL3EntsPnlColLeaseTime}";
            this.ColumnHeaderLeaseTime.Width = 75;
            // 
            // ColumnHeaderLeaseAge
            // 
            this.ColumnHeaderLeaseAge.Text = "{strOltL3EntsPnlColLeaseAge}";
            this.ColumnHeaderLeaseAge.Width = 68;
            // 
            // SpinnerVid
            // 
            this.SpinnerVid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SpinnerVid.Location = new System.Drawing.Point(396, 156);
            this.SpinnerVid.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SpinnerVid.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerVid.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerVid.Name = "SpinnerVid";
            this.SpinnerVid.Size = new System.Drawing.Size(84, 20);
            this.SpinnerVid.TabIndex = 4;
            this.SpinnerVid.UnitsLabelWidth = 0;
            this.SpinnerVid.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerVid.ValueChanged += new System.EventHandler(this.SpinnerVid_ValueChanged);
            // 
            // LabelVid
            // 
            this.LabelVid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelVid.Location = new System.Drawing.Point(368, 156);
            this.LabelVid.Name = "LabelVid";
            this.LabelVid.Size = new System.Drawing.Size(28, 20);
            this.LabelVid.TabIndex = 0;
            this.LabelVid.Text = "{strVidShort}:";
            this.LabelVid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelIp
            // 
            this.LabelIp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelIp.Location = new System.Drawing.Point(244, 156);
            this.LabelIp.Name = "LabelIp";
            this.LabelIp.Size = new System.Drawing.Size(20, 20);
            this.LabelIp.TabIndex = 0;
            this.LabelIp.Text = "{strIpShort}:";
            this.LabelIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonAddDelete
            // 
            this.ButtonAddDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonAddDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonAddDelete.Location = new System.Drawing.Point(4, 156);
            this.ButtonAddDelete.Name = "ButtonAddDelete";
            this.ButtonAddDelete.Size = new System.Drawing.Size(80, 20);
            this.ButtonAddDelete.TabIndex = 1;
            this.ButtonAddDelete.Text = "{strOltL3EntsPnlDel}";
            this.ButtonAddDelete.Click += new System.EventHandler(this.ButtonAddDelete_Click);
            // 
            // IpCtrlMain
            // 
            ipA.Address = ((uint)(0));
            this.IpCtrlMain.Address = ipA;
            this.IpCtrlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.IpCtrlMain.Location = new System.Drawing.Point(264, 156);
            this.IpCtrlMain.Name = "IpCtrlMain";
            this.IpCtrlMain.Size = new System.Drawing.Size(92, 20);
            this.IpCtrlMain.TabIndex = 3;
            this.IpCtrlMain.AddressChanged += new System.EventHandler(this.IpCtrlMain_AddressChanged);
            // 
            // LabelLink
            // 
            this.LabelLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelLink.Location = new System.Drawing.Point(92, 156);
            this.LabelLink.Name = "LabelLink";
            this.LabelLink.Size = new System.Drawing.Size(28, 20);
            this.LabelLink.TabIndex = 0;
            this.LabelLink.Text = "{strLnk}:";
            this.LabelLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LinkLabelClearDynamic
            // 
            this.LinkLabelClearDynamic.ActiveLinkColor = System.Drawing.Color.Green;
            this.LinkLabelClearDynamic.AutoSize = true;
            this.LinkLabelClearDynamic.Location = new System.Drawing.Point(96, 3);
            this.LinkLabelClearDynamic.Name = "LinkLabelClearDynamic";
            this.LinkLabelClearDynamic.Size = new System.Drawing.Size(99, 13);
            this.LinkLabelClearDynamic.TabIndex = 0;
            this.LinkLabelClearDynamic.TabStop = true;
            this.LinkLabelClearDynamic.Text = "{strOltL3EntsPnlClr}";
            this.LinkLabelClearDynamic.VisitedLinkColor = System.Drawing.Color.Blue;
            this.LinkLabelClearDynamic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelClearDynamic_LinkClicked);
            // 
            // LinkLabelClearStatic
            // 
            this.LinkLabelClearStatic.ActiveLinkColor = System.Drawing.Color.Green;
            this.LinkLabelClearStatic.AutoSize = true;
            this.LinkLabelClearStatic.Location = new System.Drawing.Point(96, 167);
            this.LinkLabelClearStatic.Name = "LinkLabelClearStatic";
            this.LinkLabelClearStatic.Size = new System.Drawing.Size(99, 13);
            this.LinkLabelClearStatic.TabIndex = 2;
            this.LinkLabelClearStatic.TabStop = true;
            this.LinkLabelClearStatic.Text = "{strOltL3EntsPnlClr}";
            this.LinkLabelClearStatic.VisitedLinkColor = System.Drawing.Color.Blue;
            this.LinkLabelClearStatic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelClearStatic_LinkClicked);
            // 
            // OltL3EntriesPanel
            // 
            this.Controls.Add(this.LinkLabelClearStatic);
            this.Controls.Add(this.LinkLabelClearDynamic);
            this.Controls.Add(this.GroupBoxStatic);
            this.Controls.Add(this.GroupBoxDynamic);
            this.Name = "OltL3EntriesPanel";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(496, 352);
            this.Load += new System.EventHandler(this.OltL3EntriesPanel_Load);
            this.GroupBoxDynamic.ResumeLayout(false);
            this.GroupBoxStatic.ResumeLayout(false);
            this.GroupBoxStatic.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

                }

            #endregion
        #endregion
    }
}
