using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Utilities {
	/// <summary>
	/// TextBox that accepts only digits, plus A-F when Hexadecimal is set. Every key press and paste
	/// is checked with util.Parse before it reaches the text: a key press against 0..Maximum, so
	/// that a value above Minimum can be typed digit by digit, and a paste against Minimum..Maximum.
	/// </summary>
	public class ValidatedTextBox : System.Windows.Forms.TextBox {
		private bool _hex;
		private ulong _min;
		private ulong _max;
		private bool _keyBlocked;

		public bool Hexadecimal { get { return _hex; } set { _hex = value; } }
		public ulong Minimum { get { return _min; } set { _min = value; } }
		public ulong Maximum { get { return _max; } set { _max = value; } }
		
		public ValidatedTextBox() : this(false, 0, ulong.MaxValue) { }
		public ValidatedTextBox(bool pHex, ulong pMin, ulong pMax) {
			_hex = pHex;
			_min = pMin;
			_max = pMax;
			this.ReadOnlyChanged += new EventHandler(ValidatedTextBox_ReadOnlyChanged);
			this.KeyDown += new KeyEventHandler(ValidatedTextBox_KeyDown);
			this.KeyUp += new KeyEventHandler(ValidatedTextBox_KeyUp);
		}

		/// <summary>
		/// The range is 0..2^bits-1, so 12 bits allows 0..4095.
		/// </summary>
		public ValidatedTextBox(bool pHex, int pBits) : this(pHex, 0, util.MaxValueForBits(pBits)) { }
		
		void ValidatedTextBox_KeyDown(object pSender, KeyEventArgs e) {
			// A rejected key sets ReadOnly so the TextBox drops the character. KeyUp clears
			// ReadOnly again. A ReadOnly that the application set is left alone.
			if (this.ReadOnly && !_keyBlocked) { return; }
			_keyBlocked = !NextInputOK(e);
			this.ReadOnly = _keyBlocked;
		}

		void ValidatedTextBox_KeyUp(object pSender, KeyEventArgs e) {
			if (!_keyBlocked) { return; }
			_keyBlocked = false;
			this.ReadOnly = false;
		}

		void ValidatedTextBox_ReadOnlyChanged(object pSender, EventArgs e) {
			// ReadOnly would grey the box, so the normal window colour is restored to keep it
			// looking editable while a key is blocked.
			this.BackColor = SystemColors.Window;
		}

		protected override void WndProc(ref Message m) {
			// WM_PASTE is 770
			if (m.Msg == 770) {
				DoPaste();
			} else {
				base.WndProc(ref m);
			}
		}

		private void DoPaste() {
			IDataObject levData = Clipboard.GetDataObject();

			if (levData.GetDataPresent(typeof(String))) {
				String newData = "";
				char lchr;

				foreach (char c in (String)levData.GetData(typeof(String))) {
					lchr = c;
					// Characters that are not allowed are dropped silently, so "12-34" pastes as
					// "1234".
					if (Char.IsDigit(lchr) || (_hex && "ABCDEF".IndexOf(Char.ToUpper(lchr)) >= 0)) {
						newData = newData + lchr.ToString();
					}
				}
				if (newData == "" ) { return; }

				// The caret goes after the inserted text.
				int Carrot = 0;
				if (this.SelectionStart >= 0) {
					Carrot = this.SelectionStart + newData.Length;
				}
				
				string newCheck = this.Text;

				if (this.SelectionStart >= 0) {
					newCheck = newCheck.Substring(0, this.SelectionStart) +
						newData + newCheck.Substring(this.SelectionStart + this.SelectionLength);
				}

				// The whole resulting text must parse within range. Otherwise the paste is
				// discarded and the box is left unchanged.
				try {
					util.Parse(newCheck, _hex, _min, _max);
					base.Text = newCheck;
					this.SelectionStart = Carrot;
				} catch (Exception) {
					// Do not alter the box
				}
			}
		}	

		private bool NextInputOK(KeyEventArgs e) {
			// Let copy and paste go through
			if (e.KeyData == (Keys.C | Keys.Control)) { return true; }
			if (e.KeyData == (Keys.V | Keys.Control)) { return true; }
			if (e.KeyData == (Keys.X | Keys.Control)) { return true; }

			if (e.Shift && e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) { return false; }
			char chr = Char.ToUpper((char)e.KeyValue);
			switch (e.KeyCode) {
				// Number-pad keys have a KeyValue outside '0'..'9', so they are mapped to their
				// digit here.
				case Keys.NumPad0:
					chr = '0';
					break;
				case Keys.NumPad1:
					chr = '1';
					break;
				case Keys.NumPad2:
					chr = '2';
					break;
				case Keys.NumPad3:
					chr = '3';
					break;
				case Keys.NumPad4:
					chr = '4';
					break;
				case Keys.NumPad5:
					chr = '5';
					break;
				case Keys.NumPad6:
					chr = '6';
					break;
				case Keys.NumPad7:
					chr = '7';
					break;
				case Keys.NumPad8:
					chr = '8';
					break;
				case Keys.NumPad9:
					chr = '9';
					break;
			}


			if (Char.IsDigit(chr) || (_hex && "ABCDEF".IndexOf(chr) >= 0)) {
                // See what it will come out to
				string newVal = Text.Remove(SelectionStart, SelectionLength);
				newVal = newVal.Insert(SelectionStart, chr.ToString());
				try {
					util.Parse(newVal, _hex, 0, _max);
					return true;
				} catch (Exception) {
					return false;
				}
			} else {
				// Backspace and Delete are always allowed, so the box can become empty. Parse
				// reads empty text as 0.
				if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete) return true;
				else return false;
			}
        }

	}
}
