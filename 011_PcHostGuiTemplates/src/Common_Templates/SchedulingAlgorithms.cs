/*
 * Selects how queues are served, weighted fair or strict priority, as a byte.
 */
namespace PcHostGui.Templates.Common_Templates
{
    /// <summary>
    /// Scheduling Algorithms
    /// </summary>
    public enum SchedulingAlgorithms : byte
    {
        WeightedFair    = 0,
        StrictPriority  = 1
    }
}
