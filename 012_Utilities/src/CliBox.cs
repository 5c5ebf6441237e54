/*
 * Turns a multiline text box into a command-line console where the last line starts with a prompt
 * and is the only editable region. ProcessCmdKey keeps the caret after the prompt and uses Up and
 * Down to step through a history list that holds the newest command first. On Enter it calls
 * ProcessNewCommand, which takes the last line minus the prompt, records it, raises
 * CommandExecuting and writes a fresh prompt. WriteLine appends output and drops the oldest lines
 * past the line limit. MimicUserInput feeds characters through the same submit path as typed
 * input.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Utilities
{
	/// <summary>
	/// Summary description for CliBox.
	/// </summary>
	public class CliBox : UnlimitedTextBox
	{
		// Public State
		public event ExecuteCommandHandler CommandExecuting;

		/// <summary>
		/// Caret offset counted from the start of the last line, so 0 is before the prompt; e.g.
		/// text "a\r\nCLI&gt;ls" has length 9, and with the caret at 9 and a last line of length 6
		/// the getter gives 9 - (9 - 6) = 6.
		/// </summary>
		public int CaretOnCurrentLine
		{
			get 
			{
				if (Lines.Length == 0) return 0;
				else
				{
					int textLength = this.TextLength;
					int absCaret = this.SelectionStart;
					int lastLineLength = Lines[Lines.Length - 1].Length;
					return absCaret - (textLength - lastLineLength);
				}		
			}
			// The setter maps a line offset back to an absolute position with the same arithmetic,
			// and does nothing when there are no lines.
			set 
			{
				if (Lines.Length > 0)
				{
					int textLength = this.TextLength;
					int lastLineLength = Lines[Lines.Length - 1].Length; // includes prompt
					this.SelectionStart = textLength - lastLineLength + value;
				}
			}
		}

		public string Prompt
		{
			get {return _prompt;}
			set
			{
				// Only the last occurrence of the old prompt is replaced, and the stored prompt
				// changes only when that text is found, so later searches for the prompt still
				// match the screen.
				int start = Text.LastIndexOf(_prompt);
				if (start >= 0)
				{
					Text = Text.Substring(0, start) + value + Text.Substring(start + _prompt.Length);
					_prompt = value;
				}
			}
		}

		public int LineBufferSize
		{
			get {return _lineBuffer;}
			set {_lineBuffer = value;}
		}

		public int CommandBufferSize
		{
			get {return _commandBuffer;}
			set {_commandBuffer = value;}
		}

		public bool RememberCommands
		{
			get {return _remCmds;}
			set {_remCmds = value;}
		}

		#region Temporary State Members
		private string _prompt;
		private int _lineBuffer;
		private int _commandBuffer;
		/// <summary>
		/// History entries as strings, with the newest at index 0.
		/// </summary>
		private	ArrayList _buffer;			// buffered entries
		/// <summary>
		/// -1 means no history entry is shown; each submitted command resets it.
		/// </summary>
		private int _bufferSel;				// current buffer
		private bool _suspendEvents;		// whether or not to raise events
		#endregion

		/// <summary>
		/// Characters gathered by MimicUserInput until a newline arrives, then appended in one
		/// piece.
		/// </summary>
		private string _mimicBuffer;
		private bool _remCmds;				// remember commands in the buffer?
		private const int LINE_BUFFER_SIZE = 4096;
		private const int CMD_BUFFER_SIZE = 24;

		#region Public Methods
		// Defaults
		public CliBox() : this("CLI>", LINE_BUFFER_SIZE, CMD_BUFFER_SIZE)
		{}

		
		public CliBox(string pPrompt, int pLineBuffer, int pCmdBuffer) : base()
		{
			_prompt = pPrompt;
			_lineBuffer = pLineBuffer;
			_commandBuffer = pCmdBuffer;
			_buffer = new ArrayList();
			_bufferSel = -1;

			_suspendEvents = false;
			_mimicBuffer = "";
			_remCmds = true;

			Font = new Font("Courier New", 9.0f);
			BackColor = Color.FromArgb(0x00, 0x00, 0x40);
			ForeColor = Color.White;

			Multiline = true;
			WordWrap = false;
			AcceptsReturn = true;
			AcceptsTab = true;
			
			// The text starts as just the prompt, which CaretWritable and ProcessNewCommand rely
			// on to find the editable region.
			Text = _prompt;
			MaxLength = 0; // unlimited
		}

		// clears line buffer and adds Init text
		public void Init(string pInitString)
		{
			// Replaces all text, so earlier output and any half-typed line are lost; the command
			// history is kept.
			Text = pInitString + Environment.NewLine + Environment.NewLine + _prompt;
			CaretToEnd();
		}

		// writes a line with the correct start point
		public void WriteLine(string pLine)
		{
			WriteLine(pLine, false);
		}
		public void WriteLine(string pLine, bool pIndent)
		{
			// A separator newline is added only when text already exists, so the first line never
			// starts blank.
			AppendText((Text == "" ? "" : Environment.NewLine) + (pIndent ? "  " : "") + pLine);

			// Removes one whole line from the top per pass until the line count fits
			// LineBufferSize.
			while (Lines.Length > _lineBuffer)
				Text = Text.Substring(Text.IndexOf(Environment.NewLine) + Environment.NewLine.Length);

			CaretToEnd();
		}
		
		public void MimicUserInput(char pChar)
		{
			// Only '\n' submits; other control characters, including '\r', are dropped, so
			// "ls\r\n" submits "ls".
			if (pChar == '\n')
			{
				AppendText(_mimicBuffer);
				_mimicBuffer = "";
				ProcessNewCommand();
			}
			else if (!char.IsControl(pChar))
			{
				_mimicBuffer += pChar.ToString();
			}
		}

		public void MimicUserInput(string pString)
		{
			SuspendLayout();
			foreach (char c in pString)
				MimicUserInput(c);
			ResumeLayout();
		}


		// no events will be raised by this object until ResumeEvents
		public void SuspendEvents()
		{
			_suspendEvents = true;
		}

		// events will be raised by this object
		public void ResumeEvents()
		{
			_suspendEvents = false;
		}
		#endregion

		#region Other Public Methods
		public void ClearCommands()
		{
			Text = _prompt;
			CaretToEnd();
		}
		#endregion

		#region Private Methods
		private void OnCommandExecuting(string pCommand)
		{
			if (!_suspendEvents && CommandExecuting != null)
				CommandExecuting(this, pCommand);
		}

		protected override bool ProcessCmdKey(ref Message pMsg, Keys pKeyData)
		{
			if (pMsg.Msg == WM_KEYDOWN || pMsg.Msg == WM_SYSKEYDOWN)
			{
				// Ctrl+C is always passed on, even outside the editable region, so output can
				// still be copied.
				if (pKeyData == (Keys.Control | Keys.C))
					return base.ProcessCmdKey (ref pMsg, pKeyData);

				// With the caret before the last prompt every key is swallowed, except Enter,
				// which still submits the last line.
				if (!CaretWritable())
				{
					if (pKeyData == Keys.Enter)
						ProcessNewCommand();
					
					return true;
				}

				int caretOnCurrentLine = CaretOnCurrentLine;

				// ignore the shift flag
				pKeyData &= ~Keys.Shift; 

				switch (pKeyData)
				{
					case Keys.Back:
					case Keys.Left:
						// Back and Left are swallowed when the text just before the caret is the
						// prompt; e.g. with prompt "CLI>" and the caret at line offset 4, those
						// four characters match and the key is dropped.
						if (caretOnCurrentLine <= _prompt.Length) // also sidesteps the issue where you dont try to back up to end of line
						{
							if (SelectionStart >= _prompt.Length &&
								Text.Substring(
								SelectionStart - _prompt.Length, 
								_prompt.Length
								) == _prompt) // back off and we're at the edge
								return true;
						}

						break;
					
					case Keys.Control | Keys.Left:
						SelectionLength = 0;
						CaretOnCurrentLine = _prompt.Length;
						return true;

					// ignore these keys if we don't want them to have any imact
					case Keys.PageUp:
					case Keys.PageDown:
					case Keys.End:
					case Keys.Home:
						return true;

					// Up walks toward older entries (higher index) and Down toward newer ones.
					case Keys.Up:
						// call selectnext and do the block selection
						SelectNextBuffer();
						return true;

					case Keys.Down:
						SelectPrevBuffer();
						return true;

					case Keys.Return:
						ProcessNewCommand();
						return true;
				}
			}

			return base.ProcessCmdKey (ref pMsg, pKeyData);
		}

		// acts on the last line of the textbox, trims up to prompt only
		private void ProcessNewCommand()
		{
			_bufferSel = -1;
			// Everything after the prompt's length on the last line, trimmed; an empty command
			// still raises the event but is not stored.
			string command = Lines[Lines.Length - 1].Substring(_prompt.Length).Trim();
			if (_remCmds)
			{
				if (command != "")
					_buffer.Insert(0, command);

				// Drops the oldest entries until the count fits CommandBufferSize.
				while (_buffer.Count > _commandBuffer) 
					_buffer.RemoveAt(_buffer.Count - 1);
			}

			OnCommandExecuting(command);
			WriteLine(_prompt);
		}

		private void SelectNextBuffer()
		{
			// From -1 the first Up shows index 0, the newest command. On an empty list the index
			// is clamped back to -1 and nothing is shown.
			_bufferSel++;
			if (_bufferSel < 0)
				_bufferSel = 0;
			if (_bufferSel >= _buffer.Count)
				_bufferSel = _buffer.Count - 1;

			ShowSelectedBuffer();
		}

		private void SelectPrevBuffer()
		{
			// Down is clamped at index 0, so it stops at the newest entry instead of returning to
			// -1.
			_bufferSel--;
			if (_bufferSel < 0)
				_bufferSel = 0;
			if (_bufferSel >= _buffer.Count)
				_bufferSel = _buffer.Count - 1;

			ShowSelectedBuffer();
		}

		private void ShowSelectedBuffer()
		{
			if (_bufferSel < 0 || _bufferSel >= _buffer.Count) 
				return;

			// Selects everything after the last prompt so that the chosen entry replaces it.
			SelectionStart = Text.LastIndexOf(_prompt) + _prompt.Length;
			SelectionLength = Text.Length - SelectionStart;
			this.SelectedText = (string)_buffer[_bufferSel];
		}

		private void CaretToEnd()
		{
			SelectionLength = 0;
			SelectionStart = TextLength;
			ScrollToCaret();
		}

		private bool CaretWritable()
		{
			return SelectionStart >= Text.LastIndexOf(_prompt) + _prompt.Length;
		}
		#endregion
	}
}
