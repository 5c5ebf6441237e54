/*
 * An OLT port node in the template tree whose child templates are created by reflection. The
 * constructor walks the public readonly fields and keeps only those whose field type carries a
 * port-settings attribute allowing the OLT's product code and this port number. It builds each
 * kept field through a constructor taking this port and adds it to Children; every other public
 * field is set to null. NiceName picks one localized label for port 0 and another for all other
 * ports.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using Utilities;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltPortTemplate : PcHostGui.Templates.Common_Templates.PortTemplate
    {
        #region Public Instance Vars

        public readonly OltPortConfigTemplate Config;
        public readonly PcHostGui.Templates.Common_Templates.OltAdvFiltersTemplate AdvFilters;
        public readonly PcHostGui.Templates.Common_Templates.StatsAlarmThresholdsTemplate.OltPortUpstream StatsAlarmThresholdsUp;
        public readonly PcHostGui.Templates.Common_Templates.StatsAlarmThresholdsTemplate.OltPortDownstream StatsAlarmThresholdsDown;

        #endregion

        #region Constructors

        public OltPortTemplate(OltTemplate pParent, UInt16 pPortNum)
            : base(pParent, pPortNum)
        {
            // GetFields with these flags also returns public instance fields declared in base
            // classes. Any such field goes through the same filter and may be set to null.
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);

            // Recusively create any child attributes for us
            for (int i = 0; i < fields.Length; ++i)
            {
                FieldInfo field = fields[i];
                bool skipField = true;
                if (field.IsInitOnly)
                {
                    // The attribute is looked up on the field's type, not on the field itself, and
                    // inherited attributes count.
                    object[] attrs = field.FieldType.GetCustomAttributes(typeof(OltPortSettingsAttribute), true);
                    if (attrs.Length > 0)
                    {
                        OltPortSettingsAttribute attr = (OltPortSettingsAttribute)attrs[0];
                        // Reading Olt.Info.ProductCode here needs the parent OLT's Info template
                        // to exist by the time ports are built.
                        if (attr.IsOltIdAllowed(Olt.Info.ProductCode) && attr.IsPortNumAllowed((ushort)pPortNum))
                            skipField = false;
                    }
                }

                if (skipField)
                {
                    // Non-readonly fields and children that are not allowed both end up null here,
                    // whatever their initializers gave them.
                    field.SetValue(this, null);
                    continue;
                }


                // A field type without a constructor taking OltPortTemplate is passed over. Its
                // field keeps its current value and nothing is added to Children.
                ConstructorInfo cons = field.FieldType.GetConstructor(new Type[] { typeof(OltPortTemplate) });
                if (cons != null)
                {
                    field.SetValue(this, cons.Invoke(new object[] { this }));
                    Children.Add((Template)field.GetValue(this));
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The cast throws if the first-class device is not an OltTemplate.
        /// </summary>
        public OltTemplate Olt { get { return (OltTemplate)FirstClassDevice; } }

        public override string NiceName
        {
            get
            {
                if (PortNum == 0)
                    return Localization.Loc.Str("strOltEponPort", PortNum);
                else
                    return Localization.Loc.Str("strOltUserPort", PortNum);
            }
        }

        #endregion
    }
}
