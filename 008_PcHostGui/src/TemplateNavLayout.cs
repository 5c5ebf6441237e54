using System;
using System.Collections.Generic;
using PcHostGui.Panels;
using PcHostGui.Panels.Common_Panels;
using PcHostGui.Panels.Link_Panels;
using PcHostGui.Panels.Link_Panels.TELBEZO;
using PcHostGui.Panels.OLT_Panels;
using PcHostGui.Panels.ONU_Panels;
using PcHostGui.Panels.ONU_Panels.TELBEZO;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Panels.OLT_Panels.TELBEZO;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.Domain_Templates;
using PcHostGui.Templates.Dest_Templates;

namespace PcHostGui
{
    /// <summary>
    /// Turns device templates into the navigation tree. Each device kind is described once as a
    /// tree of private Node objects, then converted into TemplateNavNode objects. Display names are
    /// looked up by name key, and a port number is filled in where the node belongs to a port.
    /// </summary>
    public static class TemplateNavLayout
    {
        /// <summary>
        /// A bit set, so more flags can be combined later. Only Tabs is read, in ConvertNode, to
        /// set IsTabs.
        /// </summary>
        [Flags]
        private enum TemplateNavFlags { None = 0, Tabs = 1, }

        #region Embedded type: Node

        /// <summary>
        /// Node derives from List&lt;Node&gt;, which gives it an Add method and makes it
        /// enumerable. That is what lets every layout below be written as nested collection
        /// initializers. Each initializer entry is appended in source order, and that order becomes
        /// the order of children in the compiled tree. Because Leaf is also a list, a leaf can
        /// carry children of its own, as the bridging leaf in GetOlt does.
        /// </summary>
        private class Node : List<Node>
        {
            /// <summary>
            /// Identifies the device, or the device port, the node belongs to. ConvertNode reads
            /// its Port and product IDs to build the argument for the name format. All nodes made
            /// in one Get method share a single entity instance.
            /// </summary>
            public TemplateNavNodeEntity Entity { get; private set; }
            /// <summary>
            /// Key passed to TemplateNavStrings.GetEntry. Null only for Root, and then the names
            /// become "N/A" and no lookup happens. A key can appear in several layouts, such as
            /// "OltBeltaraTop" in both GetOlt and GetLink, and then it resolves to the same strings
            /// each time.
            /// </summary>
            public string NameBase { get; private set; }
            /// <summary>
            /// Panel type shown for the node. Only Leaf sets it; Branch, Root and Tabs leave it
            /// null.
            /// </summary>
            public Type ControlType { get; private set; }
            /// <summary>
            /// Data the panel works on. For Root it is the whole device template. For Branch and
            /// Tabs it is null.
            /// </summary>
            public DeviceTemplate Template { get; private set; }
            public TemplateNavFlags Flags { get; private set; }

            /// <summary>
            /// Protected, so nodes are only created through the nested Branch, Leaf, Root and Tabs
            /// types.
            /// </summary>
            protected Node(TemplateNavNodeEntity entity, string nameBase, Type controlType, DeviceTemplate template, TemplateNavFlags flags)
            {
                Entity = entity;
                NameBase = nameBase;
                ControlType = controlType;
                Template = template;
                Flags = flags;
            }

            #region Embedded type: Branch

            public class Branch : Node
            {
                /// <summary>
                /// Branch with no preset children; they are added through a collection initializer.
                /// </summary>
                public Branch(TemplateNavNodeEntity entity, string nameBase)
                    : base( entity, nameBase, null, null, TemplateNavFlags.None)
                {
                }

                /// <summary>
                /// Used for the per-port lists. Children are appended in the order the sequence
                /// yields them, so port order is kept. An empty sequence gives a branch with no
                /// children.
                /// </summary>
                public Branch(TemplateNavNodeEntity entity, string nameBase, IEnumerable<Node> nodes)
                    : base(entity, nameBase, null, null, TemplateNavFlags.None)
                {
                    // Runs inside the constructor, before any initializer entries are added. If a
                    // branch used both, these nodes would come first.
                    AddRange(nodes);
                }
            }

            #endregion

            #region Embedded type: Leaf

            /// <summary>
            /// The generic constraint limits leaves to TemplatedControl types at compile time.
            /// typeof(TControl) is stored as the ControlType.
            /// </summary>
            public class Leaf<TControl> : Node where TControl : TemplatedControl
            {
                public Leaf(TemplateNavNodeEntity entity, string nameBase, DeviceTemplate template)
                    : base(entity, nameBase, typeof(TControl), template, TemplateNavFlags.None)
                {
                }
            }

            #endregion

            #region Embedded type: Root

            public class Root : Node
            {
                /// <summary>
                /// The top of a device tree. Its null NameBase makes ConvertNode give it "N/A"
                /// names. It keeps the device template itself rather than a sub-template.
                /// </summary>
                public Root(TemplateNavNodeEntity entity, DeviceTemplate template)
                    : base(entity, null, null, template, TemplateNavFlags.None)
                {
                }
            }

            #endregion

            #region Embedded type: Tabs

            /// <summary>
            /// Its only difference from Branch is the Tabs flag, which becomes IsTabs when the tree
            /// is compiled.
            /// </summary>
            public class Tabs : Node
            {
                public Tabs(TemplateNavNodeEntity entity, string nameBase)
                    : base(entity, nameBase, null, null, TemplateNavFlags.Tabs)
                {
                }
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// The TELBEZO view of one line-terminal port. It gets its own entity instance, separate from
        /// the one made by GetOltPortBeltara for the same port, so the two subtrees do not share an
        /// entity object.
        /// </summary>
        private static Node GetOltPortTelbezo(OltPortTemplate t)
        {
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Branch(entity, "OltPrt")
                {
                    new Node.Leaf<OltTelbezoAllowedLinksPanel>(entity, "OltTelbezoAllowedLinks", t.Olt.TelbezoAllowedLinks)
                };
        }

