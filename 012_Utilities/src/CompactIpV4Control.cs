using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Utilities
{
	/// <summary>
	/// Every edit path parses the would-be text first and commits it only if it is still a valid
	/// dotted address.
	/// </summary>
	[DefaultProperty("Address")]
	[DefaultEvent("AddressChanged")]
	public class CompactIpV4Control : TextBox
	{
		/// <summary>
		/// Produces an audible beep indicating that a keystroke was rejected
		/// </summary>
		public static void ErrorBeep()
		{
			// The system's default sound.
			System.Media.SystemSounds.Beep.Play();
		}

		[Category("Value"), Description("The text present in the control. This must represent a valid IP address."), DefaultValue("0.0.0.0")]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// see if the new value is a valid IP address
				try
				{
					// Result is unused; the parse only decides whether the assignment happens.
					IpAddress l = MyParse(value);

					// If [MyParse()] throws an exception, the assignment will not
					// occur
					base.Text = value;
				}
				catch (ArgumentException)
				{
				}
			}
		}

		[Category("Value"), Description("The IP address contained in the control.")]
		public IpAddress Address
		{
			get
			{
				// Throws ArgumentException if the text does not parse.
				return MyParse(base.Text);

			}
			set
			{
				// We don't need to call MyParse here because [ToString()]
				// generates a well formed IP
				base.Text = value.ToString();
			}
		}

		/// <summary>
		/// Called whenever the address changes
		/// </summary>
		[Category("Action"), Description("Called whenever the address changes")]
		public event EventHandler AddressChanged;

		public CompactIpV4Control()
		{
			// Starts at four empty-free octets so the text always has three periods.
			base.Text = "0.0.0.0";
		}

		protected override void WndProc(ref Message m)
		{
			// WM_PASTE is swallowed here; DoPaste applies the paste only if the result parses.
			if(m.Msg == 0x0302) 
			{ // WM_PASTE
				// override the paste message.  
				// This is necessary because we want to 
				// parse what would result after the
				// paste before we actually allow the
				// OS to process it.
				//
				// If this was a normal edit control
				// which did not have any validation
				// imposed on it's entry this would be
				// unnecessary.
				DoPaste();
			}
			else
			{
				// all other messages we can just pass to 
				// our parent and ignore.
				base.WndProc(ref m);
			}
		}

		protected override bool ProcessCmdKey(ref Message pMsg, Keys pKeyData)
		{
			// Messages other than key downs go straight to the base class.
			if(pMsg.Msg == 0x0100 || pMsg.Msg == 0x0104) 
			{ // WM_KEYDOWN || WM_SYSKEYDOWN
				// Let the control handle these directly outright.
				if (	pKeyData == (Keys.Control | Keys.A) 
						|| pKeyData == (Keys.Control | Keys.C) 
						|| pKeyData == (Keys.Control | Keys.V)
						|| pKeyData == (Keys.Control | Keys.Z) )
				{
					return base.ProcessCmdKey(ref pMsg, pKeyData);
				}
			}
			else
			{
				return base.ProcessCmdKey(ref pMsg, pKeyData);
			}

			// we need to strip off the key codes to make
			// this work properly, since for some reason
			// it's sending us the control code
			Keys keys = pKeyData & ~(Keys.Shift | Keys.Control | Keys.Alt);

			switch (keys)
			{
				case Keys.Back:
					DeleteChar();
					break;
				case Keys.ShiftKey:
				case Keys.ControlKey:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Right:
					return base.ProcessCmdKey(ref pMsg, pKeyData);
				case Keys.Tab:
					// With AcceptsTab the tab cannot be typed into an address, so it is rejected.
					if (AcceptsTab)
					{
						ErrorBeep();
					}
					else
					{
						return base.ProcessCmdKey(ref pMsg, pKeyData);
					}
					break;
				case Keys.D0:
					InsertChar('0');
					break;
				case Keys.D1:
					InsertChar('1');
					break;
				case Keys.D2:
					InsertChar('2');
					break;
				case Keys.D3:
					InsertChar('3');
					break;
				case Keys.D4:
					InsertChar('4');
					break;
				case Keys.D5:
					InsertChar('5');
					break;
				case Keys.D6:
					InsertChar('6');
					break;
				case Keys.D7:
					InsertChar('7');
					break;
				case Keys.D8:
					InsertChar('8');
					break;
				case Keys.D9:
					InsertChar('9');
					break;
				case Keys.OemPeriod:
					InsertPeriod();
					break;
				case Keys.Up:
				case Keys.Down:
				case Keys.Select:
				case Keys.Print:
				case Keys.Execute:
				case Keys.Snapshot:
				case Keys.Insert:
				case Keys.Delete:
				case Keys.Help:
				default:
					ErrorBeep();
					break;
			}	
			// Reporting the key as handled keeps the edit control from inserting it itself.
			return true;
		}

		// Insert/Delete routines have the following asumptions:
		//   - The text contained in the base.Text is the correct
		//     IP address, and it's been validated up to this point
		//   - some known methods beep if this condition is not true
		private void InsertChar(char pChar)
		{
			ClearSelected();
			// Moves the caret past a period that already closes a three-digit octet.
			SkipPeriodOn3Wide();
			string l = base.Text.Insert(base.SelectionStart, pChar.ToString());
			try
			{
				// Saved before assigning Text, since assigning Text moves the caret.
				int sel = this.SelectionStart;

				// if MyParse throws an exception it's because
				// we would have an invalid IP address
				IpAddress a = MyParse(l);

				Text = l;
				this.SelectionLength = 0;
				this.SelectionStart = sel + 1;
			}
			catch (ArgumentException)
			{
				ErrorBeep();
			}
		}

		private void DeleteChar()
		{
			ClearSelected();
			if (base.SelectionStart > 0)
			{
				char c = base.Text[SelectionStart-1];
				// Backspace over a period only moves the caret, so the four-part shape is kept.
				if (c == '.')
				{
					this.SelectionLength = 0;
					this.SelectionStart--;

				}
				else
				{
					string l = base.Text.Remove(base.SelectionStart-1, 1);
					try
					{
						int sel = this.SelectionStart;

						// if MyParse throws an exception it's because
						// we would have an invalid IP address
						IpAddress a = MyParse(l);

						Text = l;
						this.SelectionLength = 0;
						this.SelectionStart = sel-1;
					}
					catch (ArgumentException)
					{
						ErrorBeep();
					}
				}
			}
		}

		private void InsertPeriod()
		{
			ClearSelected();
			// Searches only from the caret onward, so a period jumps to the next octet.
			int i = base.Text.IndexOf('.',base.SelectionStart);
			if(i < 0)
			{
				// sounds strange, but if [i] is -1 the next
				// available period is out of what is available
				// in our IP.
				ErrorBeep();
			}
			else
			{
				// if there is an available period
				this.SelectionLength = 0;
				this.SelectionStart = i+1;
			}
		}

		private void ClearSelected()
		{
			// I wrote this method to mimic an actual
			// text entry control more closely.
			if (base.SelectionStart >= 0 && base.SelectionLength > 0)
			{
				string l = base.Text;
				int i;
				// Runs from the end so earlier indices stay valid after each Remove. Periods are
				// kept so the text still splits into four parts.
				for (i = base.SelectionStart + base.SelectionLength - 1; i >= base.SelectionStart; i--)
				{
					if (base.Text[i] != '.')
					{
						l = l.Remove(i, 1);
					}
				}
				int sel = base.SelectionStart;

				// we can set [Text] without wraping this in
				// a MyParse because [l] represents the same or a subset
				// of [Text] so it is always valid
				Text = l;

				this.SelectionLength = 0;
				this.SelectionStart = sel;
			}
		}

		private void SkipPeriodOn3Wide()
		{
			// this method special checks a <period> insert occuring after 
			// 3 digits occur with no <period>
			int i = base.SelectionStart;
			// Needs three characters before the caret and one at it, so the index checks stay in
			// range.
			if ( i >= 3 && i < base.TextLength)
			{
				if (     base.Text[i]   == '.' 
					&& base.Text[i-1] != '.' 
					&& base.Text[i-2] != '.' 
					&& base.Text[i-3] != '.')
				{
					base.SelectionStart+=1;
				}
			}
		}	

		private void DoPaste()
		{
			// first, see if the we have any text?
			if (Clipboard.ContainsText())
			{
				// next, see if the text is a valid IP
				string l = Clipboard.GetText();

				string s = Text;
				int beg = this.SelectionStart;
				int leng= this.SelectionLength;

				// Builds the text as it would be after the paste, replacing the current selection.
				string afterPaste = 
					   s.Substring(0, beg) 
					 + l 
					 + s.Substring(beg+leng);

				try
				{
					// if MyParse throws an exception it's because we would have 
					// an invalid IP address
					IpAddress a = MyParse(afterPaste);
					// since we have a valid IP, we can now allow the operation
					// to proceed.
					this.SelectedText = l;
				}
				catch
				{
					ErrorBeep();
				}
			}
		}

		/// <summary>
		/// Raised after every text change, including ones made from code.
		/// </summary>
		private void OnAddressChanged()
		{
			if (AddressChanged != null)
			{
				AddressChanged(this, EventArgs.Empty);
			}
		}

		// This method is called after all current OS
		// methods, and we can take this opportunity to check
		// things after a change is made.
		protected override void OnTextChanged(EventArgs e)
		{
			// call our parent first, since we want the change 
			// to go through first.
			base.OnTextChanged (e);

			// call our event method second, this allows the user
			// to get the correct Address when receiving the
			// event
			OnAddressChanged();
		}
		
		// We have to use a parse routine ourselves, since we can
		// possibly ignore south side (trailing) zeroes in the address
		//
		// Use this in cases that need valid IP addresses
		private static IpAddress MyParse(string pIp)
		{
			try
			{
				string[] parts = pIp.Split('.');
				if (parts.Length == 4)
				{
					byte[] a = new byte[4];
					for(int i = 0; i < 4; i++)
					{
						// An empty octet reads as 0, so "10..0.1" parses as 10.0.0.1.
						a[i] = parts[i] == "" ? (byte)0x00 : byte.Parse(parts[i]);
					}
					return new IpAddress(a);
				}
			}
			catch(Exception)
			{
			}
			throw new ArgumentException("Argument does not represent a valid IP address", "pIp");
		}
	}
	
}
