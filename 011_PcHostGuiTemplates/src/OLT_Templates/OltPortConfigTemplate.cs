/*
 * Reuses the shared port-configuration template for OLT ports, differing only in reporting
 * IsOltPort as true.
 */
using PcHostGui.Templates.Common_Templates;

namespace PcHostGui.Templates.OLT_Templates {
  [OltPortSettings(OltProductIds.All, PortNums.All)]
  public class OltPortConfigTemplate : PortConfigTemplate {

    public OltPortConfigTemplate(OltPortTemplate pParent) : base(pParent) {  }

    public override bool IsOltPort {
      get {
        return true;
      }
    }
  }
}
