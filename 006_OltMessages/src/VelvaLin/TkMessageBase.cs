/*
 * Message base; its constructor passes each instance to TkMessageConstructor.Construct.
 */
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    public abstract class TkMessageBase
    {
        protected TkMessageBase()
        {
            TkMessageConstructor.Construct(this);
        }
    }
}
