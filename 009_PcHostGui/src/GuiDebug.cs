/*
 * Appends one line, stamped with the current time, to debug.log in the startup folder. The file is
 * opened and closed on each call.
 */
using System;
using System.IO;

namespace PcHostGui
{
    public static class GuiDebug
    {
        public static void WriteLine(string pString, params object[] pParams)
        {
            // The text follows String.Format rules, so a literal brace in pString must be doubled.
            string s = String.Format(pString, pParams);
            DateTime dt = DateTime.Now;
            StreamWriter w = new StreamWriter(DEBUG_FILE, true);
            w.WriteLine("{0:yyyy/MM/dd HH:mm:ss}: {1}", dt, s);
            w.Close();
        }

        public static readonly string DEBUG_FILE = Path.Combine(System.Windows.Forms.Application.StartupPath, "debug.log");
    }
}
