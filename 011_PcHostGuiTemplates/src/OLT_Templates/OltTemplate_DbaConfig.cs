/*
 * Groups the OLT's DBA settings under one parent template with four children: the priority range,
 * the shaper and DBA drop-down weights, and the polling rates. The parent defines no messages of
 * its own. Each child holds saved values, writes them to the device on apply and replaces them
 * with the device's values on revert. Each child finds its owning device through the parent's
 * FirstClassDevice by casting Parent back to the config template. The constructor creates the
 * children and adds them to Children in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelvaLin.SlaControl;

namespace PcHostGui.Templates.OLT_Templates {
  [OltSettings(OltProductIds.All)]
  public class OltDbaConfigTemplate : OltSettingsTemplate {

    #region Children

    public readonly OltDbaPriorityRangeTemplate PriorityRange;
    public readonly OltDbaShaperDropDownWeightsTemplate ShaperWeights;
    public readonly OltDbaDbaDropDownWeightsTemplate DbaWeights;
    public readonly OltDbaPollingRateTemplate PollingRate;

    #endregion Children

    /// <summary>
    /// The children are built and registered here, so the four readonly fields are set once
    /// construction finishes.
    /// </summary>
    public OltDbaConfigTemplate(OltTemplate pParent)
      : base("DBA", pParent) {
      this.PriorityRange = new OltDbaPriorityRangeTemplate(this);
      this.ShaperWeights = new OltDbaShaperDropDownWeightsTemplate(this);
      this.DbaWeights = new OltDbaDbaDropDownWeightsTemplate(this);
      this.PollingRate = new OltDbaPollingRateTemplate(this);
      Children.Add(this.PriorityRange);
      Children.Add(this.ShaperWeights);
      Children.Add(this.DbaWeights);
      Children.Add(this.PollingRate);
    }
  }

  #region Child Templates

  public class OltDbaPriorityRangeTemplate : DeviceTemplate {

    /// <summary>
    /// Eight per-priority link counts. The first three default to 32, 128 and 64 and the rest to
    /// zero. On revert the list takes whatever length the device returns.
    /// </summary>
    [AutoSave]
    public List<byte> NumLinks = new List<byte>(new byte[] { 32, 128, 64, 0, 0, 0, 0, 0 });
    [AutoSave]
    public byte NumTdmLinks = 15;

    public OltDbaPriorityRangeTemplate(OltDbaConfigTemplate pParent)
      : base("Priority Range", pParent) { }

    public override FirstClassDeviceTemplate FirstClassDevice {
      get {
        // Delegates to the DBA config parent so the child addresses the same device. The cast goes
        // through object to reach that concrete type.
        return ((OltDbaConfigTemplate)(object)Parent).FirstClassDevice;
      }
    }

    protected override bool ApplySingleInner() {

      TkSlaPriBlockSize msg = new TkSlaPriBlockSize();
      msg.numPriLinks.SetRange(this.NumLinks);
      msg.numNonDbaLinks = this.NumTdmLinks;
      return Comm.SendSet(msg) == MessageResult.OK;
    }

    protected override bool RevertSingleInner() {
      TkSlaPriBlockSize msg = new TkSlaPriBlockSize();
      if (Comm.SendGet(msg) != MessageResult.OK)
        return false;
      NumLinks = new List<byte>(msg.numPriLinks);
      NumTdmLinks = msg.numNonDbaLinks;
      return true;
    }

  }

  public class OltDbaShaperDropDownWeightsTemplate : DeviceTemplate {

    /// <summary>
    /// Seven weights per direction, all zero by default. Up and down are kept separately because
    /// the device takes them in two messages, one per direction.
    /// </summary>
    [AutoSave]
    public List<UInt16> UpWeights = new List<UInt16>(new UInt16[7]);

    [AutoSave]
    public List<UInt16> DownWeights = new List<UInt16>(new UInt16[7]);

    public OltDbaShaperDropDownWeightsTemplate(OltDbaConfigTemplate pParent)
      : base("Shaper Drop-Down Weights", pParent) { }
    public override FirstClassDeviceTemplate FirstClassDevice {
      get {
        return ((OltDbaConfigTemplate)(object)Parent).FirstClassDevice;
      }
    }

    protected override bool ApplySingleInner() {

      TkDbaShaperDropDownWeights msg = new TkDbaShaperDropDownWeights();
      msg.dir = VelvaLin.TkDirection.Upstream;
      msg.weights.SetRange(UpWeights);
      // Upstream is written first. If it fails, downstream is not attempted. If only downstream
      // fails, the device keeps the new upstream weights and false is returned.
      if (Comm.SendSet(msg) != MessageResult.OK)
        return false;
      TkDbaShaperDropDownWeights msg2 = new TkDbaShaperDropDownWeights();
      msg2.dir = VelvaLin.TkDirection.Downstream;
      msg2.weights.SetRange(DownWeights);
      return Comm.SendSet(msg2) == MessageResult.OK;
    }

    protected override bool RevertSingleInner() {
      TkDbaShaperDropDownWeights msg = new TkDbaShaperDropDownWeights();
      msg.dir = VelvaLin.TkDirection.Upstream;
      if (Comm.SendGet(msg) != MessageResult.OK)
        return false;
      UpWeights = msg.weights.ToList();
      TkDbaShaperDropDownWeights msg2 = new TkDbaShaperDropDownWeights();
      msg2.dir = VelvaLin.TkDirection.Downstream;
      // On revert, a failed downstream read returns false after UpWeights has already been
      // replaced.
      if (Comm.SendGet(msg2) != MessageResult.OK)
        return false;
      DownWeights = msg2.weights.ToList();
      return true;
    }
  }

  public class OltDbaDbaDropDownWeightsTemplate : DeviceTemplate {

    /// <summary>
    /// Seven DBA drop-down weights, zero by default, sent and read as one list.
    /// </summary>
    [AutoSave]
    public List<UInt16> Weights = new List<UInt16>(new UInt16[7]);

    public OltDbaDbaDropDownWeightsTemplate(OltDbaConfigTemplate pParent)
      : base("DBA Drop-Down Weights", pParent) { }

    public override FirstClassDeviceTemplate FirstClassDevice {
      get {
        return ((OltDbaConfigTemplate)(object)Parent).FirstClassDevice;
      }
    }

    protected override bool ApplySingleInner() {

      TkDbaDropDownWeights msg = new TkDbaDropDownWeights();
      msg.weights.SetRange(Weights);
      return Comm.SendSet(msg) == MessageResult.OK;
    }

    protected override bool RevertSingleInner() {
      TkDbaDropDownWeights msg = new TkDbaDropDownWeights();
      if (Comm.SendGet(msg) != MessageResult.OK)
        return false;
      Weights = new List<UInt16>(msg.weights);
      return true;
    }
  }

  public class OltDbaPollingRateTemplate : DeviceTemplate {

    /// <summary>
    /// Eight polling rates, zero by default. Revert replaces the list, including its count, with
    /// the device's values.
    /// </summary>
    [AutoSave]
    public List<UInt16> Rates = new List<UInt16>(new UInt16[8]);

    public OltDbaPollingRateTemplate(OltDbaConfigTemplate pParent)
      : base("Polling Rate", pParent) { }

    public override FirstClassDeviceTemplate FirstClassDevice {
      get {
        return ((OltDbaConfigTemplate)(object)Parent).FirstClassDevice;
      }
    }

    protected override bool ApplySingleInner() {

      var msg = new TkDbaPollingRateUs();
      msg.rates.SetRange(Rates);
      return Comm.SendSet(msg) == MessageResult.OK;
    }

    protected override bool RevertSingleInner() {
      var msg = new TkDbaPollingRateUs();
      if (Comm.SendGet(msg) != MessageResult.OK)
        return false;
     
      this.Rates = new List<ushort>(msg.rates);
      return true;
    }
  }

  #endregion Child Templates
}
