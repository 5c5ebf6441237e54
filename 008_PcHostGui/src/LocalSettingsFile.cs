using System.IO;
using System.Windows.Forms;

namespace PcHostGui
{
    /// <summary>A settings file next to the program (VersionControl reads version.ini through it).</summary>
    public class LocalSettingsFile
    {
        public string Path { get; private set; }

        public LocalSettingsFile(string name)
        {
            Path = System.IO.Path.Combine(Application.StartupPath, name);
        }

        public bool Exists { get { return File.Exists(Path); } }

        public Stream GetReadStream()
        {
            return File.OpenRead(Path);
        }
    }
}
