/*
 * Maps short string keys to pairs of display strings, a short menu label and a longer description,
 * for a navigation tree of OLT, ONU, logical link, domain and destination pages. The table is a
 * static dictionary built lazily. The first call to GetEntry creates it and runs Populate, which
 * passes every pair through Add. Later calls only read it. Some labels and descriptions hold a
 * "{0}" placeholder that is returned as stored, so a caller that wants a port or device name in
 * the text must substitute it. Lookup is exact and case-sensitive, and an unknown key throws
 * instead of returning null.
 */
using System.Collections.Generic;

namespace PcHostGui
{
    /// <summary>
    /// Static holder with no instances. Its only state is the one dictionary field, so every caller
    /// shares the same table and gets the same Entry objects back for the same key.
    /// </summary>
    public static class TemplateNavStrings
    {
        /// <summary>
        /// Table of navigation entries
        /// </summary>
        static Dictionary<string, Entry> entries;

        /// <summary>
        /// Get an entry by identifying string.
        /// </summary>
        /// <param name="key">Identifying string.</param>
        /// <returns>Requested entry.</returns>
        public static Entry GetEntry(string key)
        {
            // This null check is the only thing that fills the table. Until the first GetEntry
            // call the field stays null and no strings are allocated. Only the next line assigns
            // entries, so once it is set this branch is skipped on every later call.
            if (entries == null)
            {
                // The dictionary must be assigned before Populate runs, because Add writes through
                // this field. Swapping these two lines would make the first Add throw a
                // NullReferenceException. The default string comparer is used, so keys match
                // ordinally and case matters: "oltinfo" would not find "OltInfo".
                entries = new Dictionary<string, Entry>();
                // Populate fills the whole table in one pass and nothing is loaded afterwards, so
                // a key that Populate does not add can never be found by GetEntry.
                Populate();
            }
            // The indexer throws KeyNotFoundException for a key that is not in the table and
            // ArgumentNullException for a null key, so callers get no fallback entry. For example,
            // GetEntry("OltPrt") returns the Entry whose Name is "{0}" and whose Description is
            // "OLT {0}", with the placeholders left in place. Each call for a given key returns
            // the same Entry object.
            return entries[key];
        }

