/*
 * Walks the user through creating destination sets for a domain as a chain of popups. A first
 * panel picks a DestSet template and preset. A device selector then picks links or ONUs, and the
 * template is cloned once per chosen MAC and filled in according to its type. Show stores the
 * domain in a field that later steps read for its OLT. For multi-link templates,
 * SetUpMultiLinkRangeChooser runs during device selection and initializes cachedLinkIndices before
 * FillInDestsMultiLink reads it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Panels.Dest_Panels;
using PcHostGui.Templates.Domain_Templates;
using PcHostGui.Templates.Dest_Templates.Presets;
using Utilities;
using Utilities.ExtensibleObject;
using PcHostGui.Templates.Dest_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates;

namespace PcHostGui
{
    public class DestCreationPopup
    {
        /// <summary>
        /// Set at the start of Show; ShowDeviceSelector and FillInDestsMultiLink read its Olt.
        /// </summary>
        DomainTemplate domain;

        /// <summary>
        /// Holds the value of the last chosen link index to use, so that we don't need to re-choose if the user goes back.
        /// </summary>
        List<int> cachedLinkIndices;

        /// <summary>
        /// Returns the filled-in sets with their parent set to the given domain, or an empty list
        /// when the user cancels or nothing could be filled in.
        /// </summary>
        public List<DestSet> Show(DomainTemplate parent)
        {
            domain = parent;

            DestSet template = DestSet.Default;
            DestCreationPanel pnl = new DestCreationPanel();
            pnl.Olt = domain.Olt;
            pnl.DomainID = domain.DomainID;
            pnl.Value = template;
            pnl.Repopulate();
            // A domain with its own default set preselects that preset; otherwise the global
            // default preset name is used.
            if (domain.DefaultDestSet != null)
            {
                pnl.SelectedPreset = "Selected Domain Preset";
            }
            else
            {

                pnl.SelectedPreset = DestPresets.DefaultDestPresetName;
            }

            List<DestSet> retVal = null;

            OKCancelPanel ctrl = new OKCancelPanel();
            ctrl.OKButton.Text = "Next";
            ctrl.InstallControl(pnl);
            PopupControl.ModalPopup pop = new PopupControl.ModalPopup(ctrl);

            ctrl.OKClicked += delegate(object sender2, EventArgs e2)
            {
                DestSet dest = (DestSet) ((ExtensibleObject)pnl.Value).Clone();

                // Null when the device selector was cancelled or a multi-link template matched no
                // usable links.
                retVal = GetFilledInDests(dest);
                if (retVal != null)
                {
                    foreach (DestSet d in retVal)
                        foreach(DestTemplate dt in d.Dests)
                        {
                            // Each DestTemplate in every returned set is given the domain as its
                            // parent.
                            dt.Parent = domain;
                        }
                }
                pop.Close();
            };

            ctrl.CancelClicked += delegate(object sender2, EventArgs e2)
            {
                pop.Close();
            };

            pop.Show(Cursor.Position, ContentAlignment.BottomRight);

            // retVal holds whatever the OK handler stored by the time pop.Show returns; a cancel
            // leaves it null, which becomes an empty list.
            return retVal ?? new List<DestSet>();
        }

        List<DestSet> GetFilledInDests(DestSet template)
        {
            List<MacAddress> linkMacs = ShowDeviceSelector(template);
            if (linkMacs == null)
            {
                return null;
            }

            List<DestSet> retVal;
            // Dispatches on the template type; a type outside the three handled cases throws.
            switch (template.CurrentType)
            {
                case DestSet.Type.SingleLink:
                    retVal = FillInDestsSingle(template, linkMacs);
                    break;

                case DestSet.Type.MultiLink:
                    retVal = FillInDestsMultiLink(template, linkMacs);
                    break;

                case DestSet.Type.MultiDest:
                    retVal = FillInDestsMultiDest(template, linkMacs);
                    break;

                default:
                    throw new ApplicationException();
            }

            return retVal;
        }

        /// <summary>
        /// Makes one clone per selected link and sets the first link of the first destination, so
        /// selecting 3 links yields 3 sets.
        /// </summary>
        List<DestSet> FillInDestsSingle(DestSet template, List<MacAddress> linkMacs)
        {
            List<DestSet> retVal = new List<DestSet>();
            foreach (MacAddress mac in linkMacs)
            {
                DestSet dest = (DestSet) ((ExtensibleObject)template).Clone();
                dest.Dests[0].Params.Links[0].LinkMac = mac;
                retVal.Add(dest);
            }

            return retVal;
        }

        /// <summary>
        /// For each selected ONU, picks links by their position in the ONU's MAC-sorted link list.
        /// For example, take a template with 4 links, cachedLinkIndices {0,2,5} and an ONU with
        /// links m0..m3. The template links are first trimmed to 3. Index 0 maps to m0 and index 2
        /// to m2. Index 5 is past the end, so that slot is dropped, leaving 2 links.
        /// </summary>
        List<DestSet> FillInDestsMultiLink(DestSet template, List<MacAddress> onuMacs)
        {
            List<DestSet> retVal = new List<DestSet>();
            foreach (MacAddress mac in onuMacs)
            {
                // Sorting makes each cached index refer to a position in MAC order.
                List<MacAddress> linksList = domain.Olt.FindOnu(mac).GetAllLinks().ConvertAll(l => l.Mac);
                linksList.Sort();

                DestSet dest = (DestSet)((ExtensibleObject)template).Clone();

                if (dest.Dests[0].Params.Links.Count > cachedLinkIndices.Count)
                {
                    dest.Dests[0].Params.Links.RemoveRange(cachedLinkIndices.Count, dest.Dests[0].Params.Links.Count - cachedLinkIndices.Count);
                }

                for (int i = 0; i < cachedLinkIndices.Count; i++)
                {
                    int idx = cachedLinkIndices[i];
                    if (idx < linksList.Count)
                    {
                        dest.Dests[0].Params.Links[i].LinkMac = linksList[idx];
                    }
                    else
                    {
                        // Marking the slot null instead of removing it keeps i aligned with the
                        // cached indices until the RemoveAll below.
                        dest.Dests[0].Params.Links[i] = null;
                    }
                }

                dest.Dests[0].Params.Links.RemoveAll(l => l == null);

                // ONUs with none of the requested link positions produce no set.
                if (dest.Dests[0].Params.Links.Count > 0)
                {
                    retVal.Add(dest);
                }
            }

            // An empty result is reported as null, so Show returns an empty list.
            return retVal.Count <= 0 ? null : retVal;
        }

        /// <summary>
        /// Every destination in a cloned set gets the same link MAC, giving links × Dests.Count
        /// destinations.
        /// </summary>
        List<DestSet> FillInDestsMultiDest(DestSet template, List<MacAddress> linkMacs)
        {
            List<DestSet> retVal = new List<DestSet>();
            foreach (MacAddress mac in linkMacs)
            {
                DestSet dest = (DestSet) ((ExtensibleObject)template).Clone();
                foreach (DestTemplate d in dest.Dests)
                {
                    d.Params.Links[0].LinkMac = mac;
                }
                retVal.Add(dest);
            }

            return retVal;
        }

        List<MacAddress> ShowDeviceSelector(DestSet destSet)
        {
            List<MacAddress> retVal = null;

            MultiDeviceSelector sel = new MultiDeviceSelector();
            sel.Olts = new List<Templates.OLT_Templates.OltTemplate> { domain.Olt };

            // Multi-link templates select whole ONUs and hide individual link entries; the other
            // types select links directly.
            if (destSet.CurrentType == DestSet.Type.MultiLink)
            {
                sel.SelectableDeviceFilter = d => d is Templates.ONU_Templates.OnuTemplate;
                sel.ShownDeviceFilter = d => !(d is LinkTemplate);
            }
            else
            {
                sel.SelectableDeviceFilter = d => d is LinkTemplate;
            }
            sel.BuildList();

            OKCancelPanel ctrl = new OKCancelPanel();
            switch (destSet.CurrentType)
            {
                case DestSet.Type.SingleLink:
                    ctrl.MessageText = "Select one or more links.\nOne destination will be created per link.";
                    break;

                case DestSet.Type.MultiLink:
                    SetUpMultiLinkRangeChooser(ctrl, destSet);
                    break;

                case DestSet.Type.MultiDest:
                    ctrl.MessageText = "Select one or more links.\nN * " + destSet.Dests.Count + " destinations will be created (" + destSet.Dests.Count + " destinations per link).";
                    break;

                default:
                    throw new ApplicationException();
            }

            ctrl.InstallControl(sel);

            ctrl.OKClicked += delegate(object sender2, EventArgs e2)
            {
                OKCancelPanel pnl = (OKCancelPanel) sender2;
                MultiDeviceSelector selector = (MultiDeviceSelector) pnl.CurrentControl;

                // Converts the selected devices to their MACs; retVal stays null if Cancel is
                // clicked.
                retVal = selector.GetSelected().ConvertAll(d => ((PhysicalDeviceTemplate)d).Mac);

                ((PopupControl.ModalPopup)pnl.Tag).Close();
            };

            ctrl.CancelClicked += delegate(object sender2, EventArgs e2)
            {
                ((PopupControl.ModalPopup)((OKCancelPanel)sender2).Tag).Close();
            };

            PopupControl.ModalPopup pop = new PopupControl.ModalPopup(ctrl);
            // The panel's Tag holds its popup so the handlers can close it through sender.
            ctrl.Tag = pop;
            pop.Show(Cursor.Position, ContentAlignment.TopCenter);

            return retVal;
        }

        /// <summary>
        /// Resets the cached indices to 0..N-1, where N is the template's link count (3 links gives
        /// {0,1,2}), then adds a clickable label that opens the range chooser.
        /// </summary>
        void SetUpMultiLinkRangeChooser(OKCancelPanel pnl, DestSet destSet)
        {
            cachedLinkIndices = new List<int>();
            for (int i = 0; i < destSet.Dests[0].Params.Links.Count; i++)
            {
                cachedLinkIndices.Add(i);
            }

            LinkLabel lbl = new LinkLabel();
            lbl.AutoSize = true;
            lbl.Tag = destSet;

            lbl.LinkClicked += delegate(object sender, LinkLabelLinkClickedEventArgs e)
            {
                ShowLinkRangeChooser((LinkLabel)sender);
            };

            UpdateLinkRangeLinkLabel(lbl);

            pnl.InstallLabelControl(lbl);
        }

        void UpdateLinkRangeLinkLabel(LinkLabel lbl)
        {
            DestSet destSet = (DestSet)lbl.Tag;
            string linkRangeText = PcHostGuiCommon.GetFormattedList(cachedLinkIndices);
            string text1 = "Select one or more ONUs.\nOne destination with " + destSet.Dests[0].Params.Links.Count +
                           " links will be created per ONU.\nIf available, links ";
            string text2 = " will be used (sorted by MAC).";
            lbl.Text = text1 + linkRangeText + text2;
            // Only the range text is made clickable, starting right after text1.
            lbl.LinkArea = new LinkArea(text1.Length, linkRangeText.Length);
        }

        /// <summary>
        /// Opens a nested popup seeded with the current indices.
        /// </summary>
        void ShowLinkRangeChooser(LinkLabel lbl)
        {
            DestSet destSet = (DestSet)lbl.Tag;

            DestMultiLinkRangeChooser ctrl = new DestMultiLinkRangeChooser();
            ctrl.NumLinksInDestination = destSet.Dests[0].Params.Links.Count;
            ctrl.SetRange(cachedLinkIndices);

            OKCancelPanel pnl = new OKCancelPanel();
            pnl.MessageText = "Select a range of links to use:";
            pnl.InstallControl(ctrl);

            pnl.OKClicked += delegate(object sender, EventArgs e)
            {
                // The chosen range replaces the cache, and the label is rewritten to show it.
                cachedLinkIndices = ctrl.GetRangeInDest();
                ((PopupControl.ModalPopup) ((OKCancelPanel) sender).Tag).Close();

                UpdateLinkRangeLinkLabel(lbl);
            };

            pnl.CancelClicked += delegate(object sender, EventArgs e)
            {
                ((PopupControl.ModalPopup) ((OKCancelPanel) sender).Tag).Close();
            };

            PopupControl.ModalPopup pop = new PopupControl.ModalPopup(pnl);
            pnl.Tag = pop;
            pop.Show(Cursor.Position, ContentAlignment.BottomCenter);
        }
    }
}
