/*
 * Keeps the multicast group list for one ONU user port in Telbezo mode and syncs it with the
 * device by difference rather than by full rewrite. A private snapshot template holds the groups
 * as of the last read or successful write. Apply deletes groups that are in the snapshot but not
 * in the list, then adds groups that are in the list but not in the snapshot, and then retakes the
 * snapshot. With no snapshot, apply first reads the device to make one while keeping the user's
 * edits. SendClearMessage drops the snapshot so the next apply reads again.
 */
using System;
using VelvaLin.Telbezo;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO {
  [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.AllUser, OperationModes.Telbezo)]
  public class OnuTelbezoPortMulticastGroupsTemplate : Common_Templates.PortSettingsTemplate {

    [AutoSave]
    public System.Collections.Generic.List<TelbezoOnuPortMulticastGroup> Groups = new System.Collections.Generic.List<TelbezoOnuPortMulticastGroup>();

    /// <summary>
    /// Groups as last read from or written to the device, used to find deltas.
    /// </summary>
    private OnuTelbezoPortMulticastGroupsTemplate _onLastRevert = null;

    public OnuTelbezoPortMulticastGroupsTemplate(OnuPortTemplate pParent)
      : base("TELBEZO Multicast Groups", pParent) { }

    /// <summary>
    /// The result of the clear action is not checked; the device's groups are read again before
    /// the next apply.
    /// </summary>
    public void SendClearMessage() {
      TkTelbezoOnuClearMulticastGroups msg = new TkTelbezoOnuClearMulticastGroups();
      msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);
      Comm.SendAct(msg);
      _onLastRevert = null;
    }

    protected override bool ApplySingleInner() {
      if (_onLastRevert == null) {
        // Revert overwrites Groups, so the edits are copied out first and restored afterwards;
        // otherwise the device list would be diffed against itself. If the read fails, Groups has
        // not been touched and apply returns false.
        var editedGroups = new System.Collections.Generic.List<TelbezoOnuPortMulticastGroup>(Groups);
        if (!RevertSingleInner())
          return false;
        Groups.Clear();
        Groups.AddRange(editedGroups);
      }

      #region Find deltas

      var groupsToAdd = new System.Collections.Generic.List<TelbezoOnuPortMulticastGroup>();
      var groupsToRemove = new System.Collections.Generic.List<TelbezoOnuPortMulticastGroup>();

      foreach (TelbezoOnuPortMulticastGroup group in Groups) {
        TelbezoOnuPortMulticastGroup capturedGroup = group;
        // Contains relies on TelbezoOnuPortMulticastGroup equality, so membership follows that type's
        // Equals.
        if (_onLastRevert.Groups.Contains(capturedGroup))
          continue;
        groupsToAdd.Add(capturedGroup);
      }
      foreach (TelbezoOnuPortMulticastGroup group in _onLastRevert.Groups) {
        TelbezoOnuPortMulticastGroup capturedGroup = group;
        if (Groups.Contains(capturedGroup))
          continue;
        groupsToRemove.Add(capturedGroup);
      }

      #endregion

      #region Remove, then Add
      // Deletes go before adds. Either failure returns false without updating the snapshot, so the
      // next apply diffs against the older snapshot.
      if (groupsToRemove.Count > 0) {
        var msg = new TkTelbezoOnuPortMulticastGroups();
        msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);
        msg.groups = TelbezoOnuPortMulticastGroup.ToTtrGroupList(groupsToRemove);
        if (Comm.SendDelete(msg) != MessageResult.OK)
          return false;
      }
      if (groupsToAdd.Count > 0) {
        var msg = new TkTelbezoOnuPortMulticastGroups();
        msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);
        msg.groups = TelbezoOnuPortMulticastGroup.ToTtrGroupList(groupsToAdd);
        if (Comm.SendAdd(msg) != MessageResult.OK)
          return false;
      }
      #endregion

      // A fresh template on the same port is loaded from this template's XML to serve as the
      // snapshot for the next diff.
      _onLastRevert = new OnuTelbezoPortMulticastGroupsTemplate((OnuPortTemplate)(object)Port);
      _onLastRevert.SetXml(GetXml(false));

      return true;
    }

    protected override bool RevertSingleInner() {
      var msg = new TkTelbezoOnuPortGetMulticastGroups();
      msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);
      if (Comm.SendGet(msg) != MessageResult.OK)
        return false;
      Groups.Clear();
      foreach (TkTelbezoMulticastGroupBase group in msg.groups) {
        Groups.Add(TelbezoOnuPortMulticastGroup.FromTtrGroup(group));
      }
      // Sort uses the element type's default comparison and throws if TelbezoOnuPortMulticastGroup has
      // none.
      Groups.Sort();
      // The snapshot is taken after sorting, so it holds the groups in the same order as Groups.
      _onLastRevert = new OnuTelbezoPortMulticastGroupsTemplate((OnuPortTemplate)(object)Port);
      _onLastRevert.SetXml(GetXml(false));
      return true;
    }

  }
}
