/*
 * Walks a device's template tree against an ImportExportProfile. ApplyAll and RevertAll call
 * ApplySingle or RevertSingle on each DeviceTemplate whose path matches one of the profile's
 * ToExport locations. Export and Import move the templates the profile includes into an XML file
 * and back again. Both collect, through the invoker callback, the DeviceTemplates that GetXml or
 * SetXml reports, and return that list.
 */
using System.Collections.Generic;

using PcHostGui.Templates;
using System.IO;
using System.Windows.Forms;
using Utilities;

namespace PcHostGui
{
    public static partial class ImportExportEngine
    {
        public static readonly string NetworkSavesFolder = Path.Combine(Application.StartupPath, "configs");

        public static void RevertAll(FirstClassDeviceTemplate target, ImportExportProfile profile, bool onlyIfDirty)
        {
            RevertAllHelper(target, profile, onlyIfDirty);
        }

        private static void RevertAllHelper(DeviceTemplate target, ImportExportProfile profile, bool onlyIfDirty)
        {
            // The dirty check gates only this template. Children are still visited below, so a
            // clean parent with a dirty child reverts just the child.
            if (!onlyIfDirty || target.Dirty)
            {
                foreach (var loc in profile.ToExport)
                {
                    // The break reverts a template once, even when several locations match its
                    // path.
                    if (loc.IsPathToTemplate(target))
                    {
                        target.RevertSingle();
                        break;
                    }
                }
            }

            // Recursion covers the whole subtree. A child that is not a DeviceTemplate is skipped,
            // and so are its descendants.
            foreach (var dt in target.Children)
            {
                if (dt is DeviceTemplate)
                    RevertAllHelper((DeviceTemplate)dt, profile, onlyIfDirty);
            }
        }

        public static void ApplyAll(FirstClassDeviceTemplate target, ImportExportProfile profile)
        {
            ApplyAllHelper(target, profile);
        }

        private static void ApplyAllHelper(DeviceTemplate target, ImportExportProfile profile)
        {
            foreach (var loc in profile.ToExport)
            {
                if (loc.IsPathToTemplate(target))
                {
                    target.ApplySingle();
                    break;
                }
            }

            foreach (var dt in target.Children)
            {
                if (dt is DeviceTemplate)
                    ApplyAllHelper((DeviceTemplate)dt, profile);
            }
        }

        public static List<DeviceTemplate> Export(FirstClassDeviceTemplate target, ImportExportProfile profile, string fileName)
        {
            List<DeviceTemplate> saved = new List<DeviceTemplate>();
            TemplatePredicate predicate = t => profile.IsIncluded(t);
            // This callback gathers whatever DeviceTemplates GetXml passes to it. That list is
            // returned so the caller knows which templates were written.
            TemplateInvoker invoker = t =>
                {
                    if (t is DeviceTemplate)
                        saved.Add((DeviceTemplate)t);
                };

            SimpleXmlTree xml = target.GetXml(predicate, invoker);

            // WriteAllText replaces any existing file of that name.
            File.WriteAllText(fileName, xml.ToXml());

            return saved;
        }

        public static List<DeviceTemplate> Import(FirstClassDeviceTemplate target, ImportExportProfile profile, string fileName)
        {
            List<DeviceTemplate> loaded = new List<DeviceTemplate>();

            TemplatePredicate predicate = t => profile.IsIncluded(t);
            TemplateInvoker invoker = t =>
                {
                    if (t is DeviceTemplate)
                        loaded.Add((DeviceTemplate)t);
                };


            // The whole file is read before parsing. Read and parse errors propagate to the
            // caller, and in that case target is not touched.
            string s = File.ReadAllText(fileName);
            SimpleXmlTree xml = SimpleXmlTree.FromXml(s);

            target.SetXml(xml, predicate, invoker);

            return loaded;
        }


    }
}
