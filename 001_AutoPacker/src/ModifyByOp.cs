/*
 * The operations CountFieldExtendedAttribute.PeformModify applies; any other value makes it throw.
 */
namespace AutoPacker {
    public enum ModifyByOp { Add, And }

}
