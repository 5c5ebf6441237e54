namespace Utilities {
  /// <summary>
  /// A form that allows a user to input a number as well as to cancel that operation.
  /// </summary>
  public class NumericInputForm : System.Windows.Forms.Form {
		/// <summary>
		/// Static, so the result outlives the form after ShowDialog returns; all dialogs share it,
		/// and Show reads it right after its own dialog closes.
		/// </summary>
		private static decimal _retVal;
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.Button ButtonOk;
		private System.Windows.Forms.Label LabelMessage;
		private System.Windows.Forms.NumericUpDown NumMain;
		
    /// <summary>
    /// Shows a NumericInputForm dialog box with the given parameters.
    /// </summary>
    /// <param name="pParent">The owner of this dialog.</param>
    /// <param name="pMessage">The message for the numeric form to print.</param>
    /// <param name="pCaption">The title of the dialog.</param>
    /// <param name="pMinValue">The minimum allowable value.</param>
    /// <param name="pMaxValue">The maximum allowable value.</param>
    /// <param name="pIncrement">The scrolling increment.</param>
    /// <param name="pInitial">The initial value.</param>
		public static decimal Show(System.Windows.Forms.IWin32Window pParent, string pMessage, string pCaption, decimal pMinValue, decimal pMaxValue, decimal pIncrement, decimal pInitial) {
			// Reset before every dialog: closing the window from the title bar runs neither click
			// handler, so without this a previous call's value would be returned.
			// -decimal.MaxValue means cancelled.
			_retVal = -decimal.MaxValue;
			new NumericInputForm(pMessage, pCaption, pMinValue, pMaxValue, pIncrement, pInitial).ShowDialog(pParent);
			return _retVal;
		}

    /// <summary>
    /// Shows a NumericInputForm dialog box with the given parameters.
    /// </summary>
    /// <param name="pParent">The owner of this dialog.</param>
    /// <param name="pMessage">The message for the numeric form to print.</param>
    /// <param name="pCaption">The title of the dialog.</param>
    /// <param name="pMinValue">The minimum allowable value.</param>
    /// <param name="pMaxValue">The maximum allowable value.</param>
    /// <param name="pIncrement">The scrolling increment</param>
		public static decimal Show(System.Windows.Forms.IWin32Window pParent, string pMessage, string pCaption, decimal pMinValue, decimal pMaxValue, decimal pIncrement) {
			// Without an initial value the dialog starts at the minimum.
			return Show(pParent, pMessage, pCaption, pMinValue, pMaxValue, pIncrement, pMinValue);
		}

    /// <summary>
    /// Shows a NumericInputForm dialog box with the given parameters.
    /// </summary>
    /// <param name="pMessage">The message for the numeric form to print.</param>
    /// <param name="pCaption">The title of the dialog.</param>
    /// <param name="pMinValue">The minimum allowable value.</param>
    /// <param name="pMaxValue">The maximum allowable value.</param>
    /// <param name="pIncrement">The scrolling increment.</param>
    /// <param name="pInitial">The initial number.</param>
		public static decimal Show(string pMessage, string pCaption, decimal pMinValue, decimal pMaxValue, decimal pIncrement, decimal pInitial) {
			return Show(null, pMessage, pCaption, pMinValue, pMaxValue, pIncrement, pInitial);
		}

    /// <summary>
    /// Shows a NumericInputForm dialog box with the given parameters.
    /// </summary>
    /// <param name="pMessage">The message for the numeric form to print.</param>
    /// <param name="pCaption">The title of the dialog.</param>
    /// <param name="pMinValue">The minimum allowable value.</param>
    /// <param name="pMaxValue">The maximum allowable value.</param>
    /// <param name="pIncrement">The scrolling increment.</param>
    /// <returns>The fetched decimal.</returns>
		public static decimal Show(string pMessage, string pCaption, decimal pMinValue, decimal pMaxValue, decimal pIncrement) {
			return Show(null, pMessage, pCaption, pMinValue, pMaxValue, pIncrement, pMinValue);
		}

    /// <summary>
    /// Shows a NumericInputForm dialog box with the given parameters.
    /// </summary>
    /// <param name="pParent">The owner of this dialog.</param>
    /// <param name="pMessage">The message for the numeric form to print.</param>
    /// <param name="pCaption">The title of the dialog.</param>
    /// <returns>The fetched decimal.</returns>
		public static decimal Show(System.Windows.Forms.IWin32Window pParent, string pMessage, string pCaption) {
			// Defaults: range 0 to 100, step 1, starting at 0.
			return Show(pParent, pMessage, pCaption, 0m, 100m, 1m, 0m);
		}

    /// <summary>
    /// Shows a NumericInputForm dialog box with the given parameters.
    /// </summary>
    /// <param name="pMessage">The message for the numeric form to print.</param>
    /// <param name="pCaption">The title of the dialog.</param>
    /// <returns>The fetched decimal.</returns>
		public static decimal Show(string pMessage, string pCaption) {
			return Show(null, pMessage, pCaption);
		}

    /// <summary>
    /// Shows a NumericInputForm dialog box with the given parameters.
    /// </summary>
    /// <param name="pMessage">The message for the numeric form to print.</param>
    /// <returns>The fetched decimal.</returns>
		public static decimal Show(string pMessage) {
			return Show(pMessage, "Input");
		}

    /// <summary>
    /// Shows a NumericInputForm dialog box with the given parameters.
    /// </summary>
    /// <returns>The fetched decimal.</returns>
		public static decimal Show() {
			return Show("Enter a value:");
		}


		private System.ComponentModel.Container components = null;

		private NumericInputForm(string pMessage, string pCaption, decimal pMinValue, decimal pMaxValue, decimal pIncrement, decimal pInitial) {
			InitializeComponent();
			Text = pCaption;
			LabelMessage.Text = pMessage;
			// Minimum and Maximum are set before Value because NumericUpDown throws
			// ArgumentOutOfRangeException for a Value outside that range, so pInitial must lie
			// between pMinValue and pMaxValue.
			NumMain.Minimum = pMinValue;
			NumMain.Maximum = pMaxValue;
			NumMain.Increment = pIncrement;
			NumMain.Value = pInitial;
			// The label sizes itself to the message, so the spin box is moved to 2 pixels right of
			// it, overriding the designer position.
			NumMain.Left = LabelMessage.Right + 2;
			// Adds the frame size to a client width ending 4 pixels past the spin box; e.g. a
			// label ending at 100 puts the box at 102 to 190 and the client width at 194.
			Width = NumMain.Right + 4 + (Width - ClientSize.Width);
		}

		protected override void Dispose(bool pDisposing) {
			if (pDisposing) {
				if (components != null)
					components.Dispose();
			}
			base.Dispose(pDisposing);
		}

		
		private void InitializeComponent()
		{
      this.ButtonCancel = new System.Windows.Forms.Button();
      this.ButtonOk = new System.Windows.Forms.Button();
      this.LabelMessage = new System.Windows.Forms.Label();
      this.NumMain = new System.Windows.Forms.NumericUpDown();
      ((System.ComponentModel.ISupportInitialize)(this.NumMain)).BeginInit();
      this.SuspendLayout();
      //
      // ButtonCancel
      //
      this.ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.ButtonCancel.Location = new System.Drawing.Point(96, 28);
      this.ButtonCancel.Name = "ButtonCancel";
      this.ButtonCancel.Size = new System.Drawing.Size(80, 24);
      this.ButtonCancel.TabIndex = 9;
      this.ButtonCancel.Text = "Cancel";
      this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
      //
      // ButtonOk
      //
      this.ButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.ButtonOk.Location = new System.Drawing.Point(8, 28);
      this.ButtonOk.Name = "ButtonOk";
      this.ButtonOk.Size = new System.Drawing.Size(80, 24);
      this.ButtonOk.TabIndex = 8;
      this.ButtonOk.Text = "OK";
      this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
      //
      // LabelMessage
      //
      this.LabelMessage.AutoSize = true;
      this.LabelMessage.Location = new System.Drawing.Point(8, 8);
      this.LabelMessage.Name = "LabelMessage";
      this.LabelMessage.Size = new System.Drawing.Size(78, 16);
      this.LabelMessage.TabIndex = 10;
      this.LabelMessage.Text = "LabelMessage";
      //
      // NumMain
      //
      this.NumMain.Location = new System.Drawing.Point(208, 4);
      this.NumMain.Name = "NumMain";
      this.NumMain.Size = new System.Drawing.Size(88, 20);
      this.NumMain.TabIndex = 11;
      //
      // NumericInputForm
      //
      this.AcceptButton = this.ButtonOk;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.ButtonCancel;
      this.ClientSize = new System.Drawing.Size(298, 61);
      this.Controls.Add(this.NumMain);
      this.Controls.Add(this.ButtonCancel);
      this.Controls.Add(this.ButtonOk);
      this.Controls.Add(this.LabelMessage);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.Name = "NumericInputForm";
      this.ShowInTaskbar = false;
      this.Text = "FormInput";
      ((System.ComponentModel.ISupportInitialize)(this.NumMain)).EndInit();
      this.ResumeLayout(false);

    }
		

		private void ButtonOk_Click(object sender, System.EventArgs e) {
			// Enter triggers this too, since ButtonOk is the AcceptButton.
			_retVal = NumMain.Value;
			Close();
		}

		/// <summary>
		/// Also runs on Escape, because this button is the form's CancelButton.
		/// </summary>
		private void ButtonCancel_Click(object sender, System.EventArgs e) {
			_retVal = -decimal.MaxValue;
			Close();
		}
	}
}
