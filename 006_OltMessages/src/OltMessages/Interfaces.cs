/*
 * Declares small interfaces. Most let a message be switched to a mode (add, delete, enable,
 * disable, get, read, set or write) through one parameterless SetTo method. The rest expose a
 * timeout, a further unpack over received bytes, or a length.
 */
using Utilities;
using OltMessages;

namespace OltMessages
{
    public interface IAddMessage
    {
        void SetToAddMessage();
    }
    public interface IAutonomousMessage
    {
        int Timeout { get; set; }
    }
    public interface ICanUnpackMoreThanOnce
    {
        void UnpackMore(byte[] rxBytes);
    }
    public interface IDeleteMessage
    {
        void SetToDeleteMessage();
    }
    public interface IDisableMessage
    {
        void SetToDisableMessage();
    }
    public interface IEnableMessage
    {
        void SetToEnableMessage();
    }
    /// <summary>
    /// Internal, so it is visible only inside this assembly; GetLength returns a ushort, capping
    /// the length at 65535.
    /// </summary>
    internal interface IFakeLength
    {
        ushort GetLength();
    }
    public interface IGetMessage
    {
        void SetToGetMessage();
    }
    public interface IReadMessage
    {
        void SetToReadMessage();
    }
    public interface ISetMessage
    {
        void SetToSetMessage();
    }
    public interface IWriteMessage
    {
        void SetToWriteMessage();
    }
}
