/*
 * Holds one ONU link's reported information, including product codes, queue and buffer counts,
 * chip identity and the Ixnedex and TELBEZO flags. Revert(TemplateConnection, MacAddress) sends a
 * TkOnuInformation get for a link MAC and, on OK, passes the reply's info to
 * Revert(TkLinkInformationBase), which overwrites the fields from the message. The derived
 * properties turn ProductCode into an OnuProductIds member name and test feature bits on it.
 * GetOperationMode combines the two mode flags with the TemplateSettings.ForceTelbezoModeOnu
 * setting.
 */
using System;
using System.Collections.Generic;
using VelvaLin;
using VelvaLin.OnuManagement;
using Utilities;

namespace PcHostGui.Templates.Common_Templates
{
    public class LinkInfoStructure
    {
        [AutoSave]
        public bool IxnedexMode = false;
        [AutoSave]
        public List<byte> Oui = new List<byte>(new byte[3]);
        [AutoSave]
        public ushort ProductCode = 0;
        [AutoSave]
        public ushort ProductVersion = 0;
        [AutoSave]
        public ushort Llid = 0;
        [AutoSave]
        public ushort Rtt = 0;
        [AutoSave]
        public ushort IxnedexExtensions = 0;
        [AutoSave]
        public ushort FirmwareVersion = 0;
        [AutoSave]
        public List<byte> VendorInfo = new List<byte>(new byte[64]);
        [AutoSave]
        public MacAddress BaseMac = new MacAddress(0);
        [AutoSave]
        public byte MaxLinks = 0;
        [AutoSave]
        public byte NumPorts = 0;
        [AutoSave]
        public byte NumUpQueues = 0;
        [AutoSave]
        public byte NumUpQueuesPerLink = 0;
        [AutoSave]
        public byte UpQueueIncrement = 0;
        [AutoSave]
        public byte NumDnQueues = 0;
        [AutoSave]
        public byte NumDnQueuesPerPort = 0;
        [AutoSave]
        public byte DnQueueIncrement = 0;
        [AutoSave]
        public ushort UpBufferSize = 0;
        [AutoSave]
        public ushort DnBufferSize = 0;
        [AutoSave]
        public ushort JedecId = 0;
        [AutoSave]
        public ushort ChipId = 0;
        [AutoSave]
        public UInt32 ChipVersion = 0;
        [AutoSave]
        public bool TelbezoMode = false;
        [AutoSave]
        public byte TelbezoExtensions = 0;
        [AutoSave]
        public byte LaserCaps = 0;

        public int NumHardUniPorts
        {
            get
            {
                // Fixed at 2 whatever the other fields hold.
                return 2;
            }
        }

