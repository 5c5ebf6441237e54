using System.Collections.Generic;
using PcHostGui.Templates;
using PcHostGui.Templates.Dest_Templates;
using PcHostGui.Templates.Domain_Templates;

namespace PcHostGui
{
    /// <summary>
    /// The OLT's domains and their destinations. Each is applied when added; with no domain
    /// messages in this OLT version the apply fails and it is shown Unintegrated.
    /// </summary>
    public partial class StateManager
    {
        /// <summary>Adds the domain to the OLT; a domain whose ID the OLT already has is refused.</summary>
        public void AddDomain(DomainTemplate domain)
        {
            if (_olt.FindDomain(domain.DomainID) != null)
            {
                OnErrorEncountered(string.Format("Domain {0} already exists and was not added.", domain.DomainID));
                return;
            }
            // Applied before it is listed, so the trees never see it pending.
            domain.Parent = _olt;
            domain.CurrentState = ApplyChildren(domain) ? DomainTemplate.State.Integrated : DomainTemplate.State.Unintegrated;
            lock (_olt.Domains)
                _olt.Domains.Add(domain);
            RaiseDevice(DeviceStateChanged, domain);
        }

        /// <summary>Adds the destination to the domain; it gets the next free ID when it has none or its ID is taken.</summary>
        public void AddDest(DestTemplate dest, DomainTemplate domain)
        {
            if (dest.DestID == 0 || domain.FindDest(dest.DestID) != null)
            {
                ushort id = 1;
                while (domain.FindDest(id) != null)
                    id++;
                dest.Params.DestID = id;
            }
            dest.Parent = domain;
            dest.CurrentState = ApplyChildren(dest) ? DestTemplate.State.Integrated : DestTemplate.State.Unintegrated;
            lock (domain.Dests)
                domain.Dests.Add(dest);
            RaiseDevice(DeviceStateChanged, dest);
        }

        /// <summary>Adds the destinations of a new set (as created, with their links) to the domain.</summary>
        public void AddDestSetInitialOnly(DestSet destSet, DomainTemplate domain)
        {
            foreach (DestTemplate dest in destSet.Dests)
                AddDest(dest, domain);
        }

        public void DeleteDomain(DomainTemplate domain)
        {
            DeleteAllDests(domain);
            lock (_olt.Domains)
                _olt.Domains.Remove(domain);
            RaiseDevice(DeviceRemoved, domain);
            // The OLT's domain list changed: the trees redraw on this.
            RaiseDevice(DeviceStateChanged, _olt);
        }

        public void DeleteAllDomains()
        {
            foreach (DomainTemplate domain in _olt.GetAllDomains())
                DeleteDomain(domain);
        }

        public void DeleteDest(DestTemplate dest)
        {
            DomainTemplate domain = dest.Domain;
            lock (domain.Dests)
                domain.Dests.Remove(dest);
            RaiseDevice(DeviceRemoved, dest);
            RaiseDevice(DeviceStateChanged, domain);
        }

        public void DeleteAllDests(DomainTemplate domain)
        {
            foreach (DestTemplate dest in domain.GetAllDests())
                DeleteDest(dest);
        }

        /// <summary>Applies every settings template of the device; true when all were applied.</summary>
        private static bool ApplyChildren(FirstClassDeviceTemplate device)
        {
            bool ok = true;
            foreach (Template t in device.Children)
                if (t is DeviceTemplate && ((DeviceTemplate)t).HasApply)
                    ok &= t.ApplySingle();
            return ok;
        }
    }
}
