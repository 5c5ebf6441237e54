/*
 * Read-only view of the MAC addresses an ONU user port has learned dynamically. Revert asks the
 * device for the port's entries and replaces the list with the reply. Clear sends an action that
 * removes them on the port. Both address the port by the ONU's MAC and this template's port
 * number.
 */
using System.Collections.Generic;

using Utilities;
using VelvaLin;
using VelvaLin.Classification;
using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.AllUser)]
    public class OnuDynamicEntriesTemplate : PortSettingsTemplate
    {
        #region Instance Vars

        [AutoSave]
        public List<MacAddress> Entries = new List<MacAddress>();

        #endregion

        #region Constructors

        public OnuDynamicEntriesTemplate(OnuPortTemplate pParent)
            : base("Dynamic Entries", pParent)
        { }
        #endregion

        #region Overridden Properties

        /// <summary>
        /// Returning false keeps this template out of batch apply runs.
        /// </summary>
        public override bool IncludeInBatchApply { get { return false; } }

        #endregion

        #region Public Methods

        public bool Clear()
        {
            TkOnuClearDynamicEntries msg = new TkOnuClearDynamicEntries();
            msg.portToClear = new TkOnuPortLabel(FirstClassDevice.Mac, PortNum);
            // Returns true only on an OK reply. The local Entries list is not emptied here, so a
            // Revert is needed to show the result.
            return Comm.SendAct(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOnuGetDynamicEntries msg = new TkOnuGetDynamicEntries();
            msg.port = new TkOnuPortLabel(FirstClassDevice.Mac, PortNum);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;

            // Runs only after a successful get, so a failed read keeps the previous entries.
            Entries.Clear();
            foreach (TkMacAddr mac in msg.dynamicMacs)
                Entries.Add(new MacAddress(mac.LongMac));

            return true;
        }

        #endregion
    }
}
