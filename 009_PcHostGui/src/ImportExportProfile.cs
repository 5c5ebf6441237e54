using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PcHostGui.Templates;

namespace PcHostGui {
    /// <summary>
    /// Represents the profile used in the import/export selection
    /// process.  You can create new profiles on this screen and
    /// manipulate them.
    /// </summary>
    public class ImportExportProfile {
        /// <summary>
        /// The main folder where profiles are stored.  Usually, this
        /// is ./&lt;AppRoot&gt;/profiles.
        /// </summary>
        public static readonly string ProfilesFolder = Path.Combine(Application.StartupPath, "profiles");

        /// <summary>
        /// The path to the "system" profile, which are included in the
        /// PcHostGui installation but not shown in the profiles list.
        /// Pass in device type and firmware type as parameters.
        /// </summary>
        public static readonly string SystemProfilePath = Path.Combine(ProfilesFolder, "Sys_{0}_{1:X4}.dat");

        /// <summary>
        /// The path to the "user" profile.
        /// Pass in device type and firmware type as parameters.
        /// </summary>
        public static readonly string UserProfilePath = Path.Combine(ProfilesFolder, "User_{0}_{1:X4}.dat");

        /// <summary>
        /// Gets the list of templates included in this profile.
        /// </summary>
        public IList<TemplateProvisioningSpecifier> ToExport
        {
            get { return toExport; }
        }
        List<TemplateProvisioningSpecifier> toExport;

        /// <summary>
        /// Gets or sets the name of this profile.
        /// </summary>
        public string Name {
            get { return name; }
            set { name = value; }
        }
        string name = "Untitled";

        /// <summary>
        /// Constructs a new, empty profile.
        /// </summary>
        public ImportExportProfile() {
            toExport = new List<TemplateProvisioningSpecifier>();
        }

        /// <summary>
        /// Saves a selected set of templates to the given file stream.
        /// </summary>
        /// <param name="str">Bytestream in which to save the callset.</param>
        public void Save(StreamWriter str) {
            // File layout per profile: name, specifier count, then one specifier per line. Load
            // reads in this same order, so the name must not contain a line break or every later
            // line shifts.
            str.WriteLine(name);
            str.WriteLine(toExport.Count.ToString());
            foreach (TemplateProvisioningSpecifier specifier in toExport)
                str.WriteLine(specifier.ToString());
        }

        /// <summary>
        /// Loads a list of templates from a file stream.  Will overwrite
        /// whatever profile you've defined right now.
        /// </summary>
        /// <param name="str">Bytestream containing source callset.</param>
        public void Load(StreamReader str) {
            this.name = str.ReadLine();
            // The count line written by Save says how many specifier lines follow; a missing or
            // non-numeric line makes int.Parse throw, and the list is only cleared after the name
            // and count have been read.
            int count = int.Parse(str.ReadLine());
            this.toExport.Clear();
            for (int ind = 0; ind < count; ind++)
                this.toExport.Add(TemplateProvisioningSpecifier.Parse(str.ReadLine()));
        }

        /// <summary>
        /// Determines if the given template is included in this profile.
        /// </summary>
        /// <param name="t">Potentially included template.</param>
        /// <returns>True if template is included, false otherwise.</returns>
        public bool IsIncluded(Template t) {
            foreach (TemplateProvisioningSpecifier specifier in toExport) {
                // A template counts as included when a specifier points at it or at one of its
                // ancestors, so selecting a parent implicitly includes its whole subtree.
                if (specifier.IsPathToTemplate(t) || specifier.IsChildOfTemplate(t))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Loads every applicable template from the target OLT.
        /// </summary>
        /// <param name="target">OLT to load templates from.</param>
        public void LoadAllFromDevice(FirstClassDeviceTemplate target) {
            LoadAllFromDeviceHelper(target, target);
        }
        private void LoadAllFromDeviceHelper(FirstClassDeviceTemplate top, DeviceTemplate target) {
            // The top-level device is passed unchanged through the recursion so every descendant
            // is validated against the OLT itself, not its immediate parent.
            if (target.HasApply && target.IncludeInBatchApply && target.ValidOn(top)) {
                // Entries are appended without clearing or checking for duplicates, so calling
                // this twice lists each template twice.
                this.toExport.Add(
                    TemplateProvisioningSpecifier.FromTemplate(target));
            }
            foreach (Template t in target.Children) {
                // Only device templates are descended into; other child templates and everything
                // below them are skipped.
                if (t is DeviceTemplate)
                    LoadAllFromDeviceHelper(top, (DeviceTemplate)t);
            }
        }

        /// <summary>
        /// Loads the candidate profiles from a file.
        /// </summary>
        /// <param name="fileName">Path to file containing profile data.</param>
        /// <returns>List of profiles.</returns>
        public static List<ImportExportProfile> LoadProfiles(string fileName) {
            List<ImportExportProfile> ret = new List<ImportExportProfile>();
            StreamReader input = null;
            try {
                input = new StreamReader(fileName);
                // The file starts with the number of profiles, followed by that many profile
                // blocks read back to back from one reader, so each Load must consume exactly the
                // lines its Save wrote. A file holding 2 profiles of 3 and 1 specifiers is 1 +
                // (2+3) + (2+1) = 9 lines.
                int count = int.Parse(input.ReadLine());
                for (int ind = 0; ind < count; ind++) {
                    ImportExportProfile newProfile = new ImportExportProfile();
                    newProfile.Load(input);
                    ret.Add(newProfile);
                }
                return ret;
            } finally {
                // Closing in finally releases the file even when a malformed line makes parsing
                // throw; the exception still propagates and no partial list is returned.
                if (input != null)
                    input.Close();
            }
        }

        /// <summary>
        /// Saves the candidate profiles to a file.
        /// </summary>
        /// <param name="profiles">List of profiles to save.</param>
        /// <param name="fileName">Path to the target file.</param>
        public static void SaveProfiles(List<ImportExportProfile> profiles, string fileName) {
            StreamWriter input = null;
            try {
                input = new StreamWriter(fileName);
                input.WriteLine(profiles.Count.ToString());
                foreach (ImportExportProfile profile in profiles) {
                    profile.Save(input);
                }
            } finally {
                // Close also flushes the buffered writer; without it the file may be left
                // truncated.
                if (input != null)
                    input.Close();
            }
        }

        /// <summary>
        /// Creates an identical copy of this profile.  The copy will
        /// have identical contents to this profile, so modifications
        /// to one will not cascade to the other.
        /// </summary>
        /// <returns>Copy of this profile.</returns>
        public ImportExportProfile Clone() {
            ImportExportProfile ret = new ImportExportProfile();
            ret.name = this.name;
            // Specifiers are cloned one by one so editing the copy's entries does not change this
            // profile's.
            ret.toExport.AddRange(
                toExport.ConvertAll<TemplateProvisioningSpecifier>(
                    delegate(TemplateProvisioningSpecifier spec) { return spec.Clone(); } ));
            return ret;
        }

        /// <summary>
        /// Default implementation of the ToString() method.
        /// </summary>
        /// <returns>Human-friendly display name of this profile.</returns>
        public override string ToString() {
            return name;
        }
    }
}
