/*
 * Turns TELBEZO interop mode on the OLT on or off through TkTelbezoOltInteropMode and reads the
 * current setting back.
 */
using PcHostGui.Templates.ONU_Templates;
using Utilities;
using VelvaLin.Telbezo;

namespace PcHostGui.Templates.OLT_Templates.TELBEZO
{
  [OltSettings(OltProductIds.All, OperationModes.Telbezo)]
  public class OltTelbezoConfigTemplate : OltSettingsTemplate
  {
    #region Configuration Data
    [AutoSave]
    public bool Enabled = false;
    #endregion Configuration Data


    #region Construction
    public OltTelbezoConfigTemplate(OltTemplate pParent)
        : base("TELBEZO Config", pParent)
    { }
    #endregion Construction



    #region Application Methods (Zero Edit Mode only)

    protected override bool ApplySingleInner()
    {
      TkTelbezoOltInteropMode set = new TkTelbezoOltInteropMode();
      set.enabled = Enabled;
      // Each set carries the OUI from Oui.Telbezo, with the reserved field zeroed.
      set.telbezoOui = new VelvaLin.TkOui(Oui.Telbezo);
      set.reserved = 0;

      return Comm.SendSet(set) == MessageResult.OK;
    }

    protected override bool RevertSingleInner()
    {
      TkTelbezoOltInteropMode get = new TkTelbezoOltInteropMode();
      // On a failed read Enabled keeps its old value.
      if (Comm.SendGet(get) != MessageResult.OK)
        return false;

      // Only enabled is taken from the reply; its OUI and reserved fields are not copied.
      Enabled = get.enabled;
      return true;
    }

    #endregion Application Methods (Zero Edit Mode only)


  }
}
