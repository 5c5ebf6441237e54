using AutoPacker;

namespace VelvaLin.Tftp
{
    /// <summary>This delegate is used to send a message from ANYWHERE</summary>
    public delegate void VelvaLinender(TkMessage msg, MessageTypes msgType);
}
