/*
 * Reads the OLT's NVS state now and after the next boot, and writes only the after-next-boot
 * setting.
 */
using VelvaLin.OltManagement;
using Utilities;

namespace PcHostGui.Templates.OLT_Templates
{
  [OltSettings(OltProductIds.All)]
  public class OltNvsEnabledTemplate : OltSettingsTemplate
  {
    #region Configuration Data
    [AutoSave]
    public bool EnabledCurrent { get { return _enabledCurrent; } }
    /// <summary>
    /// Changed only by RevertSingleInner, so it stays true until the first successful read.
    /// </summary>
    private bool _enabledCurrent = true;

    [AutoSave]
    public bool EnabledOnNextBoot = true;
    #endregion Configuration Data


    #region Construction
    public OltNvsEnabledTemplate(OltTemplate pParent)
      : base("NVS Enabled", pParent)
    {
    }
    #endregion Construction


    #region Application Methods (Zero Edit Mode only)

    protected override bool ApplySingleInner()
    {
      TkOltNvsState set = new TkOltNvsState();
      // Only afterNextBoot is set, so applying leaves EnabledCurrent unchanged.
      set.afterNextBoot = EnabledOnNextBoot;
      return Comm.SendSet(set) == MessageResult.OK;
    }

    protected override bool RevertSingleInner()
    {
      TkOltNvsState get = new TkOltNvsState();
      // A failed read leaves both values as they were.
      if (Comm.SendGet(get) != MessageResult.OK)
        return false;

      EnabledOnNextBoot = get.afterNextBoot;
      _enabledCurrent = get.current;
      return true;
    }

    #endregion Application Methods (Zero Edit Mode only)


  }
}
