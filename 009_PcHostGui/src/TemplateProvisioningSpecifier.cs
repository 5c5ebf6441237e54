/*
 * Records a template's position below its first-class device as a list of names, root first,
 * written as those names joined with '>'. FromTemplate builds the list by walking Parent links,
 * and Parse and ToString convert it to and from text. The comparison methods build a template's
 * own list and match it against this one, either exactly or by prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PcHostGui.Templates;
using Utilities;

namespace PcHostGui
{
    public class TemplateProvisioningSpecifier
    {
        private List<string> path;

        public TemplateProvisioningSpecifier()
        {
            path = new List<string>();
        }

        public static TemplateProvisioningSpecifier Parse(string s)
        {
            TemplateProvisioningSpecifier spec = new TemplateProvisioningSpecifier();

            // Segments are not trimmed. For example, "Ports>Port1" becomes ["Ports", "Port1"].
            string[] segments = s.Split('>');
            spec.path.AddRange(segments);

            return spec;
        }

        public static TemplateProvisioningSpecifier FromTemplate(Template t)
        {
            TemplateProvisioningSpecifier spec = new TemplateProvisioningSpecifier();

            // The walk stops at the first FirstClassDeviceTemplate ancestor, which is not added,
            // or at a null parent. A first-class device therefore gets an empty path.
            while (t != null && !(t is FirstClassDeviceTemplate))
            {
                spec.path.Add(t.Name);
                t = t.Parent;
            }

            // Names are gathered from leaf to root and then reversed. A queue "Queue0" under
            // "Port1" gives ["Port1", "Queue0"].
            spec.path.Reverse();

            return spec;
        }

        public bool IsPathToTemplate(Template t)
        {
            TemplateProvisioningSpecifier tSpec = FromTemplate(t);
            return Equals(tSpec);
        }

        /// <summary>
        /// Returns true if the specified template is at least 1 Template.Children level away from this TempSpec's path
        /// </summary>
        public bool IsChildOfTemplate(Template t)
        {
            TemplateProvisioningSpecifier tSpec = FromTemplate(t);

            // Returns true when t's path is a strict prefix of this path. For example, this
            // "Ports>Port1>Queue0" against t at "Ports>Port1" gives true, while equal lengths give
            // false.
            if (!(tSpec.path.Count < this.path.Count))
                return false;

            for (int i = 0; i < tSpec.path.Count; ++i)
            {
                if (tSpec.path[i] != this.path[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true if the specified template is at least 1 Template.Children level deeper than this TempSpec's path.
        /// </summary>
        public bool IsParentOfTemplate(Template t)
        {
            TemplateProvisioningSpecifier tSpec = FromTemplate(t);

            // This is the mirror of the check above: this path must be a strict prefix of t's
            // path.
            if (!(tSpec.path.Count > this.path.Count))
                return false;

            for (int i = 0; i < this.path.Count; ++i)
            {
                if (tSpec.path[i] != this.path[i])
                    return false;
            }

            return true;
        }

        public TemplateProvisioningSpecifier Clone()
        {
            TemplateProvisioningSpecifier spec = new TemplateProvisioningSpecifier();
            spec.path.AddRange(this.path);
            return spec;
        }

        public override string ToString()
        {
            return String.Join(">", path.ToArray());
        }

        /// <summary>
        /// Segments are compared in order with ordinal, case-sensitive string equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            TemplateProvisioningSpecifier t = obj as TemplateProvisioningSpecifier;
            if (t == null)
                return false;
            else if (path.Count != t.path.Count)
                return false;
            else
            {
                for (int i = 0; i < path.Count; ++i)
                {
                    if (path[i] != t.path[i])
                        return false;
                }
                return true;
            }
        }

        public override int GetHashCode()
        {
            // Equal paths join to the same text, so they hash alike.
            return ToString().GetHashCode();
        }
    }
}
