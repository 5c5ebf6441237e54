/*
 * Modal dialog that asks for one line of text and hands it back through static Show overloads.
 * Each Show builds a form, clears the static _retVal, blocks in ShowDialog, then returns _retVal.
 * The OK handler stores the text box contents there and Cancel stores null, so a null result means
 * the user did not confirm. The shorter overloads fill in a default caption and message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Utilities {
public class InputForm : System.Windows.Forms.Form {
	/// <summary>
	/// One field shared by every dialog; Show reads it right after ShowDialog returns, before
	/// another dialog can reset it.
	/// </summary>
	private static string _retVal = null;

	private System.Windows.Forms.Button ButtonCancel;
	private System.Windows.Forms.Button ButtonOk;
	private System.Windows.Forms.TextBox TextBoxMain;
	private System.Windows.Forms.Label LabelMessage;

	public static string Show(IWin32Window pParent, string pMessage, string pCaption, bool pPassword) {
		InputForm form = new InputForm(pMessage, pCaption, pPassword);
		_retVal = null;
		form.ShowDialog(pParent);

		return _retVal;
	}
	/// <summary>
	/// The only overload that pre-fills the text box; it opens without an owner window.
	/// </summary>
	public static string Show(string pMessage, string pCaption, bool pPassword, string def) {
		InputForm form = new InputForm(pMessage, pCaption, pPassword, def);
		_retVal = null;
		form.ShowDialog();
		return _retVal;
	}
	public static string Show(string pMessage, string pCaption, bool pPassword) {
		return Show(null, pMessage, pCaption, pPassword);
	}
	public static string Show(string pMessage, string pCaption) {
		return Show(null, pMessage, pCaption, false);
	}
	public static string Show(string pMessage) {
		return Show(null, pMessage, "Input", false);
	}
	public static string Show() {
		return Show(null, "Enter a value:", "Input", false);
	}
	

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;
	private InputForm(string pMessage, string pCaption, bool pPassword) {
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
		this.Text = pCaption;
		LabelMessage.Text = pMessage;
		// The mask only changes what is displayed; Text and the returned value stay unmasked.
		if (pPassword) TextBoxMain.PasswordChar = '*';
	}
	private InputForm(string pMessage, string pCaption, bool pPassword, string def) {
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
		TextBoxMain.Text = def;
		this.Text = pCaption;
		LabelMessage.Text = pMessage;
		if (pPassword) TextBoxMain.PasswordChar = '*';
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	override protected void Dispose( bool pDisposing ) {
		if(pDisposing) {
			if(components != null) components.Dispose();
		}
		base.Dispose(pDisposing);
	} 

	/// <summary>
	/// AcceptButton and CancelButton, set below, let Enter and Escape act as OK and Cancel.
	/// </summary>
	private void InitializeComponent() {
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InputForm));
		this.ButtonCancel = new System.Windows.Forms.Button();
		this.ButtonOk = new System.Windows.Forms.Button();
		this.TextBoxMain = new System.Windows.Forms.TextBox();
		this.LabelMessage = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// ButtonCancel
		// 
		this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
		this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.ButtonCancel.Location = new System.Drawing.Point(96, 80);
		this.ButtonCancel.Name = "ButtonCancel";
		this.ButtonCancel.Size = new System.Drawing.Size(80, 24);
		this.ButtonCancel.TabIndex = 9;
		this.ButtonCancel.Text = "Cancel";
		this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
		// 
		// ButtonOk
		// 
		this.ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
		this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.ButtonOk.Location = new System.Drawing.Point(8, 80);
		this.ButtonOk.Name = "ButtonOk";
		this.ButtonOk.Size = new System.Drawing.Size(80, 24);
		this.ButtonOk.TabIndex = 8;
		this.ButtonOk.Text = "OK";
		this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
		// 
		// TextBoxMain
		// 
		this.TextBoxMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.TextBoxMain.Location = new System.Drawing.Point(8, 48);
		this.TextBoxMain.Name = "TextBoxMain";
		this.TextBoxMain.Size = new System.Drawing.Size(328, 20);
		this.TextBoxMain.TabIndex = 6;
		this.TextBoxMain.Text = "";
		// 
		// LabelMessage
		// 
		this.LabelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.LabelMessage.Location = new System.Drawing.Point(8, 8);
		this.LabelMessage.Name = "LabelMessage";
		this.LabelMessage.Size = new System.Drawing.Size(328, 40);
		this.LabelMessage.TabIndex = 10;
		this.LabelMessage.Text = "LabelMessage";
		// 
		// InputForm
		// 
		this.AcceptButton = this.ButtonOk;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.CancelButton = this.ButtonCancel;
		this.ClientSize = new System.Drawing.Size(346, 111);
		this.Controls.Add(this.ButtonCancel);
		this.Controls.Add(this.ButtonOk);
		this.Controls.Add(this.TextBoxMain);
		this.Controls.Add(this.LabelMessage);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimumSize = new System.Drawing.Size(354, 140);
		this.Name = "InputForm";
		this.ShowInTaskbar = false;
		this.Text = "FormInput";
		this.ResumeLayout(false);

	}

	private void ButtonOk_Click(object sender, System.EventArgs e) {
		_retVal = TextBoxMain.Text;
		this.Close();
	}

	private void ButtonCancel_Click(object sender, System.EventArgs e) {
		_retVal = null;
		this.Close();
	}

}
}