        /// <summary>
        /// Loads data into the entry table.
        /// </summary>
        static void Populate()
        {
            // OLT
            Add("OltInfo", "OLT Info", "OLT Information");
            // Keys start with a prefix per page family (Olt, Onu, Lnk, Domain, Dest), but the
            // prefix is only part of the string. The table is flat and records no parent or child
            // links, so a nesting such as OltAlm over OltAlmActive and OltAlmLog exists only in
            // how callers use the keys. Labels also repeat across keys: "Misc/Commands" is used
            // here and again for OnuInfoCmds, so only the key identifies an entry.
            Add("OltInfoCmds", "Misc/Commands", "Miscellanious Information / Commands");
            Add("OltLoadInfo", "Load Info", "Load Information");
            Add("OltOamExtensions", "OAM Supported", "Vendor OAM Sets Supported By This OLT");
            Add("OltAlm", "Alarms", "Active Alarms / Alarm Log");
            Add("OltAlmActive", "Active Alarms", "Active Alarms For This OLT");
            Add("OltAlmLog", "Alarm Log", "Alarm Log For This OLT and The Entire PON");
            Add("OltAlmSoak", "Alarm Soak Times", "Alarm Aoak Times For This OLT");
            Add("OltNetParams", "Network Params", "OLT Network Parameters");
            Add("OltGreenPon", "Green PON", "OLT Green PON Configuration");
            Add("OltSwitchingParams", "Switching Params", "OLT Switching Parameters");
            Add("OltAutoMsgGen", "Autonomous Messages", "OLT Autonomous Message Generation Parameters");
            Add("OltMcastSlas", "Multicast SLAs", "OLT Flooding/IPMC Queue SLAs");

            // DBA
            Add("OltAggShp", "Aggregate Shaper", "Aggregate Bandwidth Control Per-Port");
            // The label "Ingress/DBA" appears both here and for OltDdIngress below, so the two
            // menu items look the same and only their keys and descriptions tell them apart.
            Add("OltAggShpIngress", "Ingress/DBA", "Aggregate Bandwith Control for Ingress Traffic");
            Add("OltAggShpEgress", "Egress", "Aggregate Bandwith Control for Egress Traffic");
            Add("OltDbaPriRng", "DBA Pri Range", "DBA Priority Range Configuration");
            Add("OltDdWeights", "Drop-Down Weights", "OLT Port Drop-Down Weights");
            Add("OltDdIngress", "Ingress/DBA", "OLT DBA/Ingress Port Drop-Down Weights");
            Add("OltDdEgress", "Egress", "OLT Egress Port Drop-DownWeights");
            Add("OltDbaPollRt", "Polling Rate", "OLT DBA Polling Rate");
            Add("OltSecurity", "Security", "Security (Encryption) Settings");

            // The optical monitoring entries have plain labels and descriptions with no
            // placeholder, so they can be shown as stored.
            Add("OltOptMonitoring", "Optical Monitoring", "OLT Optical Power Monitoring");
            Add("OltOptMonitoringConfig", "Configuration", "Manage OLT Optical Power Monitoring Parameters");
            Add("OltOptMonitoringControl", "Control", "Control Current OLT Optical Power Monitoring Behavior");
            Add("OltOptMonitoringLaserInfo", "Laser Info", "Display Information About the Currently Attached Laser");
            
            // The port entries start here, and most of them use "{0}" placeholders. OltPrts has
            // none. OltPrt's label is only "{0}", so its menu item shows nothing but the
            // substituted value. A caller that shows Name unformatted would display the literal
            // text "{0}".
            Add("OltPrts", "Ports", "OLT Ports");
            // Worked example: string.Format(entry.Name, "Port1") gives "Port1", and
            // string.Format(entry.Description, "Port1") gives "OLT Port1".
            Add("OltPrt", "{0}", "OLT {0}");
            // OltPrtCfg and OltPrtCfgCfg share the label "Configuration" and differ only by the
            // capital letter in their descriptions, yet they are distinct entries. A description
            // like "{0} Configuration" needs one argument. Passing it to string.Format with no
            // arguments throws FormatException.
            Add("OltPrtCfg", "Configuration", "{0} Configuration");
            Add("OltPrtCfgCfg", "Configuration", "{0} configuration");
            Add("OltPrtCfgFlow", "Flow Control Parameters", "{0} flow control parameters");
            Add("OltPrtCfgLpbk", "Loopback", "{0} loopack");
            Add("OltPrtStats", "Statistics", "{0} Statistics");
            Add("OltPrtStatsAlmThresh", "Stats Alarms", "{0} Statistics Alarm Thresholds");
            Add("OltFecConfig", "FEC Config", "{0} FEC Configuration");
            // OltPrtBcastSla has no placeholder even though it sits among the port entries.
            // Formatting it with a port name returns the text unchanged, because string.Format
            // ignores unused arguments.
            Add("OltPrtBcastSla", "Broadcast SLA", "Broadcast SLA Configuration");
            // The "->" and parentheses in these descriptions are plain text. Only braces are
            // format tokens for string.Format.
            Add("OltPrtBcastSlaDirect", "Direct", "Direct Broadcast SLA (EPON-X -> NNI-X)");
            Add("OltPrtBcastSlaCrossOver", "Cross-over", "Cross-over Broadcast SLA (EPON-X -> NNI-Y)");
            Add("OltMpcpParams", "MPCP Params", "MPCP Parameter Configuration");
            Add("OltDiscParams", "Discovery Params", "Discovery Parameter Configuration");
            Add("OltIPv4Params", "IPv4 Params", "OLT LNP Port IPv4 Configuration");
            Add("OltTrfcMgmt", "Traffic Management", "OLT Traffic Management Configuration");
            Add("OltBrdgMode", "Bridging Mode", "OLT Bridging Mode Configuration");
            Add("OltTosCosMapping", "ToS/CoS Mapping", "OLT ToS/CoS mapping table");
            Add("OltAdvBrdgModeCfg","Advanced", "Advanced Bridging Mode Configuration");
            Add("OltAdvBrdgModeCfgGen", "General", "General Advanced Bridging Mode Configuration");
            Add("OltFiltering", "Rules", "OLT Rules/Filtering");
            Add("OltFields", "Edit Fields", "Edit OLT LUE Field Selectors");
            Add("OltL2Ents", "L2 Entries", "OLT L2 Entries (Dynamic/Static)");
            Add("OltViewCopiedFrms", "Copied Frames", "View Frames Copied to the Host by OLT Advanced Filtering");
            Add("OltL3", "Layer 3", "OLT Layer 3/DHCP Configuration");
            Add("OltIPv4Cfg", "IPv4 Config", "OLT L3 IPv4 Configuration");
            Add("OltIPv4Bindings", "IPv4 Bindings", "OLT L3 IPv4 Bindings (Dynamic/Static)");
            Add("OltIPv4BindLog", "IPv4 Bind Log", "View OLT L3 IPv4 Dynamic Binding Events");
            Add("OltIPv6Cfg", "IPv6 Config", "OLT L3 IPv6 Configuration");
            Add("OltIPv6Bindings", "IPv6 Bindings", "OLT L3 IPv6 Bindings (Dynamic/Static)");
            Add("OltIPv6BindLog", "IPv6 Bind Log", "View OLT L3 IPv6 Dynamic Binding Events");
            Add("OltIPv6Floating", "IPv6 Floating Binding", "OLT L3 IPv6 Floating Service Binding Configuration");
            Add("OltL3Legacy", "Legacy", "Legacy OLT L3 Configuration");
            Add("OltLegacyL3Config", "L3 Config", "Legacy OLT L3 Configuration");
            Add("OltLegacyL3Entries", "L3 Entries", "Legacy OLT L3 Entries");
            Add("OltIgmp", "IP Multicast", "OLT IP Multicast Configuration");
            Add("OltIgmpGlobal", "Global Config", "OLT-wide IP Multicast Proxy Configuration");
            Add("OltIgmpGlobalStats", "Global Stats", "OLT-wide IP Multicast Proxy Statistics");
            Add("OltIgmpDomains", "Domains", "IP Multicast Proxy Configuration per-Domain");
            Add("OltIgmpGrps", "Groups", "View/Add/Delete IP Multicast Groups");
            Add("OltIgmpGroupInfo", "Per-Group Info", "Bandwidth/NNI Ports Per IP Multicast Group");
            Add("OltIgmpIpmcBw", "IPMC Bandwidth", "Current Per-Path IPMC Bandwidth");
            Add("OltIgmpFrmCpy", "Frame Copy", "IP Multicast Host Frame Copy Setup/Log");
            Add("OltIgmpFrmCpyView", "Copied Frame Log", "View OLT IP Multicast Copied Frames");
            Add("OltWdm", "WDM", "OLT WDM Configuration");
            Add("OltReg", "Registers", "OLT Low-Level Register Control");
            Add("OltGpio", "GPIO", "OLT GPIO Controls and Logs");
            Add("OltMdio", "MDIO", "OLT MDIO Controls");
            Add("OltI2C", "I2C", "OLT I2C Controls");
            Add("OltDiagTest", "Diagnostic Test", "OLT Diagnostic Test");
            Add("OltOnuLaser", "ONU Laser Control", "Control Laser Transmit on all ONUs");
            Add("OltDangerous", "Developer", "Dangerous Low-Level/Debug Features");
            Add("OltPaths", "Paths", "Manage OLT Paths");
            Add("OltPathQStats", "Path/Queue Stats", "Statistics Per Queue Per Path");
            Add("OltLueUserStats", "LUE User Stats", "OLT LUE User-Defined Stats");
            Add("OltPppoeParams", "PPPoE Params", "PPPoE Configuration Parameters");
            Add("OltLegacyPppoeParams", "Legacy PPPoE Params", "Legacy PPPoE Configuration Parameters");
            Add("OltTelbezoTop", "CEPON Features", "TELBEZO-Compliant EPON OLT Features");
            // OltTelbezoAllowedLinks puts "{0}" only in the description, and its label "Allowed
            // ONUs" has none. Whether to format must therefore be decided for each string, not
            // assumed from the other string of the pair.
            Add("OltTelbezoAllowedLinks", "Allowed ONUs", "Manage Allowed OLT MAC Addresses on {0}");
            Add("OltBeltaraTop", "Ixnedex Features", "Ixnedex-Only EPON OLT Features");


            // ONU
            Add("OnuPrtCfgEponAutoNegoCaps", "Capabilities", "View EPON Port Auto-Negotiation Capabilities");
            // Many ONU keys mirror OLT keys with an Onu prefix instead of Olt, for example OnuInfo
            // and OltInfo. Both sets live in the same dictionary without colliding because the
            // prefixes differ, even where labels and descriptions match word for word.
            Add("OnuInfo", "ONU Info", "ONU Information");
            Add("OnuInfoCmds", "Misc/Commands", "Miscellanious Information / Commands");
            Add("OnuLoadInfo", "Load Info", "Load Information");
            Add("OnuAlm", "Active Alarms", "ONU Active Alarms");

            Add("OnuPrts", "Ports", "ONU Ports");
            // Same shape as OltPrt: the label is only the substituted value, and the description
            // puts "ONU " before it.
            Add("OnuPrt", "{0}", "ONU {0}");
            Add("OnuPrtCfg", "Configuration", "{0} Configuration");
            Add("OnuPrtCfgCfg", "Configuration", "{0} configuration");
            // Shares the label "Capabilities" with OnuPrtCfgEponAutoNegoCaps at the start of the
            // ONU block. That entry has no placeholder, while this description needs the port name
            // as its argument.
            Add("OnuPrtCfgAutoNegoCaps", "Capabilities", "{0} auto-negotiation capabilities");
            Add("OnuPrtCfgLpbk", "Loopback", "{0} loopback");
            Add("OnuPrtStats", "Statistics", "{0} Statistics");
            Add("OnuPrtQStats", "Queue Statistics", "ONU Queue Statistics");
            Add("OnuBcastQ", "Broadcast Queues", "ONU UNI Port Broadcast Queue Configuration");
            Add("OnuPrtStatsAlmThresh", "Stats Alarms", "{0} Statistics Alarm Thresholds");
            // Here the placeholder comes at the end of the description instead of the start.
            // string.Format puts the argument wherever the braces are, so "Port1" gives "Rate
            // filtering/limiting for Port1".
            Add("OnuPrtRateFiltering", "Rate Filtering", "Rate filtering/limiting for {0}");
            Add("OnuPrtBrdgMode", "Bridging Mode", "Bridging Mode Configuration Parameters");
            Add("OnuPrtDynEnts", "Dynamic Entries", "Current l2 Dynamic Entries");
            Add("OnuPrt8021Cos", "802.1 CoS", "802.1p COS Translation Configuration");
            Add("OnuPrtEnqMap", "Enqueuing Map", "ONU Port Frame Enqueuing Map Configuration");
            Add("OnuPrtFrmFrwrd", "Frame Forwarding", "Forwarding Configuration for Specific Frame Types");
            Add("OnuPrtArpRep", "ARP Replication", "ONU ARP replication");
            Add("OnuPrtLacpPt", "LACP Pass Through", "ONU LACP pass through");
            Add("OnuPrt10GVlanLlidMapping", "VLAN-LLID Mapping", "10G ONU VLAN-LLID Mapping");

            Add("OnuBrdgCfg", "Bridging Config", "ONU Extra Brdiging Parameters");
            Add("OnuSoftLearn", "Software Learning", "ONU Software Learning Parameters");
            Add("OnuGreenPon", "Green PON", "ONU Green PON Parameters");
            Add("OnuRateCtrl", "Rate Control", "ONU Traffic Rate Control");
            Add("OnuEgressShp", "Egress Shaping", "ONU Port Egress Shaping");
            Add("OnuIngressPol", "Ingress Policing", "ONU Port Ingress Policing");
            Add("OnuClsf", "Classification", "ONU Packet Classification and Queue Configuration");
            Add("OnuFlds", "Edit Fields", "Edit ONU LUE Field Selectors");
            Add("OnuQCfg", "Queue Config", "ONU FIFO Queue Configuration");
            Add("OnuRules", "Rules", "ONU Classification/Filtering Rules");
            Add("OnuIgmp", "Legacy IGMP", "ONU IP Multicast Spooping Configuration/Status");
            Add("OnuIgmpParams", "Snooping Params", "ONU IP Multicast Snooping Parameters");
            Add("OnuIgmpGrps", "Groups", "Currently Joined IP Multicast Groups");
            Add("OnuIgmpVlan", "IPMC VLAN", "ONU IP Multicast VLAN Provisioning");
            Add("OnuMcast", "Multicast", "ONU IP Multicast Snooping Configuration/Status");
            Add("OnuMcastParams", "Snooping Params", "ONU IP Multicast Global Snooping Parameters");
            Add("OnuMcastDomains", "Domains", "ONU IP Multicast Domains");
            Add("OnuMcastGroups", "Groups", "ONU IP Multicast Groups");
            Add("OnuNetParams", "Network Params", "ONU Network Parameters");
            Add("OnuPrtVlan", "Port VLAN", "ONU Port VLAN Configuration");
            Add("OnuRstp", "RSTP", "RSTP Configuration and Status");
            Add("OnuRstpCfg", "Configuration", "RSTP Configuration");
            Add("OnuRstpStatus", "Status", "RSTP Status");
            Add("OnuLoopDetectStatus", "Loop Detect Status", "Loop Detect Port Status");
            Add("OnuFec", "FEC", "ONU FEC Configuration");
            Add("OnuFecMode", "FEC Mode", "ONU FEC Parameters/Configuration");
            Add("OnuFecAbility", "FEC Abilities", "ONU Advertised FEC Parameters");
            Add("OnuFecAudit", "FEC Audit", "ONU Current FEC Status");
            Add("OnuLowLvl", "Low Level", "ONU Low-Level Controls");
            Add("OnuUsrTrfc", "User Traffic", "Enable/disable ONU user traffic");
            Add("OnuGpio", "GPIO", "ONU GPIO");
            Add("OnuMdio", "MDIO", "ONU MDIO");
            Add("OnuI2C", "I2C", "ONU I2C");
            Add("OnuTxOamPdu", "Transmit OAM PDU", "Transmit ONU vendor OAM PDU");
            Add("OnuNvsScratch", "NVS Scratchpad", "ONU global NVS scratchpad");
            Add("OnuOpticalPower", "Optical Power", "Manage/shutdown ONU optical transmit power");
            Add("OnuLpbk", "Loopback Test", "ONU Integrated Loopback Test");
            Add("OnuTelbezoTop", "CEPON Features", "TELBEZO-Compliant EPON ONU Features");

            // The TELBEZO ONU entries start here. All of them are plain text without "{0}".
            Add("OnuTelbezoSerNum", "Serial Number", "ONU Serial Number");
            Add("OnuTelbezoFwVer", "Firmware Version", "ONU Firmware Version");
            Add("OnuTelbezoChipsetId", "Chipset ID", "ONU Chipset ID and Date");
            Add("OnuTelbezoCaps", "Capabilities", "Advertised ONU Capabilities");
            Add("OnuTelbezoOptTransDiag", "Optical Transceiver Diagnosis", "Optical Transceiver Diagnosis");
            Add("OnuTelbezoMultiLlidAdmin", "Multi-LLID Admin", "Multi-LLID Admin Control");
            Add("OnuTelbezoMulticastGroup", "Multicast Groups", "ONU Multicast Groups Management");
            Add("OnuTelbezoMgt", "Onu Management", "TELBEZO ONU Management");
            Add("OnuTelbezoMcastSwitchMode", "Multicast Switching", "ONU Multicast Switching Mode/Parameters");
            Add("OnuTelbezoMxUSnmp", "SNMP Params", "MxU SNMP Parameters/Status");
            Add("OnuTelbezoMxUGlbParam", "Global Params", "MxU Global Parameters Configuration/Status");            
            // OnuFastLeave sits among the TELBEZO entries, but its key does not contain Telbezo.
            // Grouping by key text is a naming habit that the code does not enforce.
            Add("OnuFastLeave", "Fast Leave", "ONU Fast Leave Configuration/Status");
            Add("OnuTelbezoOnuAlarm", "Alarm Config", "TELBEZO ONU Alarm Configuration/Status");
            Add("OnuTelbezoEthPortStatus", "Ethernet Port Params", "ONU Ethernet Port Status and Abilities");
            Add("OnuTelbezoEthPortPolicing", "Ethernet Port Policing", "ONU Ethernet Port Ingress Policing");
            Add("OnuTelbezoPortVlan", "Port VLAN", "ONU Port VLAN Configuration");
            Add("OnuTelbezoPortClasif", "Classification", "ONU Upstream Classification");
            Add("OnuTelbezoPortMcastCfg", "Multicast Config", "ONU Port Multicast Configuration");
            Add("OnuTelbezoPortMcastVlans", "Multicast VLANs", "ONU Multicast VLAN Configuration");
            Add("OnuTelbezoPortGrpsMax", "Max Groups", "Maximum Number of ONU/Port Multicast Groups");
            Add("OnuTelbezoPortDownstreamRateLimiting", "Downstream Rate Limiting", "ONU Port Downstream Rate Limiting");
            Add("OnuTelbezoPortLoopback", "Loopback Management", "TELBEZO ONU Loopback Management");
            Add("OnuTelbezoPonIfAlarm", "PON IF Alarm", "TELBEZO PON Interface Alarm Configuration/Status");
            Add("OnuTelbezoUserPortAlarm", "UNI Alarm", "TELBEZO ONU User Port Alarm Configuration/Status");

            // The VoIP entries form their own group under the OnuTelbezoVoipTop key.
            Add("OnuTelbezoVoipTop", "VoIP Features", "TELBEZO-Compliant VoIP Features");
            Add("OnuTelbezoVoipIadInfo", "IAD Info", "ONU VoIP IAD Inforamtion");
            Add("OnuTelbezoGlbParam", "IAD Global Param", "ONU VoIP Global Parameters Configuration/Status");
            Add("OnuTelbezoH248Param", "H.248 Param Config", "ONU VoIP H.248 Parameters Configuration/Status");
            Add("OnuTelbezoH248RtpTidParam", "H.248 RTP TID Param", "ONU VoIP H.248 RTP TID Parameters configuration/status");
            Add("OnuTelbezoVoipSipParam", "SIP Params", "ONU VoIP SIP Parameters configuration/Status");
            Add("OnuTelbezoVoipFaxModemParam", "Fax/Modem", "ONU TELBEZO VoIP Fax/Modem Configuration/Status");
            Add("OnuTelbezoVoipIadOper", "IAD Operation", "ONU TELBEZO VoIP Iad Operation/Status");
            

            // The KT entries reuse labels seen earlier. OnuKtEgressShp needs a "{0}" argument in
            // its description but not in its label "Downstream Shaping".
            Add("OnuKtTop", "KT Features", "KT-Compiant EPON ONU Features");
            Add("OnuKtStats", "KT Statistics", "Easy to view KT-specific ONU statistics");
            // OnuKtOpticalPower and OnuVelbenexOpticalPower have the same label and description as
            // OnuOpticalPower. They remain separate entries because each key is different.
            Add("OnuKtOpticalPower", "Optical Power", "Manage/shutdown ONU optical transmit power");
            Add("OnuKtEgressShp", "Downstream Shaping", "ONU {0} Egress Shaping");
            Add("OnuKtBridgingConfig", "MAC Limit", "ONU Learning Limiting");
            Add("OnuKtRstpConfig", "RSTP", "ONU RSTP Configuration");

            // The Velbenex group starts here. Several of its descriptions take a port name through
            // "{0}".
            Add("OnuVelbenexTop", "Velbenex Features", "Velbenex EPON ONU Features");
            Add("OnuVelbenexIgmpSnooping", "IGMP Config", "IGMP Snooping Configuration");
            Add("OnuVelbenexStp", "STP", "ONU STP Configuration");
            Add("OnuVelbenexStats", "Switch Statistics", "Easy to view Velbenex-specific ONU Switch Statistics");
            Add("OnuVelbenexOpticalPower", "Optical Power", "Manage/shutdown ONU optical transmit power");
            Add("OnuVelbenexPortConfig", "Configuration", "Port Configuration for {0}");
            Add("OnuVelbenexEgressShp", "DL Policy Down", "ONU {0} Egress Shaping");
            Add("OnuVelbenexIgmpFilter", "IGMP Filter", "ONU {0} IGMP Filter");
            Add("OnuVelbenexPortVlan", "Port VLAN", "ONU {0} Port VLAN Configuration");

            // The PMC, Intelligent PON and Ixnedex entries below use plain text only, with no
            // placeholders to fill.
            Add("OnuPmcTop", "PMC Features", "PMC EPON ONU Features");
            Add("OnuPmcIgmpGroups", "IGMP Groups", "List of Groups Currently Joined by the ONU");

            Add("OnuIpnTop", "Intelligent PON", "Intelligent PON Control Features");
            Add("OnuIpnCrossConnect", "Cross-Connect", "Intelligent PON Cross Connect Settings");

            // OnuBeltaraTop shows the label "Ixnedex Features", the same as OltBeltaraTop. The
            // label and the key use different words, so code that looks up these entries must use
            // the Beltara spelling of the key.
            Add("OnuBeltaraTop", "Ixnedex Features", "Ixnedex-Only EPON ONU Features");


            // Logical Link
            Add("LnkInfo", "Link/ONU Info", "Link and ONU Information");
            // None of the Lnk entries contain a "{0}" placeholder, so their labels and
            // descriptions can be shown exactly as returned.
            Add("LnkAlm", "Active Alarms", "Logical Link Active Alarms");
            Add("LnkSla", "SLA", "Logical Link Service-Level Agreement Settings");
            Add("LnkSlaUpLink", "EPON Ingress SLA (DBA)", "Upstream Link-Based Service-Level Agreement Settings");
            Add("LnkSlaUpQ", "NNI Egress SLA", "Upstream Queue-Based Service-Level Agreement Settings");
            Add("LnkSlaDnQ", "EPON Egress SLA", "Downstream Queue-Based Service-Level Agreement Settings");
            Add("LnkSlaMc", "Multicast SLA", "Multicast (Shared VLAN) SLA Settings");
            Add("LnkBrdgParam", "Bridging Params", "Logical Link Bridging Parameters");
            Add("LnkStats", "Stats", "Logical Link Statistics");
            Add("LnkStatsOlt", "OLT Stats", "OLT-oriented Logical Link Statistics");
            Add("LnkStatsOnu", "ONU Stats", "ONU-oriented Logical Link Statistics");
            Add("LnkStatsAlmThreshOlt", "OLT Stats Alarms", "OLT-oriented Logical Link Statistics Alarm Thresholds");
            Add("LnkStatsAlmThreshOnu", "ONU Stats Alarms", "ONU-oriented Logical Link Statistics Alarm Thresholds");
            // LnkSecurity repeats OltSecurity's label and description exactly. A caller that needs
            // to tell them apart must keep the key, not the text.
            Add("LnkSecurity", "Security", "Security (Encryption) Settings");
            Add("LnkFec", "FEC", "Logical Link FEC Configuration");
            Add("LnkFecMode", "FEC Mode", "Logical Link FEC Parameters/Configuration");
            Add("LnkFecAbility", "FEC Abilities", "Logical Link Advertised FEC Parameters");
            Add("LnkFecAudit", "FEC Audit", "Logical Link Current FEC Status");
            Add("LnkOamRate", "OAM Rate", "Manage OAM Rate Per-Link");
            Add("LnkTrfcMgmt", "Traffic Management", "Logical Link Traffic Management Configuration");
            Add("LnkTrfcDhcp", "DHCP", "Logical Link DHCP Control");
            Add("LnkTrfcL3DynEnts", "L3 Dynamic Entries", "Layer 3 Dynamic Entries");
            Add("LnkTrfcL3StaEnts", "L3 Static Entries", "Layer 3 Static Entries");
            Add("LnkLacpPt", "LACP Pass Through", "ONU Logical Link LACP Pass Through");            
            Add("LnkPppoe", "Legacy PPPoE", "Logical Link Legacy PPPoE Configuration");
            Add("LnkPppoeEntries", "Entries", "Logical Link Legacy PPPoE Entries");
            Add("LnkPppoePlus", "PPPoE+", "Logical Link Legacy PPPoE+ Configuration");
            Add("LnkTelbezoTop", "CEPON Features", "TELBEZO-Compliant EPON Logical Link Features");
            Add("LnkTelbezoKeyEx", "Key Exchange Timer", "Logical Link Key Exchange Timer Control");
            Add("LnkTelbezoDba", "DBA", "Low-Level Control of TELBEZO-Mode Reporting");
            Add("LnkTelbezoQueueConfig", "Queue Config", "TELBEZO Llid Queue Configuration");
            Add("LnkBeltaraTop", "Ixnedex Features", "Ixnedex-Only EPON Logical Link Features");
            Add("LnkUnknownTop", "Unknown ONU Features", "Features for Unknown 3rd Party ONU Links");


            // Domain
            Add("DomainParams", "Params", "Domain Parameters");
            // The domain entries, like the logical link ones, contain no placeholders.
            Add("DomainSelectors", "Selectors", "Domain Selectors");
            Add("DomainRules", "Rules", "Domain Rules");
            Add("DomainIgmp", "IP Multicast", "Domain IP Multicast Configuration");
            Add("DomainIgmpConfig", "Config", "Domain IP Multicast Proxy Parameters");
            Add("DomainIgmpGroupInfo", "Group Info", "Domain IP Multicast Per-Group Information");
            Add("DomainIgmpGroups", "Groups", "Current IP Multicast Groups Under this Domain");
            Add("DomainIgmpFrameCopy", "Host Copy", "Domain IP Multicast Host Copy Configuration");
            Add("DomainIgmpStats", "Statistics", "Domain IP Multicast Statistics");


            // Destination
            Add("DestParams", "Params", "Destination Parameters");
            // The destination entries contain no placeholders. DestPppoeEntries reuses the label
            // "Entries" that LnkPppoeEntries also uses.
            Add("DestLearning", "Learning", "Destination Learning Configuration");
            Add("DestEntries", "Entries", "Destination L2 Entries");
            Add("DestDhcpV4RAParams", "DHCPv4 Relay Agent", "Destination DHCPv4 Relay Agent Parameters");
            Add("DestDhcpV6RAParams", "DHCPv6 Relay Agent", "Destination DHCPv6 Relay Agent Parameters");
            Add("DestIPv4Bindings", "IPv4 Bindings", "Destination IPv4 Bindings (Dynamic/Static)");
            Add("DestIPv6Bindings", "IPv6 Bindings", "Destination IPv6 Bindings (Dynamic/Static)");
            Add("DestPppoe", "PPPoE", "Destination PPPoE Configuration");
            Add("DestPppoeEntries", "Entries", "Destination PPPoE Entries");
            // This is the last call in Populate. Once Populate returns, GetEntry looks up its key
            // in the completed table.
            Add("DestPppoePlus", "PPPoE+", "Destination PPPoE+ Configuration");
        }

