/*
 * Lets the user edit the Option82Data bytes of a LinkDhcpTemplate in a byte-string box, and shows
 * whether any bytes are set. RevertWidgets loads the template's bytes into the box on the UI
 * thread while _suspendEvents is set. The box's TextChanged handler copies edits back into the
 * template. When the panel is built with a template, its widgets exist only after
 * FinishConstruction runs InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using Utilities;

namespace PcHostGui.Panels.Link_Panels
{
    /// <summary>
    /// Provides the widgets for interacting with a LinkDhcpTemplate.
    /// </summary>
    public class LinkDhcpPanel : TemplatedControl
    {
        #region " Variables "

        /// <summary>
        /// Null until a template is supplied; the text handler dereferences it once events are not
        /// suppressed and a template is set.
        /// </summary>
        private Templates.Link_Templates.LinkDhcpTemplate _t = null;
        /// <summary>
        /// Set by RevertWidgetsGui while it fills the box, so the TextChanged that this raises is
        /// not written back into the template.
        /// </summary>
        private bool _suspendEvents = false;

        #endregion

        #region " Windows Form Designer generated code "

        private System.Windows.Forms.Label LabelTop;
        private System.Windows.Forms.Label LabelStatusSpecifier;
        private System.Windows.Forms.Label LabelStatus;
        private SharedControls.ByteStringBox ByteStringBoxMain;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.ByteStringBoxMain = new SharedControls.ByteStringBox();
			this.LabelTop = new System.Windows.Forms.Label();
			this.LabelStatusSpecifier = new System.Windows.Forms.Label();
			this.LabelStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ByteStringBoxMain
			// 
			this.ByteStringBoxMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.ByteStringBoxMain.Location = new System.Drawing.Point(8, 32);
			this.ByteStringBoxMain.Name = "ByteStringBoxMain";
			this.ByteStringBoxMain.Size = new System.Drawing.Size(472, 20);
			this.ByteStringBoxMain.TabIndex = 0;
			this.ByteStringBoxMain.Text = "";
			this.ByteStringBoxMain.Value = new Byte[0];
			this.ByteStringBoxMain.TextChanged += new System.EventHandler(this.ByteStringBoxMain_TextChanged);
			// 
			// LabelTop
			// 
			this.LabelTop.Location = new System.Drawing.Point(8, 8);
			this.LabelTop.Name = "LabelTop";
			this.LabelTop.Size = new System.Drawing.Size(296, 20);
			this.LabelTop.TabIndex = 0;
			this.LabelTop.Text = "{strLnkDhcpPnlLbl}:";
			this.LabelTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelStatusSpecifier
			// 
			this.LabelStatusSpecifier.Location = new System.Drawing.Point(16, 56);
			this.LabelStatusSpecifier.Name = "LabelStatusSpecifier";
			this.LabelStatusSpecifier.Size = new System.Drawing.Size(184, 20);
			this.LabelStatusSpecifier.TabIndex = 0;
			this.LabelStatusSpecifier.Text = "{strLnkDhcpPnlStatus}:";
			this.LabelStatusSpecifier.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelStatus
			// 
			this.LabelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelStatus.Location = new System.Drawing.Point(200, 56);
			this.LabelStatus.Name = "LabelStatus";
			this.LabelStatus.Size = new System.Drawing.Size(72, 20);
			this.LabelStatus.TabIndex = 0;
			this.LabelStatus.Text = "{strDisabled}";
			this.LabelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LinkDhcpPanel
			// 
			this.Controls.Add(this.LabelStatus);
			this.Controls.Add(this.LabelStatusSpecifier);
			this.Controls.Add(this.LabelTop);
			this.Controls.Add(this.ByteStringBoxMain);
			this.Name = "LinkDhcpPanel";
			this.Size = new System.Drawing.Size(496, 324);
			this.ResumeLayout(false);
		}
		#endregion

		#region " Constructors "

        public LinkDhcpPanel()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Stores the template but creates no widgets, so FinishConstruction must run before
        /// RevertWidgets or any event can touch the controls.
        /// </summary>
        public LinkDhcpPanel(LinkDhcpTemplate pTemplate)
        {
            _t = pTemplate;
        }

        #endregion

        #region " Methods "

        /// <summary>
        /// Called once all of the widgets on this panel have been placed on
        /// a form.
        /// </summary>
        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        #endregion

        #region " Properties "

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
            set
            {
                // A template of any other type is ignored and leaves _t unchanged, while null
                // clears it; CanEditTemplate uses the same type test.
                if (value == null || value is Templates.Link_Templates.LinkDhcpTemplate)
                    _t = value as Templates.Link_Templates.LinkDhcpTemplate;
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return pTemplate is Templates.Link_Templates.LinkDhcpTemplate;
        }

        /// <summary>
        /// Revert all of the widgets on the screen to their original state.
        /// </summary>
        public override void RevertWidgets()
        {
            if (_t == null) return;

            // Control.Invoke runs the load synchronously on the thread that owns the control, so
            // callers on other threads are fine, but the control's handle must already exist.
            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        private void RevertWidgetsGui()
        {
            _suspendEvents = true;

            // The resulting TextChanged only refreshes the status label, because the flag is still
            // set.
            this.ByteStringBoxMain.Value = _t.Option82Data.ToArray();

            _suspendEvents = false;
        }

        public override void StartPolling()
        {
            base.StartPolling();
            if (_t != null && _t.Dirty)
                DoRevert();
        }

        public override void DoApply()
        {
            base.DoApply();
            DoRevert();
        }

        private void ByteStringBoxMain_TextChanged(object pSender, EventArgs e)
        {
            // This runs before the suspend check so the label also follows values loaded by a
            // revert: empty text shows strDisabled, and anything else shows strEnabled.
            LabelStatus.Text = (this.ByteStringBoxMain.Text == "") ? Loc.Str("strDisabled") : Loc.Str("strEnabled");
            if (_suspendEvents || _t == null) return;
            // A new list is built from the box's value, so the template holds its own collection
            // of the bytes.
            _t.Option82Data = new List<byte>(this.ByteStringBoxMain.Value);
        }

        #endregion
    }
}
