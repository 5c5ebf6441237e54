// Stand-in for the Personality Editor's profile database (a separate tool, not in this tree): the
// .tkp profiles by product id, as the device trees ask for them (FormPrimary.cs is the window).
using System.Collections.Generic;

namespace PersonalityEditor
{
    public class ProfileDb
    {
        public struct IdAndVersion
        {
            public ushort Id;
            public ushort Version;
        }

        private readonly Dictionary<IdAndVersion, string> _files = new Dictionary<IdAndVersion, string>();

        /// <summary>No profile format is known here, so no profile is found; callers then ask for a file.</summary>
        public void Refresh(string folder)
        {
            _files.Clear();
        }

        public IEnumerable<IdAndVersion> GetAll()
        {
            return _files.Keys;
        }

        public string this[ushort id, ushort version]
        {
            get { return _files[new IdAndVersion { Id = id, Version = version }]; }
        }
    }
}
