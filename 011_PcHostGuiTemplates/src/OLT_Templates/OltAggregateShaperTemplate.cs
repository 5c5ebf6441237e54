/*
 * Sets and reads the OLT's aggregate bandwidth limit and maximum burst for upstream and downstream
 * traffic. It uses one TkSlaAggregateBandwidth message per direction, and the direction field
 * selects which limit is addressed.
 */
using Utilities;
using VelvaLin.SlaControl;

namespace PcHostGui.Templates.OLT_Templates
{
  [OltSettings(OltProductIds.All)]
  public class OltAggregateShaperTemplate : OltSettingsTemplate
  {
    #region Configuration Data
    [AutoSave]
    public uint MaxBwUp = 0;
    [AutoSave]
    public ushort MaxBurstUp = 0;
    [AutoSave]
    public uint MaxBwDown = 0;
    [AutoSave]
    public ushort MaxBurstDown = 0;
    #endregion Configuration Data


    #region Construction
    public OltAggregateShaperTemplate(OltTemplate pParent)
        : base("Aggregate Shaper", pParent)
    { }
    #endregion Construction



    #region Application Methods (Zero Edit Mode only)

    protected override bool ApplySingleInner()
    {
      TkSlaAggregateBandwidth bwUp = new TkSlaAggregateBandwidth();
      bwUp.dir = VelvaLin.TkDirection.Upstream;
      bwUp.aggBw = MaxBwUp;
      bwUp.maxBurst = MaxBurstUp;
      // Upstream is sent first; if it fails, the method returns false and the downstream limit is
      // never sent.
      if (Comm.SendSet(bwUp) != MessageResult.OK)
        return false;

      TkSlaAggregateBandwidth bwDown = new TkSlaAggregateBandwidth();
      bwDown.dir = VelvaLin.TkDirection.Downstream;
      bwDown.aggBw = MaxBwDown;
      bwDown.maxBurst = MaxBurstDown;
      return (Comm.SendSet(bwDown) == MessageResult.OK);
    }

    protected override bool RevertSingleInner()
    {
      TkSlaAggregateBandwidth bwUp = new TkSlaAggregateBandwidth();
      bwUp.dir = VelvaLin.TkDirection.Upstream;
      // A failed upstream read returns before any field changes.
      if (Comm.SendGet(bwUp) != MessageResult.OK)
        return false;
      MaxBwUp = bwUp.aggBw;
      MaxBurstUp = bwUp.maxBurst;

      TkSlaAggregateBandwidth bwDown = new TkSlaAggregateBandwidth();
      bwDown.dir = VelvaLin.TkDirection.Downstream;
      // The upstream fields are already updated by now. A failed downstream read therefore returns
      // false with new upstream values and old downstream values.
      if (Comm.SendGet(bwDown) != MessageResult.OK)
        return false;
      MaxBwDown = bwDown.aggBw;
      MaxBurstDown = bwDown.maxBurst;

      return true;
    }

    #endregion Application Methods (Zero Edit Mode only)

  }
}
