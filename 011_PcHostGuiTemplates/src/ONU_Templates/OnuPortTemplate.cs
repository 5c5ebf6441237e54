/*
 * Represents one ONU port and fills its child settings templates by reflection. The constructor
 * walks the public instance fields. For each readonly field whose type carries
 * OnuPortSettingsAttribute, it checks that attribute against the OLT product code, the ONU product
 * code and the port number. When all three allow it, the constructor builds the template through a
 * constructor that takes an OnuPortTemplate, stores it in the field and adds it to Children.
 * Fields that fail the check are set to null, so users of these members must expect null. NiceName
 * labels port 0 as the EPON port and the others as user ports.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using PcHostGui.Localization;
using OltCommunicationLib;
using PcHostGui.Templates.Common_Templates;
using Utilities;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuSettings(OltProductIds.All, OnuProductIds.All)]
    public class OnuPortTemplate : PortTemplate
    {
        /// <summary>
        /// Assigned by reflection in the constructor, not by field initializers; each one is null
        /// when its type is not allowed for this OLT, ONU and port.
        /// </summary>
        public readonly OnuPortConfigTemplate Config;
        public readonly OnuPortAutoNegoCapsTemplate AutoNegoCaps;
        public readonly OnuFieldsTemplate Fields;
        public readonly OnuRulesTemplate Rules;
        public readonly OnuBridgingModeTemplate BridgingConfig;
        public readonly OnuDynamicEntriesTemplate DynamicEntries;
        public readonly OnuArpReplicationTemplate ArpReplication;
        public readonly OnuLacpPassThroughTemplate LacpPassThrough;
        public readonly Onu8021pCosTemplate CosTranslation;
        public readonly OnuFrameEnqueuingMapTemplate FrameEnqueuingMap;
        public readonly OnuPortIngressPolicingTemplate IngressPolicing;
        public readonly PortEgressShapingTemplate EgressShaping;
        public readonly OnuPortVlanTemplate PortVlan;
        public readonly StatsAlarmThresholdsTemplate.OnuPortUpstream StatsAlarmThresholdsUp;
        public readonly StatsAlarmThresholdsTemplate.OnuPortDownstream StatsAlarmThresholdsDown;
        public readonly Templates.ONU_Templates.TELBEZO.OnuTelbezoEthernetPortStatusTemplate TelbezoEthernetPortStatus;
        public readonly Templates.ONU_Templates.TELBEZO.OnuTelbezoEthernetPortPolicingTemplate TelbezoEthernetPortPolicing;
        public readonly Templates.ONU_Templates.TELBEZO.OnuTelbezoPortVlanTemplate TelbezoPortVlan;
        public readonly Templates.ONU_Templates.TELBEZO.OnuTelbezoPortClassificationTemplate TelbezoClassification;
        public readonly Templates.ONU_Templates.TELBEZO.OnuTelbezoPortMulticastConfigTemplate TelbezoMulticastConfig;
        public readonly Templates.ONU_Templates.TELBEZO.OnuTelbezoMulticastVlansTemplate TelbezoMulticastVlans;
        public readonly Templates.ONU_Templates.TELBEZO.OnuTelbezoPortMulticastGroupsTemplate TelbezoMulticastGroups;
        public readonly Templates.ONU_Templates.TELBEZO.OnuTelbezoPortGroupMaxTemplate TelbezoGroupMax;

        public OnuPortTemplate(OnuTemplate pParent, UInt16 pPortNum)
            : base(pParent, pPortNum)
        {
            // Any public instance field that is not readonly, inherited ones included, falls to
            // the else branch below and is set to null.
            foreach (FieldInfo rField in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                bool lAllowed = false;
                if (rField.IsInitOnly)
                {
                    // The attribute is read from the field's type, with inherited attributes
                    // included, and only the first one found is used.
                    object[] lAttributes = rField.FieldType.GetCustomAttributes(typeof(OnuPortSettingsAttribute), true);
                    if (lAttributes.Length > 0)
                    {
                        OnuPortSettingsAttribute lAtt = (OnuPortSettingsAttribute)(lAttributes[0]);
                        // Onu and its Olt are read during construction, so they must already be
                        // reachable once the base constructor has run.
                        if (lAtt.IsOltIdAllowed(Onu.Olt.Info.ProductCode) && lAtt.IsOnuIdAllowed(Onu.Info.Info.ProductCode) && lAtt.IsPortNumAllowed(pPortNum))
                            lAllowed = true;
                    }
                }
                if (lAllowed)
                {
                    // Only a constructor taking exactly an OnuPortTemplate is used; an allowed
                    // type without one leaves the field unset and adds no child.
                    ConstructorInfo lConstructor = rField.FieldType.GetConstructor(new Type[] { typeof(OnuPortTemplate) });
                    if (lConstructor != null)
                    {
                        rField.SetValue(this, lConstructor.Invoke(new object[] { this }));
                        // Children are added in the order GetFields returns the fields.
                        Children.Add((Template)rField.GetValue(this));
                    }
                }
                else
                    rField.SetValue(this, null);
            }
        }

        /// <summary>
        /// The cast throws if FirstClassDevice is not an OnuTemplate.
        /// </summary>
        public OnuTemplate Onu
        {
            get { return (OnuTemplate)FirstClassDevice; }
        }

        // override the nice name to contain something Onu-specific

        public override string NiceName
        {
            get
            {
                // Port 0 uses the EPON-port label and every other number uses the user-port label;
                // both receive the port number.
                return PortNum == 0 ? Loc.Str("strOnuEponPort", PortNum) : Loc.Str("strOnuUserPort", PortNum);
            }
        }
    }
}
