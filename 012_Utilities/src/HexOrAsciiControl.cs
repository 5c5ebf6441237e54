/*
 * Edits one byte array through two linked text boxes: ASCII on the left and hex digits on the
 * right. Each box's TextChanged handler converts its text and writes the other box while
 * _supressEvents is set, so the update doesn't bounce back, then raises ValueChanged. Key handlers
 * and Paste limit input to valid characters and, when MaxBytes is above zero, to that many bytes.
 * CurrentValue parses the hex box, and CurrentValuePadded fits that value to MaxBytes.
 */
using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// Summary description for HexOrAsciiControl.
	/// </summary>
	public class HexOrAsciiControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox TextBoxHex;
		private System.Windows.Forms.TextBox TextBoxAscii;
		private System.Windows.Forms.Label LabelHex;
		private System.Windows.Forms.Label LabelAscii;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Zero means no byte limit.
		/// </summary>
		private int _maxBytes;

		/// <summary>
		/// Set while one box writes the other, so the second box's handler returns at once.
		/// </summary>
		private bool _supressEvents;

		public event Utilities.ValueChangedHandler ValueChanged;

		public string CurrentHexString
		{
			get {return TextBoxHex.Text;}
		}

		public string CurrentAsciiString
		{
			get {return TextBoxAscii.Text;}
		}

		public byte[] CurrentValue
		{
			get 
			{
				string s = TextBoxHex.Text;
				// An odd trailing digit is read as a high nibble, so "ABC" gives two bytes, 0xAB
				// and 0xC0.
				byte[] b = new byte[(s.Length + 1) / 2];
				for (int i = 0; i < s.Length; i += 2)
				{
					string next = (i == s.Length - 1) 
						? s[i] + "0" : s.Substring(i, 2);
					b[i / 2] = byte.Parse(next, System.Globalization.NumberStyles.HexNumber);
				}
				return b;
			}
			set
			{
				StringBuilder s = new StringBuilder();
				foreach (byte b in value)
					s.Append(b.ToString("X").PadLeft(2, '0'));
				TextBoxHex.Text = s.ToString();
			}
		}

		public byte[] CurrentValuePadded	// get only
		{
			get
			{
				byte[] b = CurrentValue;
				if (MaxBytes == 0)
					return b;
				// The result is exactly MaxBytes long; shorter values are zero-filled and longer
				// ones are cut, e.g. MaxBytes 4 and {1,2} give {1,2,0,0}.
				byte[] plist = new byte[MaxBytes];
				for (int i = 0; i < MaxBytes; i++)
				{
					if (i < b.Length)
						plist[i] = b[i];
					else
						plist[i] = 0;
				}
				return plist;
			}
		}

		public int MaxBytes
		{
			get {return _maxBytes;}
			set {_maxBytes = value;}
		}

		public bool ReadOnly
		{
			get {return TextBoxHex.ReadOnly;}
			set {TextBoxHex.ReadOnly = TextBoxAscii.ReadOnly = value;}
		}

		public HexOrAsciiControl()
		{
			_supressEvents = false;
			_maxBytes = 0;
				
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.TextBoxHex = new System.Windows.Forms.TextBox();
			this.TextBoxAscii = new System.Windows.Forms.TextBox();
			this.LabelHex = new System.Windows.Forms.Label();
			this.LabelAscii = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// TextBoxHex
			// 
			this.TextBoxHex.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Right);
			this.TextBoxHex.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.TextBoxHex.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TextBoxHex.Location = new System.Drawing.Point(136, 16);
			this.TextBoxHex.MaxLength = 0;
			this.TextBoxHex.Multiline = true;
			this.TextBoxHex.Name = "TextBoxHex";
			this.TextBoxHex.Size = new System.Drawing.Size(128, 56);
			this.TextBoxHex.TabIndex = 0;
			this.TextBoxHex.Text = "";
			this.TextBoxHex.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxHex_KeyPress);
			this.TextBoxHex.TextChanged += new System.EventHandler(this.TextBoxHex_TextChanged);
			// 
			// TextBoxAscii
			// 
			this.TextBoxAscii.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left);
			this.TextBoxAscii.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TextBoxAscii.Location = new System.Drawing.Point(0, 16);
			this.TextBoxAscii.MaxLength = 0;
			this.TextBoxAscii.Multiline = true;
			this.TextBoxAscii.Name = "TextBoxAscii";
			this.TextBoxAscii.Size = new System.Drawing.Size(128, 56);
			this.TextBoxAscii.TabIndex = 1;
			this.TextBoxAscii.Text = "";
			this.TextBoxAscii.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxAscii_KeyPress);
			this.TextBoxAscii.TextChanged += new System.EventHandler(this.TextBoxAscii_TextChanged);
			// 
			// LabelHex
			// 
			this.LabelHex.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.LabelHex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelHex.Location = new System.Drawing.Point(136, 0);
			this.LabelHex.Name = "LabelHex";
			this.LabelHex.Size = new System.Drawing.Size(128, 16);
			this.LabelHex.TabIndex = 2;
			this.LabelHex.Text = "Hex";
			this.LabelHex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LabelAscii
			// 
			this.LabelAscii.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelAscii.Location = new System.Drawing.Point(0, 0);
			this.LabelAscii.Name = "LabelAscii";
			this.LabelAscii.Size = new System.Drawing.Size(128, 16);
			this.LabelAscii.TabIndex = 3;
			this.LabelAscii.Text = "ASCII";
			this.LabelAscii.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// HexOrAsciiControl
			// 
			this.Controls.Add(this.LabelAscii);
			this.Controls.Add(this.LabelHex);
			this.Controls.Add(this.TextBoxAscii);
			this.Controls.Add(this.TextBoxHex);
			this.Name = "HexOrAsciiControl";
			this.Size = new System.Drawing.Size(264, 72);
			this.SizeChanged += new System.EventHandler(this.HexOrAsciiControl_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		public void Paste()
		{
			if (TextBoxAscii.Focused)
				TextBoxAscii.Paste();
			else if (TextBoxHex.Focused)
			{
				IDataObject data = Clipboard.GetDataObject();

				if (data.GetDataPresent(typeof(string))) 
				{
					string s = (string)data.GetData(typeof(string));
					string goodChars = "";
					foreach (char c in s)
						if ("0123456789abcdefABCDEF".IndexOf(c) >= 0)
							goodChars += c;

					// Only hex digits from the clipboard are kept, and they replace the current
					// selection. With MaxBytes set, the digits that do not fit are dropped.
					if (MaxBytes > 0)
						goodChars = goodChars.Substring(0, Math.Min(goodChars.Length, Math.Max(0, MaxBytes * 2 - TextBoxHex.TextLength + TextBoxHex.SelectionLength)));
					// Room is counted in digits; with MaxBytes 4, six digits present and two
					// selected, 8 - 6 + 2 = 4 digits are kept.
					TextBoxHex.SelectedText = goodChars;
				}
			}
		}


		#region Private Methods
		private void HexOrAsciiControl_SizeChanged(object pSender, System.EventArgs e)
		{
			SuspendLayout();

			// The ASCII box takes a third of the width, and the hex box takes the rest minus a
			// 1-pixel gap.
			TextBoxAscii.Width = Width / 3;
			LabelAscii.Width = TextBoxAscii.Width;

			TextBoxHex.Left = TextBoxAscii.Right + 1;
			TextBoxHex.Width = Width - TextBoxAscii.Width - 1;
			LabelHex.Left = TextBoxHex.Left;
			LabelHex.Width = TextBoxHex.Width;

			ResumeLayout();
		}

		private void TextBoxHex_KeyPress(object pSender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Ctrl+V goes through the filtering Paste, while Ctrl+C, Ctrl+X and Backspace pass
			// untouched.
			if (e.KeyChar == 22)	// charcode for ctrl-v
			{
				Paste();
				e.Handled = true;
			}
			else if (e.KeyChar == 3 || e.KeyChar == 24) // ctrl-c or ctrl-x
				return;
			else
			{
				switch(e.KeyChar)
				{
					case (char)Keys.Back:
						return;
				}

				if (MaxBytes > 0)
				{
					// With nothing selected, typing stops once the text holds MaxBytes digit
					// pairs; MaxBytes 2 blocks at 4 digits, but 3 digits still allow one more
					// because 3 / 2 is 1.
					if (TextBoxHex.SelectionLength == 0 && TextBoxHex.TextLength / 2 >= MaxBytes)
					{
						e.Handled = true;
						return;
					}
				}

				if ("0123456789abcdefABCDEF".IndexOf(e.KeyChar) < 0)
					e.Handled = true;
			}
		}

		private void TextBoxAscii_KeyPress(object pSender, System.Windows.Forms.KeyPressEventArgs e)
		{
			switch(e.KeyChar)
			{
				case (char)Keys.Back:
					break; 
				default:
					if (MaxBytes > 0)
					{
						// One character stands for one byte here, so the text length is compared
						// with MaxBytes directly.
						if (TextBoxAscii.SelectionLength == 0 && TextBoxAscii.TextLength >= MaxBytes)
						{
							e.Handled = true;
							return;
						}
					}

					// Enter is swallowed so that typing can't add line-break characters.
					if ("\r\n".IndexOf(e.KeyChar) >= 0)
						e.Handled = true;
					break;
			}
		}

		private void TextBoxHex_TextChanged(object pSender, System.EventArgs e)
		{
			if (_supressEvents) 
			{
				return;
			}

			StringBuilder s = new StringBuilder();
			string text = TextBoxHex.Text;

			// Text that arrives without a key press keeps only its hex digits.
			StringBuilder goodChars = new StringBuilder();
			foreach (char c in text)
				if ("0123456789abcdefABCDEF".IndexOf(c) >= 0)
					goodChars.Append(c);
			// Rewriting the text fires TextChanged again, and that second pass, now with only hex
			// digits, does the conversion.
			if (goodChars.Length != text.Length)
			{
				TextBoxHex.Text = goodChars.ToString();
				return;
			}

			// Uses the same odd-digit rule as CurrentValue; each byte is decoded as one ASCII
			// character.
			for (int i = 0; i < text.Length; i += 2)
			{
				string next = (i == text.Length - 1) 
					? text[i] + "0" : text.Substring(i, 2);
				byte b = byte.Parse(next, System.Globalization.NumberStyles.HexNumber);
				s.Append(System.Text.Encoding.ASCII.GetString(new byte[] {b}));
			}

			_supressEvents = true;
			TextBoxAscii.Text = s.ToString();
			_supressEvents = false;

			OnValueChanged();
		}

		private void TextBoxAscii_TextChanged(object pSender, System.EventArgs e)
		{
			if (_supressEvents) 
			{
				return;
			}

			StringBuilder s = new StringBuilder();

			foreach (char c in TextBoxAscii.Text)
			{
				byte[] bytes = System.Text.Encoding.ASCII.GetBytes(new char[] {c});
				if (bytes.Length != 1)
					MessageBox.Show("Encoding Error!");
				// Each character becomes two hex digits, e.g. 'A' gives "41".
				s.Append(bytes[0].ToString("X").PadLeft(2, '0'));
			}

			_supressEvents = true;
			TextBoxHex.Text = s.ToString();
			_supressEvents = false;

			OnValueChanged();
		}

		private void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this);
		}
		#endregion
	}
}
