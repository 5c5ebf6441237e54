/*
 * Saves one ONU user port's bridging settings: the MAC learning entry limit, the age limit, the
 * forwarding mode and the minimum guaranteed learning limit. Apply and revert address the port by
 * the ONU's MAC and PortNum and move all four values in one message.
 */
using System;
using VelvaLin.Classification;
using PcHostGui.Templates.Common_Templates;

namespace PcHostGui.Templates.ONU_Templates {

  [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.AllUser)]
  public class OnuBridgingModeTemplate : PortSettingsTemplate {

    [AutoSave]
    public UInt16 EntryLimit = 0;
    [AutoSave]
    public UInt16 AgeLimit = 0;
    [AutoSave]
    public OnuBridgingForwardingMode ForwardingMode = OnuBridgingForwardingMode.Forward8021d;
    [AutoSave]
    public UInt16 MinGuaranteedMacLearningLimit = 0;

    public OnuBridgingModeTemplate(OnuPortTemplate pParent)
      : base("Bridging Mode", pParent) { }

    protected override bool ApplySingleInner() {
      TkOnuPortBridgingMode msg = new TkOnuPortBridgingMode();
      msg.port = new VelvaLin.TkOnuPortLabel(FirstClassDevice.Mac, PortNum);
      msg.learnLimit= EntryLimit;
      msg.ageLimit = AgeLimit;
      // ForwardingMode is cast straight to the library enum here, and cast back on revert, so the
      // two enums must keep matching numeric values.
      msg.fwMode = (VelvaLin.Classification.TkOnuForwardMode)ForwardingMode;
      msg.minLearnLimit = MinGuaranteedMacLearningLimit;

      return Comm.SendSet(msg) == MessageResult.OK;
    }

    protected override bool RevertSingleInner() {
      TkOnuPortBridgingMode msg = new TkOnuPortBridgingMode();
      msg.port = new VelvaLin.TkOnuPortLabel(FirstClassDevice.Mac, PortNum);
      // The fields change only after an OK reply; a failed read leaves every saved value as it
      // was.
      if (Comm.SendGet(msg) != MessageResult.OK)
        return false;
      EntryLimit = msg.learnLimit;
      AgeLimit = msg.ageLimit;
      ForwardingMode = (OnuBridgingForwardingMode)msg.fwMode;
      MinGuaranteedMacLearningLimit = msg.minLearnLimit;
      return true;
    }
  }
}
