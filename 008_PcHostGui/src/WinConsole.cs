using System;
using System.IO;

namespace WindowsConsole
{
    /// <summary>
    /// The program's console: whether it is shown, and where standard output and error go. The
    /// program is a windows (not console) application, so there is no console window to show or
    /// hide; Visible only records the wish.
    /// </summary>
    public static class WinConsole
    {
        public static bool Visible { get; set; }

        public static TextWriter Out { get { return Console.Out; } }

        public static TextWriter Error { get { return Console.Error; } }

        public static void SetOut(TextWriter writer)
        {
            Console.SetOut(writer);
        }

        public static void SetError(TextWriter writer)
        {
            Console.SetError(writer);
        }
    }
}
