/*
 * Reads or writes the OLT scratchpad as one fixed-length, hex-displayed byte list.
 */
using MeldeRo;
using Utilities;

namespace VelvaLin.OltLowLevel
{
    /// <summary>
    /// Sets OLT scratchpad
    /// </summary>
	[TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdGetOltScratchpad, AutoPacker.MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdSetOltScratchpad, AutoPacker.MessageTypes.SetMessage)]	
	[Comment( "OLT scratchpad read/write" )]
	public class TkOltScratchpad : TkMessage
	{
        /// <summary>
        /// TkFixedLength(512) fixes the list at 512 bytes for both get and set.
        /// </summary>
        [DisplayInfo( DisplayModeInfo.AsHex )]
		[TkFixedLength(512)]
        [Comment("Value")]
        [MessageField(PackAttributes.Default)]
		public readonly TkFixedList<byte> val;	
	}
}
