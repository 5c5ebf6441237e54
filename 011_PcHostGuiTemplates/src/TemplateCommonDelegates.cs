namespace PcHostGui.Templates
{
    /// <summary>
    /// Applies an action to a template; the return value is void, so results come only through side
    /// effects.
    /// </summary>
    public delegate void TemplateInvoker(Template t);
    /// <summary>
    /// Determines if the template satisfies a specified condition
    /// </summary>
    /// <param name="t">The template</param>
    /// <returns>Return true if satisfactory, false otherwise</returns>
    public delegate bool TemplatePredicate(Template t);
    /// <summary>
    /// Tells whether two list elements count as the same (TemplateCommon.RemoveDuplicates).
    /// </summary>
    public delegate bool EqualityComparison(object obj1, object obj2);
}
