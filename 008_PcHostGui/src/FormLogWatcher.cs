/*
 * Displays a log file in a read-only monospaced box and polls it once a second while the form is
 * open. It reloads the whole file whenever its length changes and scrolls to the end. Polling
 * starts on Load, and the timer is disposed when the form closes.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PcHostGui
{
    /// <summary>
    /// Shows a log file and follows it while open (FormMain's "PARSE ERROR" link opens it on
    /// debug.log).
    /// </summary>
    public class FormLogWatcher : Form
    {
        private readonly string _path;
        private readonly TextBox _text = new TextBox();
        private readonly Timer _timer = new Timer();
        /// <summary>
        /// Starts at -1, a length no file has, so the first Reload always fills the box, even for a
        /// missing or empty file.
        /// </summary>
        private long _length = -1;

        public FormLogWatcher(string path, string title)
        {
            _path = path;
            Text = title;
            Width = 640; Height = 400;
            _text.Multiline = true;
            _text.ReadOnly = true;
            _text.ScrollBars = ScrollBars.Both;
            _text.WordWrap = false;
            _text.Dock = DockStyle.Fill;
            _text.Font = new System.Drawing.Font("Courier New", 8F);
            Controls.Add(_text);
            _timer.Interval = 1000;
            _timer.Tick += (s, e) => Reload();
            Load += (s, e) => { Reload(); _timer.Start(); };
            FormClosed += (s, e) => _timer.Dispose();
        }

        private void Reload()
        {
            long length = File.Exists(_path) ? new FileInfo(_path).Length : 0;
            // Only the size is compared, so a rewrite that keeps the same length is not shown.
            if (length == _length)
                return;
            _length = length;
            string text = "";
            if (length > 0)
                using (var reader = new StreamReader(new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                    text = reader.ReadToEnd();
            _text.Text = text;
            _text.SelectionStart = _text.TextLength;
            _text.ScrollToCaret();
        }
    }
}
