namespace PcHostGui
{
    /// <summary>
    /// Returns a value to a caller on another thread (used with Control.Invoke).
    /// </summary>
    public delegate object ObjectGetter();
}
