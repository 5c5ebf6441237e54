/*
 * Names single-bit int masks and gives three of them command aliases.
 */
namespace OltMessages
{
    public enum GlobalBitsSettings : int
    {
        bit0 = 0x01,
        bit1 = 0x02,
        bit2 = 0x04,
        bit3 = 0x08,
        bit4 = 0x10,
        bit5 = 0x20,
        StopTraffic = bit1,
        ResumeTraffic = bit0,
        EraseAll = bit2,
    }
}
