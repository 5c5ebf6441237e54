using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui;
using PcHostGui.Panels.Link_Panels;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Localization;

using Utilities;

namespace PcHostGui.Panels.OLT_Panels
{
	/// <summary>
	/// Summary description for OltBridgingPanel.
	/// </summary>
	public class OltBridgingPanel : TemplatedControl
	{
        private LinkSelectorCombo LinkSelectorComboMain;
        private System.Windows.Forms.Label LabelLink;
        private PcHostGui.Panels.Link_Panels.LinkBridgingPanel BridgingPanelMain;
        private System.Windows.Forms.Panel PanelMain;
        
        private OltTemplate _t;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor without a backing template.
        /// </summary>
        public OltBridgingPanel()
            : base()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }


		/// <summary>
		/// Constructor for OltBridgingPanel.
		/// </summary>
		/// <param name="pTemplate"></param>
		public OltBridgingPanel(OltTemplate pTemplate)
		{
			// Only stores the template; the widgets are created later in FinishConstruction, so
			// they stay null until that runs.
			_t = pTemplate;
		}


        public override void FinishConstruction() 
        {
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
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LinkSelectorComboMain = new LinkSelectorCombo();
            this.LabelLink = new System.Windows.Forms.Label();
            this.BridgingPanelMain = new PcHostGui.Panels.Link_Panels.LinkBridgingPanel();
            this.PanelMain = new System.Windows.Forms.Panel();
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // LinkSelectorComboMain
            // 
            this.LinkSelectorComboMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LinkSelectorComboMain.LimitToOnus = null;
            this.LinkSelectorComboMain.Location = new System.Drawing.Point(76, 4);
            this.LinkSelectorComboMain.Name = "LinkSelectorComboMain";
            this.LinkSelectorComboMain.SelectedMac = null;
            this.LinkSelectorComboMain.Size = new System.Drawing.Size(144, 21);
            this.LinkSelectorComboMain.StateManager = null;
            this.LinkSelectorComboMain.TabIndex = 0;
            this.LinkSelectorComboMain.SelectedIndexChanged += new System.EventHandler(this.LinkSelectorComboMain_SelectedIndexChanged);
            // 
            // LabelLink
            // 
            this.LabelLink.Location = new System.Drawing.Point(4, 4);
            this.LabelLink.Name = "LabelLink";
            this.LabelLink.Size = new System.Drawing.Size(72, 20);
            this.LabelLink.TabIndex = 4;
            this.LabelLink.Text = "{strOltBrdgPnlSel}:";
            this.LabelLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BridgingPanelMain
            // 
            this.BridgingPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BridgingPanelMain.Location = new System.Drawing.Point(0, 0);
            this.BridgingPanelMain.Name = "BridgingPanelMain";
            this.BridgingPanelMain.Size = new System.Drawing.Size(496, 324);
            this.BridgingPanelMain.StateManager = null;
            this.BridgingPanelMain.TabIndex = 0;
            this.BridgingPanelMain.Template = null;
            // 
            // PanelMain
            // 
            this.PanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelMain.BackColor = System.Drawing.SystemColors.Control;
            this.PanelMain.Controls.Add(this.BridgingPanelMain);
            this.PanelMain.Enabled = false;
            this.PanelMain.Location = new System.Drawing.Point(0, 28);
            this.PanelMain.Name = "PanelMain";
            this.PanelMain.Size = new System.Drawing.Size(496, 324);
            this.PanelMain.TabIndex = 5;
            // 
            // OltBridgingPanel
            // 
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.PanelMain);
            this.Controls.Add(this.LabelLink);
            this.Controls.Add(this.LinkSelectorComboMain);
            this.DockPadding.All = 4;
            this.Name = "OltBridgingPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.PanelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


		/// <summary>
		/// Readonly property indicating whether this TemplatedControl has 
		/// user-editable settings.
		/// </summary>
		public override bool CanApply
		{
			get { return true; }
		}


		/// <summary>
		/// Readonly property indicating whether this TemplatedControl can
		/// revert settings to their previously-saved values when instructed to 
		/// do so.
		/// </summary>
		public override bool CanRevert
		{
			get { return true; }  // Set to false if pane is static
		}


		/// <summary>
		/// Property connecting the DeviceTemplate that backs this TemplatedControl.
		/// </summary>
		public override DeviceTemplate Template
		{
			// Assignments are ignored, so the backing template is always the one given to the
			// constructor.
			set { }
			get { return _t; }
		}


