/*
 * Offers one-shot actions on a single link, addressed by the link's MAC: enabling or disabling SLA
 * in a direction, setting or reading the key-exchange timer, and forcing rediscovery. Each call
 * builds one message, sends it through Comm and reports only whether the result was OK. Nothing is
 * stored, and the template opts out of batch apply and revert.
 */
using VelvaLin.Security;
using VelvaLin;
using VelvaLin.SlaControl;
using VelvaLin.OltManagement;
using System;
using VelvaLin.OnuManagement;

namespace PcHostGui.Templates.Link_Templates {
  [LinkSettings(OltProductIds.All, OnuProductIds.All)]
  public class LinkFunctionsTemplate : LinkSettingsTemplate {

    public LinkFunctionsTemplate(LinkTemplate pParent) : base("Functions", pParent) { }

    public bool EnableSla(Directions dir) {
      TkSlaEnable msg = new TkSlaEnable();
      msg.target = new TkOltQueueLabel(Link.Mac);
      // The Directions value is narrowed to a byte and recast as TkDirection, so the two enums
      // must share numeric values.
      msg.dir = (TkDirection)(byte)dir;

      return Comm.SendAct(msg) == MessageResult.OK;
    }

    public bool DisableSla(Directions dir) {
      TkSlaDisable msg = new TkSlaDisable();
      msg.target = new TkOltQueueLabel(Link.Mac);
      msg.dir = (TkDirection)(byte)dir;

      return Comm.SendAct(msg) == MessageResult.OK;
    }

    public bool SetKeyExchangeTimer(UInt16 timer) {
      TkOltKeyExchangeTimeout msg = new TkOltKeyExchangeTimeout();
      msg.link = new TkLogLink(Link.Mac);
      msg.exchangeFrequency = timer;

      return Comm.SendSet(msg) == MessageResult.OK;
    }

    public bool GetKeyExchangeTimer(out UInt16 timer) {
      TkOltKeyExchangeTimeout msg = new TkOltKeyExchangeTimeout();
      msg.link = new TkLogLink(Link.Mac);

      // On failure timer is set to 0 and false is returned, so callers must check the result
      // before trusting the 0.
      if (Comm.SendGet(msg) != MessageResult.OK) {
        timer = 0;
        return false;
      } else {
        timer = msg.exchangeFrequency;
        return true;
      }
    }

    public bool ForceRediscovery() {
      var msg = new TkOltForceLinkRediscovery();
      msg.link = new TkMacAddr(Link.Mac);
      return Comm.SendAct(msg) == MessageResult.OK;
    }

    public override bool IncludeInBatchApply {
      get {
        return false;
      }
    }

    public override bool IncludeInBatchRevert {
      get {
        return false;
      }
    }
  }
}
