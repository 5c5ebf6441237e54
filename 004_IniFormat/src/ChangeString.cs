namespace IniFormat {
    /// <summary>
    /// A type which takes a string and returns a changed string.
    /// </summary>
    public delegate System.String ChangeString(System.String pStr);
}
