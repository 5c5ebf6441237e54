/*
 * Offers two buttons that ask the ONU template's Functions to enable or disable user traffic, and
 * shows the last operation and its result. A click posts DoEnableDisable through PostActionDesired
 * with the desired state. DoEnableDisable does nothing unless a template is set and reports itself
 * connected. The panel has nothing to apply or revert and declares that it edits no template.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels
{
	/// <summary>
	/// OnuUserTrafficPanel provides access to the OnuFunctions.EnableUserTraffic/DisableUserTraffic functions.
	/// </summary>
	public class OnuUserTrafficPanel : TemplatedControl
	{
		#region Member Variables
		// Controls
		private GroupBox GroupBoxMain;
		private Button ButtonEnable;
		private Button ButtonDisable;
		private Label LabelNote;
		private Label LabelLastOpLabel;
		private Label LabelLastOpType;
		private Label LabelLastOpStatus;

		// Components
		private OnuTemplate _t;
		private System.ComponentModel.IContainer components =null;
		#endregion

		#region Construction/Destruction
		public OnuUserTrafficPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Controls are not built here; FinishConstruction creates them.
		/// </summary>
		public OnuUserTrafficPanel(OnuTemplate pTemplate)
		{
			_t=pTemplate;
		}

		public override void FinishConstruction()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing) {
				if(components!=null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region GUI Initialization
		private void InitializeComponent()
		{
			this.GroupBoxMain = new System.Windows.Forms.GroupBox();
			this.LabelLastOpStatus = new System.Windows.Forms.Label();
			this.LabelLastOpType = new System.Windows.Forms.Label();
			this.LabelLastOpLabel = new System.Windows.Forms.Label();
			this.LabelNote = new System.Windows.Forms.Label();
			this.ButtonDisable = new System.Windows.Forms.Button();
			this.ButtonEnable = new System.Windows.Forms.Button();
			this.GroupBoxMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroupBoxMain
			// 
			this.GroupBoxMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.GroupBoxMain.Controls.Add(this.LabelLastOpStatus);
			this.GroupBoxMain.Controls.Add(this.LabelLastOpType);
			this.GroupBoxMain.Controls.Add(this.LabelLastOpLabel);
			this.GroupBoxMain.Controls.Add(this.LabelNote);
			this.GroupBoxMain.Controls.Add(this.ButtonDisable);
			this.GroupBoxMain.Controls.Add(this.ButtonEnable);
			this.GroupBoxMain.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxMain.Location = new System.Drawing.Point(8, 8);
			this.GroupBoxMain.Name = "GroupBoxMain";
			this.GroupBoxMain.Size = new System.Drawing.Size(480, 120);
			this.GroupBoxMain.TabIndex = 0;
			this.GroupBoxMain.TabStop = false;
			this.GroupBoxMain.Text = "{strOnuUsrTrfcGrp}";
			// 
			// LabelLastOpStatus
			// 
			this.LabelLastOpStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.LabelLastOpStatus.Location = new System.Drawing.Point(248, 88);
			this.LabelLastOpStatus.Name = "LabelLastOpStatus";
			this.LabelLastOpStatus.Size = new System.Drawing.Size(112, 20);
			this.LabelLastOpStatus.TabIndex = 4;
			this.LabelLastOpStatus.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// LabelLastOpType
			// 
			this.LabelLastOpType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
			this.LabelLastOpType.Location = new System.Drawing.Point(96, 88);
			this.LabelLastOpType.Name = "LabelLastOpType";
			this.LabelLastOpType.Size = new System.Drawing.Size(152, 20);
			this.LabelLastOpType.TabIndex = 3;
			this.LabelLastOpType.Text = "{strOnuUsrTrfcNone}";
			this.LabelLastOpType.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// LabelLastOpLabel
			// 
			this.LabelLastOpLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.LabelLastOpLabel.Location = new System.Drawing.Point(8, 88);
			this.LabelLastOpLabel.Name = "LabelLastOpLabel";
			this.LabelLastOpLabel.Size = new System.Drawing.Size(88, 20);
			this.LabelLastOpLabel.TabIndex = 2;
			this.LabelLastOpLabel.Text = "{strOnuUsrTrfcLast}:";
			this.LabelLastOpLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// LabelNote
			// 
			this.LabelNote.Location = new System.Drawing.Point(8, 16);
			this.LabelNote.Name = "LabelNote";
			this.LabelNote.Size = new System.Drawing.Size(440, 28);
			this.LabelNote.TabIndex = 0;
			this.LabelNote.Text = "{strOnuUsrTrfcNote}";
			this.LabelNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ButtonDisable
			// 
			this.ButtonDisable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonDisable.Location = new System.Drawing.Point(176, 56);
			this.ButtonDisable.Name = "ButtonDisable";
			this.ButtonDisable.Size = new System.Drawing.Size(160, 23);
			this.ButtonDisable.TabIndex = 1;
			this.ButtonDisable.Text = "{strOnuUsrTrfcDis}";
			this.ButtonDisable.Click += new System.EventHandler(this.ButtonDisable_Click);
			// 
			// ButtonEnable
			// 
			this.ButtonEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonEnable.Location = new System.Drawing.Point(8, 56);
			this.ButtonEnable.Name = "ButtonEnable";
			this.ButtonEnable.Size = new System.Drawing.Size(160, 23);
			this.ButtonEnable.TabIndex = 0;
			this.ButtonEnable.Text = "{strOnuUsrTrfcEn}";
			this.ButtonEnable.Click += new System.EventHandler(this.ButtonEnable_Click);
			// 
			// OnuUserTrafficPanel
			// 
			this.Controls.Add(this.GroupBoxMain);
			this.DockPadding.All = 4;
			this.Name = "OnuUserTrafficPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.GroupBoxMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Overrides
		public override bool CanApply { get { return false; } }

		public override bool CanRevert { get { return false; } }

		public override PcHostGui.Templates.DeviceTemplate Template
		{
			// A non-null value of another template type is ignored and the previous template is
			// kept.
			get { return _t; } set { if (value==null || value is OnuTemplate) _t=value as OnuTemplate; }
		}

		public override bool CanEditTemplate(Template pTemplate) { return false; }
		#endregion

		#region Gui Responders
		/// <summary>
		/// Both buttons route to DoEnableDisable and differ only in the final argument: true for
		/// enable, false for disable.
		/// </summary>
		private void ButtonEnable_Click(object pSender, EventArgs e) { PostActionDesired<bool>(true,new Action<bool>(DoEnableDisable),true); }
		private void ButtonDisable_Click(object pSender, EventArgs e) { PostActionDesired<bool>(true,new Action<bool>(DoEnableDisable),false); }
		private void DoEnableDisable(bool pEnable)
		{
			if (_t!=null && _t.IsConnected) {
				// The boolean returned by the device call decides which localized status string is
				// shown.
				bool b = pEnable ? _t.Functions.EnableUserTraffic() : _t.Functions.DisableUserTraffic();
				// Reuses the clicked button's caption as the operation name, so it matches the
				// localized button text.
				LabelLastOpType.Text =  pEnable ? ButtonEnable.Text : ButtonDisable.Text ;
				LabelLastOpStatus.Text = b ? Loc.Str("strOnuUsrTrfcSucc") : Loc.Str("strOnuUsrTrfcNotSucc");
			}
		}
		#endregion
	}
}
