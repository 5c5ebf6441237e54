/*
 * Shows a modal Windows Forms dialog with a message beside a drop-down list and returns the
 * zero-based index of the option picked. The static Show overloads build the form, run it modally,
 * and read the combo box's SelectedIndex only when the dialog closes with OK. Cancel, closing the
 * window, or having nothing selected all give null. The private constructor runs
 * InitializeComponent first, because the controls it fills do not exist before that call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Utilities
{
    public class DropDownInputDialog : Form
    {
        private Button _btnCancel  = null;
        private Button _btnOk      = null;
        private Label _lblMsg      = null;
        private ComboBox _dropDownMain = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private DropDownInputDialog(string message, string caption, IEnumerable<string> options, int initialOption)
        {
            InitializeComponent();
            this._lblMsg.Text = message;
            this.Text = caption;

            this._dropDownMain.BeginUpdate();
            foreach (string s in options)
                this._dropDownMain.Items.Add(s);

            this._dropDownMain.EndUpdate();
            // An index at or past the item count is skipped, so an empty list or a too-large index
            // leaves nothing selected.
            if (initialOption < this._dropDownMain.Items.Count)
            {
                this._dropDownMain.SelectedIndex = initialOption;
            }
            
            // Closes the gap between the label and the list to 4 pixels. For example, the label's
            // right edge is 88 and the list's left edge is 171, so the form narrows by 79. Because
            // the list is anchored to the right, it moves to x=92. A longer message makes the
            // value negative, which widens the form.
            this.Width-= this._dropDownMain.Left - this._lblMsg.Right - 4;
        }

        public static int? Show(IWin32Window parent,string message, string caption, IEnumerable<string> options, int initialOption)
        {
            DropDownInputDialog dlg = new DropDownInputDialog(message,caption, options, initialOption);
            if (dlg.ShowDialog(parent) == DialogResult.OK)
            {
                int? i = dlg._dropDownMain.SelectedIndex;
                // With no selection, SelectedIndex is -1. It becomes null here, the same result as
                // Cancel.
                if (i < 0 && i.HasValue)
                    i = null;

                return i;
            }
            else
                return null;
        }

        /// <summary>
        /// Preselects the first option.
        /// </summary>
        public static int? Show(IWin32Window parent, string message, string caption, IEnumerable<string> options)
        {
            return DropDownInputDialog.Show(parent, message, caption, options, 0);
        }

        public static int? Show(string message, string caption, IEnumerable<string> options, int initialOption)
        {
            return DropDownInputDialog.Show(null, message, caption, options, initialOption);
        }
        public static int? Show(string message, string caption, IEnumerable<string> options)
        {
            return DropDownInputDialog.Show(null, message, caption, options, 0);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this._lblMsg = new System.Windows.Forms.Label();
            this._dropDownMain = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(100, 35);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(80, 24);
            this._btnCancel.TabIndex = 11;
            this._btnCancel.Text = "Cancel";
            // 
            // _btnOk
            // 
            this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Location = new System.Drawing.Point(12, 35);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(80, 24);
            this._btnOk.TabIndex = 10;
            this._btnOk.Text = "OK";
            // 
            // _lblMsg
            // 
            this._lblMsg.AutoSize = true;
            this._lblMsg.Location = new System.Drawing.Point(12, 9);
            this._lblMsg.Name = "_lblMsg";
            this._lblMsg.Size = new System.Drawing.Size(76, 13);
            this._lblMsg.TabIndex = 12;
            this._lblMsg.Text = "LabelMessage";
            // 
            // _dropDownMain
            // 
            this._dropDownMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._dropDownMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._dropDownMain.FormattingEnabled = true;
            this._dropDownMain.Location = new System.Drawing.Point(171, 6);
            this._dropDownMain.Name = "_dropDownMain";
            this._dropDownMain.Size = new System.Drawing.Size(203, 21);
            this._dropDownMain.TabIndex = 13;
            // 
            // DropDownInputDialog
            // 
            this.AcceptButton = this._btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(386, 71);
            this.Controls.Add(this._dropDownMain);
            this.Controls.Add(this._lblMsg);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "DropDownInputDialog";
            this.ShowInTaskbar = false;
            this.Text = "Please Pick One";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
