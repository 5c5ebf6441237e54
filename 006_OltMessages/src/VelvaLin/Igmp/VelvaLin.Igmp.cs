using Utilities;

namespace VelvaLin.Igmp
{
	/// <summary>
	/// Get IGMP bandwidth in use on each IGMP FIFO queue 
	/// </summary>
	[MeldeRo.TkMessageClassifier( 221, AutoPacker.MessageTypes.Get )]
	[Comment("Get IGMP bandwidth in use on each IGMP FIFO queue")]
	public class TkOltFifoBandwidthInUse:TkMessage
	{
		/// <summary>
		/// IGMP bandwidth in use (per IGMP FIFO queue) 
		/// </summary>
		[Comment("IGMP bandwidth in use (per IGMP FIFO queue)")]
		[MessageField] public readonly TkCountListU16<uint> bwInUse; 
	}

	#region read/write multicast IGMP forwarding (capturing) configuration. See host interface document for detailed information.
	/// <summary>
	/// IGMP frame copy information (per VLAN) 
	/// </summary>
	[Comment("IGMP frame copy information (per VLAN)")]
	public class TkOltIgmpOneVlanFrameCopy : TkAutoConstruct
	{
		/// <summary>
		/// Report frames generated 
		/// </summary>
		[Comment("Report frames generated")]
		[MessageField] public TkOltIgmpFwdConPerDir genReport;

		/// <summary>
		/// Leave frames generated 
		/// </summary>
		[Comment("Leave frames generated")]
		[MessageField] public TkOltIgmpFwdConPerDir genLeave;

		/// <summary>
		/// Query frames generated 
		/// </summary>
		[Comment("Query frames generated")]
		[MessageField] public TkOltIgmpFwdConPerDir genQuery;

		/// <summary>
		/// Report frames received 
		/// </summary>
		[Comment("Report frames received")]
		[MessageField]public TkOltIgmpFwdConPerDir recvReport;

		/// <summary>
		/// Leave frames received 
		/// </summary>
		[Comment("Leave frames received")]
		[MessageField]public TkOltIgmpFwdConPerDir recvLeave;

		/// <summary>
		/// Query frames received 
		/// </summary>
		[Comment("Query frames received")]
		[MessageField]public TkOltIgmpFwdConPerDir recvQuery;

		/// <summary>
		/// Other frames received 
		/// </summary>
		[Comment("Other frames received")]
		[MessageField]public TkOltIgmpFwdConPerDir recvOther;

		/// <summary>
		/// Options for this VLAN 
		/// </summary>
		[Comment("Options for this VLAN")]
		[MessageField]public TkOltIgmpPerVlanOpt perVlanMode;
	}

	/// <summary>
	/// IGMP forwarding (capturing) options (for both directions) 
	/// </summary>
	[Comment("IGMP forwarding (capturing) options (for both directions)")]
	public class TkOltIgmpFwdConPerDir:TkAutoConstruct
	{
		/// <summary>
		/// Downstream options 
		/// </summary>
		[Comment("Downstream options")]
		[MessageField]public TkOltIgmpFrmOpt down;

		/// <summary>
		/// Upstream options 
		/// </summary>
		[Comment("Upstream options")]
		[MessageField]public TkOltIgmpFrmOpt up;
	}

	/// <summary>
	/// IGMP frame copy configuration 
	/// </summary>
	[MeldeRo.TkMessageClassifier( 213, AutoPacker.MessageTypes.Get )]
	[MeldeRo.TkMessageClassifier( 214, AutoPacker.MessageTypes.Set )]
	[Comment("IGMP frame copy -- See host interface document for detailed information")]
	public class TkOltIgmpFrameCopy:TkMessage
	{
		/// <summary>
		/// OLT MAC address 
		/// </summary>
		[Comment("OLT MAC address")]
		[MessageField(PackAttributes.Fixed)] public TkMacAddr target;
		
		/// <summary>
		/// Global capture options 
		/// </summary>
		[Comment("Global capture options")]
		[MessageField] public TkOltIgmpFwdConPerOlt perOlt;

		/// <summary>
		/// Per-VLAN capture information 
		/// </summary>
		[Comment("Per-VLAN capture information")]
		[MessageField]public readonly TkCountListU8<TkOltIgmpOneVlanFrameCopy> vlanConfig;
	}
	#endregion
}
