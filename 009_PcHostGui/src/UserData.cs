using System;
using System.IO;

namespace PcHostGui
{
    /// <summary>The per-user data folder (FormMain makes sure it exists at start).</summary>
    public static class UserData
    {
        public static string Folder { get; private set; }

        public static void Init()
        {
            Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PcHostGui");
            Directory.CreateDirectory(Folder);
        }
    }
}