        /// <summary>
        /// The main view of one line-terminal port. Names under it can include the port, because
        /// the entity is built from the port template.
        /// </summary>
        private static Node GetOltPortBeltara(OltPortTemplate t)
        {
            // Every node in this port subtree uses this entity. That is what puts the same port
            // string into all of their names.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Branch(entity, "OltPrt")
                {
                    new Node.Tabs(entity, "OltPrtCfg")
                        {
                            new Node.Leaf<PortConfigPanel>(entity, "OltPrtCfgCfg", t.Config),
                            new Node.Leaf<OltFlowControlParamsPanel>(entity, "OltPrtCfgFlow", t.Olt.FlowControlParams),
                            new Node.Leaf<PortLoopbackPanel>(entity, "OltPrtCfgLpbk", t)
                        },
#if OTHER_VERSION
                    new Node.Leaf<StatisticsPanel>(entity, "OltPrtStats", t.Stats),
                    new Node.Leaf<StatisticsAlarmThresholdsPanel>(entity, "OltPrtStatsAlmThresh", t.StatsAlarmThresholds),
                    new Node.Leaf<OltPortNetworkParamsPanel>(entity, "OltNetParams", t.NetworkParams),
                    new Node.Leaf<OltFecConfigPanel>(entity, "OltFecConfig", t.FecConfig),
                    new Node.Leaf<OltMpcpParamsPanel>(entity, "OltMpcpParams", t.MpcpParams),
                    new Node.Leaf<OltDiscoveryParamsPanel>(entity, "OltDiscParams", t.DiscoveryParams),
                    new Node.Leaf<OltPortIPv4ParamsPanel>(entity, "OltIPv4Params", t.IPv4Params),
#endif
                    new Node.Branch(entity, "OltAggShp")
                        {
                            new Node.Leaf<OltAggregateShaperPanel>(entity, "OltAggShpIngress", t.Olt.AggregateShaper),
#if OTHER_VERSION
                            new Node.Leaf<OltAggregateShaperPanel>(entity, "OltAggShpEgress", t.AggregateShaperEgress)
#endif
                        },
                    new Node.Branch(entity, "OltDdWeights")
                        {
                            new Node.Leaf<OltDbaDropDownWeightsPanel>(entity, "OltDdIngress", t.Olt.DbaConfig.DbaWeights),
                            new Node.Leaf<OltShaperDropDownWeightsPanel>(entity, "OltDdEgress", t.Olt.DbaConfig.ShaperWeights)
                        },
                    new Node.Leaf<OltPollingRatePanel>(entity, "OltDbaPollRt", t.Olt.DbaConfig.PollingRate),
#if OTHER_VERSION
                    new Node.Leaf<EncryptionParamsPanel>(entity, "OltSecurity", t.EncryptionDefaultParams),
#endif
                    new Node.Branch(entity, "OltOptMonitoring")
                        {
#if OTHER_VERSION
                            new Node.Leaf<OltOpticalMonitoringConfigPanel>(entity, "OltOptMonitoringConfig", t.OpticalMonitoringConfig),
                            new Node.Leaf<OltOpticalMonitoringControlPanel>(entity, "OltOptMonitoringControl", t.OpticalMonitoringControl),
                            new Node.Leaf<OltOpticalMonitoringLaserInfoPanel>(entity, "OltOptMonitoringLaserInfo", t.OpticalMonitoringLaserInfo)
#endif
                        }
                };
        }

