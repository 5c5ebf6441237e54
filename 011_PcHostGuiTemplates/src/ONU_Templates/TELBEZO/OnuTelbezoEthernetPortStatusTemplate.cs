/*
 * Mirrors one ONU Ethernet port's status and control flags in TELBEZO mode. Apply sends the
 * flow-control, auto-negotiation, restart and PHY flags in a TkTelbezoOnuEthPortControl message.
 * Revert reads TkTelbezoOnuEthPortStatus, which also supplies link state and two ability lists;
 * these three values are never sent on apply. RestartAutoNegotiationOnNextApply is sent as a
 * request and cleared by each successful revert.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PcHostGui.Localization;
using OltCommunicationLib;
using VelvaLin.Telbezo;

using VelvaLin;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    /// <summary>
    /// Present on user ports in TELBEZO mode only.
    /// </summary>
    [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.AllUser, OperationModes.Telbezo)]
    public class OnuTelbezoEthernetPortStatusTemplate : Common_Templates.PortSettingsTemplate
    {
        [AutoSave]
        public bool LinkUp = false;
        [AutoSave]
        public bool FlowControlEnabled = false;
        [AutoSave]
        public bool PhyEnabled = false;
        [AutoSave]
        public bool AutoNegotiationEnabled = false;
        /// <summary>
        /// Apply sends this flag every time it is set, and only a successful revert resets it, so
        /// two applies without a revert in between both request a restart.
        /// </summary>
        [AutoSave]
        public bool RestartAutoNegotiationOnNextApply = false;
        /// <summary>
        /// Each entry is cast from TkTelbezoOnuAutoCaps, so this enum's values must match that
        /// type's by number.
        /// </summary>
        [AutoSave]
        public List<OnuTelbezoAutoNegAbilities> ActualAbilities = new List<OnuTelbezoAutoNegAbilities>();
        [AutoSave]
        public List<OnuTelbezoAutoNegAbilities> AdvertisedAbilities = new List<OnuTelbezoAutoNegAbilities>();
        
        public OnuTelbezoEthernetPortStatusTemplate(OnuPortTemplate pParent)
            : base("TELBEZO Ethernet Port Status", pParent)
        {
        }

         protected override bool ApplySingleInner()
        {
            TkTelbezoOnuEthPortControl lMessage = new TkTelbezoOnuEthPortControl();
            // The port is addressed by the ONU's MAC together with this template's port number.
            lMessage.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            lMessage.flowControlEnable = FlowControlEnabled;
            lMessage.autoNegoEnable = AutoNegotiationEnabled;
            lMessage.restartAutoNego = RestartAutoNegotiationOnNextApply;
            lMessage.phyEnable = PhyEnabled;
            return (Comm.SendSet(lMessage) == MessageResult.OK);
        }

        protected override bool RevertSingleInner()
        {
            TkTelbezoOnuEthPortStatus lMessage = new TkTelbezoOnuEthPortStatus();
            lMessage.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            // On a failed read every field, the restart flag included, keeps its previous value.
            if (Comm.SendGet(lMessage) != MessageResult.OK)
                return false;

            LinkUp = lMessage.linked;
            FlowControlEnabled = lMessage.flowControlEnabled;
            PhyEnabled = lMessage.phyEnabled;
            AutoNegotiationEnabled = lMessage.autoNegoEnabled;
            // Both ability lists are cleared before refilling, so they match the reply instead of
            // accumulating.
            ActualAbilities.Clear();
            foreach (TkTelbezoOnuAutoCaps lEntry in lMessage.abilities)
                ActualAbilities.Add((OnuTelbezoAutoNegAbilities)lEntry);
            AdvertisedAbilities.Clear();
            foreach (TkTelbezoOnuAutoCaps lEntry in lMessage.advertised)
                AdvertisedAbilities.Add((OnuTelbezoAutoNegAbilities)lEntry);
            RestartAutoNegotiationOnNextApply = false;
            return true;
        }
    }
}
