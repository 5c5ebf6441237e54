using System;
using System.IO;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
	/// <summary>
	/// Get/Set message describes onu port to return downstream broadcast frame from to export
	/// </summary>
public class OnuDownstreamBroadcastQueues : Message, IGetMessage, ISetMessage
{
    // Target ONU
    public MacAddress OnuLabel = MacAddress.Default;

    // Number of port to return
    public byte portCount = 2;

    // Ports to return
    public byte[] ports;

    /// <summary>
    /// Default initializer for Onu Broadcast Queues
    /// </summary>
    public OnuDownstreamBroadcastQueues():base()
    {
        // Defaults to two ports, all zero, so a set message can be packed without first filling
        // ports.
        portCount = 2;
        ports = new byte[portCount];
    }

    /// <summary>
    /// Sets object to get message.  This message is sent from host to system to retrieve onu configuration.
    /// </summary>
    public void SetToGetMessage()
    {
        msgId = (ushort)MessageIds.GetONUDownstreamBroadcastQueue;
    }

    /// <summary>
    /// Sets object to set message.  This message is sent from host to system to change onu configuration.
    /// </summary>
    public void SetToSetMessage()
    {
        msgId = (ushort)MessageIds.SetONUDownstreamBroadcastQueue;
    }

    /// <summary>
    /// Packs the specified corrTag.
    /// </summary>
    /// <param name="corrTag">The corrTag to use for the request.</param>
    /// <returns>encoded set of bytes to be sent over the wire</returns>
    public override byte[] Pack(ushort corrTag)
    {
        this.corrTag = corrTag;

        MemoryStream ms = new MemoryStream();

        BigEndianBinaryWriter bew = new BigEndianBinaryWriter(ms);

        OnuLabel.Pack(bew);
        // The count byte is written before the ports; ports must hold at least portCount entries
        // or the loop throws.
        bew.Write(portCount);
        for (int i = 0; i < portCount; i++)
        {
            bew.Write(ports[i]);
        }

        return Pack(this.corrTag, ms.ToArray());
    }

    /// <summary>
    /// Unpacks the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    public override void Unpack(byte[] data)
    {
        BinaryReader br;

        Unpack(data, out br);

        MacAddress epMac = new MacAddress(br);
        // A reply for a different ONU is rejected, so OnuLabel must be set to the queried unit
        // before unpacking.
        if (epMac != OnuLabel)
        {
            throw new Exception("Unpacking message with unequal ONU macs");
        }

        // Only the get reply carries a port list; a set reply leaves portCount and ports
        // unchanged.
        if (msgId == (ushort)MessageIds.GetONUDownstreamBroadcastQueue)
        {
            portCount = br.ReadByte();
            ports = new byte[portCount];
            for (int i = 0; i < portCount; i++)
            {
                ports[i] = 0;
                ports[i] = br.ReadByte();
            }
        }
    }
}
}
