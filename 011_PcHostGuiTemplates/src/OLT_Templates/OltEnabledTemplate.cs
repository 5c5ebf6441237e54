/*
 * Saves whether the OLT should be enabled. Apply sends an enable or a disable action chosen by the
 * flag, and revert reads the current state back.
 */
using VelvaLin.OltManagement;

namespace PcHostGui.Templates.OLT_Templates {

  [OltSettings(OltProductIds.All)]
  public class OltEnabledTemplate : OltSettingsTemplate {

    [AutoSave]
    public bool Enabled = true;

    public OltEnabledTemplate(OltTemplate pParent) : base("OLT Enabled", pParent) { }

    protected override bool ApplySingleInner() {
      if (this.Enabled) {
        TkOltEnable msg = new TkOltEnable();
        return Comm.SendAct(msg) == MessageResult.OK;
      } else {
        TkOltDisable msg = new TkOltDisable();
        return Comm.SendAct(msg) == MessageResult.OK;
      }
    }

    protected override bool RevertSingleInner() {
      TkOltGetEnabled msg = new TkOltGetEnabled();
      // Enabled changes only on an OK reply; otherwise the user's value stays and false is
      // returned.
      if (Comm.SendGet(msg) == MessageResult.OK) {
        Enabled = msg.enabled;
        return true;
      }
      return false;
    }
  }
}
