/*
 * Enumeration of rule parameter kinds: none, queue destination, Vid, Cos.
 */
namespace PcHostGui
{
 public enum RuleParameterTypes
 {
  None,
  QueueDestination,
  Vid,
  Cos
 }
}
