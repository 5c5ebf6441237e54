/*
 * Declares the wire messages of the OLT's IGMP proxy: one class that serves both reading and
 * writing the proxy parameters, one that reads the CAC bandwidth per IGMP VLAN, and an element
 * type that holds one FIFO queue's counters. The classes hold only fields. The classifier
 * attributes bind each class to a message id and type, and the MessageField flags mark which
 * fields go into or come out of which message type.
 */
using System;
using AutoPacker;
using MeldeRo;
using OltMessages;
using Utilities;
using VelvaLin.SlaControl;

namespace VelvaLin.Igmp
{
    /// <summary>
    /// OLT IGMP proxy parameters (same layout as the old IgmpManagementMessage).
    /// </summary>
    [TkMessageClassifier((ushort)MessageIds.GetIGMPParameters, MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)MessageIds.SetIGMPParameters, MessageTypes.SetMessage)]
    public class TkOltIgmpConfiguration : TkMessage
    {
        /// <summary>
        /// All twenty fields carry the Param flag, and the class carries both the Get and the Set
        /// classifier, so one set of declarations describes both the reply to GetIGMPParameters and
        /// the body of SetIGMPParameters.
        /// </summary>
        [MessageField(PackAttributes.Param)] public ushort maxIgmpGroups;
        [MessageField(PackAttributes.Param)] public ushort robustnessCount;
        [MessageField(PackAttributes.Param)] public ushort generalQueryInterval;
        [MessageField(PackAttributes.Param)] public ushort generalQueryResponseTimeout;
        [MessageField(PackAttributes.Param)] public ushort generalQueryResponseWindow;
        [MessageField(PackAttributes.Param)] public ushort startQueryCount;
        [MessageField(PackAttributes.Param)] public ushort startQueryInterval;
        [MessageField(PackAttributes.Param)] public ushort lastMemQueryCount;
        [MessageField(PackAttributes.Param)] public ushort lastMemQueryInterval;
        [MessageField(PackAttributes.Param)] public ushort lastMemQueryResponseWindow;
        [MessageField(PackAttributes.Param)] public ushort rexmitCount;
        [MessageField(PackAttributes.Param)] public ushort rexmitInterval;
        [MessageField(PackAttributes.Param)] public TkVlanTag vlanTag;
        [MessageField(PackAttributes.Param)] public ushort numQueues;
        [MessageField(PackAttributes.Param)] public uint minBw;
        [MessageField(PackAttributes.Param)] public uint maxAllowedBw;
        [MessageField(PackAttributes.Param)] public TkDelayMode delayMode;
        [MessageField(PackAttributes.Param)] public ushort maxBurst;
        [MessageField(PackAttributes.Param)] public TkIpV4Addr proxyIpAddr;
        [MessageField(PackAttributes.Param)] public TkOltIgmpOptions optionBits;
    }

    /// <summary>
    /// IGMP CAC status: the bandwidth in use on each IGMP VLAN.
    /// </summary>
    [TkMessageClassifier((ushort)MessageIds.GetIgmpCacStatus, MessageTypes.GetMessage)]
    public class TkOltIgmpCacStatus : TkMessage
    {
        /// <summary>
        /// Read as a 16-bit count followed by that many uint values, as TkCountListU16.ReadCount
        /// directs; a count of 2 yields two entries.
        /// </summary>
        [MessageField(PackAttributes.UnpackOnGet)]
        public readonly TkCountListU16<uint> bwForVlan;
    }

    /// <summary>
    /// Counters of one IGMP FIFO queue (element of TkOltIgmpFifoStats.fifoStats).
    /// </summary>
    public class TkIgmpFifoStats : TkAutoConstruct
    {
        /// <summary>
        /// Only the UnpackOnGet flag is set on these counters, with no pack flag.
        /// </summary>
        [MessageField(PackAttributes.UnpackOnGet)] public ulong bytesTx;
        [MessageField(PackAttributes.UnpackOnGet)] public ulong bytesDropped;
        [MessageField(PackAttributes.UnpackOnGet)] public ulong framesTx;
        [MessageField(PackAttributes.UnpackOnGet)] public ulong framesDropped;
    }
}
