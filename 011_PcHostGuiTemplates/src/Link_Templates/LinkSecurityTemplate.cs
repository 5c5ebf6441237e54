/*
 * Saves one key-exchange timeout for a link addressed by its MAC. Apply writes TimeoutValue with a
 * Set, and revert reads the device value back into it with a Get.
 */
using VelvaLin.Security;
using VelvaLin;
using System;

namespace PcHostGui.Templates.Link_Templates {

  [LinkSettings(OltProductIds.All, OnuProductIds.All)]
  public class LinkSecurityTemplate : LinkSettingsTemplate {

    [AutoSave]
    public UInt16 TimeoutValue = 0;

    public LinkSecurityTemplate(LinkTemplate pParent)
      : base("Security", pParent) { }

    protected override bool ApplySingleInner() {
      TkOltKeyExchangeTimeout msg = new TkOltKeyExchangeTimeout();
      msg.link = new TkLogLink(Link.Mac);
      msg.exchangeFrequency = TimeoutValue;
      return Comm.SendSet(msg) == MessageResult.OK;
    }

    protected override bool RevertSingleInner() {
      TkOltKeyExchangeTimeout msg = new TkOltKeyExchangeTimeout();
      msg.link = new TkLogLink(Link.Mac);
      // A failed read returns false and leaves TimeoutValue as it was.
      if (Comm.SendGet(msg) != MessageResult.OK)
        return false;
      TimeoutValue = msg.exchangeFrequency;
      return true;
    }
  }
}
