/*
 * Auto-negotiation capability bits, one per bit 0–7, combined with OR; FullDuplex|Mbps1000 = 2|16
 * = 18.
 */
using System;

namespace PcHostGui.Templates.ONU_Templates
{
    [Flags]
    public enum AutoNegoCaps
    : int 
    {
        None = 0,
        HalfDuplex = 1<<0,
        FullDuplex = 1<<1,
        Mbps10 = 1<<2,
        Mbps100 = 1<<3,
        Mbps1000 = 1<<4,
        Mbps10000 = 1<<5,
        FlowCtrl = 1<<6,
        AutoMdi = 1<<7
        
    }
}
