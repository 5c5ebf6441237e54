using System.Collections.Generic;
using PcHostGui.Templates;
using PcHostGui.Templates.Dest_Templates;
using PcHostGui.Templates.Domain_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using Utilities;
using Ixnedex.Host.Messages.Tip.Structures;

namespace PcHostGui
{
    /// <summary>
    /// A snapshot of the devices of the connected sessions (OLT, ONUs, links, domains with their destinations), taken under the
    /// template locks so views can rebuild from it on another thread while the StateManager keeps
    /// changing the live templates. ActualTemplate is the live template of each entry.
    /// This model has no per-PON placement of ONUs: PonIndex is always null (ONUs hang on the OLT).
    /// </summary>
    public class NetworkMap
    {
        public abstract class Device
        {
            public FirstClassDeviceTemplate ActualTemplate { get; protected set; }
            public MacAddress Mac { get; protected set; }
            /// <summary>The template's label text and whether its StateManager holds an outstanding alarm for it, as at the snapshot.</summary>
            public string Label { get; private set; }
            public bool Alarmed { get; private set; }

            internal void Describe(StateManager stateManager)
            {
                Label = ActualTemplate.GetLabelString();
                Alarmed = stateManager != null && stateManager.HasOutstandingAlarm(ActualTemplate);
            }
        }

        public class Olt : Device
        {
            public OltTemplate.States State { get; private set; }
            public bool Enabled { get; private set; }
            public bool IsStandby { get; private set; }
            public List<Onu> Onus { get; private set; }
            public List<Link> UnassociatedLinks { get; private set; }
            public List<Domain> Domains { get; private set; }

            public Olt(OltTemplate olt)
            {
                ActualTemplate = olt;
                Mac = olt.Mac;
                State = olt.State;
                Enabled = olt.Enabled.Enabled;
                // The OLT messages of this version have no EPON port standby (protection switching).
                IsStandby = false;
                Onus = new List<Onu>();
                UnassociatedLinks = new List<Link>();
                lock (olt.Onus)
                    foreach (OnuTemplate onu in olt.Onus)
                        Onus.Add(new Onu(this, onu));
                lock (olt.UnassociatedLinks)
                    foreach (LinkTemplate link in olt.UnassociatedLinks)
                        UnassociatedLinks.Add(new Link(this, null, link));
                Domains = new List<Domain>();
                lock (olt.Domains)
                    foreach (DomainTemplate domain in olt.Domains)
                        Domains.Add(new Domain(this, domain));
            }

            /// <summary>The OLT and every device below it.</summary>
            internal IEnumerable<Device> AllDevices()
            {
                yield return this;
                foreach (Onu onu in Onus)
                {
                    yield return onu;
                    foreach (Link link in onu.Links)
                        yield return link;
                }
                foreach (Link link in UnassociatedLinks)
                    yield return link;
                foreach (Domain domain in Domains)
                {
                    yield return domain;
                    foreach (Dest dest in domain.Dests)
                        yield return dest;
                }
            }
        }

        public class Domain : Device
        {
            public DomainTemplate.State State { get; private set; }
            public Olt Parent { get; private set; }
            public ushort DomainID { get; private set; }
            public List<Dest> Dests { get; private set; }

            public Domain(Olt parent, DomainTemplate domain)
            {
                ActualTemplate = domain;
                State = domain.CurrentState;
                Parent = parent;
                DomainID = domain.DomainID;
                Dests = new List<Dest>();
                lock (domain.Dests)
                    foreach (DestTemplate dest in domain.Dests)
                        Dests.Add(new Dest(this, dest));
            }
        }

        public class Dest : Device
        {
            public DestTemplate.State State { get; private set; }
            public Domain Parent { get; private set; }
            public ushort DestID { get; private set; }

            public Dest(Domain parent, DestTemplate dest)
            {
                ActualTemplate = dest;
                State = dest.CurrentState;
                Parent = parent;
                DestID = dest.DestID;
            }
        }

        public class Onu : Device
        {
            public OnuTemplate.States State { get; private set; }
            public Olt Parent { get; private set; }
            public int? PonIndex { get; private set; }
            public List<Link> Links { get; private set; }
            /// <summary>The OLT's standby state: this model has no per-ONU standby.</summary>
            public bool IsStandby { get { return Parent.IsStandby; } }
            /// <summary>The messages of this version report no ONU line rate or green-PON (power saving) mode: EPON units here run 1G both ways.</summary>
            public EponSpeeds DownstreamEponSpeed { get { return EponSpeeds.Eponspeed1G; } }
            public EponSpeeds UpstreamEponSpeed { get { return EponSpeeds.Eponspeed1G; } }
            public bool IsGreenPon { get { return false; } }

            public Onu(Olt parent, OnuTemplate onu)
            {
                ActualTemplate = onu;
                Mac = onu.Mac;
                State = onu.State;
                Parent = parent;
                PonIndex = null;
                Links = new List<Link>();
                lock (onu.Links)
                    foreach (LinkTemplate link in onu.Links)
                        Links.Add(new Link(parent, this, link));
            }
        }

        public class Link : Device
        {
            public LinkTemplate.States State { get; private set; }
            public Olt ParentOlt { get; private set; }
            /// <summary>The ONU of the link; null for an unassociated link.</summary>
            public Onu Parent { get; private set; }
            public bool IsBlocked { get { return State == LinkTemplate.States.Blocked; } }
            public bool IsStandby { get { return ParentOlt.IsStandby; } }
            public bool IsEnabled { get; private set; }

            public Link(Olt parentOlt, Onu parent, LinkTemplate link)
            {
                ActualTemplate = link;
                Mac = link.Mac;
                State = link.State;
                ParentOlt = parentOlt;
                Parent = parent;
                IsEnabled = link.LinkState.Enabled;
            }
        }

        public List<Olt> Olts { get; private set; }

        public NetworkMap()
        {
            Olts = new List<Olt>();
        }

        /// <summary>Replaces the snapshot with the OLTs of the connected sessions.</summary>
        public void LoadFromLiveNetwork(List<Session> sessions)
        {
            List<Olt> olts = new List<Olt>();
            foreach (Session session in sessions)
                if (session.Connected && session.Olt != null)
                {
                    Olt olt = new Olt(session.Olt);
                    foreach (Device device in olt.AllDevices())
                        device.Describe(session.StateManager);
                    olts.Add(olt);
                }
            Olts = olts;
        }
    }
}
