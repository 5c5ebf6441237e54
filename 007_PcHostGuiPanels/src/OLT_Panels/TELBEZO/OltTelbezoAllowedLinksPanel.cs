/*
 * Edits a template's collection of allowed MAC addresses. The list box is only a sorted view of
 * _t.Links: every refresh goes through RevertWidgetsGui, which rebuilds the list from the template
 * and then relabels the Add/Delete button. Selecting a row copies its MAC into the editor, and any
 * editor change relabels the button. The toggle button then adds or removes that MAC in the
 * template. Clear asks the template to send a clear message and then reverts.
 */
namespace PcHostGui.Panels.OLT_Panels.TELBEZO
{
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PcHostGui.Templates.OLT_Templates.TELBEZO;
using Utilities;
using PcHostGui.Localization;

public class OltTelbezoAllowedLinksPanel : TemplatedControl
{
        /// <summary>
        /// Null until given through the constructor or Template; the click handlers use it
        /// unchecked, so a template must be set before the buttons are used.
        /// </summary>
        OltTelbezoAllowedLinksTemplate _t;

        //
        // Constructor
        //
        public OltTelbezoAllowedLinksPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the template; the controls are not created until FinishConstruction runs, so
        /// no widget exists before then.
        /// </summary>
        public OltTelbezoAllowedLinksPanel(OltTelbezoAllowedLinksTemplate pTemplate)
        {
            _t = pTemplate;
        }

        //
        // Finish Construction
        //
        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        //
        // Dispose
        //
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
       this.LabelTop = new System.Windows.Forms.Label();
     this.ListBoxMain = new System.Windows.Forms.ListBox();
     this.MacAddrControlMain = new Utilities.MacAddrControl();
     this.LabelOnuMac = new System.Windows.Forms.Label();
     this.ButtonAddOrDelete = new System.Windows.Forms.Button();
     this.ButtonClear = new System.Windows.Forms.Button();
     this.SuspendLayout();
     // 
     // LabelTop
     // 
     this.LabelTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
     this.LabelTop.Location = new System.Drawing.Point(8, 8);
     this.LabelTop.Name = "LabelTop";
     this.LabelTop.Size = new System.Drawing.Size(400, 20);
     this.LabelTop.TabIndex = 0;
     this.LabelTop.Text = "{strOltTelbezoAllowedLnksTop}:";
     this.LabelTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
     // 
     // ListBoxMain
     // 
     this.ListBoxMain.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
      | System.Windows.Forms.AnchorStyles.Left) 
      | System.Windows.Forms.AnchorStyles.Right);
     this.ListBoxMain.IntegralHeight = false;
     this.ListBoxMain.Location = new System.Drawing.Point(8, 32);
     this.ListBoxMain.Name = "ListBoxMain";
     this.ListBoxMain.Size = new System.Drawing.Size(480, 284);
     this.ListBoxMain.TabIndex = 0;
     this.ListBoxMain.SelectedIndexChanged += new System.EventHandler(this.ListBoxMain_SelectedIndexChanged);
     // 
     // MacAddrControlMain
     // 
     this.MacAddrControlMain.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
     this.MacAddrControlMain.Location = new System.Drawing.Point(72, 324);
     this.MacAddrControlMain.Name = "MacAddrControlMain";
     this.MacAddrControlMain.TabIndex = 2;
     this.MacAddrControlMain.Text = "000000000000";
     this.MacAddrControlMain.TextChanged += new System.EventHandler(this.MacAddrControlMain_TextChanged);
     // 
     // LabelOnuMac
     // 
     this.LabelOnuMac.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
     this.LabelOnuMac.Location = new System.Drawing.Point(8, 324);
     this.LabelOnuMac.Name = "LabelOnuMac";
     this.LabelOnuMac.Size = new System.Drawing.Size(64, 20);
     this.LabelOnuMac.TabIndex = 0;
     this.LabelOnuMac.Text = "{strOnu} {strMacShort}:";
     this.LabelOnuMac.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
     // 
     // ButtonAddOrDelete
     // 
     this.ButtonAddOrDelete.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
     this.ButtonAddOrDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
     this.ButtonAddOrDelete.Location = new System.Drawing.Point(176, 324);
     this.ButtonAddOrDelete.Name = "ButtonAddOrDelete";
     this.ButtonAddOrDelete.Size = new System.Drawing.Size(75, 20);
     this.ButtonAddOrDelete.TabIndex = 1;
     this.ButtonAddOrDelete.Text = "{strAdd}";
     this.ButtonAddOrDelete.Click += new System.EventHandler(this.ButtonAddOrDelete_Click);
     // 
     // ButtonClear
     // 
     this.ButtonClear.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
     this.ButtonClear.FlatStyle = System.Windows.Forms.FlatStyle.System;
     this.ButtonClear.Location = new System.Drawing.Point(256, 324);
     this.ButtonClear.Name = "ButtonClear";
     this.ButtonClear.Size = new System.Drawing.Size(75, 20);
     this.ButtonClear.TabIndex = 2;
     this.ButtonClear.Text = "{strClr}";
     this.ButtonClear.Click += new System.EventHandler(this.ButtonClear_Click);
     // 
     // OltTelbezoAllowedLinksPanel
     // 
     this.Controls.Add(this.ButtonClear);
     this.Controls.Add(this.LabelOnuMac);
     this.Controls.Add(this.MacAddrControlMain);
     this.Controls.Add(this.ButtonAddOrDelete);
     this.Controls.Add(this.ListBoxMain);
     this.Controls.Add(this.LabelTop);
     this.DockPadding.All = 4;
     this.Name = "OltTelbezoAllowedLinksPanel";
     this.Size = new System.Drawing.Size(496, 352);
     this.ResumeLayout(false);

        }
