/*
 * Edits a byte array as hex text: two uppercase digits per byte joined by a one-character
 * separator, so byte k sits at text indices 3k and 3k+1 and a separator at 3k+2. Typed keys,
 * Backspace, cut, clear and paste each work on that text or on the parsed bytes, then write back
 * through the Text setter, which parses with TextToBytes and reformats with BytesToText. OnKeyDown
 * runs the clipboard shortcuts and blocks Delete, and OnKeyPress makes the character edits.
 * WndProc sends clipboard messages to the same helpers, which remove selections through the
 * Backspace path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace SharedControls
{
    /// <summary>
    /// A TextBox derivative that accepts and emits a separated hex-formatted
    /// byte string.
    /// </summary>
    public class ByteStringBox : TextBox
    {
        private char _byteSeparator = ' ';

        /// <summary>
        /// The character used to separate the bytes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public char ByteSeparator
        {
            get
            {
                return _byteSeparator;
            }
            set
            {
                // A hex digit is refused, because TextToBytes strips the separator before parsing
                // and a digit separator would be read as data. Otherwise the old separator in the
                // text is swapped through base.Text, which skips parsing, before the field
                // changes. Example: "AB CD" with '-' becomes "AB-CD".
                if (!HexChar(value))
                {
                    base.Text = base.Text.Replace(_byteSeparator, value);
                    _byteSeparator = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the control as a byte array.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public byte[] Value
        {
            get
            {
                return TextToBytes(Text);
            }
            set
            {
                // A null array is ignored and the text stays as it was.
                if (value != null)
                {
                    Text = BytesToText(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the control as a hex-byte string.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Text that does not parse is ignored and the old text kept. Valid text is
                // reformatted and an odd digit count is padded: "a b c" strips to "abc", pads to
                // "abc0" and shows as "AB C0".
                byte[] bytes = TextToBytes(value);
                if (bytes != null)
                {
                    base.Text = BytesToText(bytes);
                }
            }
        }

        /// <summary>
        /// The default of -1 means no limit: no byte count equals it, and DoPaste trims only when
        /// it is zero or more. Only typing at the end and pasting check it, not the Text or Value
        /// setters.
        /// </summary>
        private int _maxLen = -1;

        /// <summary>
        /// Gets or sets the maximum length of this control.
        /// </summary>
        [Category("Value")]
        [Description("The maximum length allowed of the byte string allowed in the input box.")]
        public int MaximumLength
        {
            get
            {
                return _maxLen;
            }
            set
            {
                _maxLen = value;
            }
        }

        /// <summary>
        /// The range is inclusive. Example: a 4-byte array with range 1..2 gives elements 0 and 3.
        /// </summary>
        private static byte[] RemoveRange(byte[] bytes, int firstToRemove, int lastToRemove)
        {
            int removeCount = lastToRemove - firstToRemove + 1;
            byte[] result = new byte[bytes.Length - removeCount];
            
            int i;
            for (i = 0; i < firstToRemove; i++)
            {
                result[i] = bytes[i];
            }
            for (i = lastToRemove + 1; i < bytes.Length; i++)
            {
                result[i - removeCount] = bytes[i];
            }
            
            return result;
        }

        /// <summary>
        /// Handles a key press event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyPressEventArgs"></see> that contains the event data. </param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            int key = (int)ch;
            // Marking every key handled stops the TextBox from inserting characters itself. All
            // edits below rebuild the text and write it back.
            e.Handled = true;
            switch (key)
            {
                // OnKeyDown already ran select all, copy, paste and cut, so their control
                // characters are dropped here.
                case 0x01: // Select all
                case 0x03: // Copy
                case 0x16: // Paste
                case 0x18: // Cut
                    return;
                default:
                    int currentIndex = SelectionStart;
                    int currentLength = SelectionLength;
                    string currentText = Text;
                    // A selection that starts on a separator (index 3k+2) is moved to start at the
                    // next byte's first digit.
                    if (currentLength > 0 && currentIndex % 3 == 2)
                    {
                        currentIndex++;
                        currentLength--;
                    }
                    // A selection whose exclusive end is 3k ends on a separator, which is dropped.
                    // Example: in "AB CD EF", selecting "CD " (start 3, length 3) becomes length
                    // 2, so only byte 1 is touched.
                    if (currentLength > 0 && (currentIndex + currentLength) % 3 == 0)
                    {
                        currentLength--;
                    }
                    // With no selection, a caret on a mid-text separator moves past it, so the
                    // next digit overwrites the following byte.
                    if (currentLength == 0 && currentIndex != currentText.Length && currentIndex % 3 == 2)
                    {
                        currentIndex++;
                    }
                    if (key == 8)
                    {
                        if (currentLength > 0)
                        {
                            // Every byte the selection touches is removed. (start+1)/3 maps both
                            // digits of byte k to k, and end/3 maps an exclusive end of 3k+1 or
                            // 3k+2 to k. The caret goes to the first removed byte's position,
                            // clamped to the new length.
                            int pos1 = (currentIndex + 1) / 3;
                            int pos2 = (currentIndex + currentLength) / 3;
                            currentText = BytesToText(RemoveRange(TextToBytes(currentText), pos1, pos2));
                            currentIndex = pos1 * 3;
                            if (currentIndex > currentText.Length)
                                currentIndex = currentText.Length;
                            currentLength= 0;
                        }
                        else
                        {
                            // With no selection and the caret at 0 there is nothing to remove, so
                            // it beeps, and break skips the write-back.
                            if (currentIndex == 0)
                            {
                                SharedControlCommon.ErrorBeep();
                                break;
                            }
                            // Removes the whole byte holding the character before the caret.
                            // Example: in "AB CD", a caret at 3 removes byte 0 and a caret at 4
                            // removes byte 1.
                            int pos = (currentIndex - 1) / 3;
                            currentText = BytesToText(RemoveRange(TextToBytes(currentText), pos, pos));
                            currentIndex = pos * 3;
                            if (currentIndex > currentText.Length)
                                currentIndex = currentText.Length;
                        }
                    }
                    else if (HexChar(ch))
                    {
                        if (currentLength > 0)
                        {
                            // The typed digit overwrites the first selected character. If the
                            // selection spans several bytes, bytes pos1+1..pos2 are removed, so
                            // the first byte keeps the new digit.
                            int pos1 = (currentIndex + 1) / 3;
                            int pos2 = (currentIndex + currentLength) / 3;
                            currentText = currentText.Substring(0, currentIndex) +
                                new string(ch, 1) + currentText.Substring(currentIndex + 1);
                            currentIndex++;
                            if (pos1 != pos2)
                            {
                                currentText = BytesToText(RemoveRange(TextToBytes(currentText), pos1 + 1, pos2));
                            }
                            currentLength = 0;
                        }
                        else if (currentIndex == currentText.Length)
                        {
                            // A full byte count leaves the text unchanged. Otherwise a byte is
                            // appended as the digit plus a placeholder "0", with the caret on the
                            // placeholder so the next digit overwrites it. Example: "AB" plus 'c'
                            // gives "AB c0" with the caret at 4.
                            if (TextToBytes(currentText).Length == _maxLen)
                            {
                                // Fail silently
                            }
                            else if (currentIndex == 0)
                            {
                                currentText = currentText + new string(ch, 1) + "0";
                                currentIndex++;
                            }
                            else
                            {
                                currentText = currentText + ByteSeparator + new string(ch, 1) + "0";
                                currentIndex += 2;
                            }
                        }
                        else
                        {
                            // Typing inside the text overwrites the digit at the caret and never
                            // inserts, so the byte count is unchanged.
                            currentText = currentText.Substring(0, currentIndex) +
                                new string(ch, 1) + currentText.Substring(currentIndex + 1);
                            currentIndex++;
                        }
                    }
                    else if (ch == ByteSeparator)
                    {
                        // The separator key only steps the caret over a separator it sits on.
                        if (currentLength == 0 && currentIndex % 3 == 2)
                        {
                            currentIndex++;
                        }
                    }
                    else
                    {
                        SharedControlCommon.ErrorBeep();
                        break;
                    }
                    // Uppercases the text and writes it through the Text setter, which reparses
                    // and reformats it; then the adjusted caret and selection are restored.
                    Text = currentText.ToUpper();
                    SelectionStart = currentIndex;
                    SelectionLength = currentLength;
                    break;
            }
        }

        /// <summary>
        /// Handles a key down event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"></see> that contains the event data. </param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Shortcuts run here so each goes through the byte-aware helpers; cut copies the
            // selection, then removes every byte it touches.
            if (e.KeyData == (Keys.A | Keys.Control))
            {
                DoSelectAll();
            }
            else if (e.KeyData == (Keys.C | Keys.Control))
            {
                Copy();
            }
            else if (e.KeyData == (Keys.X | Keys.Control))
            {
                Copy();
                DoClear();
            }
            else if (e.KeyData == (Keys.V | Keys.Control))
            {
                DoPaste();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // Delete is suppressed by making the box read-only until the key comes up. A box
                // that is already read-only is left alone, so OnKeyUp never clears the host's
                // setting.
                if (!ReadOnly)
                {
                    ReadOnly = true;
                    _deleteReadOnly = true;
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        // This is required in order to clear a delete message if
        // the Cut menu item is subsequently used.
        /// <summary>
        /// Handles a key up event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"></see> that contains the event data. </param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (_deleteReadOnly)
            {
                ReadOnly = false;
                _deleteReadOnly = false;
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// True while ReadOnly was set by a Delete key press rather than by the host.
        /// </summary>
        private bool _deleteReadOnly;

        /// <summary>
        /// Handles change in the ReadOnly property.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            // The window background is restored on every change, so the brief read-only state used
            // for Delete does not alter the look.
            BackColor = System.Drawing.SystemColors.Window;
        }

        /// <summary>
        /// Handles a windows message.
        /// </summary>
        /// <param name="m">The message.</param>
        protected override void WndProc(ref Message m)
        {
            const int WM_CUT = 768;
            const int WM_PASTE = 770;
            const int WM_CLEAR = 771;

            if (m.Msg == WM_PASTE)
            {
                DoPaste();
            }
            else if (m.Msg == WM_CUT)
            {
                Copy();
                DoClear();
            }
            else if (m.Msg == WM_CLEAR)
            {
                DoClear();
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        private void DoClear()
        {
            // With no selection nothing is removed.
            if (SelectionLength > 0)
            {
                OnKeyPress(new KeyPressEventArgs((char)8)); // Emulate "Backspace"
            }
        }

        private void DoPaste()
        {
            IDataObject data = Clipboard.GetDataObject();
            // Clipboard text that is not valid hex with the current separator is ignored before
            // anything is cleared.
            if (data.GetDataPresent(typeof(string)))
            {
                string rawData = (string)data.GetData(typeof(string));
                byte[] newData = TextToBytes(rawData);
                if (newData == null)
                    return;

                DoClear();

                byte[] oldData = Value;
                // With a limit set, the pasted bytes are cut to the room left, never below zero.
                // Example: limit 4, 3 bytes present, 5 pasted: 1 is kept.
                if (_maxLen >= 0 && oldData.Length + newData.Length > _maxLen)
                {
                    Array.Resize(ref newData, Math.Max(0, _maxLen - oldData.Length));
                }
                byte[] result = new byte[newData.Length + oldData.Length];

                // Converts the caret to a byte index, rounding up, so a caret inside or just after
                // a byte inserts after it: caret 0 gives 0, 1 to 3 give 1, 4 to 6 give 2.
                int insertIndex = (SelectionStart + 2) / 3;

                int i;
                for (i = 0; i < insertIndex; i++)
                {
                    result[i] = oldData[i];
                }
                for (i = insertIndex; i < insertIndex + newData.Length; i++)
                {
                    result[i] = newData[i - insertIndex];
                }
                for (i = insertIndex + newData.Length; i < result.Length; i++)
                {
                    result[i] = oldData[i - newData.Length];
                }

                Value = result;
                SelectionLength = 0;
                // The caret lands on the first digit after the pasted bytes: two bytes inserted at
                // byte index 1 put it at 9.
                SelectionStart = (insertIndex + newData.Length) * 3;
            }
        }

        private void DoSelectAll()
        {
            SelectionStart = 0;
            SelectionLength = TextLength;
        }

        private byte[] TextToBytes(string pText)
        {
            // Non-hex characters other than the separator give null. An empty or separator-only
            // string gives an empty array, not null.
            string stripedText = pText.Replace(_byteSeparator.ToString(), "");
            foreach (char ch in stripedText)
            {
                if (!HexChar(ch))
                {
                    return null;
                }
            }
            if (stripedText.Length % 2 != 0)
            {
                stripedText += "0";
            }
            byte[] bytes = new byte[stripedText.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                string str = stripedText.Substring(i * 2, 2);
                bytes[i] = Byte.Parse(str, System.Globalization.NumberStyles.HexNumber);
            }

            return bytes;
        }

        private string BytesToText(IEnumerable<byte> pBytes)
        {
            // The separator goes only between bytes: {0x0A, 0xFF} becomes "0A FF".
            StringBuilder b = new StringBuilder();
            foreach (byte aByte in pBytes)
            {
                if (b.Length > 0)
                {
                    b.Append(_byteSeparator.ToString());
                }
                b.Append(aByte.ToString("X2"));
            }
            return b.ToString();
        }

        private static bool HexChar(char pCh)
        {
            return "0123456789aAbBcCdDeEfF".IndexOf(pCh) >= 0;
        }
    }
}
