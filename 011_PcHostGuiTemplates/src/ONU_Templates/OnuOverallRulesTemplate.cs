/*
 * Acts as one ONU-level handle over the classification rules held by each port, limited to ports
 * numbered up to the ONU's hard UNI port count. When the parent raises PortsCreated, it subscribes
 * to each such port's ChangeSignaled and re-raises those signals as its own change. Apply, Revert
 * and AssumeExistingRulesCleared pass straight to each port's rules, with the given flags. The
 * single-template overrides use GlobalFlags.None and report success regardless.
 */
using System;

namespace PcHostGui.Templates.ONU_Templates {
  [OnuSettings(OltProductIds.All, OnuProductIds.All)]
  public class OnuOverallRulesTemplate : OnuSettingsTemplate {

    public OnuRulesTemplate GetRules(int pPortNumber) {
      // Unlike the loops below, this indexes any port without the hard UNI filter.
      return Onu.Ports[pPortNumber].Rules;
    }

    public OnuOverallRulesTemplate(OnuTemplate pParent)
      : base("Rules", pParent) {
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

    #endregion

    #region Bubbling Properly

    void OnuTemplate_PortsCreated(object pSender, EventArgs e) {
      foreach (OnuPortTemplate port in Onu.Ports) {
        // Ports numbered above NumHardUniPorts are skipped; for example, with a count of 4, ports
        // 5 and up are left out. Every loop in this class uses the same filter.
        if (port.PortNum > Onu.Info.Info.NumHardUniPorts)
          continue;
        port.Rules.ChangeSignaled += Rules_ChangeSignaled;
      }
    }

    void Rules_ChangeSignaled(object pSender, EventArgs e) {
      SignalChange();
    }

    #endregion Bubbling Properly


    #region Applying / Reverting

    public void Apply(OnuRulesTemplate.GlobalFlags pFlags) {
      foreach (OnuPortTemplate port in Onu.Ports) {
        if (port.PortNum > Onu.Info.Info.NumHardUniPorts)
          continue;
        port.Rules.Apply(pFlags);
      }
    }

    public void Revert(OnuRulesTemplate.GlobalFlags pFlags) {
      foreach (OnuPortTemplate port in Onu.Ports) {
        if (port.PortNum > Onu.Info.Info.NumHardUniPorts)
          continue;
        port.Rules.Revert(pFlags);
      }
    }

    public void AssumeExistingRulesCleared() {
      foreach (OnuPortTemplate port in Onu.Ports) {
        if (port.PortNum > Onu.Info.Info.NumHardUniPorts)
          continue;
        port.Rules.AssumeExistingRulesCleared();
      }
    }

    protected override bool ApplySingleInner() {
      Apply(OnuRulesTemplate.GlobalFlags.None);
      return true;
    }

    protected override bool RevertSingleInner() {
      Revert(OnuRulesTemplate.GlobalFlags.None);
      return true;
    }

    #endregion Applying / Reverting
  }
}
