using System.Collections.Generic;
using VelvaLin;
using VelvaLin.Classification;
using Utilities;

namespace PcHostGui.Templates.Link_Templates
{
    /// <summary>Content class for a LinkBridgingModeTemplate. Holds member variables that will be stored to file, as well
    /// as logic to save to and restore from the devices.</summary>
    [LinkSettings(OltProductIds.All, OnuProductIds.All)]
    public class LinkBridgingModeTemplate : LinkSettingsTemplate
    {
        // Member variables
        /// <summary>MAC table entry limit.</summary>
        [AutoSave]
        public ushort EntryLimit = 64;
        
        /// <summary>The bridging mode.</summary>
        [AutoSave]
        public BridgingModes BridgeMode = BridgingModes.SimpleBridged;
        
        /// <summary>The list of network VLAN tags. The translated VLAN tag for each is the entry in the
        /// TranslatedVlanTags list at the same index.</summary>
        [AutoSave]
        public List<ushort> VlanTags = new List<ushort>();
        
        /// <summary>The list of translated VLAN tags. The network VLAN tag for each is the entry in the
        /// VlanTags list at the same index.</summary>
        [AutoSave]
        public List<ushort> TranslatedVlanTags = new List<ushort>();
        
        /// <summary>Whether the link is cross-connected (for XCNCT bridging mode).</summary>
        [AutoSave]
        public bool CrossConnected = false;
        
        /// <summary>Cross-connected link (for XCNCT bridging mode).</summary>
        [AutoSave]
        public MacAddress CrossConnect = MacAddress.Default;
        
        /// <summary>Whether priority VLAN settings have been set.</summary>
        [AutoSave]
        public bool PriVlanSet = false;
        
        /// <summary>(For priority VLAN bridging modes) Priority VID.</summary>
        [AutoSave]
        public ushort PriVid = 0;
        
        /// <summary>(For priority VLAN bridging modes) Priority CoS.</summary>
        [AutoSave]
        public byte PriCos = 0;
        
        /// <summary>(For priority VLAN bridging modes) Whether to use TOS instead of CoS.</summary>
        [AutoSave]
        public bool PriTosInsteadOfCos = false;
        
        /// <summary>(For priority VLAN bridging modes) Passthrough minimum PPDU priority.</summary>
        [AutoSave]
        public byte PriMinPri = 0;
        
        /// <summary>(For priority VLAN bridging modes) Passthrough maximum PPDU priority.</summary>
        [AutoSave]
        public byte PriMaxPri = 0;
        
        /// <summary>(For priority VLAN bridging modes) Whether to transmit non-TOS frames or drop them.</summary>
        [AutoSave]
        public bool PriTransmitNonTosFrames = false;


