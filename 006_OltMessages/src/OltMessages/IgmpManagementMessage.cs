/*
 * Holds the IGMP management parameters exchanged with the OLT as one auto-packed message. Every
 * field is tagged for both request and response packing. The constructor selects the
 * get-parameters type and then loads the default values, so a fresh instance is a get request
 * already filled with defaults. SetToSetMessage switches the same field set to the set-parameters
 * type. DefaultValues returns a new instance with these same defaults.
 */
using AutoPacker;
using Utilities;
using GeneratedCodeServices;

namespace OltMessages
{
	/// <summary>
	/// IGMP management parameters message
	/// </summary>
public class IgmpManagementMessage : AutoPackMessage, IGetMessage, ISetMessage, INoLabel
{
    [MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort maxIgmpGroups;
    [MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort RobustnessCount;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort QueryInterval;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort QueryResponseTimeout;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort QueryMessageMaxImumResponseTime;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort StartupQueryCount;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
    public ushort StartupQueryInterval;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort LastMemberQueryCount;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort LastMemberQueryInterval;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort LastMemberQueryMessageMaxRespTime;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort RetransmitCount;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort ReTransmitInterval;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort VLANTag;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
    public ushort NumberOfQueues;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public uint IgmpSlaMinBandwidth;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public uint IgmpSlaMaxBandwidth;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort DelaySensitive;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public ushort MaxBurstSize;
	[MessageField(PackAttributes.Request | PackAttributes.Response)]
	public IpAddress IpAddress;
	/// <summary>
	/// Unlike the other fields, flags carries a continue-only-if-data-left attribute with argument
	/// 2, so its handling depends on how much data remains.
	/// </summary>
	[MessageField(PackAttributes.Request | PackAttributes.Response), MessageContinueOnlyIfDataLeft(2)]
	public HxIgmpOptionBits flags;

    public static IgmpManagementMessage DefaultValues
    {
        get
        {
            IgmpManagementMessage im = new IgmpManagementMessage();
            im.ApplyDefaults();
            return im;
        }
    }

    /// <summary>
    /// Overwrites all twenty packed fields, so calling it on a populated message discards any
    /// values already set, including IpAddress and flags.
    /// </summary>
    public void ApplyDefaults()
    {
        maxIgmpGroups = 0x0000;
        RobustnessCount = 0x0002;
        // For reference, the hex defaults in decimal are 0x30D4 = 12500, 0x03E9 = 1001, 0x0064 =
        // 100, 0x0C35 = 3125, 0x006e = 110, 0x000A = 10, 0x03E8 = 1000 and 0x000186A0 = 100000.
        QueryInterval = 0x30D4;
        QueryResponseTimeout = 0x03E9;
        QueryMessageMaxImumResponseTime = 0x0064;
        StartupQueryCount = 0x0002;
        StartupQueryInterval = 0x0C35;
        LastMemberQueryCount = 0x0002;
        LastMemberQueryInterval = 0x006e;
        LastMemberQueryMessageMaxRespTime = 0x000A;
        RetransmitCount = 0;
        ReTransmitInterval = 0x03E8;
        VLANTag = 0;
        NumberOfQueues = 0x0004;
        IgmpSlaMinBandwidth = 0x000186A0;
        IgmpSlaMaxBandwidth = 0x000186A0;
        DelaySensitive = 0;
        MaxBurstSize = 0x0002;
        // The integer 0 is assigned through a conversion that IpAddress must provide from an
        // integer type.
        IpAddress = 0;
        flags = HxIgmpOptionBits.HxIgmpOptNone;
    }

    /// <summary>
	/// Initializes a new instance of the <see cref="IgmpManagementMessage"/> class.
	/// </summary>
	public IgmpManagementMessage()
		: base()
	{
		// The type is chosen before the defaults are loaded, so a new instance is a get message
		// until SetToSetMessage is called.
		SetToGetMessage();
        ApplyDefaults();
	}

	/// <summary>
	/// Sets the message type to a get IGMP parameters message
	/// </summary>
	public void SetToGetMessage()
	{
		SetType(MessageTypes.MessageResponse, MessageIds.GetIGMPParameters);
	}

	/// <summary>
	/// Sets the message type to a set IGMP parameters message
	/// </summary>
	public void SetToSetMessage()
	{
		// Call this before packing when the fields should be written to the OLT; otherwise the get
		// type set by the constructor stays in place.
		SetType(MessageTypes.MessageRequest, MessageIds.SetIGMPParameters);
	}
}
}
