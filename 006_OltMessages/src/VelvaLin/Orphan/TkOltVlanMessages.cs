using System;
using Utilities;
using MeldeRo;

namespace VelvaLin.Orphan
{
    // ONU port pass-through

    /// <summary>
    /// ONU LACP configuration
    /// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdGetOnuPortLacp, AutoPacker.MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdSetOnuPortLacp, AutoPacker.MessageTypes.SetMessage)]
    [Comment("ONU port LACP pass-through configuration")]
    public class TkOnuPortLacpConfig : TkMessage
    {
        /// <summary>
        /// Target ONU
        /// </summary>
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Target ONU port")]
        public TkTaggedOnuPortLabel target;

        /// <summary>
        /// Bit n selects link n as a destination for LACP frames from this port.
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("Bitmap of links to forward LACP frames to")]
        public ushort linkBmp;         
    }

    /// <summary>
    /// ONU link LACP configuration
    /// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdGetOnuPortLacp, AutoPacker.MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdSetOnuPortLacp, AutoPacker.MessageTypes.SetMessage)]
    [Comment("ONU link LACP pass-through configuration")]
    public class TkOnuLinkLacpConfig : TkMessage
    {
        /// <summary>
        /// Target ONU link
        /// </summary>
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Target ONU link")]
        public TkTaggedOnuLinkLabel target;
        
        /// <summary>
        /// Bit n selects user port n, the reverse of the port-level message.
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("Bitmap of user ports to forward LACP frames to")]
        public ushort portBmp; 
    }

    /// <summary>
    /// Pass-through entry override per VLAN
    /// </summary>
    [Comment("Single pass-through override (per VID)")]
    public class TkPassThroughOverride : TkAutoConstruct
    {   
        /// <summary>
        /// An override applies only to frames carrying this VID and replaces defaultTagged for that
        /// VLAN.
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("VLAN ID to override")]
		public ushort vid;

        [MessageField(PackAttributes.Default)]
        [Comment("Action to override with")]
        public TkPassThroughAction action;
		
    }

    /// <summary>
    /// Pass-through configuration parameters
    /// </summary>
    [Comment("Pass-through message parameters")]
    public class TkPassThroughParams : TkAutoConstruct
    {
        /// <summary>
        /// Default behavior of all VLANs 
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("Default behavior for all VLANs")]
        public TkPassThroughAction defaultTagged;

        /// <summary>
        /// Default behavior of all non-tagged frames
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("Default behavior for non-tagged frames")]
        public TkPassThroughAction defaultNonTagged;

        /// <summary>
        /// Overrides to default behavior
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("Override VLAN entries")]
        public readonly TkCountListU16<TkPassThroughOverride> overrides;
    }

    /// <summary>
    /// OLT port LACP configuration
    /// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdGetOltPortLacp, AutoPacker.MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdSetOltPortLacp, AutoPacker.MessageTypes.SetMessage)]
    [Comment("OLT port LACP pass-through configuration")]
    public class TkOltPortLacpConfig : TkMessage
    {
        /// <summary>
        /// Target OLT port
        /// </summary>
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Target OLT port")]
        public TkOltPortLabel target;
        
        /// <summary>
        /// The parameters are packed after the port label in both get and set.
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("LACP configuration parameters")]
        public TkPassThroughParams param;
    }

    // ONU port pass-through statistics

    /// <summary>
    /// Per-VLAN statistics
    /// </summary>
    [Comment("Pass-through statistics (per VLAN)")]
    public class TkPassThroughStatsVlan : TkAutoConstruct
    {
        [MessageField(PackAttributes.Default)]
        [Comment("VLAN tag")]
        public TkVlanTag vlan;

        /// <summary>
        /// One counter covers both dropped and forwarded frames for this VLAN tag.
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("Number of frames dropped/forwarded by software")]
        public uint count;
    }

    /// <summary>
    /// Statistics parameters
    /// </summary>
    [Comment("Pass-through statistics info")]
    public class TkPassThroughStatsParams : TkAutoConstruct
    {
        /// <summary>
        /// RX untagged frame count
        /// </summary>
        [MessageField(PackAttributes.ReadOnly )]
        [Comment("Untagged frames received")]
        public uint rxUntagged;

        /// <summary>
        /// Frames that bypassed software lookups
        /// </summary>
        [MessageField(PackAttributes.ReadOnly )]
        [Comment("Frames that got forwarded by hardware but failed at software")]
        public uint hardwareLookupFail;

        /// <summary>
        /// Frames not forwarded (TX at source, RX at destination)
        /// </summary>
        [MessageField(PackAttributes.ReadOnly )]
        [Comment("Dropped frames")]
        public uint framesDropped;

        /// <summary>
        /// Software lookup fails
        /// </summary>
        [MessageField(PackAttributes.ReadOnly )]
        [Comment("Frames that were dropped by software lookup")]
        public uint softwareLookupFail;

        /// <summary>
        /// Per-VLAN statistics
        /// </summary>
        [MessageField(PackAttributes.ReadOnly )]
        [Comment("Per-VLAN stats")]
        public readonly TkContinuousList<TkPassThroughStatsVlan> vlans;
    }

    /// <summary>
    /// Pass-through statistics per OLT port
    /// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdOltPortLacpStatistics, AutoPacker.MessageTypes.GetMessage)]
    [Comment("OLT port LACP pass-through statistics")]
    public class TkOltPortLacpStats : TkMessage
    {
        /// <summary>
        /// Target OLT port
        /// </summary>
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Target OLT port")]
        public TkOltPortLabel target;

        /// <summary>
        /// This flag goes out only in the request, so reading it back after a reply means nothing.
        /// </summary>
        [MessageField(PackAttributes.WriteOnly)]
        [Comment("Set to reset stats after read")]
        public bool resetOnRead;

        /// <summary>
        /// The statistics body is filled only from the reply.
        /// </summary>
        [MessageField(PackAttributes.ReceiveOnly)]
        [Comment("LACP statistics body")]
        public TkPassThroughStatsParams param;
    }

    // ONU ARP replication port destination

    /// <summary>
    /// ONU broadcast replication destination
    /// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdGetOnuArpReplication, AutoPacker.MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdSetOnuArpReplication, AutoPacker.MessageTypes.SetMessage)]
    [Comment("ONU port ARP replication destination")]
    public class TkOnuArpReplicationDestination : TkMessage
    {
        /// <summary>
        /// Target ONU
        /// </summary>
        [MessageField(PackAttributes.LabelMessageField)]
        [Comment("Target ONU port")]
        public TkOnuPortLabel onuPort;

        /// <summary>
        /// Bit 0 covers user ports, and bits 1 to N select links.
        /// </summary>
        [MessageField(PackAttributes.Default)]
        [Comment("Destination bitmap (user ports on port 0, links on port 1-N")]
        public ushort destBmp;     
    }
}
