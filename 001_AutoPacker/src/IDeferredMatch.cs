namespace AutoPacker {
    /// <summary>
    /// Marks an ObjectClassifierAttribute whose classes are matched later, through their static
    /// bool DeferredMatch(object classifier, ClassificationContext context).
    /// </summary>
    public interface IDeferredMatch {
    }
}
