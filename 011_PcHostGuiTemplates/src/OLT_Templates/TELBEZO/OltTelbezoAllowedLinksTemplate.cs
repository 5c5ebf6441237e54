/*
 * Keeps the OLT's TELBEZO allowed-link MAC list in step with the device by sending only the
 * differences. Revert reads the list and stores a copy as the baseline of what the device holds.
 * Apply compares the edited Links with that baseline and sends one delete message for removed MACs
 * and one add message for new ones. It then makes the edited list the new baseline.
 * SendClearMessage clears the list on the device and resets the baseline to empty.
 */
using System;
using System.Collections.Generic;

using Utilities;
using VelvaLin;
using VelvaLin.Telbezo;
using PcHostGui.Templates;

namespace PcHostGui.Templates.OLT_Templates.TELBEZO
{
    [OltSettings(OltProductIds.All, OperationModes.Telbezo)]
    public class OltTelbezoAllowedLinksTemplate : OltSettingsTemplate
    {
        #region Instance Vars

        [AutoSave]
        public List<MacAddress> Links = new List<MacAddress>();
        /// <summary>
        /// Snapshot of the device's list after the last read or successful apply. Null means there
        /// is no baseline yet, which makes Apply read the device first.
        /// </summary>
        List<MacAddress> _onLastRevert = null;

        #endregion

        #region Constructors

        public OltTelbezoAllowedLinksTemplate(OltTemplate pParent)
            : base("TELBEZO Allowed Links", pParent)
        { }

        #endregion

        #region Public Methods

        public void SendClearMessage()
        {
            TkTelbezoOltClearAllowedLinks clear = new TkTelbezoOltClearAllowedLinks();
            Comm.SendAct(clear);
            // The baseline is set to empty whatever the action returns, so the next Apply sends
            // every entry in Links as an add.
            _onLastRevert = new List<MacAddress>();
        }

        #endregion

        #region Protected Methods

        protected override bool ApplySingleInner()
        {
            // With no baseline yet, the device is read first; that read overwrites Links, so the
            // edited list is kept aside and put back afterwards.
            if (_onLastRevert == null)
            {
                List<MacAddress> edited = new List<MacAddress>(Links);
                if (RevertSingleInner() == false)
                    return false;
                Links.Clear();
                Links.AddRange(edited);
            }

            // Example: a baseline of {A, B} and Links of {B, C} give toAdd {C} and toDelete {A}.
            // When the two lists hold the same MACs, both lists stay empty and no message is sent.
            List<MacAddress> toDelete = new List<MacAddress>();
            List<MacAddress> toAdd = new List<MacAddress>();
            MacAddress mac;
            foreach (MacAddress m in Links)
            {
                mac = m;
                if (_onLastRevert.Contains(mac) == false)
                    toAdd.Add(mac);
            }
            foreach (MacAddress m in _onLastRevert)
            {
                mac = m;
                if (Links.Contains(mac) == false)
                    toDelete.Add(mac);
            }

            // Deletes go first. If the delete fails, false is returned before any add and the
            // baseline is left unchanged, so the next Apply works out the same difference again.
            if (toDelete.Count > 0)
            {
                TkTelbezoOltAllowedLinks delLinks = new TkTelbezoOltAllowedLinks();
                delLinks.linkMacs.AddRange(toDelete.ConvertAll<TkMacAddr>(delegate(MacAddress m) { return new TkMacAddr(m); }));
                if (Comm.SendDelete(delLinks) != MessageResult.OK)
                    return false;
            }

            if (toAdd.Count > 0)
            {
                TkTelbezoOltAllowedLinks addLinks = new TkTelbezoOltAllowedLinks();
                addLinks.linkMacs.AddRange(toAdd.ConvertAll<TkMacAddr>(delegate(MacAddress m) { return new TkMacAddr(m); }));
                if (Comm.SendAdd(addLinks) != MessageResult.OK)
                    return false;
            }

            // Reached only when every needed message succeeded; the baseline now equals the edited
            // list.
            _onLastRevert = new List<MacAddress>(Links);
            return true;
        }

        protected override bool RevertSingleInner()
        {
            TkTelbezoOltAllowedLinks getLinks = new TkTelbezoOltAllowedLinks();
            if (Comm.SendGet(getLinks) != MessageResult.OK)
                return false;

            Links.Clear();
            foreach (TkMacAddr mac in getLinks.linkMacs)
                Links.Add(new MacAddress(mac.LongMac));

            _onLastRevert = new List<MacAddress>(Links);

            return true;
        }
        #endregion
    }
}
