// Statistics support table of another (GPON) version: it names device types (EthernetPort, GemCtpConfig,
// ConnectionTermination, ConnectionTermZero) and counters (OCTETS_IN, FRAMES_IN_*, ...) that the 011 TaggedLabel and
// StatisticsIds do not have. Nothing calls it, so this part of PanelCommon stays out of the build (PcHostGuiPanels.csproj).
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using PcHostGui.Localization;
using SharedControls;
using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.OLT_Templates;
using FilterOperators = OltCommunicationLib.FilterOperators;
using OltRuleResult = OltMessages.OltRuleResult;

namespace PcHostGui
{
    public partial class PanelCommon
    {
        public static bool IsSupported(TaggedLabel pDevice, UInt16 pChipId, StatisticsIds pStat)
        {
            // for convenience
            bool isEth0 = pDevice.Type == TaggedLabel.Types.EthernetPort
                && pDevice.PortNumber == 1;
            bool isEth1 = pDevice.Type == TaggedLabel.Types.EthernetPort
                && pDevice.PortNumber == 0;
            bool isGemCtp = pDevice.Type == TaggedLabel.Types.GemCtpConfig;
            bool is3721V4 = TemplateCommon.IsProductIdSupported(OltProductIds.TK3721_v4, pChipId);
            // Connection terminations split on port number: non-zero ones are CTPs, port 0 is the
            // link-zero case, and ConnectionTermZero is a separate device type.
            bool isCtp = pDevice.Type == TaggedLabel.Types.ConnectionTermination
                && pDevice.PortNumber != 0;
            bool isToLinkZero = pDevice.Type == TaggedLabel.Types.ConnectionTermination
                && pDevice.PortNumber == 0;
            bool isCtpZero = pDevice.Type == TaggedLabel.Types.ConnectionTermZero;
            bool is3713Debug = TemplateCommon.IsProductIdSupported(OnuProductIds.TK3713_Debug, pChipId);

            // Each case lists exactly the device kinds that report this counter; unknown counters
            // fall through to false.
            switch (pStat)
            {
                case StatisticsIds.OCTETS_IN:
                case StatisticsIds.OCTETS_OUT:
                    return isEth0 || isEth1
                        || (isGemCtp && is3721V4)
                        || isCtp
                        || isToLinkZero
                        || isCtpZero;
                case StatisticsIds.FRAMES_IN:
                case StatisticsIds.FRAMES_OUT:
                case StatisticsIds.FRAMES_ERR:
                case StatisticsIds.FRAMES_INSERTED:
                    // Frame counters on link zero and on termination zero need the TK3713 debug
                    // product, unlike the octet counters above.
                    return isEth0 || isEth1
                        || (isGemCtp && is3721V4)
                        || isCtp
                        || (isToLinkZero && is3713Debug)
                        || (isCtpZero && is3713Debug);
                case StatisticsIds.FRAMES_INSERTED_SENT:
                case StatisticsIds.FRAMES_INSERTED_SINK:
                    return isEth0 || isEth1
                        || (isGemCtp && is3721V4)
                        || isCtp
                        || (isCtpZero && is3713Debug);
                case StatisticsIds.FRAMES_INSERTED_BROADCAST:
                    return isEth0 || isEth1
                        || isCtp;

                case StatisticsIds.FRAMES_IN_UNICAST:
                case StatisticsIds.FRAMES_IN_BROADCAST:
                case StatisticsIds.FRAMES_IN_MULTICAST:
                case StatisticsIds.FRAMES_IN_DROPPED:
                case StatisticsIds.FRAMES_IN_OVERFLOW:
                case StatisticsIds.FRAMES_IN_EXP_BROADCAST:
                case StatisticsIds.FRAMES_IN_EXP_MULTICAST:
                    return isEth0
                        || (isGemCtp && is3721V4)
                        || isCtp
                        || (isCtpZero && is3713Debug);
                case StatisticsIds.FRAMES_IN_OVERSIZED:
                    return isEth0 || isEth1
                        || (isGemCtp && is3721V4)
                        || isCtp
                        || isToLinkZero
                        || isCtpZero;
                case StatisticsIds.FRAMES_IN_UNDERSIZED:
                case StatisticsIds.FRAMES_OUT_UNICAST:
                case StatisticsIds.FRAMES_OUT_BROADCAST:
                    return isEth1
                        || (isGemCtp && is3721V4)
                        || isToLinkZero
                        || isCtpZero;

                case StatisticsIds.FRAMES_OUT_MULTICAST:
                    return isCtpZero;
                case StatisticsIds.FRAMES_OUT_ERR_BROADCAST:
                    // Any GEM CTP config qualifies here, with no product check.
                    return isGemCtp || isCtpZero;
                case StatisticsIds.FRAMES_OUT_ERR_MULTICAST:
                    return isEth1 || isToLinkZero;
                case StatisticsIds.FRAMES_OUT_OVERFLOW:
                    return isEth1
                        || (isGemCtp && is3721V4)
                        || isToLinkZero;
                case StatisticsIds.FRAMES_OUT_DROPPED:
                    return isEth0 || isCtp;
                case StatisticsIds.FRAMES_OUT_DELAYED:
                case StatisticsIds.FRAMES_OUT_MTU_ERR:
                case StatisticsIds.FRAMES_OUT_OVERSIZED:
                    return isCtpZero;
                default:
                    break;
            }
            return false;
        }
    }
}
