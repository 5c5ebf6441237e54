using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PcHostGui
{
    /// <summary>
    /// Checks that the runtime offers the .NET Framework 4.8 the program is built for: on .NET
    /// Framework the "Release" value of the v4 Full setup key (528040 or more), under Mono a Mono
    /// version of 6.4 or later (the first with the 4.8 API).
    /// </summary>
    public static class DotNetVersionChecker
    {
        public const int MinFrameworkRelease = 528040;
        public static readonly Version MinMonoVersion = new Version(6, 4);

        /// <summary>Null when the runtime is recent enough, else the reason it is not.</summary>
        public static string GetProblem()
        {
            Type mono = Type.GetType("Mono.Runtime");
            if (mono != null)
            {
                MethodInfo name = mono.GetMethod("GetDisplayName", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
                string display = name == null ? "" : (string)name.Invoke(null, null);
                Version ver;
                if (Version.TryParse(display.Split(' ')[0], out ver) && ver >= MinMonoVersion)
                    return null;
                return string.Format("This program needs Mono {0} or later (found \"{1}\").", MinMonoVersion, display);
            }

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                object release = key == null ? null : key.GetValue("Release");
                if (release is int && (int)release >= MinFrameworkRelease)
                    return null;
                return string.Format("This program needs the .NET Framework 4.8 or later (release {0} found).", release ?? "none");
            }
        }

        /// <summary>True when the runtime is recent enough; otherwise shows why and returns false.</summary>
        public static bool CheckForLatestVersionWithDisplay()
        {
            string problem = GetProblem();
            if (problem == null)
                return true;
            MessageBox.Show(problem, ".NET Framework Version", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }
}
