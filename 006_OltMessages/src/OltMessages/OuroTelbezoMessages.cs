/*
 * Defines byte enums for Telbezo policing, flow control and multicast host labels;
 * TelbezoMcastHostLabel gets implicit values 0, 1 and 2.
 */
using Utilities;

namespace OltMessages
{
    public enum TelbezoPolicingModes : byte
    {
        Disabled = 0,
        Enabled = 1
    }

    public enum TelbezoMcastHostLabel : byte
    {
        McastDaMacOnly,
        McastDaMacVid,
        McastDaMacSaMac
    }

    public enum TelbezoFlowControlModes : byte
    {
        Disabled = 0x00,
        Enabled = 0x01
    }
}