#endregion

        //
        // Properties
        //
        public override bool CanApply { get { return true; } }
        public override bool CanRevert { get { return true; } }

        public override Templates.DeviceTemplate Template
        {
            get { return _t; }
            set
            {
                // A template of any other type is ignored and the current one kept; null clears
                // it.
                if (value == null || value is OltTelbezoAllowedLinksTemplate)
                    _t = value as OltTelbezoAllowedLinksTemplate;
            }
        }

        //
        // EditTest
        //
        public override bool CanEditTemplate(Templates.Template pTemplate)
        {
            return (pTemplate is OltTelbezoAllowedLinksTemplate);
        }

        //
        // RevertWidgets
        //
        public override void RevertWidgets()
        {
            // Without a template there is nothing to show. Invoke runs RevertWidgetsGui
            // synchronously on the thread owning the control, so callers on other threads are
            // served too.
            if (_t == null)
                return;
 
            Invoke(new System.Windows.Forms.MethodInvoker(RevertWidgetsGui));
        }

        void RevertWidgetsGui()
        {
            ListBoxMain.BeginUpdate();
            ListBoxMain.Items.Clear();

            // SortedInsert places each MAC, so display order follows MacAddress.CompareTo whatever
            // the order in Links.
            foreach (MacAddress mac in _t.Links)
                SortedInsert(mac);

            ListBoxMain.EndUpdate();

            UpdateButtonText();
        }

        //
        // SortedInsert
        //
        private void SortedInsert(MacAddress pMac)
        {
            // Linear scan for the first item that sorts after pMac; the new MAC goes before it, or
            // at the end if none does. Example: items A, C and new B: B is not below A but is
            // below C, so index stops at 1, giving A, B, C. An equal item stays ahead of the new
            // one.
            int index = 0;

            for (; index < ListBoxMain.Items.Count; ++index)
            {
                MacAddress before = (MacAddress) ListBoxMain.Items[index];

                if (pMac.CompareTo(before) < 0)
                    break;
            }

            ListBoxMain.Items.Insert(index, pMac);
        }

        public override void StartPolling()
        {
            base.StartPolling();

            if(_t != null && _t.Dirty)
                DoRevert();
        }

        public override void DoApply()
        {
            base.DoApply ();
            DoRevert();
        }

        //
        // UpdateButtonText
        //
        void UpdateButtonText()
        {
            MacAddress mac = MacAddrControlMain.Mac;

            // f_inList is true when IndexOf finds no equal item. A MAC already listed shows
            // Delete, a missing one shows Add.
            bool f_inList = ListBoxMain.Items.IndexOf(mac) < 0;

            if(!f_inList)
                ButtonAddOrDelete.Text = Loc.Str("strDel");
            else        
                ButtonAddOrDelete.Text = Loc.Str("strAdd");
        }

        //
        // ButtonAddOrDelete_Click
        //
        private void ButtonAddOrDelete_Click(object pSender, System.EventArgs e)
        {
            MacAddress mac = MacAddrControlMain.Mac;
            
            // Toggles membership. A new MAC goes to the front of Links, which never shows because
            // the rebuild re-sorts. As a click handler this already runs on the UI thread, so
            // RevertWidgetsGui is called without Invoke.
            if(_t.Links.Contains(mac))
                _t.Links.Remove(mac);
            else
                _t.Links.Insert(0, mac);

            RevertWidgetsGui();
        }

        //
        // ButtonClear_Click
        //
        private void ButtonClear_Click(object pSender, System.EventArgs e)
        {
            // The template sends the clear request; DoRevert then reloads the widgets from the
            // template.
            _t.SendClearMessage();
            DoRevert();
        }

        //
        // ListBox here
        //
        private void ListBoxMain_SelectedIndexChanged(object pSender, System.EventArgs e)
        {
            if(ListBoxMain.SelectedItem != null)
                MacAddrControlMain.Mac = (MacAddress) ListBoxMain.SelectedItem;
        }

        //
        // Mac Addr Control
        //
        private void MacAddrControlMain_TextChanged(object pSender, System.EventArgs e)
        {
            UpdateButtonText();
        }

        private System.Windows.Forms.Label LabelTop;
        private System.Windows.Forms.ListBox ListBoxMain;
        private MacAddrControl MacAddrControlMain;
        private System.Windows.Forms.Button ButtonAddOrDelete;
        private System.Windows.Forms.Button ButtonClear;
        private System.Windows.Forms.Label LabelOnuMac;

        private System.ComponentModel.IContainer components = null;
}
}
