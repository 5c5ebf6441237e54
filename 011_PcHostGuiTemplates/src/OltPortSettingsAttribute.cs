/*
 * Marks a template class as OLT-port settings. It passes the allowed OLT products, port numbers
 * and operation modes to the shared port-settings attribute, with every ONU product allowed.
 */
using System;
using PcHostGui.Templates.Common_Templates;

namespace PcHostGui.Templates {
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class OltPortSettingsAttribute : DevicePortSettingsAttribute {
    public OltPortSettingsAttribute(OltProductIds pAllowOltChips, PortNums pAllowPortNums, OperationModes pAllowOperationModes)
      : base(pAllowOltChips, OnuProductIds.All, pAllowPortNums, pAllowOperationModes) {
    }

    /// <summary>
    /// Without a mode argument, every operation mode is allowed.
    /// </summary>
    public OltPortSettingsAttribute(OltProductIds pAllowOltChips, PortNums pAllowPortNums)
      : this(pAllowOltChips, pAllowPortNums, OperationModes.All)
    { }
  }
}