        // Helper member variables
        /// <summary>Settings read from this link on the last revert, based on which we know what to delete.</summary>
        private LinkBridgingModeTemplate _onLastRevert = null;
        
        
        /// <summary>Constructor.</summary>
        /// <param name="pParent">The link template this belongs to.</param>
        public LinkBridgingModeTemplate(LinkTemplate pParent)
            : base("Bridging Mode", pParent)
        { }
        
        
        /// <summary>Save this template to a device.</summary>
        /// <returns>Whether successful.</returns>
        protected override bool ApplySingleInner()
        {
            // Revert to clean state if necessary
            if (_onLastRevert == null)
            {
                // With no prior revert there is no record of what this template put on the link,
                // so the device is read and whatever its current mode provisioned is removed
                // before anything new is set.
                if (!DeleteAllPreviousProvisioning())
                { return false; }
            }
            else
            {
                // Delete any necessary VLAN tag provisioning
                foreach (ushort vlanTag in _onLastRevert.VlanTags)
                {
                    // Only the tags seen on the last revert are removed here; a tag added on the
                    // device after that revert is not deleted.
                    TkOltDeleteVlanTag request = new TkOltDeleteVlanTag();
                    request.link = new TkLogLink(Link.Mac);
                    request.networkVlan = new TkVlanTag(vlanTag);
                    if (Comm.SendAct(request) != MessageResult.OK)
                    { return false; }
                }
                // Delete any necessary cross-connect
                if (_onLastRevert.CrossConnected)
                {
                    TkOltCrossConnect request = new TkOltCrossConnect();
                    request.targetLink = new TkLogLink(Link.Mac);
                    // The peer comes from the last revert's copy, not from the current
                    // CrossConnect field, so the delete names the pair that actually exists on the
                    // device.
                    request.crossConnected = new TkLogLink(_onLastRevert.CrossConnect);
                    if (Comm.SendDelete(request) != MessageResult.OK)
                    { return false; }
                }
                // Delete any necessary priority VLAN settings
                if (_onLastRevert.PriVlanSet)
                {
                    TkOltDeletePriorityVlan request = new TkOltDeletePriorityVlan();
                    request.link = new TkLogLink(Link.Mac);
                    // The priority VLAN delete is keyed by VID and upstream CoS as read on the
                    // last revert; changing PriVid before apply must not change which entry is
                    // deleted.
                    request.netVid = _onLastRevert.PriVid;
                    request.upCos = (TkTosCos)_onLastRevert.PriCos;
                    if (Comm.SendAct(request) != MessageResult.OK)
                    { return false; }
                }
            }
            
            // Set bridging mode
            TkOltBridgingMode tkMsg = new TkOltBridgingMode();
            // The mode is set after the old rules are removed and before new ones are added, so
            // the add requests below are made under the new mode.
            tkMsg.link = new TkLogLink(Link.Mac);
            tkMsg.macTableEntryLimit = EntryLimit;
            tkMsg.bridgingType = (VelvaLin.Classification.TkOltBridgingType)BridgeMode;
            if (Comm.SendSet(tkMsg) != MessageResult.OK)
            { return false; }
            
            // Add bridging rules for certain modes
            switch (BridgeMode)
            {
                case BridgingModes.SimpleBridged:
                default:
                    // Nothing to do.
                    break;
                case BridgingModes.DedicatedSingle:
                case BridgingModes.DedicatedDouble:
                case BridgingModes.Shared:
                case BridgingModes.Transparent:
                case BridgingModes.Translated:
                case BridgingModes.PriorityCopySingle:
                case BridgingModes.PriorityCopyDouble:
                case BridgingModes.PriorityCopyShared:
                case BridgingModes.TransparentSharedWithBroadcast:
                    // VlanTags and TranslatedVlanTags are parallel lists; a translated list
                    // shorter than the network list throws ArgumentOutOfRangeException at the
                    // first index it lacks. An empty list sends no add requests.
                    for (int i = 0; i < VlanTags.Count; i++)
                    {
                        TkOltAddVlanTag request = new TkOltAddVlanTag();
                        request.link = new TkLogLink(Link.Mac);
                        request.toAdd = new TkOltVlanTagAndTrans();
                        request.toAdd.networkVlan = new TkVlanTag(VlanTags[i]);
                        request.toAdd.translatedVlan = new TkVlanTag(TranslatedVlanTags[i]);
                        if (Comm.SendAct(request) != MessageResult.OK)
                        { return false; }
                    }
                    break;
                case BridgingModes.LinkCrossConnect:
                    // If CrossConnected is false the mode is still set but no peer is added,
                    // leaving the link in cross-connect mode with no partner.
                    if (CrossConnected)
                    {
                        TkOltCrossConnect request = new TkOltCrossConnect();
                        request.targetLink = new TkLogLink(Link.Mac);
                        request.crossConnected = new TkLogLink(CrossConnect);
                        if (Comm.SendAdd(request) != MessageResult.OK)
                        { return false; }
                    }
                    break;
                case BridgingModes.Prioritized:
                case BridgingModes.PriorityShared:
                case BridgingModes.PrioritySimpleBridged:
                case BridgingModes.TransparentPriorityShared:
                case BridgingModes.DoubleTagShared:
                    // If PriVlanSet is false the priority mode is set with no priority VLAN rule.
                    if (PriVlanSet)
                    {
                        TkOltPriorityVlan request = new TkOltPriorityVlan();
                        request.link = new TkLogLink(Link.Mac);
                        request.netVid = PriVid;
                        request.upCos = (TkTosCos)PriCos;
                        // The same priority fields carry either TOS or CoS values depending on
                        // priSelect.
                        request.priSelect = PriTosInsteadOfCos ? TkPriSelect.TOS : TkPriSelect.COS;
                        request.minPri = (TkTosCos)PriMinPri;
                        request.maxPri = (TkTosCos)PriMaxPri;
                        request.transmitNonTos = PriTransmitNonTosFrames;
                        if (Comm.SendSet(request) != MessageResult.OK)
                        { return false; }
                    }
                    break;
            }
            
            // A failure at any step returns at once, so the link can be left with the old rules
            // deleted and the new ones only partly added.
            return true;
        }
        
