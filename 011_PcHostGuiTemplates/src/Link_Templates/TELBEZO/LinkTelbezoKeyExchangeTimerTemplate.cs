/*
 * Reads and writes one link's TELBEZO key exchange timer as a single ushort, addressing the
 * TkTelbezoLinkKeyExchangeTimer message by the link MAC.
 */
using Utilities;
using VelvaLin.Telbezo;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Templates.Link_Templates.TELBEZO
{
  [LinkSettings(OltProductIds.All, OnuProductIds.All, OperationModes.Telbezo)]
  public class LinkTelbezoKeyExchangeTimerTemplate : LinkSettingsTemplate
  {
    #region Configuration Data
    [AutoSave]
    public ushort Timer = 0;
    #endregion Configuration Data


    #region Construction
    public LinkTelbezoKeyExchangeTimerTemplate(LinkTemplate pParent)
      : base("TELBEZO Key Exchange Timer", pParent)
    { }
    #endregion Construction


    #region Application Methods (Zero Edit Mode only)

    protected override bool ApplySingleInner()
    {
      TkTelbezoLinkKeyExchangeTimer param = new TkTelbezoLinkKeyExchangeTimer();
      param.targetLink = new VelvaLin.TkMacAddr(Link.Mac);
      // The value is sent unchanged, with no range check here.
      param.timer = Timer;
      return Comm.SendSet(param) == MessageResult.OK;
    }

    protected override bool RevertSingleInner()
    {
      TkTelbezoLinkKeyExchangeTimer param = new TkTelbezoLinkKeyExchangeTimer();
      param.targetLink = new VelvaLin.TkMacAddr(Link.Mac);
      // Timer is overwritten only after an OK reply; any other result returns false and keeps the
      // old value.
      if (Comm.SendGet(param) != MessageResult.OK)
        return false;

      Timer = param.timer;
      return true;
    }

    #endregion Application Methods (Zero Edit Mode only)

  }
}
