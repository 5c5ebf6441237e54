namespace VelvaLin.Orphan
{
    #region TkPassThroughAction enum

    /// <summary>Pass-through actions possible</summary>
    [Comment("Pass-through actions possible")]
    public enum TkPassThroughAction : byte
    {
        ///<summary>Drop in hardware</summary>
        [Comment("Drop in hardware")]
        DropHardware    = 0,
        ///<summary>Froward in hardware</summary>
        [Comment("Froward in hardware")]
        ForwardHardware = 1,
        ///<summary>Drop in software</summary>
        [Comment("Drop in software")]
        DropSoftware    = 2,
        ///<summary>Forward in software</summary>
        [Comment("Forward in software")]
        ForwardSoftware = 3
    }
    #endregion
}
