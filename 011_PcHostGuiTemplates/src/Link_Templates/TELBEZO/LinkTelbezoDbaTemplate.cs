/*
 * Holds the TELBEZO DBA queue sets of one link and exchanges them with the device in a single
 * TkTelbezoLinkDba message addressed by the link MAC. Apply builds one message queue set per
 * QueueSet, in list order. Revert sends a Get with the same message type and rebuilds the list
 * from the reply.
 */
using System.Collections.Generic;
using Utilities;
using PcHostGui.Templates.OLT_Templates;
using VelvaLin.Telbezo;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Templates.Link_Templates.TELBEZO
{
  [LinkSettings(OltProductIds.All, OnuProductIds.All, OperationModes.Telbezo)]
  public class LinkTelbezoDbaTemplate : LinkSettingsTemplate
  {
    #region Configuration Data
    [AutoSave]
    public List<QueueSet> QueueSets = new List<QueueSet>();
    #endregion Configuration Data


    #region Construction
    public LinkTelbezoDbaTemplate(LinkTemplate pParent)
      : base("TELBEZO DBA", pParent)
    { }
    #endregion Construction



    #region Application Methods (Zero Edit Mode only)

    protected override bool ApplySingleInner()
    {
      TkTelbezoLinkDba setDba = new TkTelbezoLinkDba();
      setDba.targetMac = new VelvaLin.TkMacAddr(Link.Mac);

      foreach (QueueSet qs in QueueSets)
      {
        TkTelbezoDbaQueueSet tkQs = new TkTelbezoDbaQueueSet();
        tkQs.reported = qs.ReportedBmp;
        // Thresholds are handed over with SetRange on the message's own collection rather than by
        // assigning the template's list.
        tkQs.thresholds.SetRange(qs.Thresholds);
        setDba.qSets.Add(tkQs);
      }

      return Comm.SendSet(setDba) == MessageResult.OK;
    }

    protected override bool RevertSingleInner()
    {
      TkTelbezoLinkDba setDba = new TkTelbezoLinkDba();
      setDba.targetMac = new VelvaLin.TkMacAddr(Link.Mac);

      // On failure QueueSets is left as it was; otherwise it is cleared and refilled in reply
      // order.
      if (Comm.SendGet(setDba) != MessageResult.OK)
        return false;

      QueueSets.Clear();
      foreach (TkTelbezoDbaQueueSet tkQs in setDba.qSets)
      {
        QueueSet qs = new QueueSet();
        qs.ReportedBmp = tkQs.reported;
        qs.Thresholds = new List<ushort>(tkQs.thresholds);
        QueueSets.Add(qs);
      }

      return true;
    }

    #endregion Application Methods (Zero Edit Mode only)


    #region QueueSet Class

    public class QueueSet
    {
      #region Configuration Data
      [AutoSave]
      public byte ReportedBmp = 0;
      [AutoSave]
      public List<ushort> Thresholds = new List<ushort>(new ushort[8]);
      #endregion Configuration Data
    }
    #endregion QueueSet Class
  }
}
