/*
 * Auto-negotiation ability codes held as plain int values, not bit flags, so each setting is read
 * and compared as one whole code.
 */
namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    public enum OnuTelbezoAutoNegAbilities
    : int 
    {
        OamAutoCapGlobal        = 0,
        OamAutoCapOther         = 1,
        OamAutoCapUnknown       = 2,
        OamAutoCap10T           = 0xe,
        OamAutoCap10TFD         = 0x8e,
        OamAutoCap100T4         = 0x17,
        OamAutoCap100TX         = 0x19,
        OamAutoCap100TXFD       = 0xfc,
        /// <summary>
        /// These four codes run consecutively from 0x138 to 0x13b. OR-ing the first with 1 gives
        /// the second, so combining members would turn one code into another.
        /// </summary>
        OamAutoCapFdxPause      = 0x138,
        OamAutoCapFdxAPause     = 0x139,
        OamAutoCapFdxSPause     = 0x13a,
        OamAutoCapFdxBPause     = 0x13b,
        OamAutoCap100T2         = 0x20,
        OamAutoCap100T2FD       = 0x142,
        OamAutoCap1000X         = 0x24,
        OamAutoCap1000XFD       = 0x16a,
        OamAutoCap1000T         = 0x28,
        OamAutoCap1000TFD       = 0x192,
        OamAutoCapRemFault1     = 0x25,
        OamAutoCapRemFault2     = 0x174,
        OamAutoCapIsoEthernet   = 0x1f5d
    }
}
