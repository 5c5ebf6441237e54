namespace AutoPacker {
    /// <summary>
    /// Marks a type that is unpacked through classification: its subclass is chosen by the classifier read from the stream.
    /// </summary>
    public interface IUsesClassifier {
    }
}
