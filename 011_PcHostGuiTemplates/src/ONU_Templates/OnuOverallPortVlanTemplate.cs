/*
 * Acts as one ONU-level handle over the VLAN templates held by each port. It forwards apply and
 * revert to every port that has one and re-raises their change signals as its own. Port hooks are
 * made only when the parent raises PortsCreated, which the constructor subscribes to.
 */
using System;

namespace PcHostGui.Templates.ONU_Templates {
  /// <summary>
  /// Treated a little differently, because port VLANs are just a member of the port template, not really settings on their own!
  /// </summary>
  [OnuSettings(OltProductIds.All, OnuProductIds.ExternalSwitch)]
  public class OnuOverallPortVlanTemplate : OnuSettingsTemplate {

    public OnuPortVlanTemplate GetPortVlan(int pPortNumber) {
      // Returns null for a port whose PortVlan is null, a case the loops below skip.
      return Onu.Ports[pPortNumber].PortVlan;
    }

    public OnuOverallPortVlanTemplate(OnuTemplate pParent)
      : base("Port VLAN", pParent) {
      pParent.PortsCreated += OnuTemplate_PortsCreated;
    }

    #region Overrides for Special Cases

    public override bool IncludeInBatchRevert {
      get {
        return false;
      }
    }

    public override bool IncludeInBatchApply {
      get {
        return false;
      }
    }

    /// <summary>
    /// Reverts only ports marked Dirty, whereas RevertSingleInner reverts every port that has a
    /// VLAN template.
    /// </summary>
    public void RevertAllDirtyPorts() {
      foreach (OnuPortTemplate port in Onu.Ports) {
        if (port.PortVlan != null && port.PortVlan.Dirty)
          port.PortVlan.Revert();
      }
    }
    #endregion

    #region Bubbling Properly

    void OnuTemplate_PortsCreated(object pSender, EventArgs e) {
      foreach (OnuPortTemplate port in Onu.Ports) {
        if (port.PortVlan != null)
          port.PortVlan.ChangeSignaled += PortVlan_ChangeSignaled;
      }
    }

    void PortVlan_ChangeSignaled(object pSender, EventArgs e) {
      SignalChange();
    }

    #endregion Bubbling Properly

    #region Applying / Reverting

    protected override bool ApplySingleInner() {
      foreach (OnuPortTemplate port in Onu.Ports) {
        if (port.PortVlan != null)
          port.PortVlan.Apply();
      }
      // The per-port Apply results are not used, so this reports success whatever each port did.
      return true;
    }

    protected override bool RevertSingleInner() {
      foreach (OnuPortTemplate port in Onu.Ports) {
        if (port.PortVlan != null)
          port.PortVlan.Revert();
      }
      return true;
    }

    #endregion Applying / Reverting

   
  }
}
