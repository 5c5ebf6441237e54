/*
 * Base class whose constructor passes every new instance to TkMessageConstructor.ConstructClass.
 */
using AutoPacker;

namespace VelvaLin
{
    public abstract class TkAutoConstruct
    {
        public TkAutoConstruct()
        {
            TkMessageConstructor.ConstructClass(this);
        }
    }
}
