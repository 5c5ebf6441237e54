/*
 * Saves the OLT's flow-control queue size and its high and low water marks. Apply writes all three
 * in one Set message, and revert reads all three back in one Get.
 */
using System;

namespace PcHostGui.Templates.OLT_Templates {

  [OltSettings(OltProductIds.All)]
  public class OltFlowControlParamsTemplate : OltSettingsTemplate {

    [AutoSave]
    public UInt16 QueueSize = 90;

    [AutoSave]
    public UInt16 HighWaterMark = 75;

    [AutoSave]
    public UInt16 LowWaterMark = 25;

    public OltFlowControlParamsTemplate(OltTemplate pParent) : base("Flow Control Params", pParent) { }

    protected override bool ApplySingleInner() {
      VelvaLin.PortManagement.TkOltFlowControlParams msg = new VelvaLin.PortManagement.TkOltFlowControlParams();
      msg.queueSize = QueueSize;
      msg.highWm = HighWaterMark;
      msg.lowLm = LowWaterMark;
      return Comm.SendSet(msg) == MessageResult.OK;
    }

    protected override bool RevertSingleInner() {
      VelvaLin.PortManagement.TkOltFlowControlParams msg = new VelvaLin.PortManagement.TkOltFlowControlParams();
      // A failed read leaves all three fields unchanged, because assignment happens only after an
      // OK reply.
      if (Comm.SendGet(msg) != MessageResult.OK)
        return false;
      QueueSize = msg.queueSize;
      HighWaterMark = msg.highWm;
      LowWaterMark = msg.lowLm;
      return true;
    }
  }
}
