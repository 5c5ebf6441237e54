using System;
using System.Collections.Generic;
using System.Xml;
using PcHostGui.Templates;

namespace PcHostGui
{
    public static partial class ImportExportEngine
    {
        /// <summary>
        /// Appends to element the XML that Export writes to a file: the profile's templates of
        /// target. Returns the device templates written.
        /// </summary>
        public static List<DeviceTemplate> ExportToElement(FirstClassDeviceTemplate target, ImportExportProfile profile, XmlElement element)
        {
            List<DeviceTemplate> saved = new List<DeviceTemplate>();
            SimpleXmlTree xml = target.GetXml(t => profile.IsIncluded(t), t => { if (t is DeviceTemplate) saved.Add((DeviceTemplate)t); });

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml.ToXml());
            element.AppendChild(element.OwnerDocument.ImportNode(doc.DocumentElement, true));
            return saved;
        }

        /// <summary>
        /// Loads into target the profile's templates from the first settings tree under element, as
        /// ExportToElement wrote it. Returns the device templates that received values.
        /// </summary>
        public static List<DeviceTemplate> ImportFromElement(FirstClassDeviceTemplate target, ImportExportProfile profile, XmlElement element)
        {
            XmlElement root = null;
            foreach (XmlNode n in element.ChildNodes)
                if (n is XmlElement && n.Name == "struct")
                {
                    root = (XmlElement)n;
                    break;
                }
            if (root == null)
                throw new ApplicationException(string.Format("The <{0}> element holds no settings.", element.Name));

            List<DeviceTemplate> loaded = new List<DeviceTemplate>();
            SimpleXmlTree xml = SimpleXmlTree.FromXml("<?xml version=\"1.0\"?>" + root.OuterXml);
            target.SetXml(xml, t => profile.IsIncluded(t), t => { if (t is DeviceTemplate) loaded.Add((DeviceTemplate)t); });
            return loaded;
        }
    }
}
