/*
 * Field attributes that carry sizing and stopping metadata for packing: an array length given as a
 * fixed count or as another field's name, TLV length adjustments, count field names, and a
 * required amount of data left. Each stores its constructor arguments in fields or properties.
 * Only CountFieldExtendedAttribute also computes something, by applying its stored operand to a
 * given value.
 */
using System;

namespace AutoPacker {
    public enum ArrayAttributes { FixedSize, DynamicSize };

    public class ArrayAttribute : Attribute {
        public ArrayAttributes LengthType;
        /// <summary>
        /// A constructor sets just the member that matches LengthType; the other member keeps its
        /// initializer.
        /// </summary>
        public int FixedSizeIs = 0;
        public string DynamicSizeDefinedByField = "";

        public ArrayAttribute(int fixedSize) {
            this.FixedSizeIs = fixedSize;
            this.LengthType = ArrayAttributes.FixedSize;
        }

        public ArrayAttribute(string str) {
            this.DynamicSizeDefinedByField = str;
            this.LengthType = ArrayAttributes.DynamicSize;
        }

        /// <summary>
        /// Because it is private, outside code cannot create an instance without choosing a fixed
        /// or a dynamic length.
        /// </summary>
        private ArrayAttribute() {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MessageContinueOnlyIfDataLeftAttribute : Attribute {
        private uint howMuchLeft;
        public uint HowMuchLeft { get { return this.howMuchLeft; } }

        public MessageContinueOnlyIfDataLeftAttribute(uint howMuchLeft) {
            this.howMuchLeft = howMuchLeft;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class CountFieldPriorAttribute : Attribute {
        public string fieldName;        
        public CountFieldPriorAttribute(string fieldName) {
            this.fieldName = fieldName;
        }

        public CountFieldPriorAttribute(string fieldName, uint errorMask) {
            this.fieldName = fieldName;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class FieldIsTlvLengthAttribute : Attribute {
        public int modifyBy;
        /// <summary>
        /// Stays int.MaxValue unless the two-argument constructor sets it.
        /// </summary>
        public int specialVal = int.MaxValue;

        /// <summary>
        /// Runs the one-argument constructor first, so modifyBy is set before specialVal is
        /// overwritten.
        /// </summary>
        public FieldIsTlvLengthAttribute(int modifyBy, int zeroVal) :this(modifyBy) {
            specialVal = zeroVal;
        }

        public FieldIsTlvLengthAttribute(int modifyBy) {
            this.modifyBy = modifyBy;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ClassifyStopIfErrorAttribute : Attribute {
        public string func;

        public ClassifyStopIfErrorAttribute(string func) {
            this.func = func;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class CountFieldExtendedAttribute : Attribute {
        private int modifyBy;
        private ModifyByOp op;

        /// <summary>
        /// With Add and modifyBy 2, val 10 gives 12; with And and modifyBy 0x0F, val 0x3C gives
        /// 0x0C. An op value outside these two names throws.
        /// </summary>
        public int PeformModify(int val) {
            switch (op) {
                case ModifyByOp.Add:
                    return val + modifyBy;
                case ModifyByOp.And:
                    return val & modifyBy;
                default:
                    throw new Exception("Unhandled op");
            }
        }

        /// <summary>
        /// Without an op, the operand is added.
        /// </summary>
        public CountFieldExtendedAttribute(int modifyBy)
            : this(modifyBy, ModifyByOp.Add) {
        }

        public CountFieldExtendedAttribute(int modifyBy, ModifyByOp op) {
            this.op = op;
            this.modifyBy = modifyBy;
        }
    }
}