		/// <summary>
		/// Method used to determine if a given Template type is compatible with
		/// this TemplatedControl.
		/// </summary>
		/// <param name="pTemplate">
		/// The template to be evaluated.  Can be assumed to NOT be null.
		/// </param>
		public override bool CanEditTemplate(Template pTemplate)
		{
			// This panel never claims any template type as editable.
			return false;
		}


		/// <summary>
		/// Called by StateManager to tell this Panel to commence
		/// polling.  The TemplatePanel is expected to set up a TimerTemplate,
		/// for example.
		/// 
		/// This method is also a good place to connect events that result in
		/// immediate polling.
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling();

            // A null StateManager on the combo marks the first StartPolling. Selecting index 0
            // raises SelectedIndexChanged, which binds and starts the bridging panel, so the else
            // branch only covers later starts. With no items, PanelMain stays disabled.
            if(LinkSelectorComboMain.StateManager == null)
            {
                LinkSelectorComboMain.StateManager = StateManager;
                
                if(LinkSelectorComboMain.Items.Count > 0)
                    LinkSelectorComboMain.SelectedIndex = 0;
			}
            else if(PanelMain.Enabled)
            {
                BridgingPanelMain.StartPolling();
            }
		}


		/// <summary>
		/// Called by StateManager to inform this component that polling should
		/// be suspended, but that it will be resumed.  It is a good place
		/// to halt TimerTemplate authorizations.
		/// </summary>
		public override void StopPolling()
		{
			base.StopPolling();

            // PanelMain.Enabled is true only while BridgingPanelMain holds a link template, so it
            // gates every call passed on to the inner panel.
            if(PanelMain.Enabled)
            {
                BridgingPanelMain.StopPolling();
            }
        }


		/// <summary>
		/// This method is expected to read the current state of the
		/// templates and use it to set the values of the UI widgets.
		/// </summary>
		public override void DoRevert()
		{
            if(PanelMain.Enabled)
            {
                BridgingPanelMain.DoRevert();
            }
		}


		/// <summary>
		/// Called by StateManager after an APPLY operation, this method
		/// can be overridden to get any info from representational templates
		/// out of the backing device templates.
		/// </summary>
		public override void DoApply()
		{
            if(PanelMain.Enabled)
            {
                BridgingPanelMain.DoApply();
            }
		}


		/// <summary>
		/// When called, this method is expected to read the Template and use
		/// it to update the state of its widgets to match the Template.
		/// </summary>
		public override void RevertWidgets() 
		{
			base.RevertWidgets();

            if(PanelMain.Enabled)
            {
                BridgingPanelMain.RevertWidgets();
            }
		}


        /// <summary>
        /// The link selector changed.  Get the appropriate bridging template
        /// from the _t field and hand it to the panel.
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="e"></param>
        private void LinkSelectorComboMain_SelectedIndexChanged(object pSender, EventArgs e)
        {
            if(_t != null)
            {
                // Detach from the previous link's template first, otherwise its changes would keep
                // refreshing the panel after another link is selected.
                if(BridgingPanelMain.Template != null)
                {
                    BridgingPanelMain.Template.ChangeSignaled -= new EventHandler(TemplateChangeSignaled);
                }
            
                
                MacAddress macAddress = LinkSelectorComboMain.SelectedMac;

                LinkTemplate t = _t.FindLink(macAddress);

                
                // FindLink can return null when no link matches the selected MAC.
                if(t != null)
                {
                    // Polling stops before StateManager and Template are swapped, and restarts
                    // only after the new template is subscribed and the panel enabled.
                    BridgingPanelMain.StopPolling();

                    BridgingPanelMain.StateManager = StateManager;
                    BridgingPanelMain.Template = t.BridgingMode;

                    BridgingPanelMain.Template.ChangeSignaled += new EventHandler(TemplateChangeSignaled);

                    PanelMain.Enabled = true;

                    BridgingPanelMain.StartPolling();
                    BridgingPanelMain.RevertWidgets();

                    return;
                }

                // No matching link: the inner panel is stopped and left without a template before
                // falling through to disable it.
                BridgingPanelMain.StopPolling();
                BridgingPanelMain.Template = null;
            }
            
            // Also reached when _t is null, in which case the inner panel's template and polling
            // are left as they were.
            PanelMain.Enabled = false;
        }


        /// <summary>
        /// This is signaled by the bridging template...
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="e"></param>
        private void TemplateChangeSignaled(object pSender, EventArgs e)
        {
            // A change can be signaled before this control has a window handle; the refresh is
            // skipped until one exists.
            if(IsHandleCreated)
            {
                BridgingPanelMain.RevertWidgets();
            }
        }
	}
}
