/*
 * Lets the user edit a link bridging-mode template through a mode drop-down, an entry-limit
 * spinner and a stack of docked sub-panels, one for each group of modes. User edits are written
 * straight into the template. RevertWidgets marshals a refresh to the GUI thread. That refresh
 * copies the template back into the widgets, shows the sub-panel for the current mode, hides the
 * rest and hands the shown one the template. A flag raised during the refresh stops the change
 * handlers from writing widget values back while code sets them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using SharedControls;

namespace PcHostGui.Panels.Link_Panels
{
	/// <summary>
	/// Contains the controls that deal with the link bridging mode settings
	/// </summary>
	public class LinkBridgingPanel : TemplatedControl
	{		
		/// <summary>
		/// Unlike the parameterless constructor, this one does not build the widgets, so
		/// FinishConstruction must run before any widget is touched.
		/// </summary>
		public LinkBridgingPanel(LinkBridgingModeTemplate pTemplate) : base()
		{
			this._t = pTemplate;
		}
		public override void FinishConstruction()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds the widgets at once with no template; until Template is set, the handlers and
		/// RevertWidgets do nothing.
		/// </summary>
		public LinkBridgingPanel()
		{
			InitializeComponent();
		}
		
		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.LabelMode = new System.Windows.Forms.Label();
			this.ComboBoxBridgeMode = new System.Windows.Forms.ComboBox();
			this.LabelEntryLimit = new System.Windows.Forms.Label();
			this.SpinnerEntryLimit = new SharedControls.SpinnerWithUnits();
			this.PanelMain = new System.Windows.Forms.Panel();
			this.StandardVlanPanelMain = new PcHostGui.Panels.Link_Panels.Bridging.StandardVlanPanel();
			this.CrossConnectPanelMain = new PcHostGui.Panels.Link_Panels.Bridging.CrossConnectPanel();
			this.TranslatedVlanPanelMain = new PcHostGui.Panels.Link_Panels.Bridging.TranslatedVlanPanel();
			this.TransparentVlanPanelMain = new PcHostGui.Panels.Link_Panels.Bridging.TransparentVlanPanel();
			this.PriorityVlanPanelMain = new PcHostGui.Panels.Link_Panels.Bridging.PriorityVlanPanel();
			this.PanelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// LabelMode
			// 
			this.LabelMode.Location = new System.Drawing.Point(4, 4);
			this.LabelMode.Name = "LabelMode";
			this.LabelMode.Size = new System.Drawing.Size(88, 20);
			this.LabelMode.TabIndex = 3;
			this.LabelMode.Text = "{strLnkBrdgModeLbl}:";
			this.LabelMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxBridgeMode
			// 
			this.ComboBoxBridgeMode.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.ComboBoxBridgeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxBridgeMode.Items.AddRange(new object[] {
																	"{strLnkBrdgMode0}",
																	"{strLnkBrdgMode1}",
																	"{strLnkBrdgMode2}",
																	"{strLnkBrdgMode3}",
																	"{strLnkBrdgMode4}",
																	"{strLnkBrdgMode5}",
																	"{strLnkBrdgMode6}",
																	"{strLnkBrdgMode7}",
																	"{strLnkBrdgMode8}",
																	"{strLnkBrdgMode9}",
																	"{strLnkBrdgMode10}",
																	"{strLnkBrdgMode11}",
																	"{strLnkBrdgMode12}",
																	"{strLnkBrdgMode13}",
																	"{strLnkBrdgMode14}",
																	"{strLnkBrdgMode15}"});
			this.ComboBoxBridgeMode.Location = new System.Drawing.Point(88, 4);
			this.ComboBoxBridgeMode.Name = "ComboBoxBridgeMode";
			this.ComboBoxBridgeMode.Size = new System.Drawing.Size(224, 21);
			this.ComboBoxBridgeMode.TabIndex = 4;
			this.ComboBoxBridgeMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxBridgeMode_SelectedIndexChanged);
			// 
			// LabelEntryLimit
			// 
			this.LabelEntryLimit.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
			this.LabelEntryLimit.Location = new System.Drawing.Point(324, 4);
			this.LabelEntryLimit.Name = "LabelEntryLimit";
			this.LabelEntryLimit.Size = new System.Drawing.Size(80, 20);
			this.LabelEntryLimit.TabIndex = 5;
			this.LabelEntryLimit.Text = "{strLnkBrdgEntLmt}:";
			this.LabelEntryLimit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerEntryLimit
			// 
			this.SpinnerEntryLimit.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
			this.SpinnerEntryLimit.Location = new System.Drawing.Point(388, 4);
			this.SpinnerEntryLimit.Maximum = new System.Decimal(new int[] {
																			  4095,
																			  0,
																			  0,
																			  0});
			this.SpinnerEntryLimit.Minimum = System.Decimal.Zero;
			this.SpinnerEntryLimit.Multiplier = new System.Decimal(new int[] {
																				 10,
																				 0,
																				 0,
																				 65536});
			this.SpinnerEntryLimit.Name = "SpinnerEntryLimit";
			this.SpinnerEntryLimit.Size = new System.Drawing.Size(104, 20);
			this.SpinnerEntryLimit.TabIndex = 6;
			this.SpinnerEntryLimit.UnitsLabelWidth = 0;
			this.SpinnerEntryLimit.Value = System.Decimal.Zero;
			this.SpinnerEntryLimit.ValueChanged += new System.EventHandler(this.SpinnerEntryLimit_ValueChanged);
			// 
			// PanelMain
			// 
			this.PanelMain.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.PanelMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.PriorityVlanPanelMain,
																					this.TransparentVlanPanelMain,
																					this.TranslatedVlanPanelMain,
																					this.CrossConnectPanelMain,
																					this.StandardVlanPanelMain});
			this.PanelMain.Location = new System.Drawing.Point(4, 28);
			this.PanelMain.Name = "PanelMain";
			this.PanelMain.Size = new System.Drawing.Size(488, 292);
			this.PanelMain.TabIndex = 7;
			// 
			// StandardVlanPanelMain
			// 
			this.StandardVlanPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.StandardVlanPanelMain.ListVisible = false;
			this.StandardVlanPanelMain.Location = new System.Drawing.Point(0, 0);
			this.StandardVlanPanelMain.Name = "StandardVlanPanelMain";
			this.StandardVlanPanelMain.Size = new System.Drawing.Size(488, 292);
			this.StandardVlanPanelMain.TabIndex = 0;
			this.StandardVlanPanelMain.Template = null;
			this.StandardVlanPanelMain.Visible = false;
			// 
			// CrossConnectPanelMain
			// 
			this.CrossConnectPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CrossConnectPanelMain.Location = new System.Drawing.Point(0, 0);
			this.CrossConnectPanelMain.Name = "CrossConnectPanelMain";
			this.CrossConnectPanelMain.Size = new System.Drawing.Size(488, 292);
			this.CrossConnectPanelMain.StateMan = null;
			this.CrossConnectPanelMain.TabIndex = 1;
			this.CrossConnectPanelMain.Template = null;
			this.CrossConnectPanelMain.Visible = false;
			// 
			// TranslatedVlanPanelMain
			// 
			this.TranslatedVlanPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TranslatedVlanPanelMain.ListVisible = true;
			this.TranslatedVlanPanelMain.Location = new System.Drawing.Point(0, 0);
			this.TranslatedVlanPanelMain.Name = "TranslatedVlanPanelMain";
			this.TranslatedVlanPanelMain.Size = new System.Drawing.Size(488, 292);
			this.TranslatedVlanPanelMain.TabIndex = 2;
			this.TranslatedVlanPanelMain.Template = null;
			this.TranslatedVlanPanelMain.Visible = false;
			// 
			// TransparentVlanPanelMain
			// 
			this.TransparentVlanPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TransparentVlanPanelMain.ListVisible = true;
			this.TransparentVlanPanelMain.Location = new System.Drawing.Point(0, 0);
			this.TransparentVlanPanelMain.Name = "TransparentVlanPanelMain";
			this.TransparentVlanPanelMain.Size = new System.Drawing.Size(488, 292);
			this.TransparentVlanPanelMain.TabIndex = 3;
			this.TransparentVlanPanelMain.Template = null;
			this.TransparentVlanPanelMain.Visible = false;
			// 
			// PriorityVlanPanelMain
			// 
			this.PriorityVlanPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PriorityVlanPanelMain.ListVisible = false;
			this.PriorityVlanPanelMain.Location = new System.Drawing.Point(0, 0);
			this.PriorityVlanPanelMain.Name = "PriorityVlanPanelMain";
			this.PriorityVlanPanelMain.Size = new System.Drawing.Size(488, 292);
			this.PriorityVlanPanelMain.TabIndex = 4;
			this.PriorityVlanPanelMain.Template = null;
			this.PriorityVlanPanelMain.Visible = false;
			this.PriorityVlanPanelMain.VlanSelectVisible = true;
			// 
			// LinkBridgingPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.PanelMain,
																		  this.SpinnerEntryLimit,
																		  this.LabelEntryLimit,
																		  this.ComboBoxBridgeMode,
																		  this.LabelMode});
			this.Name = "LinkBridgingPanel";
			this.Size = new System.Drawing.Size(496, 324);
			this.PanelMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region TemplatedPanel members
		//---------------------------------------------
		// TemplatedPanel members
		//---------------------------------------------
		public override bool CanApply
		{
			get{return true;}
		}
		public override bool CanRevert
		{
			get{return true;}
		}
		
		public override DeviceTemplate Template
		{
			get{return this._t;}
			set
			{
				// Any other template type is silently ignored, which leaves the current template
				// in place; null clears it.
				if (value == null || value is LinkBridgingModeTemplate)
				{
					this._t = value as LinkBridgingModeTemplate;
				}
			}
		}
		public override bool CanEditTemplate(Template pTemplate)
		{
			return (pTemplate is LinkBridgingModeTemplate);
		}
		public override void RevertWidgets()
		{
			if(this._t == null)
				return;

			// Invoke blocks the caller until the GUI thread has run the refresh, so the widgets
			// are current when this returns.
			Invoke(new MethodInvoker(RevertWidgetsGui));	// Marshal this update to GUI thread.
		}
		#endregion
		
		private void RevertWidgetsGui()
		{
			// Suspend Events
			this._suspendEvents = true;

			this.SpinnerEntryLimit.Value = this._t.EntryLimit;
			
			// The drop-down's sixteen items are assumed to be in enum order, so the mode's numeric
			// value is its item index. A value outside 0–15 leaves the current selection
			// unchanged.
			int index = (int)this._t.BridgeMode;
			if(index >= 0 && index < this.ComboBoxBridgeMode.Items.Count)
			{
				this.ComboBoxBridgeMode.SelectedIndex = index;
			}

			Control controlToShow = null;
			// Modes not listed here take the default branch, so no sub-panel is chosen and the
			// loop below hides every one of them.
			switch(this._t.BridgeMode)
			{
				default:
					break;
				case BridgingModes.DedicatedSingle:
				case BridgingModes.DedicatedDouble:
				case BridgingModes.PriorityCopySingle:
				case BridgingModes.PriorityCopyDouble:
					// The same standard VLAN panel serves both the dedicated and the shared modes;
					// only its list visibility differs.
					this.StandardVlanPanelMain.ListVisible = false;
					controlToShow = this.StandardVlanPanelMain;
					break;
				case BridgingModes.Shared:
				case BridgingModes.PriorityCopyShared:
					this.StandardVlanPanelMain.ListVisible = true;
					controlToShow = this.StandardVlanPanelMain;
					break;
				case BridgingModes.Transparent:
				case BridgingModes.TransparentSharedWithBroadcast:
					controlToShow = this.TransparentVlanPanelMain;
					break;
				case BridgingModes.Translated:
					controlToShow = this.TranslatedVlanPanelMain;
					break;
				case BridgingModes.LinkCrossConnect:
					controlToShow = this.CrossConnectPanelMain;
					break;
				case BridgingModes.Prioritized:
				case BridgingModes.PrioritySimpleBridged:
					this.PriorityVlanPanelMain.ListVisible = false;
					this.PriorityVlanPanelMain.VlanSelectVisible = true;
					controlToShow = this.PriorityVlanPanelMain;
					break;
				case BridgingModes.PriorityShared:
				case BridgingModes.TransparentPriorityShared:
				case BridgingModes.DoubleTagShared:
					this.PriorityVlanPanelMain.ListVisible = true;
					this.PriorityVlanPanelMain.VlanSelectVisible = true;
					controlToShow = this.PriorityVlanPanelMain;
					break;
			}

			if(controlToShow != null)
			{
				controlToShow.BringToFront();
				controlToShow.Visible = true;
			}
			
			// Hide All other Controls except the one we want to show.
			foreach(Control c in this.PanelMain.Controls)
			{
				// The chosen panel was brought to front and shown first. Every other child of
				// PanelMain is then hidden, so at most one sub-panel is visible.
				if(c != controlToShow)
					c.Visible = false;
			}


			// Refresh Panels
			if(controlToShow == this.StandardVlanPanelMain)
			{
				// Only the visible sub-panel receives the template and is refreshed, so hidden
				// panels may hold stale data.
				this.StandardVlanPanelMain.Template = this._t;
				this.StandardVlanPanelMain.RefreshControl();
				this.StandardVlanPanelMain.RefreshList();
			}

			if(controlToShow == this.CrossConnectPanelMain)
			{
				this.CrossConnectPanelMain.Template = this._t;
				// The cross-connect panel is the only one that also needs this panel's state
				// manager.
				this.CrossConnectPanelMain.StateMan = this.StateManager;
				this.CrossConnectPanelMain.RefreshControl();
			}

			if(controlToShow == this.TranslatedVlanPanelMain)
			{
				this.TranslatedVlanPanelMain.Template = this._t;
				this.TranslatedVlanPanelMain.RefreshControl();
			}

			if(controlToShow == this.TransparentVlanPanelMain)
			{
				this.TransparentVlanPanelMain.Template = this._t;
				this.TransparentVlanPanelMain.RefreshControl();
			}
			if(controlToShow == this.PriorityVlanPanelMain)
			{
				this.PriorityVlanPanelMain.Template = this._t;
				this.PriorityVlanPanelMain.RefreshControl();
				this.PriorityVlanPanelMain.RefreshList();
			}

			// Un-Suspend Events
			this._suspendEvents = false;
		}
		
		public override void StartPolling()
		{
			base.StartPolling ();
			// A revert happens only when the template has been changed since it was last loaded,
			// so unchanged widgets are left as they are.
			if(this._t != null && this._t.Dirty == true)
			{
				this.DoRevert();
			}
		}
		public override void DoApply()
		{
			base.DoApply();
			// After the base apply, the widgets are reloaded from the template.
			this.DoRevert();
		}

		#region Events
		
		private void ComboBoxBridgeMode_SelectedIndexChanged(object pSender, System.EventArgs e)
		{
			if(this._suspendEvents)
				return;

			if(this._t != null)
			{
				// Reset the VLAN lists.
				this._t.VlanTags = new List<ushort>();
				this._t.TranslatedVlanTags = new List<ushort>();
				this._t.PriVlanSet = false;
				this._t.CrossConnected = false;

				// RevertWidgets then shows the matching sub-panel. Setting the selection again
				// inside that refresh does not re-enter here, because events are suspended.
				this._t.BridgeMode = (BridgingModes)this.ComboBoxBridgeMode.SelectedIndex;
				
				// Show the sub-panels of this bridge mode.
				this.RevertWidgets();
			}
		}

		private void SpinnerEntryLimit_ValueChanged(object sender, System.EventArgs e)
		{
			if(this._suspendEvents)
				return;

			if(this._t != null)
			{
				// The spinner's maximum of 4095 keeps the value inside ushort range. A fractional
				// part is dropped by the cast; for example, 12.7 becomes 12.
				this._t.EntryLimit = (ushort)this.SpinnerEntryLimit.Value;
			}		
		}

		#endregion
		#region Members
		/// <summary>
		/// Starts null and stays null until the template constructor runs or a matching template is
		/// assigned; every handler checks for null first.
		/// </summary>
		private LinkBridgingModeTemplate _t = null;

		private System.Windows.Forms.Label LabelMode;
		private System.Windows.Forms.Label LabelEntryLimit;
		private SharedControls.SpinnerWithUnits SpinnerEntryLimit;

		private System.Windows.Forms.Panel PanelMain;
		private System.Windows.Forms.ComboBox ComboBoxBridgeMode;
		private PcHostGui.Panels.Link_Panels.Bridging.StandardVlanPanel StandardVlanPanelMain;
		private PcHostGui.Panels.Link_Panels.Bridging.CrossConnectPanel CrossConnectPanelMain;
		private PcHostGui.Panels.Link_Panels.Bridging.TranslatedVlanPanel TranslatedVlanPanelMain;
		private PcHostGui.Panels.Link_Panels.Bridging.TransparentVlanPanel TransparentVlanPanelMain;
		private PcHostGui.Panels.Link_Panels.Bridging.PriorityVlanPanel PriorityVlanPanelMain;

		/// <summary>
		/// This variable is used to determine whether or not we should ignore events... 
		/// It's hard to guard every event generated with a conditional, but some events should be
		/// ignored - like when you use code to change a combo box instead of the GUI.
		/// </summary>
		private bool _suspendEvents = false;
		
		#endregion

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

		private System.ComponentModel.Container components = null;
	}
}
