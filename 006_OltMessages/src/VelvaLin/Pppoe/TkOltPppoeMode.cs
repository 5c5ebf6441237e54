using System;

namespace VelvaLin.Pppoe
{
    #region TkOltPppoeMode enum

    /// <summary>PPPoE mode bits</summary>
    [Comment("PPPoE mode bits")]
    [Flags]
    public enum TkOltPppoeMode : ushort
    {
        /// <summary>PPPoE Snooping / MAC Learning Enable</summary>
        [Comment("PPPoE Snooping / MAC Learning Enable")]
        SnoopingEnable = 0x0001,
        /// <summary>Send PADT to Server (upstream) on Session timeout</summary>
        [Comment("Send PADT to Server (upstream) on Session timeout")]
        SendPadtToServer = 0x0002,
        /// <summary>Send PADT to Client (downstream) on Session timeout</summary>
        [Comment("Send PADT to Client (downstream) on Session timeout")]
        SendPadtToClient = 0x0004
    }
    #endregion
}
