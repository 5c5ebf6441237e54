using System;

namespace VelvaLin.Loopback
{
    #region TkLoopbackDirection enum

    /// <summary>Possible loopback traffic directions</summary>
    [Comment("Possible loopback traffic directions")]
    public enum TkLoopbackDirection : byte
    {
        /// <summary>From downstream to upstream</summary>
        [Comment("From downstream to upstream")]
        UpstreamToDownstream = 1,
        /// <summary>From upstream to downstream</summary>
        [Comment("From upstream to downstream")]
        DownstreamToUpstream = 2
    }
    #endregion

    #region TkLoopbackLocation enum

    /// <summary>Loopback locations</summary>
    [Comment("Loopback locations")]
    public enum TkLoopbackLocation : byte
    {
        /// <summary>MAC level</summary>
        [Comment("MAC level")]
        Mac = 1,
        /// <summary>PHY level</summary>
        [Comment("PHY level")]
        Phy = 2
    }
    #endregion

    #region TkLoopbackOption enum

    /// <summary>Loopback option bits</summary>
    [Comment("Loopback option bits")]
    [Flags]
    public enum TkLoopbackOption : ushort
    {
        /// <summary>No options</summary>
        [Comment("No options")]
        None = 0,
        /// <summary>Restore dynamically learned MAC addresses when finished</summary>
        [Comment("Restore dynamically learned MAC addresses when finished")]
        RestoreDynamicMacs = 1
    }
    #endregion

    #region TkLoopbackPayloadType enum

    /// <summary>Types of loopback payload</summary>
    [Comment("Types of loopback payload")]
    public enum TkLoopbackPayloadType : byte
    {
        /// <summary>Incrementing</summary>
        [Comment("Incrementing")]
        Incrementing = 0,
        /// <summary>Random</summary>
        [Comment("Random")]
        Random = 1,
        /// <summary>All 1s (all Fs)</summary>
        [Comment("All 1s (all Fs)")]
        AllOnes = 2,
        /// <summary>All 0s</summary>
        [Comment("All 0s")]
        AllZeroes = 3
    }
    #endregion
}
