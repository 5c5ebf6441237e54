/*
 * Delegate type for callbacks taking one untyped object argument.
 */
namespace PcHostGui
{
    public delegate void SingleArgumentDelegate(object argument);
}
