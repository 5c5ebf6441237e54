/*
 * Turns device data into display text and support decisions for the host GUI panels. Chip id and
 * version pairs become type labels, enum values become localized names, and rules and clauses
 * become one-line descriptions. A link info record becomes a grid of labels and values. These
 * static methods keep no fields of their own and take everything by parameter, reading display
 * text through Loc.Str. Rule descriptions chain together: the action's parameter kind comes from
 * GetRuleParameterType, then each clause is described through field selector names. GetStringTable
 * uses GetChipType and Hexlify to format its rows.
 */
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
        /// <summary>
        /// Looks up a label by chip id first, then by exact version. Any pair not listed returns
        /// null, including a known id with an unlisted version, and GetStringTable then adds no
        /// label. Example: 0x3711 with 0xA0050510 gives "TK3711Z", but 0x3711 with 0xA0040513 gives
        /// null.
        /// </summary>
        public static string GetChipType(UInt16 pChipId, UInt32 pChipVersion)
        {
            switch (pChipId)
            {
                case 0x3701:
                    switch (pChipVersion)
                    {
                        case 0xF0030130: return "TK3701X";
                        case 0xA0040513: return "TK3701Y/IPG";
                        default: break;
                    }
                    break;
                case 0x3711:
                    switch (pChipVersion)
                    {
                        case 0xA0040816: return "TK3711Y";
                        case 0xA0050510: return "TK3711Z";
                        default: break;
                    }
                    break;
                case 0x3713:
                // Both ids fall through to the same version table, so either id with version
                // 0xA0050225 yields the same label.
                case 0x4D13:
                    switch (pChipVersion)
                    {
                        case 0xA0050225: return "TK3713";
                        default: break;
                    }
                    break;
                case 0x3721:
                    switch (pChipVersion)
                    {
                        case 0xA0040219: return "TK3721";
                        default: break;
                    }
                    break;
                default: break;
            }
            return null;
        }

        #region string conversions

        /// <summary>
        /// Builds a resource key from the enum member's name: "strAlmName" plus the member name. If
        /// Loc.Str throws ApplicationException, a default text is returned with the numeric code as
        /// its format argument. The four codes listed first return null without any lookup.
        /// </summary>
        public static string GetNiceName(AlarmCodes pAlarm)
        {
            switch (pAlarm)
            {
                case AlarmCodes.CRC_ERROR:
                case AlarmCodes.Invalid:
                case AlarmCodes.LINK_DOWN:
                case AlarmCodes.LINK_FLAP:
                    return null;
                default:
                    try { return Loc.Str(String.Format("strAlmName{0}", pAlarm)); }
                    catch (ApplicationException) { return Loc.Str("strAlmNameDefault", (int)pAlarm); }
            }
        }

        /// <summary>
        /// Uses the same key-from-name lookup as the alarm names. On ApplicationException the
        /// numeric id is passed as the format argument of the default string.
        /// </summary>
        public static string GetNiceName(StatisticsIds pId)
        {
            try { return Loc.Str(String.Format("strStatId{0}", pId)); }
            catch (ApplicationException) { return Loc.Str("strStatIdDefault", (int)pId); }
        }

        /// <summary>
        /// Unlike the alarm and statistic lookups, a failed lookup here yields null rather than a
        /// numbered default text.
        /// </summary>
        public static string GetNiceName(SharedLayer3Modes pId)
        {
            try { return Loc.Str(String.Format("strSharedL3ModeName{0}", pId)); }
            catch (ApplicationException) { return null; }
        }

        public static string GetNiceName(IgmpJoinWays pJoinWay)
        {
            // Unicast is filtered out before any lookup, so it gets neither a name nor the default
            // text.
            if (pJoinWay == IgmpJoinWays.Unicast) return null;
            try { return Loc.Str(String.Format("strIgmpJoinWayName{0}", pJoinWay)); }
            catch (ApplicationException) { return Loc.Str("strIgmpJoinWayNameDefault", (int)pJoinWay); }
        }

        /// <summary>
        /// Returns null on ApplicationException. GetNiceDescription uses this as the action text
        /// for rules whose parameter type is None, and a null concatenates as empty text inside the
        /// parentheses.
        /// </summary>
        public static string GetNiceName(RuleAction pAction)
        {
            try { return Loc.Str(String.Format("strRuleActionName{0}", pAction)); }
            catch (ApplicationException) { return null; }
        }

        /// <summary>
        /// OLT advanced-filter results use their own key prefix and also give null when the lookup
        /// throws ApplicationException.
        /// </summary>
        public static string GetNiceName(OltRuleResult pAction)
        {
            try { return Loc.Str(String.Format("strAdvFilterActionName{0}", pAction)); }
            catch (ApplicationException) { return null; }
        }

        #endregion

        #region statistics/rules/etc support

        /// <summary>
        /// The answer combines three inputs: the action, whether the port is port 0, and which
        /// product ids the chip id matches. Example: a chip matching only OnuProductIds.TK3711
        /// supports DeleteVlanTag on port 2 (non-plant). On port 0 the same chip does not.
        /// </summary>
        public static bool IsSupported(int pPort, UInt16 pChipId, RuleAction pAct)
        {
            // Port 0 counts as the plant side; every other port counts as the non-plant side.
            bool isPlant = pPort == 0;
            // All product flags are computed up front so each case below can combine them freely.
            bool isSupported3711 = TemplateCommon.IsProductIdSupported(OnuProductIds.TK3711, pChipId);
            bool isSupported3712 = TemplateCommon.IsProductIdSupported(OnuProductIds.TK3712, pChipId);
            bool isSupported3713 = TemplateCommon.IsProductIdSupported(OnuProductIds.TK3713, pChipId);
            bool isSupported3713Debug = TemplateCommon.IsProductIdSupported(OnuProductIds.TK3713_Debug, pChipId);
            bool isSupported3721 = TemplateCommon.IsProductIdSupported(OltProductIds.TK3721_v1, pChipId);
            bool isSupported3721V4 = TemplateCommon.IsProductIdSupported(OltProductIds.TK3721_v4, pChipId);

            switch (pAct)
            {
                // These four actions are reported as supported for every chip and port.
                case RuleAction.ForwardUnaffected:
                case RuleAction.SetDestination:
                case RuleAction.Discard:
                case RuleAction.ForwardClearDiscard:
                    return true;
                case RuleAction.DeleteVlanTag:
                case RuleAction.SetVidAddVlanTag:
                case RuleAction.DeleteTagForward:
                case RuleAction.SetVidAddTagForward:
                    return isSupported3713
                        || (isSupported3712 && isPlant)
                        || (isSupported3711 && !isPlant);
                // Here a TK3712 match works on both sides, while a TK3711 match still works only
                // off port 0.
                case RuleAction.AddVlanTag:
                case RuleAction.DeleteTagAddTag:
                case RuleAction.DeleteTagAddTagSetVid:
                case RuleAction.ClearAddTag:
                case RuleAction.ClearDelTag:
                case RuleAction.ClearDelTagAndAddTag:
                case RuleAction.AddTagForward:
                case RuleAction.DeleteTagAddTagReplaceTagForward:
                case RuleAction.DeleteTagAddTagSetVidForward:
                case RuleAction.ClearAddTagForward:
                case RuleAction.ClearDelTagForward:
                case RuleAction.ClearDelTagAndAddTagForward:
                    return isSupported3713 || isSupported3712
                        || (isSupported3711 && !isPlant);
                // Only a TK3713_Debug or TK3721_v4 match enables these COS and VID actions; the
                // port plays no part.
                case RuleAction.SetCos:
                case RuleAction.CopyFieldToCos:
                case RuleAction.CopyFieldToVid:
                case RuleAction.SetCosForward:
                case RuleAction.CopyFieldToCosForward:
                case RuleAction.CopyFieldToVidForward:
                    return isSupported3713Debug || isSupported3721V4;
                case RuleAction.SetDestinationForward:
                    // Allowed for every chip id except those that match TK3721_v1.
                    return !isSupported3721;

                // Any action not listed in the cases above is reported unsupported.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the two results listed are accepted, whatever the port and chip id.
        /// </summary>
        public static bool IsSupported(int pPort, UInt16 pChipId, OltRuleResult pAct)
        {
            bool isPlant = pPort == 0;

            switch (pAct)
            {
                case OltRuleResult.HxOltAdvRuleClearDiscardFlag:
                case OltRuleResult.HxOltAdvRuleCopyToHost:
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region Field Select encoding constants

        /// <summary>
        /// Chip id 0x3723 gets 16 field selects and every other id gets 8. GetOltFieldSelectName
        /// names indexes 0x00 to 0x0F, which covers the 16-entry case.
        /// </summary>
        public static int GetNumOltFieldSelects(UInt16 pOltChipId)
        {
            switch (pOltChipId)
            {
                case 0x3723:
                    return 16;
                default:
                    return 8;
            }
        }

        /// <summary>
        /// Maps a field select index to a localized label; the chip id does not affect the result.
        /// Direction matters only for index 0x02, where upstream gives the link-index label and
        /// downstream the user-field label. Indexes above 0x0F return null.
        /// </summary>
        public static string GetOltFieldSelectName(UInt16 pOltChipId, Directions pDirection, Byte pField)
        {
            switch (pField)
            {
                case 0x00: return Loc.Str("strOltFieldMacDa");
                case 0x01: return Loc.Str("strOltFieldMacSa");
                case 0x02: return pDirection == Directions.Upstream ? Loc.Str("strOltFieldLnkIdx") : Loc.Str("strOltFieldUser");
                case 0x03: return Loc.Str("strOltFieldEthType");
                case 0x04: return Loc.Str("strOltFieldVid");
                case 0x05: return Loc.Str("strOltFieldUser");
                case 0x06: return Loc.Str("strOltFieldIpv4ProType");
                case 0x07: return Loc.Str("strOltFieldUser");
                case 0x08: return Loc.Str("strOltFieldUser");
                case 0x09: return Loc.Str("strOltFieldUser");
                case 0x0A: return Loc.Str("strOltFieldUser");
                case 0x0B: return Loc.Str("strOltFieldUser");
                case 0x0C: return Loc.Str("strOltFieldIpDa0");
                case 0x0D: return Loc.Str("strOltFieldIpDa1");
                case 0x0E: return Loc.Str("strOltFieldIpSa0");
                case 0x0F: return Loc.Str("strOltFieldIpSa1");
                default: return null;
            }
        }

        /// <summary>
        /// Returns a new list each call in a fixed display order, so a caller can change it without
        /// affecting later calls.
        /// </summary>
        public static List<FilterOperators> GetFilterOperatorsSorted()
        {
            FilterOperators[] symbols = { FilterOperators.NeverMatch,
                                          FilterOperators.EqualTo,
                                          FilterOperators.NotEqualTo,
                                          FilterOperators.LessThanOrEqualTo,
                                          FilterOperators.GreaterThanOrEqualTo,
                                          FilterOperators.MatchWhenFieldDoesNotExist,
                                          FilterOperators.MatchWhenFieldExists,
                                          FilterOperators.AlwaysMatch };
            return new List<FilterOperators>(symbols);
        }

        /// <summary>
        /// Four comparison operators get literal symbols, and the other four get localized words. A
        /// value not listed returns null.
        /// </summary>
        public static string GetFilterOperatorSymbol(FilterOperators pOperator)
        {
            switch (pOperator)
            {
                case FilterOperators.NeverMatch:                 return Loc.Str("strOpNever");
                case FilterOperators.EqualTo:              return "==";
                case FilterOperators.NotEqualTo:          return "!=";
                case FilterOperators.LessThanOrEqualTo:    return "<=";
                case FilterOperators.GreaterThanOrEqualTo: return ">=";
                case FilterOperators.MatchWhenFieldDoesNotExist:
                    return Loc.Str("strOpEx");
                case FilterOperators.MatchWhenFieldExists:
                    return Loc.Str("strOpNex");
                case FilterOperators.AlwaysMatch:
                    return Loc.Str("strOpAlways");
                default: return null;
            }
        }

        /// <summary>
        /// Shorthand that lists every port, including ports above the hard UNI count.
        /// </summary>
        public static void PopulateBoxWithPorts(ComboBox pCtrl, FirstClassDeviceTemplate pDevice)
        {
            PopulateBoxWithPorts(pCtrl, pDevice, false);
        }

        public static void PopulateBoxWithPorts(ComboBox pCtrl, FirstClassDeviceTemplate pDevice, bool pHardUniPortsOnly)
        {
            // BeginUpdate and EndUpdate hold back redraw so the box repaints once after all items
            // are added. Items are appended, so entries already in the box stay. A device that is
            // neither an OltTemplate nor an OnuTemplate adds nothing.
            pCtrl.BeginUpdate();
            if (pDevice is OltTemplate)
            {
                foreach (OltPortTemplate port in ((OltTemplate)pDevice).Ports)
                    pCtrl.Items.Add(port.NiceName);
            }
            else if (pDevice is OnuTemplate)
            {
                foreach (OnuPortTemplate port in ((OnuTemplate)pDevice).Ports)
                {
                    // When only hard ports are wanted, port numbers above NumHardUniPorts are
                    // skipped. Example: with 4 hard ports, port 4 is kept and port 5 is left out.
                    if (pHardUniPortsOnly && port.PortNum > ((OnuTemplate)pDevice).Info.Info.NumHardUniPorts)
                        continue;
                    pCtrl.Items.Add(port.NiceName);
                }
            }
            pCtrl.EndUpdate();
        }

        #endregion

        #region description of rule clauses, actions and filters

        /// <summary>
        /// Output takes the form "&lt;pri NN&gt; do (action) if (clause) and (clause) &lt;tag&gt;",
        /// with all words taken from resources. Precedence is padded to two digits, so 7 becomes
        /// "07".
        /// </summary>
        public static string GetNiceDescription(OnuRulesTemplate.Rule pRule, OnuFieldsTemplate pFieldSelectors)
        {
            var ret = new StringBuilder();
            ret.Append("<" + Loc.Str("strRulePriShort") + " " + pRule.Precedence.ToString("d2") + "> ");

            string actionDesc;
            switch (GetRuleParameterType(pRule.Action))
            {
                case RuleParameterTypes.QueueDestination:
                    // ActionParameter packs two bytes: the high byte is the link or UNI number and
                    // the low byte is the queue. Example: 0x0203 gives number 2 and queue 3.
                    var destUpDown = (pRule.ActionParameter & 0xFF00) >> 8;
                    var destQueue = (pRule.ActionParameter & 0xFF);
                    // Port 0 uses the short UNI label and every other port uses the short link
                    // label.
                    string linkOrUni = pFieldSelectors.PortNum == 0 ? Loc.Str("strRuleUniShort") : Loc.Str("strRuleLnkShort");
                    actionDesc = Loc.Str("strRuleSetDest") + " [" + linkOrUni + " " + destUpDown + ", " + Loc.Str("strRuleQShort") + " " + destQueue + "]";
                    if (pRule.Action == RuleAction.SetDestinationForward)
                        actionDesc += " " + Loc.Str("strRuleAndFrwrd");
                    break;
                case RuleParameterTypes.Vid:
                    var vidParam = pRule.ActionParameter;
                    // The two SetVid actions that delete a tag first are worded as replacing the
                    // tag; the other VID actions read as adding one.
                    if (pRule.Action == RuleAction.DeleteTagAddTagSetVid || pRule.Action == RuleAction.DeleteTagAddTagSetVidForward)
                        actionDesc = Loc.Str("strRuleReplaceTag") + " [" + vidParam + "]";
                    else
                        actionDesc = Loc.Str("strRuleAddTag") + " [" + vidParam + "]";
                    if (pRule.Action == RuleAction.SetVidAddTagForward)
                        actionDesc += " " + Loc.Str("strRuleAndFrwrd");
                    break;
                case RuleParameterTypes.Cos:
                    var cos = pRule.ActionParameter;
                    actionDesc = Loc.Str("strRuleSetCos") + " [" + cos + "]";
                    if (pRule.Action == RuleAction.SetCosForward)
                        actionDesc += " " + Loc.Str("strRuleAndFrwrd");
                    break;
                // Actions with no parameter fall back to the plain localized action name from
                // GetNiceName.
                default:
                    actionDesc = GetNiceName(pRule.Action);
                    break;
            }
            ret.Append(Loc.Str("strRuleDo") + " (" + actionDesc + ")");

            // Clauses are wrapped in parentheses and joined with the localized "and". A rule
            // without clauses gets no "if" part.
            if (pRule.Clauses.Count > 0)
            {
                ret.Append(" " + Loc.Str("strRuleIf") + " ");
                for (int i = 0; i < pRule.Clauses.Count; i++)
                {
                    if (i > 0)
                        ret.Append(" " + Loc.Str("strAnd") + " ");
                    ret.Append("(" + GetNiceDescription(pRule.Clauses[i], pFieldSelectors) + ")");
                }
            }

            // Bit 0 of Flags adds the strRuleVol tag at the end; no other bit of Flags is read
            // here.
            if (((int)pRule.Flags & 0x01) != 0)
                ret.Append(" <" + Loc.Str("strRuleVol") + ">");

            return ret.ToString();
        }

        /// <summary>
        /// The field name comes from Layer.GetProperName using the port's field selectors. Match
        /// values print as uppercase hex after "0x", so 255 shows as "0xFF". An operator outside
        /// the switch gives an empty string.
        /// </summary>
        public static string GetNiceDescription(OnuRulesTemplate.Clause pClause, OnuFieldsTemplate pFieldSelectors)
        {
            string sel = Layer.GetProperName(pFieldSelectors, pClause.FieldSelect);

            switch (pClause.Operator)
            {
                case FilterOperators.NeverMatch:
                    return Loc.Str("strOpNeverShort");
                case FilterOperators.EqualTo:
                    return sel + " == 0x" + pClause.MatchValue.ToString("X");
                case FilterOperators.NotEqualTo:
                    return sel + " != 0x" + pClause.MatchValue.ToString("X");
                case FilterOperators.LessThanOrEqualTo:
                    return sel + " <= 0x" + pClause.MatchValue.ToString("X");
                case FilterOperators.GreaterThanOrEqualTo:
                    return sel + " >= 0x" + pClause.MatchValue.ToString("X");
                case FilterOperators.MatchWhenFieldDoesNotExist:
                    return sel + " " + Loc.Str("strOpExShort");
                case FilterOperators.MatchWhenFieldExists:
                    return sel + " " + Loc.Str("strOpNexShort");
                case FilterOperators.AlwaysMatch:
                    return Loc.Str("strOpAlwaysShort");
            }

            return "";
        }

        /// <summary>
        /// Uses the same layout as the ONU rule description. The action is always shown by its
        /// plain name, with no parameter text.
        /// </summary>
        public static string GetNiceDescription(UInt16 pOltChipId, Directions pDir, OltAdvFiltersTemplate.Rule pRule)
        {
            var ret = new StringBuilder();
            ret.Append("<" + Loc.Str("strRulePriShort") + " " + pRule.Precedence.ToString("d2") + "> ");

            GetFilterParameterType(pRule.Action);

            string actionDesc = GetNiceName(pRule.Action);
            ret.Append(Loc.Str("strRuleDo") + " (" + actionDesc + ")");

            if (pRule.Clauses.Count > 0)
            {
                ret.Append(" " + Loc.Str("strRuleIf") + " ");
                for (int i = 0; i < pRule.Clauses.Count; i++)
                {
                    if (i > 0)
                        ret.Append(" " + Loc.Str("strAnd") + " ");
                    // Chip id and direction are passed on to each clause, so field select names
                    // follow the rule's direction.
                    ret.Append("(" + GetNiceDescription(pOltChipId, pDir, pRule.Clauses[i]) + ")");
                }
            }

            if (((int)pRule.Flags & 0x01) != 0)
                ret.Append(" <" + Loc.Str("strRuleVol") + ">");

            return ret.ToString();
        }

        public static string GetNiceDescription(UInt16 pOltChipId, Directions pDir, OltAdvFiltersTemplate.Clause pClause)
        {
            // A field select above 0x0F gets a null name, which concatenates as empty text before
            // the operator.
            string sel = GetOltFieldSelectName(pOltChipId, pDir, (byte)pClause.FieldSelect);

            switch (pClause.Operator)
            {
                case FilterOperators.NeverMatch:
                    return Loc.Str("strOpNeverShort");
                case FilterOperators.EqualTo:
                    return sel + " == 0x" + pClause.MatchValue.ToString("X");
                case FilterOperators.NotEqualTo:
                    return sel + " != 0x" + pClause.MatchValue.ToString("X");
                case FilterOperators.LessThanOrEqualTo:
                    return sel + " <= 0x" + pClause.MatchValue.ToString("X");
                case FilterOperators.GreaterThanOrEqualTo:
                    return sel + " >= 0x" + pClause.MatchValue.ToString("X");
                case FilterOperators.MatchWhenFieldDoesNotExist:
                    return sel + " " + Loc.Str("strOpExShort");
                case FilterOperators.MatchWhenFieldExists:
                    return sel + " " + Loc.Str("strOpNexShort");
                case FilterOperators.AlwaysMatch:
                    return Loc.Str("strOpAlwaysShort");
            }

            return "";
        }

        /// <summary>
        /// Groups actions by the kind of value held in ActionParameter. GetNiceDescription uses
        /// this to decide how to decode and print the parameter, and anything not listed maps to
        /// None.
        /// </summary>
        public static RuleParameterTypes GetRuleParameterType(RuleAction pAction)
        {
            switch (pAction)
            {
                case RuleAction.SetDestination:
                case RuleAction.SetDestinationForward:
                    return RuleParameterTypes.QueueDestination;
                case RuleAction.SetVidAddVlanTag:
                case RuleAction.DeleteTagAddTagSetVid:
                case RuleAction.SetVidAddTagForward:
                case RuleAction.DeleteTagAddTagSetVidForward:
                    return RuleParameterTypes.Vid;
                case RuleAction.SetCos:
                case RuleAction.SetCosForward:
                    return RuleParameterTypes.Cos;
                default:
                    break;
            }
            return RuleParameterTypes.None;
        }

        /// <summary>
        /// The switch has only a default branch, so every result maps to None.
        /// </summary>
        public static FilterParameterTypes GetFilterParameterType(OltRuleResult pAction)
        {
            switch (pAction)
            {
                default:
                    break;
            }
            return FilterParameterTypes.None;
        }

        #endregion

        /// <summary>
        /// Builds 30 rows of label and value for a two-column display. Rows 7 to 14 each take 8
        /// bytes of VendorInfo, so it must hold at least 64 bytes.
        /// </summary>
        public static string[,] GetStringTable(LinkInfoStructure pInfo)
        {
            string[,] vals;
            int i;

            // The row count is fixed: 7 leading rows, 8 vendor rows, then 15 more rows, for 30 in
            // all.
            vals = new string[30, 2];

            vals[0, 0] = Loc.Str("strLnkInfo0");
            // Only the first 3 bytes of the OUI are shown, as six hex digits.
            vals[0, 1] = "0x" + Hexlify(pInfo.Oui.ToArray(), 0, 3);

            vals[1, 0] = Loc.Str("strLnkInfo1");
            vals[1, 1] = "0x" + pInfo.ProductCode.ToString("X4");

            vals[2, 0] = Loc.Str("strLnkInfo2");
            vals[2, 1] = "0x" + pInfo.ProductVersion.ToString("X4");

            vals[3, 0] = Loc.Str("strLnkInfo3");
            vals[3, 1] = "0x" + pInfo.Llid.ToString("X4");

            vals[4, 0] = Loc.Str("strLnkInfo4");
            vals[4, 1] = "0x" + pInfo.Rtt.ToString("X4");

            vals[5, 0] = Loc.Str("strLnkInfo5");
            vals[5, 1] = "0x" + pInfo.IxnedexExtensions.ToString("X4");

            vals[6, 0] = Loc.Str("strLnkInfo6");
            vals[6, 1] = "0x" + pInfo.FirmwareVersion.ToString("X4");

            for (i = 0; i < 8; i++)
            {
                vals[7 + i, 0] = Loc.Str("strLnkInfo7", i);
                // Row 7 + i covers bytes i*8 to i*8+7; for example, row 9 (i = 2) shows bytes 16
                // to 23.
                vals[7 + i, 1] = "0x" + Hexlify(pInfo.VendorInfo.ToArray(), i * 8, 8);
            }

            vals[15, 0] = Loc.Str("strLnkInfo8");
            // The MAC's own string form is uppercased and then prefixed with "0x".
            vals[15, 1] = "0x" + pInfo.BaseMac.ToString().ToUpper();

            vals[16, 0] = Loc.Str("strLnkInfo9");
            vals[16, 1] = pInfo.MaxLinks.ToString();

            vals[17, 0] = Loc.Str("strLnkInfo10");
            vals[17, 1] = pInfo.NumPorts.ToString();

            vals[18, 0] = Loc.Str("strLnkInfo11");
            vals[18, 1] = pInfo.NumUpQueues.ToString();

            vals[19, 0] = Loc.Str("strLnkInfo12");
            vals[19, 1] = pInfo.NumUpQueuesPerLink.ToString();

            vals[20, 0] = Loc.Str("strLnkInfo13");
            // Size values print in decimal, followed by the strKbytes unit text.
            vals[20, 1] = pInfo.UpQueueIncrement + " " + Loc.Str("strKbytes");

            vals[21, 0] = Loc.Str("strLnkInfo14");
            vals[21, 1] = pInfo.NumDnQueues.ToString();

            vals[22, 0] = Loc.Str("strLnkInfo15");
            vals[22, 1] = pInfo.NumDnQueuesPerPort.ToString();

            vals[23, 0] = Loc.Str("strLnkInfo16");
            vals[23, 1] = pInfo.DnQueueIncrement + " " + Loc.Str("strKbytes");

            vals[24, 0] = Loc.Str("strLnkInfo17");
            vals[24, 1] = pInfo.UpBufferSize + " " + Loc.Str("strKbytes");

            vals[25, 0] = Loc.Str("strLnkInfo18");
            vals[25, 1] = pInfo.DnBufferSize + " " + Loc.Str("strKbytes");

            vals[26, 0] = Loc.Str("strLnkInfo19");
            vals[26, 1] = "0x" + pInfo.JedecId.ToString("X4");

            vals[27, 0] = Loc.Str("strLnkInfo20");
            vals[27, 1] = "0x" + pInfo.ChipId.ToString("X4");

            vals[28, 0] = Loc.Str("strLnkInfo21");
            string ver = "0x" + pInfo.ChipVersion.ToString("X8");
            // When GetChipType knows the id and version pair, its label is added in parentheses.
            // Example: chip id 0x3713 with version 0xA0050225 shows "0xA0050225 (TK3713)".
            string type = PanelCommon.GetChipType(pInfo.ChipId, pInfo.ChipVersion);
            if (type != null)
                ver += " (" + type + ")";
            vals[28, 1] = ver;


            vals[29, 0] = Loc.Str("strLnkInfo22");
            vals[29, 1] = "0x" + pInfo.LaserCaps.ToString("X2");


            return vals;
        }

        /// <summary>
        /// Writes pLength bytes starting at pStart, each as two uppercase hex digits with no
        /// separators. The range must lie inside the array. Example: bytes 0x00, 0x1A, 0xB2 give
        /// "001AB2".
        /// </summary>
        private static string Hexlify(byte[] pBytes, int pStart, int pLength)
        {
            var ret = new StringBuilder();
            for (int i = pStart; i < pStart + pLength; i++)
                ret.Append(pBytes[i].ToString("X2"));
            return ret.ToString();
        }
    }
}
