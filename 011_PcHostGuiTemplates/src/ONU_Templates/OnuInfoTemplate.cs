/*
 * Holds ONU info in a LinkInfoStructure that is read from the device and kept out of batch
 * applies.
 */
using Utilities;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.Common_Templates;

namespace PcHostGui.Templates.ONU_Templates
{
  [OnuSettings(OltProductIds.All, OnuProductIds.All)]
  public class OnuInfoTemplate : OnuSettingsTemplate
  {
    #region Configuration Data
    [AutoSave]
    public LinkInfoStructure Info = new LinkInfoStructure();
    #endregion Configuration Data


    #region Construction
    public OnuInfoTemplate(OnuTemplate pParent)
      : base("ONU Info", pParent)
    { }

    public override bool IncludeInBatchApply
    {
      get { return false; }
    }

    /// <summary>
    /// Takes the given structure as the current info and marks the template not dirty, without
    /// sending anything to the device.
    /// </summary>
    public void ApplyInfo(LinkInfoStructure pInfo)
    {
      Info = pInfo;
      SetNotDirty();
    }


    protected override bool RevertSingleInner()
    {
      // Reading is delegated to the structure itself, with this template's Comm and the ONU MAC.
      return Info.Revert(Comm, Onu.Mac);
    }

    #endregion Construction

  }
}