        /// <summary>Revert this template from a device.</summary>
        /// <returns>Whether successful.</returns>
        protected override bool RevertSingleInner()
        {
            // Get bridging mode
            TkOltBridgingMode tkMsg = new TkOltBridgingMode();
            tkMsg.link = new TkLogLink(Link.Mac);
            if (Comm.SendGet(tkMsg) != MessageResult.OK)
            { return false; }

            // Fields for other modes keep their previous values; only the block for the mode that
            // was read is refreshed.
            EntryLimit = tkMsg.macTableEntryLimit;
            BridgeMode = (BridgingModes)tkMsg.bridgingType;
            
            // Read bridging rules for certain modes
            bool vlansRead = false;
            switch (BridgeMode)
            {
                case BridgingModes.SimpleBridged:
                default:
                    // Nothing to do.
                    break;
                case BridgingModes.DedicatedSingle:
                case BridgingModes.DedicatedDouble:
                case BridgingModes.Shared:
                case BridgingModes.Transparent:
                case BridgingModes.Translated:
                case BridgingModes.PriorityCopySingle:
                case BridgingModes.PriorityCopyDouble:
                case BridgingModes.PriorityCopyShared:
                case BridgingModes.TransparentSharedWithBroadcast:
                    {
                        TkOltVlansForLink request = new TkOltVlansForLink();
                        request.link = new TkLogLink(Link.Mac);
                        if (Comm.SendGet(request) != MessageResult.OK)
                        { return false; }

                        // Both lists are cleared and filled in the same loop, which keeps them
                        // equal in length and index-paired as apply expects.
                        VlanTags.Clear();
                        TranslatedVlanTags.Clear();
                        vlansRead = true;
                        foreach (TkOltVlanTagAndTrans vlanset in request.tags)
                        {
                            VlanTags.Add(vlanset.networkVlan.tag);
                            TranslatedVlanTags.Add(vlanset.translatedVlan.tag);
                        }
                    }
                    break;
                case BridgingModes.LinkCrossConnect:
                    {
                        TkOltCrossConnect request = new TkOltCrossConnect();
                        request.targetLink = new TkLogLink(Link.Mac);
                        // A failed get is taken to mean no cross-connect exists, not as an error,
                        // so revert still succeeds.
                        if (Comm.SendGet(request) == MessageResult.OK)
                        {
                            CrossConnected = true;
                            CrossConnect = new MacAddress(((TkMacAddr)request.crossConnected).LongMac);
                        }
                        else
                        { CrossConnected = false; }
                    }
                    break;
                case BridgingModes.Prioritized:
                case BridgingModes.PriorityShared:
                case BridgingModes.PrioritySimpleBridged:
                case BridgingModes.TransparentPriorityShared:
                case BridgingModes.DoubleTagShared:
                    {
                        TkOltPriorityVlan request = new TkOltPriorityVlan();
                        request.link = new TkLogLink(Link.Mac);
                        // As with the cross-connect, a failed get clears PriVlanSet rather than
                        // failing the revert.
                        if (Comm.SendGet(request) == MessageResult.OK)
                        {
                            PriVlanSet = true;
                            PriVid = request.netVid;
                            PriCos = (byte)request.upCos;
                            PriTosInsteadOfCos = (request.priSelect == TkPriSelect.TOS);
                            PriMinPri = (byte)request.minPri;
                            PriMaxPri = (byte)request.maxPri;
                            PriTransmitNonTosFrames = request.transmitNonTos;
                        }
                        else
                        { PriVlanSet = false; }
                    }
                    break;
            }
            
            // A snapshot of the values just read becomes the record apply deletes from next time,
            // so apply removes exactly what was read here.
            _onLastRevert = new LinkBridgingModeTemplate(Link);
            // The copy is made through the saved form so later edits to this template's lists do
            // not change the snapshot.
            _onLastRevert.SetXml(GetXml(false));
            if (!vlansRead)
            {
                _onLastRevert.VlanTags.Clear();
                _onLastRevert.TranslatedVlanTags.Clear();
            }

            return true;
        }

