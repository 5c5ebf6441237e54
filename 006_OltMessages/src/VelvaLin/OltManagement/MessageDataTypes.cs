namespace VelvaLin.OltManagement
{
    #region TkMpcpRegGateMode

    /// <summary>MPCP register gate modes</summary>
    [Comment("MPCP register gate modes")]
    public enum TkMpcpRegGateMode : byte
    {
        /// <summary>Ixnedex MPCP registration mode</summary>
        [Comment("Ixnedex MPCP registration mode")]
        Ixnedex = 0,

        /// <summary>Non-Ixnedex MPCP registration mode</summary>
        [Comment("Non-Ixnedex MPCP registration mode")]
        Custom = 1,
    }
    #endregion

    #region TkMpcpRegGateFlag

    /// <summary>MPCP register gate flags</summary>
    [Comment("MPCP register gate flags")]
    public enum TkMpcpRegGateFlag : byte
    {
        /// <summary>No flags set</summary>
        [Comment("No flags set")]
        None = 0,

        /// <summary>Force report</summary>
        [Comment("Force report")]
        ForceReport = 1,
    }
    #endregion
}
