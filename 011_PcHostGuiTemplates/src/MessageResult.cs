namespace PcHostGui.Templates
{
	/// <summary>
	/// Outcome of one request sent through a TemplateConnection (see TkOltConnection.SendMessage).
	/// </summary>
	public enum MessageResult
	{
		OK,
		Timeout,
		FormatError,
		NotSupported,
		UnknownDevice,
		ReturnedError,
		InternalError
	}
}
