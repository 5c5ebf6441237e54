using AutoPacker;
using MeldeRo;
using MeldeRo.Infrastructure;
using Utilities;
using MeldeRo.Attributes;
using GeneratedCodeServices;

namespace VelvaLin.NetworkParams
{
/// <summary>
/// Sets OLT default OAM rates for ONUs
/// </summary>
    [TkMessageClassifier(0x0000, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x0001, MessageTypes.MessageRequest)]
    [Comment("Sets OLT default OAM rates for ONUs")]
public class TkDefaultOamRate : TkMessage
{
    /// <summary>
    /// Number of seconds between OAM heartbeats
    /// </summary>
    [Comment("Number of seconds between OAM heartbeats")]
    [MessageField(PackAttributes.Request | PackAttributes.Response)]
    public byte minRate;
    
    /// <summary>
    /// Maximum number of OAM frames per second
    /// </summary>
    [Comment("Maximum number of OAM frames per second")]
    [MessageField(PackAttributes.Request | PackAttributes.Response)]
    public byte maxRate;
    
    /// <summary>
    /// OAM Timeout (value in seconds that OLT will expect response from ONU)
    /// </summary>
    [Comment("When sending OAM to the ONU, how long to wait for the ONU to respond in seconds")]
    [MessageField(PackAttributes.Request | PackAttributes.Response)]
    public byte oamTimeout;
}
}
