/*
 * Holds the egress shaping settings of one ONU port or one link and moves them to or from the
 * device. A parent OnuPortTemplate gives a port number of 0 or more and selects the port message,
 * keyed by the device MAC and port. Any other parent gives -1 and selects the link message, keyed
 * by the link MAC. Both directions map the template fields and each Shaper onto
 * TkOnuEgressShapingParams by numeric casts.
 */
using System.Collections.Generic;
using Utilities;
using VelvaLin.SwitchProvisioning;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Templates.Common_Templates
{
  [OnuPortSettings(OltProductIds.All, OnuProductIds.ExternalSwitch, PortNums.All)]
  [LinkSettings(OltProductIds.All, OnuProductIds.ExternalSwitch)]
  public class PortEgressShapingTemplate : DeviceTemplate
  {
    /// <summary>
    /// Returns -1 for any parent that is not an OnuPortTemplate; both device methods use a negative
    /// value to choose the link message.
    /// </summary>
    public int PortNum
    {
      get { return (Parent is OnuPortTemplate) ? (Parent as OnuPortTemplate).PortNum : -1; }
    }
    public MacAddress LinkMac
    {
      get { return (Parent is LinkTemplate) ? (Parent as LinkTemplate).Mac : null; }
    }


    #region Configuration Data
    [AutoSave]
    public TrafficToControlType TypesToControl = TrafficToControlType.None;
    [AutoSave]
    public PortShapingRateUnits RateUnits = PortShapingRateUnits.Kbps;
    [AutoSave]
    public List<Shaper> Shapers = new List<Shaper>();
    #endregion Configuration Data


    #region Construction
    public PortEgressShapingTemplate(OnuPortTemplate pParent)
      : base("Egress Shaping", pParent)
    { }
    public PortEgressShapingTemplate(LinkTemplate pParent)
      : base("Egress Shaping", pParent)
    { }

    public override FirstClassDeviceTemplate FirstClassDevice
    {
      get { return ((DeviceTemplate)Parent).FirstClassDevice; }
    }
    #endregion Construction



    #region Application Methods (Zero Edit Mode only)

    protected override bool ApplySingleInner()
    {
      // Traffic types and rate units are sent as their numeric enum values, so the template enums
      // and message enums have to share values.
      TkOnuEgressShapingParams param = new TkOnuEgressShapingParams();
      param.trafficTypes = (TkOnuTrafficType)TypesToControl;
      param.rateUnits = (VelvaLin.SwitchProvisioning.TkOnuRateUnits)RateUnits;
      // Shapers are sent in list order, each with its queue bitmap, maximum rate, scheduling
      // algorithm and its weights copied into the message list.
      foreach (Shaper shp in Shapers)
      {
        TkOnuEgressShaper tkShp = new TkOnuEgressShaper();
        tkShp.queueBmp = shp.QueueBitmap;
        tkShp.maxRate = shp.MaxRate;
        tkShp.schedAlgorithm = (VelvaLin.SwitchProvisioning.TkOnuSchedAlgorithm)shp.SchedulingAlgorithm;
        tkShp.weights.AddRange(shp.Weights);
        param.shapers.Add(tkShp);
      }

      // The link and port paths send the same param; only the target label differs.
      if (PortNum < 0)
      {
        // link shaping
        TkOnuLinkEgressShaping linkSet = new TkOnuLinkEgressShaping();
        linkSet.onuLink = new VelvaLin.TkTaggedOnuLinkLabel(LinkMac);
        linkSet.param = param;
        return Comm.SendSet(linkSet) == MessageResult.OK;
      }
      else
      {
        // port shaping
        TkOnuPortEgressShaping portSet = new TkOnuPortEgressShaping();
        portSet.onuPort = new VelvaLin.TkTaggedOnuPortLabel(FirstClassDevice.Mac, PortNum);
        portSet.param = param;
        return Comm.SendSet(portSet) == MessageResult.OK;
      }
    }

    protected override bool RevertSingleInner()
    {
      TkOnuEgressShapingParams param;
      // A failed read returns false before any field is changed, so the template keeps its old
      // values.
      if (PortNum < 0)
      {
        // link shaping
        TkOnuLinkEgressShaping linkGet = new TkOnuLinkEgressShaping();
        linkGet.onuLink = new VelvaLin.TkTaggedOnuLinkLabel(LinkMac);
        if (Comm.SendGet(linkGet) != MessageResult.OK)
          return false;
        param = linkGet.param;
      }
      else
      {
        // port shaping
        TkOnuPortEgressShaping portGet = new TkOnuPortEgressShaping();
        portGet.onuPort = new VelvaLin.TkTaggedOnuPortLabel(FirstClassDevice.Mac, PortNum);
        if (Comm.SendGet(portGet) != MessageResult.OK)
          return false;
        param = portGet.param;
      }

      TypesToControl = (TrafficToControlType)param.trafficTypes;
      RateUnits = (PortShapingRateUnits)param.rateUnits;
      // The list is rebuilt rather than merged, so shapers that are absent on the device disappear
      // here.
      Shapers.Clear();
      foreach (TkOnuEgressShaper tkShp in param.shapers)
      {
        Shaper shp = new Shaper();
        shp.QueueBitmap = tkShp.queueBmp;
        shp.MaxRate = tkShp.maxRate;
        shp.SchedulingAlgorithm = (SchedulingAlgorithms)tkShp.schedAlgorithm;
        // A new list is made so the template does not share the message's weights collection.
        shp.Weights = new List<byte>(tkShp.weights);
        Shapers.Add(shp);
      }

      return true;
    }

    #endregion Application Methods (Zero Edit Mode only)



    #region Shaper Class
    public class Shaper
    {
      #region Config Data
      [AutoSave]
      public byte QueueBitmap = 0;
      [AutoSave]
      public uint MaxRate = 0;
      [AutoSave]
      public ushort BurstSize = 0;
      [AutoSave]
      public SchedulingAlgorithms SchedulingAlgorithm = SchedulingAlgorithms.StrictPriority;
      [AutoSave]
      public List<byte> Weights = new List<byte>();
      #endregion Config Data
    }
    #endregion Shaper Class

  }
}