        /// <summary>
        /// The full line-terminal tree. There are two top branches, and each one lists the ports
        /// separately, through GetOltPortBeltara and GetOltPortTelbezo.
        /// </summary>
        private static Node GetOlt(OltTemplate t)
        {
            // A device-level entity shared by every non-port node in this tree. Nodes under the
            // port branches use the entities made per port instead.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Root(entity, t)
                {
                    new Node.Branch(entity, "OltBeltaraTop")
                        {
                            // Child order here is display order. Moving an entry moves it in the
                            // tree.
                            new Node.Branch(entity, "OltInfo")
                                {
                                    // t.Alarms is passed to both alarm tabs. One template object
                                    // then backs two panels.
                                    new Node.Leaf<OltInfoPanel>(entity, "OltInfoCmds", t.Info),
                                    new Node.Leaf<OltLoadInfoPanel>(entity, "OltLoadInfo", t.LoadInfo),
#if OTHER_VERSION
                                    new Node.Leaf<OamExtensionSetsPanel>(entity, "OltOamExtensions", t.OamExtensionSets),
#endif
                                },
                            new Node.Tabs(entity, "OltAlm")
                                {
                                    new Node.Leaf<AlarmsPanel>(entity, "OltAlmActive", t
                                ),
                                    new Node.Leaf<OltAlarmLogPanel>(entity, "OltAlmLog", t), new Node.Leaf<OltAlarmSoakTimesPanel>(entity, "OltAlmSoak", t.AlarmSoakTimes)
                                },
                            new Node.Leaf<OltNetworkParamsPanel>(entity, "OltNetParams", t.NetworkParams),
#if OTHER_VERSION
                            new Node.Leaf<OltGreenPonPanel>(entity, "OltGreenPon", t.GreenPon),
                            new Node.Leaf<OltSwitchingParamsPanel>(entity, "OltSwitchingParams", t.SwitchingParams),
                            new Node.Leaf<OltAutoMessageGenerationPanel>(entity, "OltAutoMsgGen", t.AutoMessageGeneration),
#endif
                            new Node.Leaf<OltBroadcastSlaPanel>(entity, "OltMcastSlas", t.BroadcastSla),
                            new Node.Leaf<OltPriorityRangePanel>(entity, "OltDbaPriRng", t.DbaConfig.PriorityRange),
                            new Node.Branch(entity, "OltPrts", t.Ports.ConvertAll(p => ( GetOltPortBeltara(p)))),
#if OTHER_VERSION
                            new Node.Leaf<OltPathsPanel>(entity, "OltPaths", t.Paths),
                            new Node.Leaf<OltQueueStatsPanel>(entity, "OltPathQStats", t.QueueStats),
                            new Node.Leaf<OltLueUserStatsPanel>(entity, "OltLueUserStats", t.LueUserStats),
#endif
                            new Node.Branch(entity, "OltTrfcMgmt")
                                {
                                    new Node.Leaf<OltBridgingPanel>(entity, "OltBrdgMode", t)
                                        {
                                            // Nested under the bridging-mode leaf rather than a
                                            // branch. Because Leaf is also a list, this tab group
                                            // is compiled as that leaf's child.
                                            new Node.Tabs(entity, "OltAdvBrdgModeCfg")
                                                {
                                                    // These two panels appear as tabs under the
                                                    // bridging-mode node.
                                                    new Node.Leaf<OltBridgingConfigPanel>(entity, "OltAdvBrdgModeCfgGen", t.BridgingParams),
                                                    new Node.Leaf<OltPriCopyMappingPanel>(entity, "OltTosCosMapping", t.PriCopyMapping)
                                                }
                                        },
                                    new Node.Leaf<OltAdvFiltersPanel>(entity, "OltFiltering", t.AdvFilters),
#if OTHER_VERSION
                                    new Node.Leaf<OltFieldsPanel>(entity, "OltFields", t.Fields),
#endif
                                    new Node.Leaf<OltL2EntriesPanel>(entity, "OltL2Ents", t.L2Entries),
                                    new Node.Leaf<OltHostCopyFrameViewPanel>(entity, "OltViewCopiedFrms", t)
                                },
                            new Node.Branch(entity, "OltL3")
                                {
#if OTHER_VERSION
                                    new Node.Leaf<OltIPv4ParamsPanel>(entity, "OltIPv4Cfg", t.IPv4Params),
                                    new Node.Leaf<OltIPv4BindingsPanel>(entity, "OltIPv4Bindings", t.IPv4Bindings),
                                    new Node.Leaf<OltIPv4BindLogPanel>(entity, "OltIPv4BindLog", t.IPv4BindLog),
                                    new Node.Leaf<OltIPv6ParamsPanel>(entity, "OltIPv6Cfg", t.IPv6Params),
                                    new Node.Leaf<OltIPv6BindingsPanel>(entity, "OltIPv6Bindings", t.IPv6Bindings),
                                    new Node.Leaf<OltIPv6BindLogPanel>(entity, "OltIPv6BindLog", t.IPv6BindLog),
                                    new Node.Leaf<OltIPv6FloatingBindingPanel>(entity, "OltIPv6Floating", t.IPv6FloatingBinding),
#endif
                                    new Node.Branch(entity, "OltL3Legacy")
                                        {
                                            new Node.Leaf<OltL3ConfigPanel>(entity, "OltLegacyL3Config", t.L3Config),
                                            new Node.Leaf<OltL3EntriesPanel>(entity, "OltLegacyL3Entries", t.L3Entries)
                                        }
                                },
                            new Node.Branch(entity, "OltIgmp")
                                {
                                    new Node.Leaf<OltIgmpProxyPanel>(entity, "OltIgmpGlobal", t.IgmpProxyConfig),
                                    new Node.Leaf<OltIgmpStatsPanel>(entity, "OltIgmpGlobalStats", t.IgmpStats),
                                    new Node.Leaf<OltIgmpCacStatusPanel>(entity, "OltIgmpIpmcBw", t.IgmpCacStatus),
                                    new Node.Leaf<OltIgmpFrameCopyViewPanel>(entity, "OltIgmpFrmCpyView", t),
                                },
#if OTHER_VERSION
                            new Node.Leaf<OltWdmPanel>(entity, "OltWdm", t.Wdm),
#endif
                            new Node.Leaf<OltMdioGpioPanel>(entity, "OltGpio", t),
#if OTHER_VERSION
                            new Node.Leaf<OltMdioPanel>(entity, "OltMdio", t.IxnedexHardware),
                            new Node.Leaf<OltI2CPanel>(entity, "OltI2C", t.IxnedexHardware),
#endif
                            new Node.Leaf<OltRegisterPanel>(entity, "OltReg", t),
#if OTHER_VERSION
                            new Node.Leaf<OltDiagnosticTestPanel>(entity, "OltDiagTest", t.DiagnosticTest),
                            new Node.Leaf<OltOnuLaserPanel>(entity, "OltOnuLaser", t.OnuLaserControl),
#endif
                            new Node.Leaf<OltPppoeParamsPanel>(entity, "OltPppoeParams", t.PppoeParams),
#if OTHER_VERSION
                            new Node.Leaf<OltLegacyPppoeParamsPanel>(entity, "OltLegacyPppoeParams", t.LegacyPppoeParams)
#endif
                        },
                    new Node.Branch(entity, "OltTelbezoTop")
                        {
                            new Node.Branch(entity, "OltPrts", t.Ports.ConvertAll(p => (GetOltPortTelbezo(p))))
                        }
                };
        }

