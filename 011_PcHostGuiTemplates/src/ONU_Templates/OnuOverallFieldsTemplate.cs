/*
 * Gives ONU-level access to each port's field selector. When applied or reverted on its own, it
 * runs the same step on every port that has a selector.
 */
using System;

namespace PcHostGui.Templates.ONU_Templates
{
    /// <summary>
    /// ONU-level entry to the per-port field selectors (pattern of OnuOverallRulesTemplate); the
    /// port templates themselves take part in batch apply and revert.
    /// </summary>
    [OnuSettings(OltProductIds.All, OnuProductIds.All)]
    public class OnuOverallFieldsTemplate : OnuSettingsTemplate
    {
        public OnuFieldsTemplate GetFields(int pPortNumber)
        {
            return Onu.Ports[pPortNumber].Fields;
        }

        public OnuOverallFieldsTemplate(OnuTemplate pParent)
            : base("Fields", pParent)
        {
        }

        /// <summary>
        /// Both batch flags are false, so a batch run reaches the port selectors through the port
        /// templates and not a second time from here.
        /// </summary>
        public override bool IncludeInBatchRevert
        {
            get { return false; }
        }

        public override bool IncludeInBatchApply
        {
            get { return false; }
        }

        protected override bool ApplySingleInner()
        {
            bool ok = true;
            foreach (OnuPortTemplate port in Onu.Ports)
                if (port.Fields != null)
                    ok &= port.Fields.ApplySingle();
            return ok;
        }

        protected override bool RevertSingleInner()
        {
            bool ok = true;
            foreach (OnuPortTemplate port in Onu.Ports)
                if (port.Fields != null)
                    ok &= port.Fields.RevertSingle();
            return ok;
        }
    }
}
