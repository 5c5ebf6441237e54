/*
 * Reads or sets the MPCP registration gate mode with a last delay and a counted list of per-gate
 * entries. The count field and the gates array must agree, and the SetLength overloads hand this
 * to the shared helper. HxMpcpGateInfo is the packed element: flags plus a delay.
 */
using AutoPacker;
using Utilities;

namespace OltMessages
{
    public class ManageOltGateMode : AutoPackMessage, IGetMessage, ISetMessage, ICanSetCountAndArrayLength
    {
        [MessageField(PackAttributes.HostOrderMessageField)]
        public HxMpcpGateMode gateMode;
        [MessageField(PackAttributes.HostOrderMessageField)]
        public uint lastDelayUs;
        /// <summary>
        /// CountField: holds how many gates entries follow; keep it equal to gates.Length, for
        /// example 3 for a three-entry array.
        /// </summary>
        [MessageField(PackAttributes.HostOrderMessageField | PackAttributes.CountField)]
        public ushort count;
        /// <summary>
        /// Starts empty, so a fresh message sends a count of 0 and no entries.
        /// </summary>
        [MessageField(PackAttributes.HostOrderMessageField)]
        public HxMpcpGateInfo[] gates = new HxMpcpGateInfo[0];



        #region IGetMessage Members

        public void SetToGetMessage()
        {

            SetType(MessageTypes.GetMessage, MessageIds.GetMpcpRegistrationGateMode);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            SetType(MessageTypes.SetMessage, MessageIds.SetMpcpRegistrationGateMode);
        }

        #endregion

        #region ICanSetCountAndArrayLength Members

        /// <summary>
        /// Both overloads give this instance to ICanGetSetLengthHelper, which resizes by field or
        /// by count-field name.
        /// </summary>
        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion
    }

    public class HxMpcpGateInfo : PackedClass
    {
        public HxMpcpGateModeFlags flags;

        public uint usDelayBefore;//	Microseconds to pause before propagating ONU state change.

        public HxMpcpGateInfo(): base()
        {
        }
	
    }
}