        /// <summary>
        /// The main view of one network-unit port. It is built once per port by the ConvertAll call
        /// in GetOnu.
        /// </summary>
        private static Node GetOnuPortBeltara(OnuPortTemplate t)
        {
            // A new entity per port, so names in this subtree can take that port's number.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Branch(entity, "OnuPrt")
                {
                    new Node.Tabs(entity, "OnuPrtCfg")
                        {
                            // The first entry is the first tab in the port configuration group.
                            new Node.Leaf<PortConfigPanel>(entity, "OnuPrtCfgCfg", t.Config),
                            new Node.Leaf<OnuPortAutoNegoCapsPanel>(entity, "OnuPrtCfgAutoNegoCaps", t.AutoNegoCaps),
                            new Node.Leaf<PortLoopbackPanel>(entity, "OnuPrtCfgLpbk", t)
                        },
#if OTHER_VERSION
                    new Node.Leaf<StatisticsPanel>(entity, "OnuPrtStats", t.Stats),
                    new Node.Leaf<StatisticsAlarmThresholdsPanel>(entity, "OnuPrtStatsAlmThresh", t.StatsAlarmThresholds),
                    new Node.Leaf<OnuPortRateFilteringPanel>(entity, "OnuPrtRateFiltering", t.RateFiltering),
#endif
                    new Node.Leaf<OnuBridgingModePanel>(entity, "OnuPrtBrdgMode", t.BridgingConfig),
                    new Node.Leaf<OnuDynamicEntriesPanel>(entity, "OnuPrtDynEnts", t.DynamicEntries),
                    new Node.Leaf<Onu8021pCosPanel>(entity, "OnuPrt8021Cos", t.CosTranslation),
                    new Node.Leaf<OnuFrameEnqueuingMapPanel>(entity, "OnuPrtEnqMap", t.FrameEnqueuingMap),
                    new Node.Tabs(entity, "OnuPrtFrmFrwrd")
                        {
                            new Node.Leaf<FrameForwardingPanel>(entity, "OnuPrtArpRep", t.ArpReplication),
                            new Node.Leaf<FrameForwardingPanel>(entity, "OnuPrtLacpPt", t.LacpPassThrough)
                        },
#if OTHER_VERSION
                    new Node.Leaf<Onu10GVlanLlidMappingPanel>(entity, "OnuPrt10GVlanLlidMapping", t.VlanLlidMapping)
#endif
                };
        }

        /// <summary>
        /// The TELBEZO view of one network-unit port. It is built in a separate pass, with its own
        /// entity per port.
        /// </summary>
        private static Node GetOnuPortTelbezo(OnuPortTemplate t)
        {
            // Separate from the entity GetOnuPortBeltara makes for the same port.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Branch(entity, "OnuPrt")
                {
                    new Node.Leaf<OnuTelbezoEthernetPortStatusPanel>(entity, "OnuTelbezoEthPortStatus", t.TelbezoEthernetPortStatus),
                    new Node.Leaf<OnuTelbezoEthernetPortPolicingPanel>(entity, "OnuTelbezoEthPortPolicing", t.TelbezoEthernetPortPolicing),
                    new Node.Leaf<OnuTelbezoPortVlanPanel>(entity, "OnuTelbezoPortVlan", t.TelbezoPortVlan),
                    new Node.Leaf<OnuTelbezoClassificationPanel>(entity, "OnuTelbezoPortClasif", t.TelbezoClassification),
                    new Node.Leaf<OnuTelbezoPortMulticastConfigPanel>(entity, "OnuTelbezoPortMcastCfg", t.TelbezoMulticastConfig),
                    new Node.Leaf<OnuTelbezoPortMulticastVlansPanel>(entity, "OnuTelbezoPortMcastVlans", t.TelbezoMulticastVlans),
                    new Node.Leaf<OnuTelbezoPortGroupMaxPanel>(entity, "OnuTelbezoPortGrpsMax", t.TelbezoGroupMax),
#if OTHER_VERSION
                    new Node.Leaf<OnuTelbezoDownstreamRateLimitingPanel>(entity, "OnuTelbezoPortDownstreamRateLimiting", t.TelbezoDownstreamRateLimiting),
                    new Node.Leaf<OnuTelbezoPortLoopbackPanel>(entity, "OnuTelbezoPortLoopback", t.TelbezoLoopback),
                    new Node.Leaf<OnuTelbezoAlarmPanel>(entity, "OnuTelbezoPonIfAlarm", t.TelbezoPonIfAlarms),
                    new Node.Leaf<OnuTelbezoAlarmPanel>(entity, "OnuTelbezoUserPortAlarm", t.TelbezoUserPortAlarms)
#endif
                };
        }

        /// <summary>
        /// The KT view of one network-unit port. It holds only two entries.
        /// </summary>
        private static Node GetOnuPortKt(OnuPortTemplate t)
        {
            // One entity per port, the same as the other per-port builders.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Branch(entity, "OnuPrt")
                {
#if OTHER_VERSION
                    new Node.Leaf<OnuKtEgressShapingPanel>(entity, "OnuKtEgressShp", t.KtDownstreamShaping),
                    new Node.Leaf<OnuBridgingModePanel>(entity, "OnuKtBridgingConfig", t.KtMacLimit)
#endif
                };
        }

        /// <summary>
        /// The Dasan view of one network-unit port.
        /// </summary>
        private static Node GetOnuPortDasan(OnuPortTemplate t)
        {
            // A new entity per port, so this port's number goes into the names.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Branch(entity, "OnuPrt")
                {
#if OTHER_VERSION
                    new Node.Leaf<OnuDasanPortConfigPanel>(entity, "OnuDasanPortConfig", t.DasanPortConfig),
                    new Node.Leaf<OnuKtEgressShapingPanel>(entity, "OnuDasanEgressShp", t.DasanDownstreamShaping),
                    new Node.Leaf<OnuDasanIgmpFilterPanel>(entity, "OnuDasanIgmpFilter", t.DasanIgmpFilter),
                    new Node.Leaf<OnuDasanPortVlanPanel>(entity, "OnuDasanPortVlan", t.DasanPortVlan)
#endif
                };
        }

