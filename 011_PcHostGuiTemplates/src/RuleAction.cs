using System.Xml.Serialization;

namespace PcHostGui.Templates
{
    /// <summary>
    /// Classification rule action
    /// </summary>
    public enum RuleAction : byte
    {
        /// <summary>
        /// Forward unaffected
        /// </summary>
        ForwardUnaffected = (byte)0X0,
        /// <summary>
        /// Reserved
        /// </summary>
        Reserved1 = (byte)0X1,
        /// <summary>
        /// Set destination
        /// </summary>
        SetDestination = (byte)0X2,
        /// <summary>
        /// Add VLAN tag
        /// </summary>
        AddVlanTag = (byte)0X3,
        /// <summary>
        /// Delete VLAN tag
        /// </summary>
        DeleteVlanTag = (byte)0X4,
        /// <summary>
        /// Set VID VLAN tag
        /// </summary>
        SetVidAddVlanTag = (byte)0X5,
        /// <summary>
        /// Set CoS value
        /// </summary>
        SetCos = (byte)0X6,
        /// <summary>
        /// Delete S-tag
        /// </summary>
        DeleteTagAddTag = (byte)0X7,
        /// <summary>
        /// Delete S-tag (replace with another tag)
        /// </summary>
        DeleteTagAddTagSetVid = (byte)0X8,
        /// <summary>
        /// Clear the classification fields
        /// </summary>
        ClearAddTag = (byte)0X9,
        /// <summary>
        /// Clear classification fields
        /// </summary>
        ClearDelTag = (byte)0XA,
        /// <summary>
        /// Clear classification fields
        /// </summary>
        ClearDelTagAndAddTag = (byte)0XB,
        /// <summary>
        /// Copy field to CoS
        /// </summary>
        CopyFieldToCos = (byte)0XC,
        /// <summary>
        /// Copy field to VID
        /// </summary>
        CopyFieldToVid = (byte)0XD,
        /// <summary>
        /// Discard
        /// </summary>
        Discard = (byte)0XE,
        /// <summary>
        /// Reserved
        /// </summary>
        Reserved2 = (byte)0XF,
        /// <summary>
        /// Forward and clear (no matching rule)
        /// </summary>
        ForwardClearDiscard = (byte)0X10,
        /// <summary>
        /// Reserved
        /// </summary>
        Reserved3 = (byte)0X11,
        /// <summary>
        /// Set destination (and forward) (no matching rule)
        /// </summary>
        SetDestinationForward = (byte)0X12,
        /// <summary>
        /// Add tag and forward (no matching rule)
        /// </summary>
        AddTagForward = (byte)0X13,
        /// <summary>
        /// Delete tag and forward (no matching rule)
        /// </summary>
        DeleteTagForward = (byte)0X14,
        /// <summary>
        /// Set VID and add tag and forward (no matching rule)
        /// </summary>
        SetVidAddTagForward = (byte)0X15,
        /// <summary>
        /// Set CoS value and forward (no matching rule)
        /// </summary>
        SetCosForward = (byte)0X16,
        /// <summary>
        /// Delete S-tag and add tag and replace tag and forward (no matching rule)
        /// </summary>
        DeleteTagAddTagReplaceTagForward = (byte)0X17,
        /// <summary>
        /// Delete S-tag and add tag and set VID and forward (no matching rule)
        /// </summary>
        DeleteTagAddTagSetVidForward = (byte)0X18,
        /// <summary>
        /// Clear relevant classification fields and add tag and forward (no matching rule)
        /// </summary>
        ClearAddTagForward = (byte)0X19,
        /// <summary>
        /// Clear relevant classification fields and del tag and forward (no matching rule)
        /// </summary>
        ClearDelTagForward = (byte)0X1A,
        /// <summary>
        /// Clear relevant classification fields and del tag and add tag and forward (no matching rule) 
        /// </summary>
        ClearDelTagAndAddTagForward = (byte)0X1B,
        /// <summary>
        /// Copy field to CoS and forward (no matching rule)
        /// </summary>
        CopyFieldToCosForward = (byte)0X1C,
        /// <summary>
        /// Copy field to VID and forward(no matching rule)
        /// </summary>
        CopyFieldToVidForward = (byte)0X1D,
        /// <summary>
        /// Reserved
        /// </summary>
        Reserved4 = (byte)0X1E,
        /// <summary>
        /// Reserved
        /// </summary>
        Reserved5 = (byte)0X1F
    }
}