        /// <summary>Remove existing provisioning.</summary>
        /// <returns>True on successful provisioning delete, false on any error.</returns>
        private bool DeleteAllPreviousProvisioning()
        {
            // Get the current bridging mode.
            TkOltBridgingMode request = new TkOltBridgingMode();
            request.link = new TkLogLink(Link.Mac);
            if (Comm.SendGet(request) != MessageResult.OK)
            { return false; }

            // Deprovision specific modes
            switch ((BridgingModes)request.bridgingType)
            {
                case BridgingModes.SimpleBridged:
                default:
                    // Nothing to do.
                    break;
                case BridgingModes.DedicatedSingle:
                case BridgingModes.DedicatedDouble:
                case BridgingModes.Shared:
                case BridgingModes.Transparent:
                case BridgingModes.Translated:
                case BridgingModes.PriorityCopySingle:
                case BridgingModes.PriorityCopyDouble:
                case BridgingModes.PriorityCopyShared:
                case BridgingModes.TransparentSharedWithBroadcast:
                    {
                        TkOltVlansForLink getRequest = new TkOltVlansForLink();
                        getRequest.link = new TkLogLink(Link.Mac);
                        if (Comm.SendGet(getRequest) != MessageResult.OK)
                        { return false; }

                        foreach (TkOltVlanTagAndTrans vlanset in getRequest.tags)
                        {
                            // Delete this VLAN tag
                            TkOltDeleteVlanTag delReq = new TkOltDeleteVlanTag();
                            delReq.link = new TkLogLink(Link.Mac);
                            delReq.networkVlan = vlanset.networkVlan;
                            // The result is ignored: one failed tag delete does not stop the
                            // others or fail the cleanup.
                            Comm.SendDelete(delReq);
                        }
                    }
                    break;
                case BridgingModes.LinkCrossConnect:
                    {
                        // Delete the cross-connect
                        TkOltCrossConnect request2 = new TkOltCrossConnect();
                        request2.targetLink = new TkLogLink(Link.Mac);
                        // Only the target link is named, so the delete removes whatever peer is
                        // connected to it.
                        if (Comm.SendDelete(request2) != MessageResult.OK)
                        { return false; }
                    }
                    break;
                case BridgingModes.Prioritized:
                case BridgingModes.PriorityShared:
                case BridgingModes.PrioritySimpleBridged:
                case BridgingModes.TransparentPriorityShared:
                case BridgingModes.DoubleTagShared:
                    {
                        //Delete the priority VLAN settings
                        TkOltDeletePriorityVlan request2 = new TkOltDeletePriorityVlan();
                        request2.link = new TkLogLink(Link.Mac);
                        // No VID or CoS is given, unlike the delete in apply, because the current
                        // values were never read here.
                        if(Comm.SendDelete(request2) != MessageResult.OK)
                        { return false; }
                    }
                    break;
            }
            
            return true;
        }
    }
}