        /// <summary>
        /// The full network-unit tree. The port list is walked four times, once each for the main,
        /// TELBEZO, KT and Dasan views. Every view makes its own node for a given port.
        /// </summary>
        private static Node GetOnu(OnuTemplate t)
        {
            // Shared by every node outside the per-port branches.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Root(entity, t)
                {
                    new Node.Branch(entity, "OnuBeltaraTop")
                        {
                            // Child order here is display order in the compiled tree.
                            new Node.Branch(entity, "OnuInfo")
                                {
                                    // The first child, so it is listed first under the information
                                    // branch.
                                    new Node.Leaf<OnuInfoPanel>(entity, "OnuInfoCmds", t.Info),
                                    new Node.Leaf<OnuLoadInfoPanel>(entity, "OnuLoadInfo", t.LoadInfo)
                                },
                            new Node.Leaf<AlarmsPanel>(entity, "OnuAlm", t),
                            new Node.Branch(entity, "OnuPrts", t.Ports.ConvertAll(p => ( GetOnuPortBeltara(p)))),
#if OTHER_VERSION
                            new Node.Leaf<OnuBroadcastQueuePanel>(entity, "OnuBcastQ", t.BroadcastQueue),
                            new Node.Leaf<OnuQueueStatsPanel>(entity, "OnuPrtQStats", t.QueueStats),
#endif
                            new Node.Leaf<OnuBridgingConfigPanel>(entity, "OnuBrdgCfg", t.BridgingConfig),
#if OTHER_VERSION
                            new Node.Leaf<OnuSoftwareLearningPanel>(entity, "OnuSoftLearn", t.SoftwareLearning),
                            new Node.Leaf<OnuGreenPonPanel>(entity, "OnuGreenPon", t.GreenPon),
#endif
                            new Node.Branch(entity, "OnuRateCtrl")
                                {
#if OTHER_VERSION
                                    new Node.Leaf<OnuPortEgressShapingPanel>(entity, "OnuEgressShp", t.EgressShaping),
#endif
                                    new Node.Leaf<OnuPortIngressPolicingPanel>(entity, "OnuIngressPol", t)
                                },
                            new Node.Branch(entity, "OnuClsf")
                                {
                                    new Node.Leaf<OnuFieldsPanel>(entity, "OnuFlds", t.Fields),
                                    new Node.Leaf<OnuQueueConfigPanel>(entity, "OnuQCfg", t.QueueConfig),
#if OTHER_VERSION
                                    new Node.Leaf<OnuRulesPanel>(entity, "OnuRules", t.Rules)
#endif
                                },
                            new Node.Branch(entity, "OnuIgmp")
                                {
                                    new Node.Leaf<OnuIgmpSnoopingParamsPanel>(entity, "OnuIgmpParams", t.IgmpSnoopingParams),
                                    new Node.Leaf<OnuIgmpGroupsPanel>(entity, "OnuIgmpGrps", t.IgmpGroups),
                                    new Node.Leaf<OnuIgmpVlanPanel>(entity, "OnuIgmpVlan", t.IgmpVlan)
                                },
                            new Node.Branch(entity, "OnuMcast")
                                {
#if OTHER_VERSION
                                    new Node.Leaf<OnuMulticastSnoopingParamsPanel>(entity, "OnuMcastParams", t.MulticastSnoopingParams),
                                    new Node.Leaf<OnuMulticastDomainsPanel>(entity, "OnuMcastDomains", t.MulticastDomains),
                                    new Node.Leaf<OnuMulticastGroupsPanel>(entity, "OnuMcastGroups", t.MulticastGroups)
#endif
                                },
#if OTHER_VERSION
                            new Node.Leaf<OnuPortVlanPanel>(entity, "OnuPrtVlan", t.PortVlan),
#endif
                            new Node.Leaf<OnuNetworkParamsPanel>(entity, "OnuNetParams", t.NetworkParams),
                            new Node.Branch(entity, "OnuRstp")
                                {
                                    new Node.Leaf<OnuRstpConfigPanel>(entity, "OnuRstpCfg", t.RstpConfig),
                                    new Node.Leaf<OnuRstpStatusPanel>(entity, "OnuRstpStatus", t.RstpStatus)
                                },
                            new Node.Leaf<OnuRstpStatusPanel>(entity, "OnuLoopDetectStatus", t.RstpStatus),
                            new Node.Branch(entity, "OnuFec")
                                {
#if OTHER_VERSION
                                    new Node.Leaf<FecModePanel>(entity, "OnuFecMode", t.FecMode),
                                    new Node.Leaf<FecAbilityPanel>(entity, "OnuFecAbility", t.FecAbility),
                                    new Node.Leaf<FecAuditPanel>(entity, "OnuFecAudit", t.FecAudit)
#endif
                                },
                            new Node.Branch(entity, "OnuLowLvl")
                                {
                                    new Node.Leaf<OnuGpioPanel>(entity, "OnuGpio", t.GpioMode),
                                    new Node.Leaf<OnuMdioPanel>(entity, "OnuMdio", t),
                                    new Node.Leaf<OnuI2CPanel>(entity, "OnuI2C", t),
#if OTHER_VERSION
                                    new Node.Leaf<OnuTxOamPduPanel>(entity, "OnuTxOamPdu", t.VendorOam),
#endif
                                    new Node.Leaf<OnuNvsScratchpadPanel>(entity, "OnuNvsScratch", t.NvsScratchpad)
                                },
                            new Node.Leaf<OnuLoopbackTestPanel>(entity, "OnuLpbk", t)
                        },
                    new Node.Branch(entity, "OnuTelbezoTop")
                        {
                            new Node.Leaf<OnuTelbezoSerialNumberPanel>(entity, "OnuTelbezoSerNum", t.TelbezoSerialNumber),
                            new Node.Leaf<OnuTelbezoFirmwareVersionPanel>(entity, "OnuTelbezoFwVer", t.TelbezoFirmwareVersion),
                            new Node.Leaf<OnuTelbezoChipsetIdPanel>(entity, "OnuTelbezoChipsetId", t.TelbezoChipsetId),
                            new Node.Leaf<OnuTelbezoCapabilitiesPanel>(entity, "OnuTelbezoCaps", t.TelbezoCapabilities),
#if OTHER_VERSION
                            new Node.Leaf<OnuTelbezoOpticalTransceiverDiagnosisPanel>(entity, "OnuTelbezoOptTransDiag", t.TelbezoOptTransDiag),
                            new Node.Leaf<OnuTelbezoMultiLlidAdminControlPanel>(entity, "OnuTelbezoMultiLlidAdmin", t.TelbezoMultiLlidAdmin),
                            new Node.Leaf<OnuTelbezoFwUpgPanel>(entity, "OnuTelbezoMgt", t.TelbezoFwUpg),
#endif
                            new Node.Leaf<OnuTelbezoMulticastSwitchingModePanel>(entity, "OnuTelbezoMcastSwitchMode", t.TelbezoMulticastSwitchingMode),
#if OTHER_VERSION
                            new Node.Leaf<OnuTelbezoMxUSnmpPanel>(entity, "OnuTelbezoMxUSnmp", t.TelbezoMxUSnmp),
                            new Node.Leaf<OnuTelbezoMxUManageGlobalParamPanel>(entity, "OnuTelbezoMxUGlbParam", t.TelbezoMxUGlbParm),
                            new Node.Leaf<OnuTelbezoMulticastGroupsPanel>(entity, "OnuTelbezoMulticastGroup", t.TelbezoMulticastGroups),
                            new Node.Leaf<OnuTelbezoFastLeavePanel>(entity, "OnuFastLeave", t.TelbezoFastLeave),
                            new Node.Leaf<OnuTelbezoAlarmPanel>(entity, "OnuTelbezoOnuAlarm", t.TelbezoOnuAlarm),
#endif
                            new Node.Branch(entity, "OnuTelbezoVoipTop")
                                {
#if OTHER_VERSION
                                    new Node.Leaf<OnuTelbezoVoipIadInfoPanel>(entity, "OnuTelbezoVoipIadInfo", t.TelbezoIadInfo),
                                    new Node.Leaf<OnuTelbezoVoipGlobalParamsConfigPanel>(entity, "OnuTelbezoGlbParam", t.TelbezoIadGblParam),
                                    new Node.Leaf<OnuTelbezoVoipH248ParamConfigPanel>(entity, "OnuTelbezoH248Param", t.TelbezoH248Param),
                                    new Node.Leaf<OnuTelbezoVoipH248RtpTidConfigPanel>(entity, "OnuTelbezoH248RtpTidParam", t.TelbezoH248RtpTidParam),
                                    new Node.Leaf<OnuTelbezoVoipSipParamConfigPanel>(entity, "OnuTelbezoVoipSipParam", t.OnuTelbezoVoipSip),
                                    new Node.Leaf<OnuTelbezoVoipFaxModemConfigPanel>(entity, "OnuTelbezoVoipFaxModemParam", t.OnuTelbezoVoipFaxModem),
                                    new Node.Leaf<OnuTelbezoVoipIadOperationPanel>(entity, "OnuTelbezoVoipIadOper", t.TelbezoVoipIadOper)
#endif
                                },
                            new Node.Branch(entity, "OnuPrts", t.Ports.ConvertAll(p => (GetOnuPortTelbezo(p))))
                        },
                    new Node.Branch(entity, "OnuKtTop")
                        {
#if OTHER_VERSION
                            new Node.Leaf<OnuKtStatsPanel>(entity, "OnuKtStats", t.KtStats),
                            new Node.Leaf<OnuOpticalPowerPanel>(entity, "OnuKtOpticalPower", t.OpticalPower),
                            new Node.Leaf<OnuKtRstpConfigPanel>(entity, "OnuKtRstpConfig", t.KtRstpConfig),
#endif
                            new Node.Branch(entity, "OnuPrts", t.Ports.ConvertAll(p => (GetOnuPortKt(p))))
                        },
#if OTHER_VERSION
                    new Node.Branch(entity, "OnuDasanTop")
                        {
                            new Node.Leaf<OnuDasanIgmpSnoopingPanel>(entity, "OnuDasanIgmpSnooping", t.DasanIgmpSnooping),
                            new Node.Leaf<OnuRstpConfigPanel>(entity, "OnuDasanStp", t.DasanStpControl),
                            new Node.Leaf<OnuOpticalPowerPanel>(entity, "OnuDasanOpticalPower", t.OpticalPower),
                            new Node.Leaf<OnuDasanStatsPanel>(entity, "OnuDasanStats", t.DasanStats),
                            new Node.Branch(entity, "OnuPrts", t.Ports.ConvertAll(p => (GetOnuPortDasan(p))))
                        },
#endif
                    new Node.Branch(entity, "OnuPmcTop")
                        {
#if OTHER_VERSION
                            new Node.Leaf<OnuPmcIgmpGroupsStatsPanel>(entity, "OnuPmcIgmpGroups", t.IgmpGroups)
#endif
                        },
                    new Node.Branch(entity, "OnuIpnTop")
                        {
#if OTHER_VERSION
                            new Node.Leaf<OnuIpnCrossConnectPanel>(entity, "OnuIpnCrossConnect", t.IpnCrossConnect)
#endif
                        }
                };
        }