        /// <summary>
        /// Add an entry to the entry table.
        /// </summary>
        /// <param name="key">Identifying string.</param>
        /// <param name="name">Menu item string.</param>
        /// <param name="desc">Descriptive string.</param>
        static void Add(string key, string name, string desc)
        {
            // Assigning through the indexer adds or replaces. If the same key were passed twice,
            // the later name and description would win without error, whereas Dictionary.Add would
            // throw ArgumentException. A null key throws ArgumentNullException. Null name or desc
            // values are stored as given. Each call creates a new Entry, so no two keys share an
            // Entry object.
            entries[key] = new Entry(name, desc);
        }

        /// <summary>
        /// Efficient display strings
        /// </summary>
        public class Entry
        {
            /// <summary>
            /// Gets the display name.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Gets the description.
            /// </summary>
            public string Description { get; private set; }

            /// <summary>
            /// Initializes a new instance of <see cref="Entry"/> from the specified names.
            /// </summary>
            /// <param name="name">Display name.</param>
            /// <param name="desc">Description.</param>
            public Entry(string name, string desc)
            {
                // The setters are private, so Name and Description are fixed once the constructor
                // returns. A caller that gets an Entry from GetEntry cannot change the shared
                // table's text through it.
                Name = name;
                // No check is made on desc, so a null description is stored and later returned
                // unchanged.
                Description = desc;
            }
        }
    }
}
