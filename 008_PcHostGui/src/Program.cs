/*
 * Starts the Windows Forms application and exits with 1 if the .NET version check fails. With a
 * debugger attached it runs a GUI diagnostic; otherwise it hides the console and redirects stdout
 * and stderr to log files beside the executable. It honors a -localPlugins flag, runs the main
 * form until it closes, then closes any redirected writers and returns 0.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Utilities;
using WindowsConsole;

namespace PcHostGui
{
    public static class MainClass
    {
        /// <summary>
        /// Both logs live in the application's startup directory.
        /// </summary>
        public static readonly string DebugStdOutPath = Path.Combine(Application.StartupPath, "std_out.log");

        public static readonly string DebugStdErrPath = Path.Combine(Application.StartupPath, "std_err.log");

        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();

            if (!DotNetVersionChecker.CheckForLatestVersionWithDisplay())
            {
                return 1;
            }

            if (Debugger.IsAttached)
            {
                GuiDiagnostic.RunFullDiagnostic();
            }
            else
            {
                // make sure console window isn't visible
                WinConsole.Visible = false;

                // send std_out and std_err to files
                WinConsole.SetOut(new StreamWriter(DebugStdOutPath) {AutoFlush = true});
                WinConsole.SetError(new StreamWriter(DebugStdErrPath) {AutoFlush = true});
            }

            // The flag is matched case-insensitively against every argument.
            if(args.Any(s => s.Equals("-localPlugins", System.StringComparison.CurrentCultureIgnoreCase)))
            {
                PluginHost.LoadLocalPlugins = true;
            }

            Application.Run(new FormMain());

            // The writers are closed only when they were redirected to files above.
            if (!Debugger.IsAttached)
            {
                WinConsole.Out.Close();
                WinConsole.Error.Close();
            }

            return 0;
        }
    }
}
