namespace SharedControls
{
	/// <summary>
	/// A control whose translatable strings are not all in its Text; Loc.ProcessControlText
	/// localizes these values instead.
	/// </summary>
	public interface ILocalizable
	{
		string[] LocalizableValues { get; set; }
	}
}
