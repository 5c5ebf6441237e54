/*
 * Shows the OLT's provisioned, discovered and blocked link MAC lists as read from the device. The
 * template only reads these lists and is excluded from both batch apply and batch revert.
 */
using System.Collections.Generic;
using Utilities;
using VelvaLin.OnuManagement;

namespace PcHostGui.Templates.OLT_Templates
{
  [OltSettings(OltProductIds.All)]
  public class OltLinksProvTemplate : OltSettingsTemplate
  {
    #region Configuration Data
    [AutoSave]
    public List<MacAddress> DiscoveredLinks = new List<MacAddress>();
    [AutoSave]
    public List<MacAddress> ProvisionedLinks = new List<MacAddress>();
    [AutoSave]
    public List<MacAddress> BlockedLinks = new List<MacAddress>();
    #endregion Configuration Data


    #region Construction
    public OltLinksProvTemplate(OltTemplate pParent)
      : base("Link Provisioning", pParent)
    { }

    /// <summary>
    /// Returning false keeps this template out of batch reverts, as the next property does for
    /// batch applies.
    /// </summary>
    public override bool IncludeInBatchRevert
    {
      get { return false; }
    }

    public override bool IncludeInBatchApply
    {
      get { return false; }
    }

    #endregion Construction


    #region Application Methods (Zero Edit Mode only)

    //No apply method for link provisioning

    protected override bool RevertSingleInner()
    {
      // provisioned links
      TkOltKnownLinks knownGet = new TkOltKnownLinks();
      // Three Gets run in order: known links fill ProvisionedLinks, the OLT link list fills
      // DiscoveredLinks, and blocked links fill BlockedLinks. Each list is cleared only after its
      // own Get succeeds. A failure part way returns false with the earlier lists already replaced
      // and the later ones unchanged.
      if (Comm.SendGet(knownGet) != MessageResult.OK)
        return false;

      ProvisionedLinks.Clear();
      foreach (VelvaLin.TkMacAddr mac in knownGet.linkMacs)
        ProvisionedLinks.Add(new MacAddress(mac.LongMac));


      // discovered links
      TkOltLinks discGet = new TkOltLinks();
      if (Comm.SendGet(discGet) != MessageResult.OK)
        return false;

      DiscoveredLinks.Clear();
      foreach (VelvaLin.TkMacAddr mac in discGet.linkMacs)
        DiscoveredLinks.Add(new MacAddress(mac.LongMac));


      // blocked links
      TkOltBlockedLinks blockGet = new TkOltBlockedLinks();
      if (Comm.SendGet(blockGet) != MessageResult.OK)
        return false;

      BlockedLinks.Clear();
      foreach (VelvaLin.TkMacAddr mac in blockGet.linkMacs)
        BlockedLinks.Add(new MacAddress(mac.LongMac));


      return true;
    }

    #endregion Application Methods (Zero Edit Mode only)


  }
}
