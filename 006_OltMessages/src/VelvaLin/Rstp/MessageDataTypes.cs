namespace VelvaLin.Rstp
{
    #region TkOnuRstpPortState enum

    /// <summary>RSTP port states</summary>
    [Comment("RSTP port states")]
    public enum TkOnuRstpPortState : byte
    {
        /// <summary>State is invalid -- should never get here</summary>
        [Comment("State is invalid -- should never get here")]
        Invalid = 0,
        /// <summary>RSTP port disabled</summary>
        [Comment("RSTP port disabled")]
        Disabled = 1,
        /// <summary>RSTP port is blocking</summary>
        [Comment("RSTP port is blocking")]
        Blocking = 2,
        /// <summary>RSTP port is listening</summary>
        [Comment("RSTP port is listening")]
        Listening = 3,
        /// <summary>RSTP port is learning</summary>
        [Comment("RSTP port is learning")]
        Learning = 4,
        /// <summary>RSTP port is forwarding</summary>
        [Comment("RSTP port is forwarding")]
        Forwarding = 5,
        /// <summary>RSTP port is broken</summary>
        [Comment("RSTP port is broken")]
        Broken = 6
    }
    #endregion

    #region TkOnuRstpBridgeMode enum

    /// <summary>RSTP bridging modes</summary>
    [Comment("RSTP bridging modes")]
    public enum TkOnuRstpBridgeMode : byte
    {
        /// <summary>RSTP disabled</summary>
        [Comment("RSTP disabled")]
        Disabled = 0,
        /// <summary>RSTP pass-through</summary>
        [Comment("RSTP pass-through")]
        PassThrough = 1,
        /// <summary>RSTP enabled</summary>
        [Comment("RSTP enabled")]
        Enabled = 2
    }
    #endregion
}
