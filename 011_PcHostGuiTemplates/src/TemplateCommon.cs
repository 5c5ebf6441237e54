/*
 * Shared helpers for templates: product-id checks against flag masks, in-place duplicate removal
 * for untyped lists, and routines that run a change on one template and copy the changed settings
 * onto other ONUs or links. The copying routines subscribe to ChangeSignaled on each setting of
 * the target, run the supplied action, then unsubscribe. Every setting that signalled is
 * serialised with GetXml, loaded into the same-type setting of each other template, and applied.
 * ApplyChangesToAllOnusOld instead compares XML snapshots from before and after the action and
 * only writes debug output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Templates
{
    public static class TemplateCommon
    {
        /// <summary>
        /// A mask of All accepts any id; otherwise the id becomes "TK" plus four uppercase hex
        /// digits (productId 10 gives "TK000A"), is parsed as an enum name and ANDed with the mask,
        /// and a nonzero result means supported.
        /// </summary>
        public static bool IsProductIdSupported(OltProductIds productIdMask, UInt16 productId)
        {
            if (productIdMask == OltProductIds.All)
                return true;

            try
            {
                String fullProductId = "TK" + productId.ToString("X4");
                OltProductIds productIdEnum = (OltProductIds)Enum.Parse(typeof(OltProductIds),
                                                                        fullProductId);
                return ((uint)productIdMask & (uint)productIdEnum) == 0 ? false : true;
            }
            catch (Exception)
            {
                // Any parse failure, such as an id with no matching enum name, yields false
                // instead of propagating.
                return false;
            }
        }

        /// <summary>
        /// Same check as the OLT overload, against the ONU product id enum.
        /// </summary>
        public static bool IsProductIdSupported(OnuProductIds productIdMask, UInt16 productId)
        {
            if (productIdMask == OnuProductIds.All)
                return true;

            try
            {
                String fullProductId = "TK" + productId.ToString("X4");
                OnuProductIds productIdEnum = (OnuProductIds)Enum.Parse(typeof(OnuProductIds),
                                                                        fullProductId);
                return ((uint)productIdMask & (uint)productIdEnum) == 0 ? false : true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses each element's own Equals as the comparison.
        /// </summary>
        public static void RemoveDuplicates(System.Collections.IList list)
        {
            RemoveDuplicates(list, (obj1, obj2) => obj1.Equals(obj2));
        }

        /// <summary>
        /// Keeps the first occurrence of each value in an O(n²) scan; after a removal j is
        /// decremented so the element that moved into slot j is also checked, e.g. [a,b,a,a]
        /// becomes [a,b]. Lists with zero or one element are left unchanged.
        /// </summary>
        public static void RemoveDuplicates(System.Collections.IList list, EqualityComparison comparer)
        {
            for (int i = 0; i < list.Count - 1; i++)
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (comparer(list[i], list[j]))
                    {
                        list.RemoveAt(j);
                        j--;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a copy of the target from its XML before changeAction runs, so the copy holds the
        /// pre-change state; an ApplicationException is thrown if the copy lacks any setting type
        /// the target has, and the other ONUs are only logged, never modified.
        /// </summary>
        public static void ApplyChangesToAllOnusOld(OnuTemplate target, MethodInvoker changeAction, IEnumerable<OnuTemplate> others)
        {
            OnuTemplate copy = new OnuTemplate(target.Olt);
            copy.Info.SetXml(target.Info.GetXml(false));
            copy.CreatePortTemplates();
            copy.SetXml(target.GetXml(true));

            changeAction();

            foreach (var setting in target.GetAllSettings())
            {
                OnuSettingsTemplate oldSetting = copy.GetSetting(setting.GetType());
                if (oldSetting == null)
                    throw new ApplicationException("Settings not copied correctly!");

                if (!setting.GetXml(true).Root.EqualsExactly(oldSetting.GetXml(true).Root))
                {
                    foreach (var other in others)
                    {
                        OnuTemplate otherOnu = other;
                        OnuSettingsTemplate otherSetting = otherOnu.GetSetting(setting.GetType());
                        if (otherSetting != null)
                        {
                            Debug.WriteLine("Changed onu -- " + setting.Name);
                        }
                    }
                }
            }

            // Ports are matched by index, so the copy must have at least as many ports as the
            // target.
            for (int i = 0; i < target.Ports.Count; i++)
            {
                var port = target.Ports[i];
                var oldPort = copy.Ports[i];

                foreach (var setting in port.GetAllSettings())
                {
                    PortSettingsTemplate oldSetting = oldPort.GetSetting(setting.GetType());
                    if (oldSetting == null)
                        throw new ApplicationException("Settings not copied correctly!");

                    if (!setting.GetXml(true).Root.EqualsExactly(oldSetting.GetXml(true).Root))
                    {
                        foreach (var other in others)
                        {
                            OnuTemplate otherOnu = other;
                            if (i < otherOnu.Ports.Count)
                            {
                                PortSettingsTemplate otherSetting = otherOnu.Ports[i].GetSetting(setting.GetType());
                                if (otherSetting != null)
                                {
                                    Debug.WriteLine("Changed onu port " + i + " -- " + setting.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        public static void ApplyChangesToAllLinks(LinkTemplate target, MethodInvoker changeAction, IEnumerable<LinkTemplate> others)
        {
            List<LinkSettingsTemplate> settingsChanged = new List<LinkSettingsTemplate>();

            // The Contains check records each setting once even if it signals several times during
            // the action.
            EventHandler hasChanged = (sender, e) =>
                {
                    if (!settingsChanged.Contains((LinkSettingsTemplate)sender))
                        settingsChanged.Add((LinkSettingsTemplate)sender);
                };

            foreach (var setting in target.GetAllSettings())
            {
                setting.ChangeSignaled += hasChanged;
            }

            // Only settings that raise ChangeSignaled while changeAction runs are propagated;
            // edits that never signal are not copied.
            changeAction();

            // Handlers are removed before propagating so they do not pile up across calls or
            // record later changes to the target.
            foreach (var setting in target.GetAllSettings())
            {
                setting.ChangeSignaled -= hasChanged;
            }

            foreach (var setting in settingsChanged)
            {
                foreach (var other in others)
                {
                    LinkSettingsTemplate otherMatching = other.GetSetting(setting.GetType());
                    if (otherMatching != null)
                    {
                        // The whole serialised setting replaces the other link's setting, which is
                        // then applied; links without that setting type are skipped.
                        otherMatching.SetXml(setting.GetXml(true));
                        otherMatching.Apply();
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as ApplyChangesToAllLinks, tracking ONU-level and port-level settings in
        /// separate lists with separate handlers.
        /// </summary>
        public static void ApplyChangesToAllOnus(OnuTemplate target, MethodInvoker changeAction, IEnumerable<OnuTemplate> others)
        {
            List<OnuSettingsTemplate> onuSettingsChanged = new List<OnuSettingsTemplate>();
            List<PortSettingsTemplate> portSettingsChanged = new List<PortSettingsTemplate>();

            EventHandler hasOnuChanged = (sender, e) =>
            {
                if (!onuSettingsChanged.Contains((OnuSettingsTemplate)sender))
                    onuSettingsChanged.Add((OnuSettingsTemplate)sender);
            };

            EventHandler hasPortChanged = (sender, e) =>
            {
                if (!portSettingsChanged.Contains((PortSettingsTemplate)sender))
                    portSettingsChanged.Add((PortSettingsTemplate)sender);
            };

            foreach (var setting in target.GetAllSettings())
            {
                setting.ChangeSignaled += hasOnuChanged;
            }

            foreach (var port in target.Ports)
            {
                foreach (var setting in port.GetAllSettings())
                {
                    setting.ChangeSignaled += hasPortChanged;
                }
            }

            changeAction();

            foreach (var setting in target.GetAllSettings())
            {
                setting.ChangeSignaled -= hasOnuChanged;
            }

            foreach (var port in target.Ports)
            {
                foreach (var setting in port.GetAllSettings())
                {
                    setting.ChangeSignaled -= hasPortChanged;
                }
            }

            foreach (var setting in onuSettingsChanged)
            {
                foreach (var other in others)
                {
                    OnuTemplate otherOnu = other;
                    OnuSettingsTemplate otherSetting = otherOnu.GetSetting(setting.GetType());
                    if (otherSetting != null)
                    {
                        otherSetting.SetXml(setting.GetXml(true));
                        otherSetting.Apply();
                    }
                }
            }

            foreach (var setting in portSettingsChanged)
            {
                foreach (var other in others)
                {
                    OnuTemplate otherOnu = other;
                    // Port settings go to the port with the same PortNum on each other ONU; an ONU
                    // with fewer ports is skipped, e.g. a change on port 3 is not applied to an
                    // ONU with 2 ports.
                    if (setting.PortNum < otherOnu.Ports.Count)
                    {
                        PortSettingsTemplate otherSetting = otherOnu.Ports[(int)setting.PortNum].GetSetting(setting.GetType());
                        if (otherSetting != null)
                        {
                            otherSetting.SetXml(setting.GetXml(true));
                            otherSetting.Apply();
                        }
                    }
                }
            }
        }
    }
}
