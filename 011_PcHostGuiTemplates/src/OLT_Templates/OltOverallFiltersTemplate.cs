/*
 * Gathers the advanced filters of every OLT port and every link under one OLT into a single
 * template. Apply and Revert pass the given flags to each port's filters first and then to each
 * link's filters. The template itself is excluded from batch apply and batch revert. It listens
 * for change signals on every port's filters and every link and re-raises them through
 * SignalChange. It rebuilds its link subscriptions whenever the OLT's ONU list, its unassociated
 * links or any ONU's links change.
 */
using System;
using System.Collections.Generic;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltOverallFiltersTemplate : OltSettingsTemplate
    {
        /// <summary>
        /// Indexes Olt.Ports directly, so the argument is a position in that list.
        /// </summary>
        public Common_Templates.OltAdvFiltersTemplate GetFilters(int pPortNumber)
        {
            return Olt.Ports[pPortNumber].AdvFilters;
        }

        public Common_Templates.OltAdvFiltersTemplate GetFilters(Utilities.MacAddress pLinkMac)
        {
            return Olt.FindLink(pLinkMac).AdvFilters;
        }

        /// <summary>
        /// These lists record what RefreshLinkHandlers subscribed to, so the next refresh
        /// unsubscribes exactly those objects. They also serve as the lock objects.
        /// </summary>
        private List<OnuTemplate> _onusWatched = new List<OnuTemplate>();
        private List<LinkTemplate> _linksWatched = new List<LinkTemplate>();

        /// <summary>
        /// Port filters are hooked only when PortsCreated fires. Link handlers are built once right
        /// here and rebuilt by the three change events hooked after this call.
        /// </summary>
        public OltOverallFiltersTemplate(OltTemplate pParent)
            : base("Advanced Filters", pParent)
        {
            pParent.PortsCreated += new EventHandler(OltTemplate_PortsCreated);
            RefreshLinkHandlers();
            pParent.UnassociatedLinks.Changed += new EventHandler(UnassociatedLinks_Changed);
            pParent.Onus.Changed += new EventHandler(Onus_Changed);
        }

        public override bool IncludeInBatchRevert
        {
            get
            {
                return false;
            }
        }

        public override bool IncludeInBatchApply
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Hooks every port's filter change signal each time the OLT reports that its ports were
        /// created.
        /// </summary>
        void OltTemplate_PortsCreated(object pSender, EventArgs e)
        {
            foreach (OltPortTemplate port in Olt.Ports)
            {
                port.AdvFilters.ChangeSignaled += new EventHandler(Port_ChangeSignaled);
            }
        }

        void Port_ChangeSignaled(object pSender, EventArgs e)
        {
            SignalChange();
        }

        /// <summary>
        /// Ports are handled before links. The results are not checked, so ApplySingleInner always
        /// reports success.
        /// </summary>
        public void Apply(Common_Templates.OltAdvFiltersTemplate.GlobalFlags pFlags)
        {
            foreach (OltPortTemplate port in Olt.Ports)
            {
                port.AdvFilters.Apply(pFlags);
            }
            foreach(LinkTemplate link in Olt.GetAllLinks())
            {
                link.AdvFilters.Apply(pFlags);
            }
        }

        public void Revert(Common_Templates.OltAdvFiltersTemplate.GlobalFlags pFlags)
        {
            foreach (OltPortTemplate port in Olt.Ports)
            {
                port.AdvFilters.Revert(pFlags);
            }
            foreach(LinkTemplate link in Olt.GetAllLinks())
            {
                link.AdvFilters.Revert(pFlags);
            }
        }

        protected override bool ApplySingleInner()
        {
            Apply(Common_Templates.OltAdvFiltersTemplate.GlobalFlags.None);
            return true;
        }

        protected override bool RevertSingleInner()
        {
            Revert(Common_Templates.OltAdvFiltersTemplate.GlobalFlags.None);
            return true;
        }

        /// <summary>
        /// Unsubscribes from everything in the watched lists and clears them. It then subscribes
        /// afresh to each unassociated link, to each ONU's link list and to each link of each ONU,
        /// recording them again. Removing with a new EventHandler works because delegate removal
        /// matches on target and method. Clearing first means a link present before and after a
        /// refresh ends up with one handler, not two. Both locks are always taken in the same
        /// order, links then ONUs.
        /// </summary>
        private void RefreshLinkHandlers()
        {
            LinkTemplate link;
            lock (_linksWatched)
            {
                lock (_onusWatched)
                {
                    foreach (LinkTemplate removeLink in _linksWatched)
                    {
                        link = removeLink;
                        if (link != null)
                        {
                            link.ChangeSignaled -= new EventHandler(Link_ChangeSignaled);
                        }
                    }
                    _linksWatched.Clear();
                    foreach (OnuTemplate onu in _onusWatched)
                    {
                        if (onu != null)
                        {
                            onu.Links.Changed -= new EventHandler(Onu_LinksChanged);
                        }
                    }
                    _onusWatched.Clear();
                    foreach (LinkTemplate addLink in Olt.UnassociatedLinks)
                    {
                        link = addLink;
                        _linksWatched.Add(link);
                        link.ChangeSignaled += new EventHandler(Link_ChangeSignaled);
                    }
                    foreach (OnuTemplate onu in Olt.Onus)
                    {
                        onu.Links.Changed += new EventHandler(Onu_LinksChanged);
                        _onusWatched.Add(onu);
                        foreach (LinkTemplate addLink in onu.Links)
                        {
                            link = addLink;
                            _linksWatched.Add(link);
                            link.ChangeSignaled += new EventHandler(Link_ChangeSignaled);
                        }
                    }
                }
            }
        }

        private void UnassociatedLinks_Changed(object pSender, EventArgs e)
        {
            RefreshLinkHandlers();
        }

        private void Onu_LinksChanged(object pSender, EventArgs e)
        {
            RefreshLinkHandlers();
        }

        private void Onus_Changed(object pSender, EventArgs e)
        {
            RefreshLinkHandlers();
        }

        private void Link_ChangeSignaled(object pSender, EventArgs e)
        {
            SignalChange();
        }
    }
}
