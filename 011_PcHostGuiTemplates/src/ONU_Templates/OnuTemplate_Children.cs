/*
 * Declares the settings children of an OnuTemplate as public readonly fields. The OnuTemplate
 * constructor fills a field by reflection when its type carries OnuSettingsAttribute and has a
 * constructor taking an OnuTemplate. Each object built this way is added to Children, which is
 * where GetSetting searches. The attribute's OLT and ONU product arguments are not checked there,
 * so, for example, BridgingConfig is built for every ONU. A field whose type fails either test
 * stays null.
 */
using VelvaLin;
using VelvaLin.Classification;
using AutoPacker;
using Utilities;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Localization;
using PcHostGui.Templates.ONU_Templates.TELBEZO;

namespace PcHostGui.Templates.ONU_Templates
{
    public partial class OnuTemplate : PhysicalDeviceTemplate
    {
        /// <summary>
        /// Declaring a field here is enough for it to be created, as long as it stays public,
        /// readonly and non-static.
        /// </summary>
        public readonly OnuFunctionsTemplate Functions;
        public readonly OnuInfoTemplate Info;
        public readonly OnuLoadInfoTemplate LoadInfo;
        public readonly OnuOverallFieldsTemplate Fields;
        public readonly OnuQueueConfigTemplate QueueConfig;
        public readonly OnuIgmpSnoopingParamsTemplate IgmpSnoopingParams;
        public readonly OnuIgmpGroupsTemplate IgmpGroups;
        public readonly OnuIgmpVlanTemplate IgmpVlan;
        public readonly OnuOverallRulesTemplate Rules;
        public readonly OnuNetworkParamsTemplate NetworkParams;
        public readonly OnuOverallPortVlanTemplate PortVlan;
        public readonly OnuGpioModeTemplate GpioMode;
        public readonly OnuRstpConfigTemplate RstpConfig;
        public readonly OnuRstpStatusTemplate RstpStatus;
        public readonly OnuLoopDetectConfigTemplate LoopDetectConfig;
        public readonly OnuNvsScratchpadTemplate NvsScratchpad;
        public readonly OnuBridgingConfigTemplate BridgingConfig;

        // TELBEZO Settings
        public readonly OnuTelbezoFirmwareVersionTemplate TelbezoFirmwareVersion;
        public readonly OnuTelbezoChipsetIdTemplate TelbezoChipsetId;
        public readonly OnuTelbezoSerialNumberTemplate TelbezoSerialNumber;
        public readonly OnuTelbezoCapabilitiesTemplate TelbezoCapabilities;
        public readonly OnuTelbezoMulticastSwitchingModeTemplate TelbezoMulticastSwitchingMode;
        public readonly OnuTelbezoFecModeTemplate TelbezoFecMode;
    }
}
