/*
 * Shows a fixed dialog that tells the user a device reported an unrecognized product ID and lets
 * them pick a replacement from the names of an enum type. The parameterized constructor stores the
 * raw ID and the enum type. The Load handler then fills the drop-down with the names that pass
 * PcHostGuiCommon.IsValidTkProductName and writes the message. After the dialog closes,
 * SelectedProductId turns the chosen name back into a number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Ixnedex.Utils.Internal;

namespace PcHostGui
{
    /// <summary>
    /// Provides a user interface for choosing an unknown product ID.
    /// </summary>
    public class DialogNewProductId : Form
	{
        private System.Windows.Forms.Label _lblTop;
        private System.Windows.Forms.Label _lblIds;
        private System.Windows.Forms.ComboBox _comboIds;
        private System.Windows.Forms.Button _btnOk;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Default enum used when the parameterless constructor is called; only its names are read,
        /// and only by the Load handler.
        /// </summary>
        private Type _enumType = typeof(Templates.OltProductIds);
        /// <summary>
        /// Raw ID shown in the message; it stays 0xFFFF unless the parameterized constructor sets
        /// it.
        /// </summary>
        private ushort _unfiltered = 0xFFFF;


        /// <summary>
        /// Default constructor.
        /// </summary>
        public DialogNewProductId()
		{
			InitializeComponent();
        }

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="productId">Product ID from the device.</param>
        /// <param name="productIdEnumType">Type of enum that contains valid product names.</param>
        public DialogNewProductId(UInt16 productId, Type productIdEnumType) : this()
        {
            // Runs after this(), so the controls already exist; both values are only read later,
            // when the form loads.
            _unfiltered = productId;
            _enumType = productIdEnumType;
        }

        /// <summary>
        /// The user's selected product ID.
        /// </summary>
        public ushort SelectedProductId
        {
            get
            {
                var productName = (string)this._comboIds.SelectedItem;
                // Drops the first two characters of the selected name and reads the rest as hex,
                // so each listed name must have that shape; for example, "XX01A2" yields 0x01A2 =
                // 418.
                return ushort.Parse(productName.Substring(2), NumberStyles.HexNumber);
            }
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._lblTop = new System.Windows.Forms.Label();
            this._lblIds = new System.Windows.Forms.Label();
            this._comboIds = new System.Windows.Forms.ComboBox();
            this._btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this._lblTop.Location = new System.Drawing.Point(4, 4);
            this._lblTop.Name = "_lblTop";
            this._lblTop.Size = new System.Drawing.Size(328, 44);
            this._lblTop.TabIndex = 0;
            this._lblTop.Text = "ERROR! Uninitialized!";
            this._lblTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this._lblIds.Location = new System.Drawing.Point(53, 56);
            this._lblIds.Name = "_lblIds";
            this._lblIds.Size = new System.Drawing.Size(121, 21);
            this._lblIds.TabIndex = 0;
            this._lblIds.Text = "Ixnedex product IDs:";
            this._lblIds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this._comboIds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboIds.Location = new System.Drawing.Point(174, 56);
            this._comboIds.Name = "_comboIds";
            this._comboIds.Size = new System.Drawing.Size(108, 21);
            this._comboIds.TabIndex = 0;

            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Location = new System.Drawing.Point(130, 96);
            this._btnOk.Name = "_btnOk";
            this._btnOk.TabIndex = 1;
            this._btnOk.Text = "OK";

            this.AcceptButton = this._btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(334, 129);
            this.ControlBox = false;
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._comboIds);
            this.Controls.Add(this._lblIds);
            this.Controls.Add(this._lblTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DialogNewProductId";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Product ID";
            this.Load += new EventHandler(DialogNewProductId_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Form load handler for this form.
        /// </summary>
        private void DialogNewProductId_Load(object sender, EventArgs e)
        {
            _comboIds.BeginUpdate();
            foreach (var prodIdName in System.Enum.GetNames(_enumType))
            {
                if (PcHostGuiCommon.IsValidTkProductName(prodIdName))
                {
                    _comboIds.Items.Add(prodIdName);
                }
            }
            // Requires at least one name to pass the filter, since index 0 must exist;
            // preselecting it also gives SelectedProductId an item to read.
            _comboIds.SelectedIndex = 0;
            _comboIds.EndUpdate();

            // X4 pads to four hex digits, so 0x1A2 is shown as 0x01A2.
            _lblTop.Text = string.Format("A device is attempting to register with a product ID of 0x{0:X4}.  This product ID is unrecognized.  Please select an official Ixnedex product ID that this corresponds to.",
                _unfiltered);

        }
        #endregion
    }
}
