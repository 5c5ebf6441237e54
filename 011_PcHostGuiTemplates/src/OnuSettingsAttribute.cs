/*
 * Tags a class as ONU settings valid for the given OLT chips, ONU chips and operation modes, all
 * passed unchanged to DeviceSettingsAttribute.
 */
using System;
using System.Linq;

namespace PcHostGui.Templates
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class OnuSettingsAttribute : DeviceSettingsAttribute
    {
        public OnuSettingsAttribute(OltProductIds pAllowOltChips, OnuProductIds pAllowOnuChips, OperationModes pAllowOperationModes)
            : base(pAllowOltChips, pAllowOnuChips, pAllowOperationModes)
        {
        }

        /// <summary>
        /// Leaving out the modes means OperationModes.All.
        /// </summary>
        public OnuSettingsAttribute(OltProductIds pAllowOltChips, OnuProductIds pAllowOnuChips)
            : this(pAllowOltChips, pAllowOnuChips, OperationModes.All)
        {
        }
    }
}