        /// <summary>
        /// The link tree. It reuses the top branch keys "OltBeltaraTop" and "OltTelbezoTop" from GetOlt, so
        /// those nodes get the same names here. The link has no per-port branches.
        /// </summary>
        private static Node GetLink(LinkTemplate t)
        {
            // One entity for the whole link tree.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Root(entity, t)
                {
                    new Node.Branch(entity, "OltBeltaraTop")
                        {
                            // The first child of the main branch.
                            new Node.Leaf<LinkInfoPanel>(entity, "LnkInfo", t.Info),
                            new Node.Leaf<AlarmsPanel>(entity, "LnkAlm", t),
                            new Node.Branch(entity, "LnkSla")
                                {
                                    new Node.Leaf<LinkSlaPanel>(entity, "LnkSlaUpLink", t.SlaUp),
#if OTHER_VERSION
                                    new Node.Leaf<LinkSlaPanel>(entity, "LnkSlaUpQ", t.SlaUpQueue),
#endif
                                    new Node.Leaf<LinkSlaPanel>(entity, "LnkSlaDnQ", t.SlaDown)
                                },
                            new Node.Leaf<LinkBridgingPanel>(entity, "LnkBrdgParam", t.BridgingMode),
                            new Node.Branch(entity, "LnkStats")
                                {
#if OTHER_VERSION
                                    new Node.Leaf<StatisticsPanel>(entity, "LnkStatsOlt", t.OltStats),
                                    new Node.Leaf<StatisticsPanel>(entity, "LnkStatsOnu", t.OnuStats),
                                    new Node.Leaf<StatisticsAlarmThresholdsPanel>(entity, "LnkStatsAlmThreshOlt", t.StatsThresholdsOlt),
                                    new Node.Leaf<StatisticsAlarmThresholdsPanel>(entity, "LnkStatsAlmThreshOnu", t.StatsThresholdsOnu)
#endif
                                },
                            new Node.Branch(entity, "LnkFec")
                                {
#if OTHER_VERSION
                                    new Node.Leaf<FecModePanel>(entity, "LnkFecMode", t.FecMode),
                                    new Node.Leaf<FecAbilityPanel>(entity, "LnkFecAbility", t.FecAbility),
                                    new Node.Leaf<FecAuditPanel>(entity, "LnkFecAudit", t.FecAudit)
#endif
                                },
                            new Node.Leaf<LinkSecurityPanel>(entity, "LnkSecurity", t.Security),
#if OTHER_VERSION
                            new Node.Leaf<LinkOamRatePanel>(entity, "LnkOamRate", t.OamRate),
#endif
                            new Node.Branch(entity, "LnkTrfcMgmt")
                                {
                                    new Node.Leaf<LinkDhcpPanel>(entity, "LnkTrfcDhcp", t.Dhcp),
                                    new Node.Leaf<LinkL3EntriesPanel>(entity, "LnkTrfcL3DynEnts", t.DynamicEntries),
                                    new Node.Leaf<LinkL3EntriesPanel>(entity, "LnkTrfcL3StaEnts", t.StaticEntries)
                                },
                            new Node.Leaf<FrameForwardingPanel>(entity, "LnkLacpPt", t.LacpPassthrough),
                            new Node.Branch(entity, "LnkPppoe")
                                {
#if OTHER_VERSION
                                    new Node.Leaf<LinkLegacyPppoeEntriesPanel>(entity, "LnkPppoeEntries", t.LegacyPppoeEntries),
                                    new Node.Leaf<LinkLegacyPppoePlusPanel>(entity, "LnkPppoePlus", t.LegacyPppoePlus)
#endif
                                }
                        },
                    new Node.Branch(entity, "OltTelbezoTop")
                        {
                            new Node.Leaf<LinkTelbezoDbaPanel>(entity, "LnkTelbezoDba", t.TelbezoDba),
#if OTHER_VERSION
                            new Node.Leaf<LinkTelbezoQueueConfigPanel>(entity, "LnkTelbezoQueueConfig", t.TelbezoLlidQueue)
#endif
                        }
                };
        }

