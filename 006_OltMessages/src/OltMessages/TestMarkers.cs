namespace OltMessages
{
    /// <summary>Marks a message that is addressed to the OLT as a whole and carries no label.</summary>
    public interface INoLabel { }

    /// <summary>Leaves a message out of the automatic pack/unpack tests.</summary>
    public interface INoAutoTest { }
}
