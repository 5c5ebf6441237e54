/*
 * Reads a version string and date once, when the class is first used, from a local INI settings
 * file. Built-in defaults are kept when the file or a key is missing, and all values are read-only
 * after that.
 */
using System;
using Utilities;
using IniFormat;
using System.IO;

namespace PcHostGui
{
    //gets version info from version.ini
    public static class VersionControl
    {
        public const string Filename = "version.ini";
        private const string CategoryName = "Version";
        public static readonly string Version;
        public static readonly DateTime Date;


        static VersionControl()
        {
            // Defaults are set first, so a missing file, a missing key or any failure leaves them
            // in place; the fallback date is the time the class was initialized.
            Date = DateTime.Now;
            Version = "R230 TIP";
            try
            {
                LocalSettingsFile fileSettings = new LocalSettingsFile(Filename);
                if (fileSettings.Exists)
                {
                    using (Stream iniData = fileSettings.GetReadStream())
                    {
                        IniFile initFile = new IniFile((string)null);
                        
                        if (initFile.Load(new StreamReader(iniData)))
                        {
                            //get the version number
                            string verNum = initFile[CategoryName, CategoryName];
                            // The key has the same name as the section, so this reads the Version
                            // entry under the Version section.
                            if (verNum != null)
                            {
                                Version = verNum;
                            }

                            //get the date
                            string date = initFile[CategoryName, "Date"];
                            if (date != null)
                            {
                                // If parsing fails, control goes to the outer catch: a Version
                                // already read is kept, but Date stays at its default.
                                Date = DateTime.Parse(date);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