        /// <summary>
        /// The domain tree. It is flat apart from one IGMP branch and has no per-port nodes.
        /// </summary>
        private static Node GetDomain(DomainTemplate t)
        {
            // One entity for the whole domain tree.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Root(entity, t)
                {
#if OTHER_VERSION
                    new Node.Leaf<DomainParamsPanel>(entity, "DomainParams", t.Params),
                    new Node.Leaf<DomainSelectorsPanel>(entity, "DomainSelectors", t.Selectors),
                    new Node.Leaf<DomainRulesPanel>(entity, "DomainRules", t.Rules),
#endif
                    new Node.Branch(entity, "DomainIgmp")
                        {
#if OTHER_VERSION
                            new Node.Leaf<DomainIgmpPanel>(entity, "DomainIgmpConfig", t.Igmp),
                            new Node.Leaf<DomainIgmpGroupInfoPanel>(entity, "DomainIgmpGroupInfo", t.IgmpGroupInfo),
                            new Node.Leaf<DomainIgmpGroupsPanel>(entity, "DomainIgmpGroups", t.IgmpGroups),
                            new Node.Leaf<DomainIgmpFrameCopyPanel>(entity, "DomainIgmpFrameCopy", t.IgmpFrameCopy),
                            new Node.Leaf<StatisticsPanel>(entity, "DomainIgmpStats", t.IgmpStats)
#endif
                        }
                };
        }

