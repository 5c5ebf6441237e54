/*
 * Declares layer 3 message shapes for an attribute-driven packer. Classifier attributes bind a
 * type number to a message kind, and MessageField marks on each field control when it is carried.
 * Four event classes describe bindings reported by the OLT; each holds a link, a client MAC,
 * either a client IP or a PPPoE session id, and a VLAN, all marked OutputOnly. The remaining
 * classes cover L3/DHCP parameters, option 82 data, static IP add and delete, and the per-entry
 * record TkOltL3EntryData.
 */
using System;
using AutoPacker;
using MeldeRo;
using Utilities;

namespace VelvaLin.Layer3 {
   /// <summary>
   /// This event and type 32776 below have identical field lists and differ only in type number and
   /// kind of change.
   /// </summary>
   [MeldeRo.TkMessageClassifier(
      /* Type */ 32775,
      /* Msgtype */ MessageTypes.Event )]
   [Comment("Sent by the OLT when a dynamic IP/MAC binding has completed")]
   public class TkAutoL3DynIpBind : TkAutonomousMessage
   {
      [Comment("OLT logical link associated with client")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkLogLink link;
      [Comment("Client MAC address")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkMacAddr clientMac;
      [Comment("Client IP address")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkIpV4Addr clientIp;
      [Comment("Network VLAN ID")]
      [MessageField( PackAttributes.OutputOnly )]
      public ushort vid;
   }


   [MeldeRo.TkMessageClassifier(
      /* Type */ 32776,
      /* Msgtype */ MessageTypes.Event )]
   [Comment("Sent by the OLT when a dynamic IP/MAC binding has been removed")]
   public class TkAutoL3DynIpUnbind : TkAutonomousMessage
   {
      [Comment("OLT logical link associated with client")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkLogLink link;
      [Comment("Client MAC address")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkMacAddr clientMac;
      [Comment("Client IP address")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkIpV4Addr clientIp;
      [Comment("Network VLAN ID")]
      [MessageField( PackAttributes.OutputOnly )]
      public ushort vid;
   }


   /// <summary>
   /// The PPPoE events swap the client IP for a 16-bit session id and otherwise match the IP
   /// binding events field for field.
   /// </summary>
   [MeldeRo.TkMessageClassifier(
      /* Type */ 32785,
      /* Msgtype */ MessageTypes.Event )]
   [Comment("Sent by the OLT when a PPPoE session binding has completed")]
   public class TkAutoPppoeSessionBind : TkAutonomousMessage
   {
      [Comment("OLT logical link associated with client")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkLogLink link;
      [Comment("Client MAC address")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkMacAddr clientMac;
      [Comment("Client PPPoE session ID")]
      [MessageField( PackAttributes.OutputOnly )]
      public ushort sessionId;
      [Comment("Network VLAN ID")]
      [MessageField( PackAttributes.OutputOnly )]
      public ushort vid;
   }


   [MeldeRo.TkMessageClassifier(
      /* Type */ 32786,
      /* Msgtype */ MessageTypes.Event )]
   [Comment("Sent by the OLT when a PPPoE session binding has been removed")]
   public class TkAutoPppoeSessionUnbind : TkAutonomousMessage
   {
      [Comment("OLT logical link associated with client")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkLogLink link;
      [Comment("Client MAC address")]
      [MessageField( PackAttributes.OutputOnly )]
      public VelvaLin.TkMacAddr clientMac;
      [Comment("Client PPPoE session ID")]
      [MessageField( PackAttributes.OutputOnly )]
      public ushort sessionId;
      [Comment("Network VLAN ID")]
      [MessageField( PackAttributes.OutputOnly )]
      public ushort vid;
   }



   /// <summary>
   /// One class covers both get (166) and set (167), and every field carries GetOpt and SetOnly
   /// marks.
   /// </summary>
   [MeldeRo.TkMessageClassifier(
      /* Type */ 166,
      /* Msgtype */ MessageTypes.Get )]
   [MeldeRo.TkMessageClassifier(
      /* Type */ 167,
      /* Msgtype */ MessageTypes.Set )]
   [Comment("OLT L3/DHCP parameters")]
   public class TkOltL3Params :
      VelvaLin.TkMessage
   {
      [Comment("Layer 3 mode bits")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public TkOltL3Mode mode;
      [Comment("Maxmimum number of learned IP addresses")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public ushort maxLearnedIps;
      [Comment("DHCP timer interval (in seconds)")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public ushort timerInterval;
      /// <summary>
      /// Counted in units of timerInterval: with timerInterval 5 and respTimerTicks 3, the response
      /// timer is 15 seconds.
      /// </summary>
      [Comment("DHCP response timer ticks (in DHCP timer intervals)")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public ushort respTimerTicks;
      [Comment("ARP retry ticks (for static IP ARPs sent to client)")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public ushort arpRetryTicks;
      [Comment("DHCP relay agent source address")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public VelvaLin.TkIpV4Addr relayAgentSa;
      [Comment("Maximum DHCP lease time")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public uint maxLeaseTime;
      [Comment("Reserved -- do not use")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public uint reserved;
   }


   /// <summary>
   /// Get 159 and set 160 are the same ids ManageDhcpOption82Data puts in msgId for option 82 data.
   /// </summary>
   [MeldeRo.TkMessageClassifier(
      /* Type */ 160,
      /* Msgtype */ MessageTypes.Set )]
   [MeldeRo.TkMessageClassifier(
      /* Type */ 159,
      /* Msgtype */ MessageTypes.Get )]
   [MeldeRo.TkMessageClassifier(
      /* Type */ 160,
      /* Msgtype */ MessageTypes.Set )]
   [Comment("OLT DHCP Option 82 data")]
   public class TkOltDhcpOpt82Data : VelvaLin.TkMessage
   {
      [Comment("Target OLT logical link")]
      [MessageField( PackAttributes.BaseOne )]
      public TkLogLink target;
      /// <summary>
      /// Shown as hex, and holds the option 82 bytes that ManageDhcpOption82Data keeps in
      /// SubOptionValue.
      /// </summary>
      [Comment("Arbitrary DHCP option 82 data")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      [DisplayInfo( DisplayModeInfo.AsHex )]
      public readonly TkCountListU8<byte> data;
   }


   /// <summary>
   /// Add (172) and delete (173) share one body: the target link, the IP and the VLAN.
   /// </summary>
   [MeldeRo.TkMessageClassifier(
      /* Type */ 172,
      /* Msgtype */ MessageTypes.AddItem )]
   [MeldeRo.TkMessageClassifier(
      /* Type */ 173,
      /* Msgtype */ MessageTypes.Delete )]
   [Comment("Add/delete OLT L3 static IP addresses")]
   public class TkOltL3StaticIp :
      VelvaLin.TkMessage
   {
      [Comment("Target OLT logical link")]
      [MessageField( PackAttributes.BaseOne )]
      public TkLogLink target;
      [Comment("Static IP address")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public VelvaLin.TkIpV4Addr ip;
      [Comment("Network VLAN ID")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public ushort vid;
   }


   /// <summary>
   /// Its fields match DhcpEntry in kind and order: IP, MAC, VLAN, lease time, lease age.
   /// </summary>
   [Comment("Data for one OLT L3 entry")]
   public class TkOltL3EntryData : VelvaLin.TkAutoConstruct
   {
      [Comment("IP address")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public VelvaLin.TkIpV4Addr ip;
      [Comment("MAC address")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public VelvaLin.TkMacAddr mac;
      [Comment("Network VLAN ID")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public ushort vid;
      [Comment("Lease time (in seconds)")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public uint leaseTime;
      [Comment("Lease age (in seconds)")]
      [MessageField( PackAttributes.GetOpt | PackAttributes.SetOnly )]
      public uint leaseAge;
   }
}
