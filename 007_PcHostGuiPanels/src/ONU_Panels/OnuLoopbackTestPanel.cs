/*
 * Hosts a panel that runs an integrated loopback test on one ONU and shows the results. On load,
 * the link selector is limited to the ONU's MAC and a port list is built from the template.
 * Selector handlers keep the Test button's enabled state in step with the current choices.
 * Clicking Test hands DoLoopbackTest to PostActionDesired. DoLoopbackTest reads the controls,
 * calls DoIntegratedLoopback, and fills the results list, marshalling UI access through Invoke
 * when it runs off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;
using Utilities;
using SharedControls;
using static OltCommunicationLib.OltMessaging;

namespace PcHostGui.Panels.ONU_Panels
{
    public class OnuLoopbackTestPanel : TemplatedControl
    {
        #region Data Members

        private Button ButtonTest;
        private ColumnHeader ColumnHeaderDescription;
        private ColumnHeader ColumnHeaderValue;
        private GroupBox GroupBoxParams;
        private GroupBox GroupBoxResults;
        private Label LabelEntity;
        private LinkSelectorCombo LinkSelectorComboMain;
        private Label LabelLocation;
        private SpinnerWithUnits SpinnerNumFrames;
        private Label LabelNumFrames;
        private SpinnerWithUnits SpinnerPayloadSize;
        private Label LabelPayloadSize;
        private Label LabelPayloadType;
        private CheckBox CheckBoxVlan;
        private SpinnerWithUnits SpinnerVlan;
        private Label LabelFrameSizeLabel;
        private Label LabelFrameSize;
        private Label LabelFrameSizeUnits;
        private ListView ListViewResults;
        private Panel PanelEntity;
        private RadioButton RadioButtonLink;
        private RadioButton RadioButtonPort;
        private Panel PanelLocation;
        private RadioButton RadioButtonPhy;
        private RadioButton RadioButtonMac;
        private ComboBox ComboBoxPort;
        private ComboBox ComboBoxPayloadType;
        private CheckBox CheckBoxPreserveMacs;

        /// <summary>
        /// Holds the ONU whose MAC and port count the Load handler reads, so it must be set before
        /// the control loads.
        /// </summary>
        private OnuTemplate _t = null;
        /// <summary>
        /// Set only during Load, and read only by the VLAN checkbox handler.
        /// </summary>
        private bool _suspendEvents = false;

        #region Non-Designer Members
        private System.ComponentModel.IContainer components = null;
        #endregion Non-Designer Members

        #endregion Data Members

        #region Construction

        public OnuLoopbackTestPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Leaves the controls unbuilt. FinishConstruction must run before the panel is shown.
        /// </summary>
        public OnuLoopbackTestPanel(OnuTemplate pTemplate)
        {
            _t = pTemplate;
        }

        #endregion Construction

        #region Management

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        #region Non-Designer Methods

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

        #endregion Non-Designer Methods

        #endregion Management

        #region Properties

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

        /// <summary>
        /// Null clears the template, while a template of any other type is silently ignored and
        /// leaves the current one in place.
        /// </summary>
        public override DeviceTemplate Template
        {
            get
            {
                return _t;
            }
            set
            {
                if (value == null || value is OnuTemplate)
                {
                    _t = value as OnuTemplate;
                }
            }
        }

        #endregion Properties

        #region Methods

        public override bool CanEditTemplate(Template pTemplate)
        {
            return false;
        }

        #endregion Methods

        #region Event Handling

        // Private Event Handlers

        #region Non-Designer Event Handlers

        private void InitializeComponent()
        {
            this.GroupBoxParams = new System.Windows.Forms.GroupBox();
            this.CheckBoxPreserveMacs = new System.Windows.Forms.CheckBox();
            this.PanelLocation = new System.Windows.Forms.Panel();
            this.RadioButtonPhy = new System.Windows.Forms.RadioButton();
            this.RadioButtonMac = new System.Windows.Forms.RadioButton();
            this.PanelEntity = new System.Windows.Forms.Panel();
            this.RadioButtonLink = new System.Windows.Forms.RadioButton();
            this.RadioButtonPort = new System.Windows.Forms.RadioButton();
            this.ButtonTest = new System.Windows.Forms.Button();
            this.LabelFrameSizeUnits = new System.Windows.Forms.Label();
            this.LabelFrameSize = new System.Windows.Forms.Label();
            this.LabelFrameSizeLabel = new System.Windows.Forms.Label();
            this.SpinnerVlan = new SharedControls.SpinnerWithUnits();
            this.CheckBoxVlan = new System.Windows.Forms.CheckBox();
            this.ComboBoxPayloadType = new System.Windows.Forms.ComboBox();
            this.LabelPayloadType = new System.Windows.Forms.Label();
            this.SpinnerPayloadSize = new SharedControls.SpinnerWithUnits();
            this.LabelPayloadSize = new System.Windows.Forms.Label();
            this.SpinnerNumFrames = new SharedControls.SpinnerWithUnits();
            this.LabelNumFrames = new System.Windows.Forms.Label();
            this.LabelLocation = new System.Windows.Forms.Label();
            this.LinkSelectorComboMain = new LinkSelectorCombo();
            this.LabelEntity = new System.Windows.Forms.Label();
            this.ComboBoxPort = new System.Windows.Forms.ComboBox();
            this.GroupBoxResults = new System.Windows.Forms.GroupBox();
            this.ListViewResults = new System.Windows.Forms.ListView();
            this.ColumnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.GroupBoxParams.SuspendLayout();
            this.PanelLocation.SuspendLayout();
            this.PanelEntity.SuspendLayout();
            this.GroupBoxResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxParams
            // 
            this.GroupBoxParams.Controls.Add(this.CheckBoxPreserveMacs);
            this.GroupBoxParams.Controls.Add(this.PanelLocation);
            this.GroupBoxParams.Controls.Add(this.PanelEntity);
            this.GroupBoxParams.Controls.Add(this.ButtonTest);
            this.GroupBoxParams.Controls.Add(this.LabelFrameSizeUnits);
            this.GroupBoxParams.Controls.Add(this.LabelFrameSize);
            this.GroupBoxParams.Controls.Add(this.LabelFrameSizeLabel);
            this.GroupBoxParams.Controls.Add(this.SpinnerVlan);
            this.GroupBoxParams.Controls.Add(this.CheckBoxVlan);
            this.GroupBoxParams.Controls.Add(this.ComboBoxPayloadType);
            this.GroupBoxParams.Controls.Add(this.LabelPayloadType);
            this.GroupBoxParams.Controls.Add(this.SpinnerPayloadSize);
            this.GroupBoxParams.Controls.Add(this.LabelPayloadSize);
            this.GroupBoxParams.Controls.Add(this.SpinnerNumFrames);
            this.GroupBoxParams.Controls.Add(this.LabelNumFrames);
            this.GroupBoxParams.Controls.Add(this.LabelLocation);
            this.GroupBoxParams.Controls.Add(this.LinkSelectorComboMain);
            this.GroupBoxParams.Controls.Add(this.LabelEntity);
            this.GroupBoxParams.Controls.Add(this.ComboBoxPort);
            this.GroupBoxParams.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxParams.Location = new System.Drawing.Point( 8, 8 );
            this.GroupBoxParams.Name = "GroupBoxParams";
            this.GroupBoxParams.Size = new System.Drawing.Size( 240, 328 );
            this.GroupBoxParams.TabIndex = 0;
            this.GroupBoxParams.TabStop = false;
            this.GroupBoxParams.Text = "{strOnuLpbkParams}";
            // 
            // CheckBoxPreserveMacs
            // 
            this.CheckBoxPreserveMacs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxPreserveMacs.Location = new System.Drawing.Point( 8, 216 );
            this.CheckBoxPreserveMacs.Name = "CheckBoxPreserveMacs";
            this.CheckBoxPreserveMacs.Size = new System.Drawing.Size( 224, 20 );
            this.CheckBoxPreserveMacs.TabIndex = 9;
            this.CheckBoxPreserveMacs.Text = "{strOnuLpbkPreserveMacs}";
            // 
            // PanelLocation
            // 
            this.PanelLocation.Controls.Add(this.RadioButtonPhy);
            this.PanelLocation.Controls.Add(this.RadioButtonMac);
            this.PanelLocation.Location = new System.Drawing.Point( 64, 72 );
            this.PanelLocation.Name = "PanelLocation";
            this.PanelLocation.Size = new System.Drawing.Size( 168, 20 );
            this.PanelLocation.TabIndex = 3;
            // 
            // RadioButtonPhy
            // 
            this.RadioButtonPhy.Location = new System.Drawing.Point( 72, 0 );
            this.RadioButtonPhy.Name = "RadioButtonPhy";
            this.RadioButtonPhy.Size = new System.Drawing.Size( 88, 20 );
            this.RadioButtonPhy.TabIndex = 1;
            this.RadioButtonPhy.Text = "{strOnuLpbkLocPhy}";
            // 
            // RadioButtonMac
            // 
            this.RadioButtonMac.Checked = true;
            this.RadioButtonMac.Location = new System.Drawing.Point( 0, 0 );
            this.RadioButtonMac.Name = "RadioButtonMac";
            this.RadioButtonMac.Size = new System.Drawing.Size( 72, 20 );
            this.RadioButtonMac.TabIndex = 0;
            this.RadioButtonMac.TabStop = true;
            this.RadioButtonMac.Text = "{strOnuLpbkLocMac}";
            // 
            // PanelEntity
            // 
            this.PanelEntity.Controls.Add(this.RadioButtonLink);
            this.PanelEntity.Controls.Add(this.RadioButtonPort);
            this.PanelEntity.Location = new System.Drawing.Point( 64, 16 );
            this.PanelEntity.Name = "PanelEntity";
            this.PanelEntity.Size = new System.Drawing.Size( 168, 20 );
            this.PanelEntity.TabIndex = 0;
            // 
            // RadioButtonLink
            // 
            this.RadioButtonLink.Location = new System.Drawing.Point( 72, 0 );
            this.RadioButtonLink.Name = "RadioButtonLink";
            this.RadioButtonLink.Size = new System.Drawing.Size( 88, 20 );
            this.RadioButtonLink.TabIndex = 1;
            this.RadioButtonLink.Text = "{strLogLnk}";
            // 
            // RadioButtonPort
            // 
            this.RadioButtonPort.Checked = true;
            this.RadioButtonPort.Location = new System.Drawing.Point( 0, 0 );
            this.RadioButtonPort.Name = "RadioButtonPort";
            this.RadioButtonPort.Size = new System.Drawing.Size( 72, 20 );
            this.RadioButtonPort.TabIndex = 0;
            this.RadioButtonPort.TabStop = true;
            this.RadioButtonPort.Text = "{strUsrPrt}";
            this.RadioButtonPort.CheckedChanged += new System.EventHandler(this.RadioButtonPort_CheckedChanged);
            // 
            // ButtonTest
            // 
            this.ButtonTest.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonTest.Location = new System.Drawing.Point( 8, 240 );
            this.ButtonTest.Name = "ButtonTest";
            this.ButtonTest.Size = new System.Drawing.Size( 96, 23 );
            this.ButtonTest.TabIndex = 10;
            this.ButtonTest.Text = "{strOnuLpbkCmdTest}";
            this.ButtonTest.Click += new System.EventHandler(this.ButtonTest_Click);
            // 
            // LabelFrameSizeUnits
            // 
            this.LabelFrameSizeUnits.Location = new System.Drawing.Point( 188, 144 );
            this.LabelFrameSizeUnits.Name = "LabelFrameSizeUnits";
            this.LabelFrameSizeUnits.Size = new System.Drawing.Size( 44, 20 );
            this.LabelFrameSizeUnits.TabIndex = 0;
            this.LabelFrameSizeUnits.Text = " {strBytes}";
            this.LabelFrameSizeUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelFrameSize
            // 
            this.LabelFrameSize.Location = new System.Drawing.Point( 112, 144 );
            this.LabelFrameSize.Name = "LabelFrameSize";
            this.LabelFrameSize.Size = new System.Drawing.Size( 72, 20 );
            this.LabelFrameSize.TabIndex = 0;
            this.LabelFrameSize.Text = "120";
            this.LabelFrameSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelFrameSizeLabel
            // 
            this.LabelFrameSizeLabel.Location = new System.Drawing.Point( 8, 144 );
            this.LabelFrameSizeLabel.Name = "LabelFrameSizeLabel";
            this.LabelFrameSizeLabel.Size = new System.Drawing.Size( 104, 20 );
            this.LabelFrameSizeLabel.TabIndex = 0;
            this.LabelFrameSizeLabel.Text = "{strOnuLpbkFrmSize}:";
            this.LabelFrameSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerVlan
            // 
            this.SpinnerVlan.Enabled = false;
            this.SpinnerVlan.Location = new System.Drawing.Point( 112, 192 );
            this.SpinnerVlan.Maximum = new decimal(new int[] {
            4094,
            0,
            0,
            0});
            this.SpinnerVlan.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerVlan.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerVlan.Name = "SpinnerVlan";
            this.SpinnerVlan.Size = new System.Drawing.Size( 80, 20 );
            this.SpinnerVlan.TabIndex = 8;
            this.SpinnerVlan.UnitsLabelWidth = 0;
            this.SpinnerVlan.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // CheckBoxVlan
            // 
            this.CheckBoxVlan.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxVlan.Location = new System.Drawing.Point( 8, 192 );
            this.CheckBoxVlan.Name = "CheckBoxVlan";
            this.CheckBoxVlan.Size = new System.Drawing.Size( 104, 20 );
            this.CheckBoxVlan.TabIndex = 7;
            this.CheckBoxVlan.Text = "{strVlan}:";
            this.CheckBoxVlan.CheckedChanged += new System.EventHandler(this.CheckBoxVlan_CheckedChanged);
            // 
            // ComboBoxPayloadType
            // 
            this.ComboBoxPayloadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxPayloadType.Items.AddRange(new object[] {
            "{strOnuLpbkPlIncrementing}"});
            this.ComboBoxPayloadType.Location = new System.Drawing.Point( 112, 167 );
            this.ComboBoxPayloadType.Name = "ComboBoxPayloadType";
            this.ComboBoxPayloadType.Size = new System.Drawing.Size( 120, 21 );
            this.ComboBoxPayloadType.TabIndex = 6;
            // 
            // LabelPayloadType
            // 
            this.LabelPayloadType.Location = new System.Drawing.Point( 8, 168 );
            this.LabelPayloadType.Name = "LabelPayloadType";
            this.LabelPayloadType.Size = new System.Drawing.Size( 104, 20 );
            this.LabelPayloadType.TabIndex = 0;
            this.LabelPayloadType.Text = "{strOnuLpbkPayloadType}:";
            this.LabelPayloadType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerPayloadSize
            // 
            this.SpinnerPayloadSize.Location = new System.Drawing.Point( 112, 120 );
            this.SpinnerPayloadSize.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.SpinnerPayloadSize.Minimum = new decimal(new int[] {
            46,
            0,
            0,
            0});
            this.SpinnerPayloadSize.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerPayloadSize.Name = "SpinnerPayloadSize";
            this.SpinnerPayloadSize.Size = new System.Drawing.Size( 120, 20 );
            this.SpinnerPayloadSize.TabIndex = 5;
            this.SpinnerPayloadSize.UnitsLabel = " {strBytes}";
            this.SpinnerPayloadSize.UnitsLabelWidth = 44;
            this.SpinnerPayloadSize.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.SpinnerPayloadSize.ValueChanged += new System.EventHandler(this.SpinnerPayloadSize_ValueChanged);
            // 
            // LabelPayloadSize
            // 
            this.LabelPayloadSize.Location = new System.Drawing.Point( 8, 120 );
            this.LabelPayloadSize.Name = "LabelPayloadSize";
            this.LabelPayloadSize.Size = new System.Drawing.Size( 104, 20 );
            this.LabelPayloadSize.TabIndex = 0;
            this.LabelPayloadSize.Text = "{strOnuLpbkPayloadSize}:";
            this.LabelPayloadSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerNumFrames
            // 
            this.SpinnerNumFrames.Location = new System.Drawing.Point( 112, 96 );
            this.SpinnerNumFrames.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SpinnerNumFrames.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SpinnerNumFrames.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerNumFrames.Name = "SpinnerNumFrames";
            this.SpinnerNumFrames.Size = new System.Drawing.Size( 120, 20 );
            this.SpinnerNumFrames.TabIndex = 4;
            this.SpinnerNumFrames.UnitsLabel = " {strFrms}";
            this.SpinnerNumFrames.UnitsLabelWidth = 44;
            this.SpinnerNumFrames.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // LabelNumFrames
            // 
            this.LabelNumFrames.Location = new System.Drawing.Point( 8, 96 );
            this.LabelNumFrames.Name = "LabelNumFrames";
            this.LabelNumFrames.Size = new System.Drawing.Size( 104, 20 );
            this.LabelNumFrames.TabIndex = 0;
            this.LabelNumFrames.Text = "{strOnuLpbkNumFrms}:";
            this.LabelNumFrames.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelLocation
            // 
            this.LabelLocation.Location = new System.Drawing.Point( 8, 72 );
            this.LabelLocation.Name = "LabelLocation";
            this.LabelLocation.Size = new System.Drawing.Size( 56, 20 );
            this.LabelLocation.TabIndex = 0;
            this.LabelLocation.Text = "{strOnuLpbkLoc}:";
            this.LabelLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LinkSelectorComboMain
            // 
            this.LinkSelectorComboMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LinkSelectorComboMain.Location = new System.Drawing.Point( 8, 40 );
            this.LinkSelectorComboMain.Name = "LinkSelectorComboMain";
            this.LinkSelectorComboMain.Size = new System.Drawing.Size( 121, 21 );
            this.LinkSelectorComboMain.TabIndex = 1;
            this.LinkSelectorComboMain.LinksChanged += new System.EventHandler(this.LinkSelectorComboMain_LinksChanged);
            this.LinkSelectorComboMain.SelectedIndexChanged += new System.EventHandler(this.LinkSelectorComboMain_SelectedIndexChanged);
            // 
            // LabelEntity
            // 
            this.LabelEntity.Location = new System.Drawing.Point( 8, 16 );
            this.LabelEntity.Name = "LabelEntity";
            this.LabelEntity.Size = new System.Drawing.Size( 56, 20 );
            this.LabelEntity.TabIndex = 0;
            this.LabelEntity.Text = "{strOnuLpbkEntity}:";
            this.LabelEntity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ComboBoxPort
            // 
            this.ComboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxPort.Location = new System.Drawing.Point( 136, 40 );
            this.ComboBoxPort.Name = "ComboBoxPort";
            this.ComboBoxPort.Size = new System.Drawing.Size( 96, 21 );
            this.ComboBoxPort.TabIndex = 2;
            // 
            // GroupBoxResults
            // 
            this.GroupBoxResults.Controls.Add(this.ListViewResults);
            this.GroupBoxResults.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxResults.Location = new System.Drawing.Point( 256, 8 );
            this.GroupBoxResults.Name = "GroupBoxResults";
            this.GroupBoxResults.Size = new System.Drawing.Size( 232, 328 );
            this.GroupBoxResults.TabIndex = 0;
            this.GroupBoxResults.TabStop = false;
            this.GroupBoxResults.Text = "{strOnuLpbkResults}";
            // 
            // ListViewResults
            // 
            this.ListViewResults.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right) ) );
            this.ListViewResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderDescription,
            this.ColumnHeaderValue});
            this.ListViewResults.FullRowSelect = true;
            this.ListViewResults.Location = new System.Drawing.Point( 8, 16 );
            this.ListViewResults.Name = "ListViewResults";
            this.ListViewResults.Size = new System.Drawing.Size( 216, 304 );
            this.ListViewResults.TabIndex = 0;
            this.ListViewResults.UseCompatibleStateImageBehavior = false;
            this.ListViewResults.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeaderDescription
            // 
            this.ColumnHeaderDescription.Text = "{strDesc}";
            this.ColumnHeaderDescription.Width = 110;
            // 
            // ColumnHeaderValue
            // 
            this.ColumnHeaderValue.Text = "{strVal}";
            this.ColumnHeaderValue.Width = 102;
            // 
            // OnuLoopbackTestPanel
            // 
            this.Controls.Add(this.GroupBoxResults);
            this.Controls.Add(this.GroupBoxParams);
            this.Name = "OnuLoopbackTestPanel";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(496, 352);
            this.Load += new System.EventHandler(this.OnuLoopbackTestPanel_Load);
            this.GroupBoxParams.ResumeLayout(false);
            this.PanelLocation.ResumeLayout(false);
            this.PanelEntity.ResumeLayout(false);
            this.GroupBoxResults.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Non-Designer Event Handlers

        /// <summary>
        /// Changes the order of Value and Minimum by direction so the value never sits below the
        /// minimum. Checking sets the value to 1 before raising the minimum to 1, and unchecking
        /// lowers the minimum to 0 before zeroing the value. A zero VLAN is what DoLoopbackTest
        /// sends when the box is clear.
        /// </summary>
        private void CheckBoxVlan_CheckedChanged( object pSender, EventArgs e )
        {
            if (_suspendEvents)
                return;

            if (CheckBoxVlan.Checked)
            {
                SpinnerVlan.Enabled = true;
                SpinnerVlan.Value = 1;
                SpinnerVlan.Minimum = 1;
            }
            else
            {
                SpinnerVlan.Enabled = false;
                SpinnerVlan.Minimum = 0;
                SpinnerVlan.Value = 0;
            }
        }

        /// <summary>
        /// Shows the frame size as payload plus 20, so the default payload of 100 displays 120.
        /// </summary>
        private void SpinnerPayloadSize_ValueChanged( object pSender, EventArgs e )
        {
            LabelFrameSize.Text = (SpinnerPayloadSize.Value + 20).ToString();
            EnableDisableTestButton();
        }

        /// <summary>
        /// Events are suppressed while the controls are filled, then the button state is computed
        /// once at the end.
        /// </summary>
        private void OnuLoopbackTestPanel_Load( object pSender, EventArgs e )
        {
            _suspendEvents = true;

            LinkSelectorComboMain.LimitToOnus = new MacAddress[] { _t.Mac };
            LinkSelectorComboMain.StateManager = this.StateManager;
            LinkSelectorComboMain.SelectedIndex = 0;

            ComboBoxPort.BeginUpdate();

            // Port entries are numbered from 1, so four hard UNI ports give items 1 to 4 at
            // indexes 0 to 3.
            for( int i = 1; i <= _t.Info.Info.NumHardUniPorts; ++i )
                ComboBoxPort.Items.Add( Loc.Str( "strOnuUserPort", i ) );

            ComboBoxPort.SelectedIndex = 0;

            ComboBoxPort.EndUpdate();

            ComboBoxPayloadType.SelectedIndex = 0;

            _suspendEvents = false;
            EnableDisableTestButton();
        }

        /// <summary>
        /// The port combo's visibility is what GetTaggedLabel reads to pick a port label or an ONU
        /// label. The link radio shares this panel, so selecting it unchecks this one and also
        /// triggers this handler.
        /// </summary>
        private void RadioButtonPort_CheckedChanged( object pSender, EventArgs e )
        {
            ComboBoxPort.Visible = RadioButtonPort.Checked;
        }

        private void ButtonTest_Click( object pSender, EventArgs e )
        {
            PostActionDesired( false, DoLoopbackTest );
        }

        #region Non-Designer Private Event Handlers

        /// <summary>
        /// Re-enters itself on the UI thread through Invoke when called from another thread,
        /// because it reads control state.
        /// </summary>
        private TaggedLabel GetTaggedLabel()
        {
            if (InvokeRequired)
            {
                return (TaggedLabel)Invoke(new ObjectGetter(GetTaggedLabel));
            }
            else
            {
                if (ComboBoxPort.Visible)
                {
                    // Converts the zero-based combo index back to the one-based port number used
                    // when the list was filled.
                    return new TaggedLabel(TaggedLabel.Types.OnuPort, LinkSelectorComboMain.SelectedMac, (ushort) (ComboBoxPort.SelectedIndex + 1));
                }
                else
                {
                    return new TaggedLabel(TaggedLabel.Types.Onu, LinkSelectorComboMain.SelectedMac);
                }
            }
        }

        /// <summary>
        /// Replaces the list with six rows: three counts formatted with group separators and three
        /// delays with a unit suffix.
        /// </summary>
        private void PopulateResultsList(IntegratedLoopbackResults results)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IntegratedLoopbackResults>(PopulateResultsList), new object[] { results });
            }
            else
            {
                ListViewResults.BeginUpdate();
                ListViewResults.Items.Clear();

                ListViewResults.Items.Add(new ListViewItem(new string[] { Loc.Str("strOnuLpbkTxFrm"), results.FramesSent.ToString("n0") }));
                ListViewResults.Items.Add(new ListViewItem(new string[] { Loc.Str("strOnuLpbkRxFrm"), results.FramesRxOk.ToString("n0") }));
                ListViewResults.Items.Add(new ListViewItem(new string[] { Loc.Str("strOnuLpbkCorFrm"), results.CorruptFramesRx.ToString("n0") }));

                ListViewResults.Items.Add(new ListViewItem(new string[] { Loc.Str("strOnuLpbkMinDly"), results.MinDelay.ToString("d") + " " + Loc.Str("strUs") }));
                ListViewResults.Items.Add(new ListViewItem(new string[] { Loc.Str("strOnuLpbkMaxDly"), results.MaxDelay.ToString("d") + " " + Loc.Str("strUs") }));
                ListViewResults.Items.Add(new ListViewItem(new string[] { Loc.Str("strOnuLpbkAvgDly"), results.AverageDelay.ToString("d") + " " + Loc.Str("strUs") }));

                ListViewResults.EndUpdate();
            }
        }

        private LoopbackFlags GetOptions()
        {
            if (CheckBoxPreserveMacs.Checked)
                return LoopbackFlags.PreserveMacs;
            else
                return LoopbackFlags.None;
        }

        /// <summary>
        /// Does nothing when there is no template or the ONU is not connected.
        /// </summary>
        private void DoLoopbackTest()
        {
            if (_t != null && _t.IsConnected)
            {
                // Because integrated loopbacks are not reliable for lost frame indications, we disable retrys here.
                // We could have also made it so that it would not retry in this case, but the packet currently
                // doesn't have an indicator of packet signatures. Until the firmware supports this feature, we
                // will set the retry count to 0 when using the loopback test tool.
                int originalRetryCount = DriverSettings.maxRetryCount;
                // The driver-wide retry setting is restored after the call, so other operations
                // keep their own value.
                DriverSettings.maxRetryCount = 0;
                LoopbackPlaces place = RadioButtonMac.Checked ? LoopbackPlaces.Mac : LoopbackPlaces.Phy;
                // The payload type is fixed at Increment whatever the combo shows, since the combo
                // offers only that one entry.
                LoopbackPayloadTypes plType = LoopbackPayloadTypes.Increment;

                // Spinner decimals are cast to ushort. Their ranges, up to 65535 frames, 1500
                // bytes and VLAN 4094, all fit.
                IntegratedLoopbackResults results = _t.Olt.Functions.DoIntegratedLoopback(
                    GetTaggedLabel(),
                    place,
                    (ushort) SpinnerNumFrames.Value,
                    (ushort) SpinnerPayloadSize.Value,
                    plType,
                    (ushort) SpinnerVlan.Value,
                    GetOptions()
                    );

                // A null result leaves the previous results on screen.
                if (results != null)
                    PopulateResultsList(results);

                DriverSettings.maxRetryCount = originalRetryCount;
            }
        }

        #endregion Non-Designer Private Event Handlers

        #endregion Event Handling

        #region Private Methods

        /// <summary>
        /// Port mode needs both a link and a port selected, and link mode needs only a link. A
        /// payload type must be selected in both modes.
        /// </summary>
        private void EnableDisableTestButton()
        {
            bool enable = true;

            if (RadioButtonPort.Checked)
            {
                if (LinkSelectorComboMain.SelectedIndex < 0 || ComboBoxPort.SelectedIndex < 0)
                {
                    enable = false;
                }
            }
            else
            {
                if (LinkSelectorComboMain.SelectedIndex < 0)
                {
                    enable = false;
                }
            }

            if (ComboBoxPayloadType.SelectedIndex < 0)
            {
                enable = false;
            }

            ButtonTest.Enabled = enable;
        }

        #endregion Private Methods

        private void LinkSelectorComboMain_LinksChanged(object sender, EventArgs e)
        {
            EnableDisableTestButton();
        }

        private void LinkSelectorComboMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableTestButton();
        }
    }
}