        /// <summary>
        /// The destination tree. It is flat apart from one PPPoE branch.
        /// </summary>
        private static Node GetDest(DestTemplate t)
        {
            // One entity for the whole destination tree.
            var entity = new TemplateNavNodeEntity(t);
            return new Node.Root(entity, t)
                {
#if OTHER_VERSION
                    new Node.Leaf<DestParamsPanel>(entity, "DestParams", t.Params),
                    new Node.Leaf<DestLearningPanel>(entity, "DestLearning", t.Learning),
                    new Node.Leaf<DestEntriesPanel>(entity, "DestEntries", t.Entries),
                    new Node.Leaf<DestDhcpV4RelayAgentParamsPanel>(entity, "DestDhcpV4RAParams", t.DhcpV4RelayAgentParams),
                    new Node.Leaf<DestDhcpV6RelayAgentParamsPanel>(entity, "DestDhcpV6RAParams", t.DhcpV6RelayAgentParams),
                    new Node.Leaf<DestIPv4BindingsPanel>(entity, "DestIPv4Bindings", t.IPv4Bindings),
                    new Node.Leaf<DestIPv6BindingsPanel>(entity, "DestIPv6Bindings", t.IPv6Bindings),
#endif
                    new Node.Branch(entity, "DestPppoe")
                        {
#if OTHER_VERSION
                            new Node.Leaf<DestPppoeEntriesPanel>(entity, "DestPppoeEntries", t.PppoeEntries),
                            new Node.Leaf<DestPppoePlusPanel>(entity, "DestPppoePlus", t.PppoePlus)
#endif
                        }
                };
        }

        /// <summary>
        /// Each call builds a new tree from the template. Nothing is cached between calls.
        /// </summary>
        public static TemplateNavNode FromOlt(OltTemplate olt)
        {
            // The tree is converted, then processed.
            return CompileNode(GetOlt(olt));
        }

        /// <summary>
        /// Builds a new network-unit tree on each call.
        /// </summary>
        public static TemplateNavNode FromOnu(OnuTemplate onu)
        {
            // The same compile path as for the other device kinds.
            return CompileNode(GetOnu(onu));
        }
        /// <summary>
        /// Builds a new link tree on each call.
        /// </summary>
        public static TemplateNavNode FromLink(LinkTemplate link)
        {
            // The same compile path as for the other device kinds.
            return CompileNode(GetLink(link));
        }
        /// <summary>
        /// Builds a new domain tree on each call.
        /// </summary>
        public static TemplateNavNode FromDomain(DomainTemplate domain)
        {
            // The same compile path as for the other device kinds.
            return CompileNode(GetDomain(domain));
        }
        /// <summary>
        /// Builds a new destination tree on each call.
        /// </summary>
        public static TemplateNavNode FromDest(DestTemplate dest)
        {
            // The same compile path as for the other device kinds.
            return CompileNode(GetDest(dest));
        }
        /// <summary>
        /// Dispatches on the runtime type. The checks run in this order and the first match wins.
        /// </summary>
        public static TemplateNavNode FromTemplate(FirstClassDeviceTemplate template)
        {
            // The line-terminal type is tested first.
            if (template is OltTemplate) return FromOlt((OltTemplate) template);
            if (template is OnuTemplate) return FromOnu((OnuTemplate)template);
            if (template is LinkTemplate) return FromLink((LinkTemplate)template);
            if (template is DomainTemplate) return FromDomain((DomainTemplate)template);
            if (template is DestTemplate) return FromDest((DestTemplate)template);
            // Any template that is none of the five kinds ends up here, including a null template,
            // since every "is" test is false for null.
            throw new ApplicationException();
        }

        /// <summary>
        /// Processing runs only after the whole tree has been converted. ConvertNode has then set
        /// every Parent and filled every Children list.
        /// </summary>
        private static TemplateNavNode CompileNode(Node node)
        {
            // Converts the root, which in turn converts every node below it.
            var compiled = ConvertNode(node);
            // Processes the finished tree.
            compiled.ProcessAll();
            // The compiled root is returned.
            return compiled;
        }

        /// <summary>
        /// Converts one node and then, recursively, all of its children. Depth is the same as the
        /// nesting of the layout, and each child keeps its position.
        /// </summary>
        private static TemplateNavNode ConvertNode(Node node)
        {
            // Stays empty when the entity has no port. Any name or description string that
            // contains a {0} placeholder then makes String.Format throw a FormatException.
            // Placeholders therefore only work in strings used by port subtrees.
            var args = new string[0];
            // Only port nodes supply an argument.
            if (node.Entity.Port != null)
            {
                // The network-unit product ID is checked before the line-terminal one. If both IDs
                // are set, the network-unit port format is used.
                if (node.Entity.OnuProductID != null)
                {
                    // The port number in network-unit form.
                    args = new[] { node.Entity.Port.ToOnuString() };
                }
                else
                    if(node.Entity.OltProductID != null)
                    {
                        // If a port is set but neither product ID is, args stays empty.
                        args = new[] { node.Entity.Port.ToOltString() };
                    }
            }

            // Looked up only when a key exists, so Root nodes never reach GetEntry.
            var strings = node.NameBase == null ? null : TemplateNavStrings.GetEntry(node.NameBase);
            // Control type, template and entity are copied from the node as they are. Only the
            // names are formatted.
            var tnd = new TemplateNavNode
                {
                    ShortName = node.NameBase == null ? "N/A" : String.Format(strings.Name, args),
                    LongName = node.NameBase == null ? "N/A" : String.Format(strings.Description, args),
                    ControlType = node.ControlType,
                    Template = node.Template,
                    Entity = node.Entity,
                    IsTabs = (node.Flags & TemplateNavFlags.Tabs) != 0
                };
            // Children are visited in list order, which is the order they were added in the
            // layout.
            foreach (Node subnode in node)
            {
                // Recursive call for the child.
                TemplateNavNode compiled = ConvertNode(subnode);
                // Parent is set before the child is added to the list. By the time ProcessAll
                // runs, every non-root node has a parent.
                compiled.Parent = tnd;
                // The child is appended at the end, which keeps the layout order.
                tnd.Children.Add(compiled);
            }
            // The compiled node comes back with its whole subtree attached.
            return tnd;
        }
    }
}
