/*
 * Marks a class with the OLT chips, ONU chips, port numbers and operation modes it allows, handing
 * all four to DevicePortSettingsAttribute.
 */
using System;
using System.Linq;

namespace PcHostGui.Templates
{
    /// <summary>
    /// A class can carry only one such attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class OnuPortSettingsAttribute : DevicePortSettingsAttribute
    {
        public OnuPortSettingsAttribute(OltProductIds pAllowOltChips, OnuProductIds pAllowOnuChips, PortNums pAllowPortNums, OperationModes pAllowOperationModes)
            : base(pAllowOltChips, pAllowOnuChips, pAllowPortNums, pAllowOperationModes)
        {
        }
        /// <summary>
        /// Without a mode argument, OperationModes.All is passed through the four-argument
        /// constructor.
        /// </summary>
        public OnuPortSettingsAttribute(OltProductIds pAllowOltChips, OnuProductIds pAllowOnuChips, PortNums pAllowPortNums)
            : this(pAllowOltChips, pAllowOnuChips, pAllowPortNums, OperationModes.All)
        {
        }
    }
}
