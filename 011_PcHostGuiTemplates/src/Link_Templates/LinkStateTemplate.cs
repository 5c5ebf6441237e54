using VelvaLin;
using VelvaLin.SlaControl;

namespace PcHostGui.Templates.Link_Templates {

  public partial class LinkTemplate {
    /// <summary>Filled by the LinkTemplate constructor, like the other LinkSettings fields.</summary>
    public readonly LinkStateTemplate LinkState;
  }

  /// <summary>
  /// Whether the link carries traffic. This OLT message set has no link enable command: a link is
  /// enabled or disabled through the SLA enable of both its directions (TkSlaEnable/TkSlaDisable),
  /// and counts as enabled while both are enabled.
  /// </summary>
  [LinkSettings(OltProductIds.All, OnuProductIds.All)]
  public class LinkStateTemplate : LinkSettingsTemplate {

    // Not saved with the provisioning: the SLA templates already save each direction's enable.
    public bool Enabled = true;

    public LinkStateTemplate(LinkTemplate pParent) : base("Link State", pParent) { }

    /// <summary>A live switch, not provisioning: batch reads/applies and saved provisioning leave it out.</summary>
    public override bool IncludeInBatchRevert { get { return false; } }
    public override bool IncludeInBatchApply { get { return false; } }

    protected override bool ApplySingleInner() {
      foreach (Directions dir in new[] { Directions.Upstream, Directions.Downstream })
        if (!(Enabled ? Link.Functions.EnableSla(dir) : Link.Functions.DisableSla(dir)))
          return false;
      return true;
    }

    /// <summary>Enabled is left unchanged when a get fails.</summary>
    protected override bool RevertSingleInner() {
      bool enabled = true;
      foreach (Directions dir in new[] { Directions.Upstream, Directions.Downstream }) {
        TkSla msg = new TkSla();
        msg.target = new TkOltQueueLabel(Link.Mac);
        msg.dir = (TkDirection)(byte)dir;
        if (Comm.SendGet(msg) != MessageResult.OK)
          return false;
        enabled &= msg.enabled;
      }
      Enabled = enabled;
      return true;
    }
  }
}
