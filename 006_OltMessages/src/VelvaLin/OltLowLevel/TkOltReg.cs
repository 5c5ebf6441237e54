/*
 * Reads or writes one 32-bit register: reg is the label, and val is the value returned on get or
 * written on set.
 */
using MeldeRo;
using Utilities;

namespace VelvaLin.OltLowLevel
{
    /// <summary>
    /// Sends a register read or write command
    /// </summary>
	[TkMessageClassifier((ushort)OltMessages.MessageIds.HxPcieMailboxGetReg32, AutoPacker.MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxPcieMailboxSetReg32, AutoPacker.MessageTypes.SetMessage)]
	[Comment( "OLT register read/write" )]
	public class TkOltReg : TkMessage
	{    
        /// <summary>
        /// Packed as the label, so it picks the register for both get and set.
        /// </summary>
        [DisplayInfo(DisplayModeInfo.AsHex)]
        [Comment("Register number")]
        [MessageField(PackAttributes.LabelMessageField)]
		public uint reg;

        /// <summary>
        /// Shown in hex; on a get it is filled from the reply.
        /// </summary>
        [DisplayInfo(DisplayModeInfo.AsHex)]
        [Comment("Register value")]
        [MessageField(PackAttributes.Default)]
        public uint val;		
	}

}