        public bool HasExternalSwitch
        {
            get
            {
                try
                {
                    // The enum name is "TK" plus ProductCode as four uppercase hex digits, so
                    // 0x3713 gives "TK3713". Enum.Parse throws when no member has that name, and
                    // the catch turns that into false.
                    string name = "TK" + ProductCode.ToString("X4");
                    OnuProductIds val = (OnuProductIds)Enum.Parse(typeof(OnuProductIds), name);
                    // The parsed value is treated as a set of flag bits, and only the
                    // ExternalSwitch bit is tested.
                    return (val & OnuProductIds.ExternalSwitch) != 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public bool IsGigabit
        {
            get
            {
                try
                {
                    string name = "TK" + ProductCode.ToString("X4");
                    OnuProductIds val = (OnuProductIds)Enum.Parse(typeof(OnuProductIds), name);
                    // Same lookup as HasExternalSwitch, testing the Gigabit bit instead.
                    return (val & OnuProductIds.Gigabit) != 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public bool Is3713Plus
        {
            get
            {
                try
                {
                    string name = "TK" + ProductCode.ToString("X4");
                    OnuProductIds val = (OnuProductIds)Enum.Parse(typeof(OnuProductIds), name);
                    // Same lookup again, testing the TK3713Plus bit.
                    return (val & OnuProductIds.TK3713Plus) != 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public int MaxIgmpGroupsPerPort
        {
            get
            {
                // The order matters: a product with both the TK3713Plus and Gigabit bits gets 96,
                // not 80. Unknown product codes give 32 because both properties return false.
                if (Is3713Plus) return 96;
                else if (IsGigabit) return 80;
                else return 32;
            }
        }

        public OperationModes GetOperationMode()
        {
            OperationModes ret = 0;
            if (IxnedexMode) ret |= OperationModes.Ixnedex;
            // This setting forces the TELBEZO flag on even when the unit did not report TELBEZO.
            if (TemplateSettings.ForceTelbezoModeOnu)
                ret |= OperationModes.Telbezo;
            else
            {
                if (TelbezoMode) ret |= OperationModes.Telbezo;
            }
            // If neither flag is set, the method returns Unknown rather than a zero value.
            return ret == 0 ? OperationModes.Unknown : ret;
        }

        public void Revert(TkLinkInformationBase msg)
        {
            // Fields in the Ixnedex block below are only written when the extension is present.
            // Without it they keep whatever they held before this call.
            Oui = new List<byte>(msg.vendorOui.u8);
            ProductCode = msg.productCode;
            ProductVersion = msg.productVersion;
            Llid = msg.llid;
            Rtt = msg.rtt;
            IxnedexExtensions = msg.beltaraExtensions.extensions;
            TkOnuInfoExtensionIxnedex beltara = msg.beltaraExtensions as TkOnuInfoExtensionIxnedex;
            // Ixnedex mode depends only on whether the extension object has the
            // TkOnuInfoExtensionIxnedex type.
            IxnedexMode = beltara != null;
            if (beltara != null)
            {
                FirmwareVersion = beltara.firmwareVersion;
                VendorInfo = new List<byte>(beltara.vendorInfo);
                // A new MacAddress is built from LongMac rather than holding the message's object.
                BaseMac = new MacAddress(beltara.baseMac.LongMac);
                MaxLinks = beltara.maxLinks;
                NumPorts = beltara.numPorts;
                NumUpQueues = beltara.numUpQueues;
                NumUpQueuesPerLink = beltara.queuesPerLinkUp;
                UpQueueIncrement = beltara.queueIncUp;
                NumDnQueues = beltara.numDnQueues;
                NumDnQueuesPerPort = beltara.queuesPerPortDn;
                DnQueueIncrement = beltara.queueIncDn;
                UpBufferSize = beltara.upBufAvailable;
                DnBufferSize = beltara.dnBufAvailable;
                JedecId = beltara.jedecId;
                ChipId = beltara.chipId;
                ChipVersion = beltara.chipVersion;
                LaserCaps = beltara.laserCaps;
            }
            // Cleared before the search so that a message with no TELBEZO TLV reads as not TELBEZO.
            TelbezoMode = false;
            TelbezoExtensions = 0;
            foreach (var t in msg.tlvs)
            {
                TkOnuInfoTlvTelbezo telbezo = t as TkOnuInfoTlvTelbezo;
                if (telbezo != null)
                {
                    TelbezoMode = true;
                    TelbezoExtensions = telbezo.telbezoExtensions;
                    // Without the extension, port count and MAC come from the TELBEZO data instead.
                    // The count adds one to the FE and GE ports, for example 4 + 0 + 1 = 5. The
                    // byte cast wraps above 255.
                    if (!IxnedexMode)
                    {
                        NumPorts = (byte)(telbezo.onuCaps.numFePorts + telbezo.onuCaps.numGePorts + 1);
                        BaseMac = new MacAddress(telbezo.serialNumber.onuMac.LongMac);
                        MaxLinks = 1;
                    }
                    // Only the first TELBEZO TLV is used, and any later ones are ignored.
                    break;
                }
            }
        }

        public bool Revert(TemplateConnection pComm, MacAddress pLinkMac)
        {
            var get = new TkOnuInformation();
            get.linkMac = new TkMacAddr(pLinkMac);
            // On a failed get, the method returns false and leaves every field as it was.
            if (pComm.SendGet(get) != MessageResult.OK)
                return false;
            Revert(get.info);
            return true;
        }

        /// <summary>
        /// All fields keep their initializer values, so a new instance reads as Unknown mode with
        /// zero counts.
        /// </summary>
        public LinkInfoStructure()
        {

        }
    }
}
