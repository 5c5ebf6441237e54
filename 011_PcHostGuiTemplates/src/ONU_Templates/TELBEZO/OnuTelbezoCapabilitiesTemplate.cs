/*
 * Shows the TELBEZO capabilities an ONU reports, such as service bits, GE and FE port counts and
 * bitmaps, POTS and E1 counts, queue limits and battery backup. The template is registered for all
 * OLT and ONU products in Telbezo mode and defines only a read path. RevertSingleInner asks the
 * ONU for TkOnuInformation by its MAC and passes the reply to RevertFromInfoMessage. That method
 * copies the first TELBEZO TLV's capability block into the fields and clears the dirty state.
 * RevertFromInfoMessage is public, so a caller that already holds an information message can fill
 * the template without another query.
 */
using PcHostGui.Templates.Common_Templates;
using System;
using VelvaLin;
using VelvaLin.OnuManagement;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    [OnuSettings(OltProductIds.All, OnuProductIds.All, OperationModes.Telbezo)]
    public class OnuTelbezoCapabilitiesTemplate : OnuSettingsTemplate
    {
        [AutoSave]
        public TelbezoOnuServicesSupported Services = TelbezoOnuServicesSupported.None;
        [AutoSave]
        public byte NumGigEthernetPorts = 0;
        [AutoSave]
        public UInt64 GigEthernetPortBitmap = 0;
        [AutoSave]
        public byte NumFastEthernetPorts = 0;
        [AutoSave]
        public UInt64 FastEthernetPortBitmap = 0;
        [AutoSave]
        public byte NumPotsPorts = 0;
        [AutoSave]
        public byte NumE1Ports = 0;
        [AutoSave]
        public byte NumUpQueues = 0;
        [AutoSave]
        public byte QueuesPerPortUp = 0;
        [AutoSave]
        public byte NumDnQueues = 0;
        [AutoSave]
        public byte QueuesPerPortDn = 0;
        [AutoSave]
        public bool BatteryBackup = false;

        public OnuTelbezoCapabilitiesTemplate(OnuTemplate pParent)
            :base("TELBEZO Capabilities", pParent)
        {
        }

        public override bool IncludeInBatchApply
        {
            get
            {
                // The template is always left out of batch apply, whatever its contents.
                return false;
            }
        }

        /// <summary>
        /// Only the first TELBEZO TLV is used. With none present the fields keep their old values and
        /// stay dirty.
        /// </summary>
        public void RevertFromInfoMessage(TkLinkInformationBase pMessage)
        {
            foreach (var tlv in pMessage.tlvs)
            {
                if (tlv is TkOnuInfoTlvTelbezo)
                {
                    TkOnuInfoTlvTelbezo telbezo = (TkOnuInfoTlvTelbezo)tlv;
                    // The raw services value is cast straight to the flags enum, so bits with no
                    // named member stay in the value.
                    Services = (TelbezoOnuServicesSupported)telbezo.onuCaps.services;
                    NumGigEthernetPorts = telbezo.onuCaps.numGePorts;
                    GigEthernetPortBitmap = telbezo.onuCaps.gePortMap;
                    NumFastEthernetPorts = telbezo.onuCaps.numFePorts;
                    FastEthernetPortBitmap = telbezo.onuCaps.fePortMap;
                    NumPotsPorts = telbezo.onuCaps.numPotsPorts;
                    NumE1Ports = telbezo.onuCaps.numE1Ports;
                    NumUpQueues = telbezo.onuCaps.numUpstreamQueues;
                    QueuesPerPortUp = telbezo.onuCaps.numQueuesPerPortUpMax;
                    NumDnQueues = telbezo.onuCaps.numDownstreamQueues;
                    QueuesPerPortDn = telbezo.onuCaps.numQueuesPerPortDnMax;
                    BatteryBackup = telbezo.onuCaps.batteryBackup;
                    // The dirty state is cleared only after every field is copied, so the read
                    // values count as the current device state.
                    SetNotDirty();
                    break;
                }
            }
        }

        protected override bool RevertSingleInner()
        {
            var get = new TkOnuInformation();
            get.linkMac = new TkMacAddr(Onu.Mac);
            // If the get succeeds but the reply has no TELBEZO TLV, this still returns true, and
            // the fields are left unchanged.
            if (Comm.SendGet(get) == MessageResult.OK)
            {
                RevertFromInfoMessage(get.info);
                return true;
            }
            return false;
        }
    }
}
