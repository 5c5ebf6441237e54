using System;

namespace VelvaLin.SwitchProvisioning
{
    #region TkOnuPortVlanPolicy enum

    /// <summary>Port VLAN policy modes</summary>
    [Comment("Port VLAN policy modes")]
    public enum TkOnuPortVlanPolicy : byte
    {
        /// <summary>Allow all frames and ignore VID</summary>
        [Comment("Allow all frames and ignore VID")]
        AllowAll = 0,
        /// <summary>Attempt to forward frames based on VID</summary>
        [Comment("Attempt to forward frames based on VID")]
        ForwardOnVid = 1,
        /// <summary>Forward frames based on VID; discard frame if VID is unknown</summary>
        [Comment("Forward frames based on VID; discard frame if VID is unknown")]
        DiscardUnknown = 2,
        /// <summary>Allow frames only if member of any of the port’s VLANs</summary>
        [Comment("Allow frames only if member of any of the port’s VLANs")]
        AllowOnlyMembers = 3
    }
    #endregion

    #region TkOnuPortVlanOption enum

    /// <summary>Port VLAN option bits</summary>
    [Flags]
    [Comment("Port VLAN option bits")]
    public enum TkOnuPortVlanOption : ushort
    {
        /// <summary>No options set</summary>
        [Comment("No options set")]
        None = 0x0000,
        /// <summary>Force the port default VID</summary>
        [Comment("Force the port default VID")]
        ForceDefaultVid = 0x0001,
        /// <summary>Force the port default CoS</summary>
        [Comment("Force the port default CoS")]
        ForceDefaultCos = 0x0002
    }
    #endregion

    #region TkOnuPortVlanMod enum

    /// <summary>Port VLAN modification modes</summary>
    [Comment("Port VLAN modification modes")]
    public enum TkOnuPortVlanMod : byte
    {
        /// <summary>Pass unmodified</summary>
        [Comment("Pass unmodified")]
        PassUnmodified = 0,
        /// <summary>Add VLAN Tag (only if frame is untagged)</summary>
        [Comment("Add VLAN Tag (only if frame is untagged)")]
        AddVlan = 1,
        /// <summary>Remove VLAN Tag (outermost tag, if any)</summary>
        [Comment("Remove VLAN Tag (outermost tag, if any)")]
        RemoveVlan = 2,
        /// <summary>Replace (outermost) VLAN Tag</summary>
        [Comment("Replace (outermost) VLAN Tag")]
        ReplaceVlan = 3,
        /// <summary>Stack VLAN Tag (add a tag in addition to existing tags)</summary>
        [Comment("Stack VLAN Tag (add a tag in addition to existing tags)")]
        StackVlan = 4
    }
    #endregion

    #region TkOnuPortVlanOptions enum

    /// <summary>Options for ONU Port VLAN provisioning</summary>
    [Flags]
    [Comment("Options for ONU Port VLAN provisioning")]
    public enum TkOnuPortVlanOptions : ushort
    {
        /// <summary>No options set</summary>
        [Comment("No options set")]
        None = 0x0000,
        /// <summary>Force port default VLAN ID</summary>
        [Comment("Force port default VLAN ID")]
        ForceDefaultVid = 0x0001,
        /// <summary>Force port default CoS</summary>
        [Comment("Force port default CoS")]
        ForceDefaultCoS = 0x0002
    }
    #endregion

    #region TkOnuSchedAlgorithm enum

    /// <summary>Scheduling algorithms</summary>
    [Comment("Scheduling algorithms")]
    [Flags]
    public enum TkOnuSchedAlgorithm : byte
    {
        /// <summary>Weighted-fair scheduling</summary>
        [Comment("Weighted-fair scheduling")]
        WeightedFair = 0,
        /// <summary>Strict priority scheduling</summary>
        [Comment("Strict priority scheduling")]
        StrictPri = 1
    }
    #endregion

    #region TkOnuTrafficType enum

    /// <summary>Types of traffic to control</summary>
    [Flags]
    [Comment("Types of traffic to control")]
    public enum TkOnuTrafficType : byte
    {
        /// <summary>Broadcast frames</summary>
        [Comment("Broadcast frames")]
        Broadcast = 0x01,
        /// <summary>Multicast frames</summary>
        [Comment("Multicast frames")]
        Multicast = 0x02,
        /// <summary>802.1d reserved group (01:80:C2:00:00:0x)</summary>
        [Comment("802.1d reserved group (01:80:C2:00:00:0x)")]
        ReservedMulticast = 0x04,
        /// <summary>Unicast frames</summary>
        [Comment("Unicast frames")]
        Unicast = 0x08,
        /// <summary>Unknown/flooded unicast frames</summary>
        [Comment("Unknown/flooded unicast frames")]
        UnknownUnicast = 0x10
    }
    #endregion

    #region TkOnuRateUnits enum

    /// <summary>Traffic rate units</summary>
    [Comment("Traffic rate units")]
    public enum TkOnuRateUnits : byte
    {
        /// <summary>Kilobits per second</summary>
        [Comment("Kilobits per second")]
        Kbps = 0,
        /// <summary>Frames per second</summary>
        [Comment("Frames per second")]
        FramesPerSec = 1
    }
    #endregion
}
