namespace VelvaLin.SlaControl
{
    #region TkDelayMode enum

    /// <summary>SLA delay tolerance modes</summary>
    [Comment("SLA delay tolerance modes")]
    public enum TkDelayMode : ushort
    {
        /// <summary>Tolerant to delay</summary>
        [Comment("Tolerant to delay")]
        Tolerant = 0x0000,
        /// <summary>Sensitive to delay</summary>
        [Comment("Sensitive to delay")]
        Sensitive = 0x0001
    }
    #endregion
}
