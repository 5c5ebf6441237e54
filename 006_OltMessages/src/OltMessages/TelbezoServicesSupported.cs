/*
 * Defines a byte flag set of supported services; for example, GePort with Voip is 0x05.
 */
using System;
using Utilities;
using OltCommunicationLib;
using AutoPacker;
using OltMessages;

namespace OltMessages
{
    [Flags]
    public enum TelbezoServicesSupported : byte
    {
        GePort = 0x01,
        FePort = 0x02,
        Voip = 0x04,
        Tdm = 0x08
    }
}
