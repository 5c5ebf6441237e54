using Utilities;
using MeldeRo;

namespace VelvaLin.OltLowLevel
{
    /// <summary>
    /// Sends MDIO read or write
    /// </summary>
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdGetOltMdioReg, AutoPacker.MessageTypes.GetMessage)]
    [TkMessageClassifier((ushort)OltMessages.MessageIds.HxCmdSetOltMdioReg, AutoPacker.MessageTypes.SetMessage)]
    [Comment("OLT MDIO register read/write")]
    public class TkOltMdioReg : TkMessage
    {
        /// <summary>
        /// 1-25 (TK2109) or 1-28 (TK3481)
        /// </summary>
        [Comment("Register number")]
        [MessageField(PackAttributes.LabelMessageField)]
        public TkOltPortLabel port; 

        /// MDIO register number
        [Comment("Register number")]
        [MessageField(PackAttributes.LabelMessageField)]
        public ushort reg;

        /// <summary>
        /// MDIO register value
        /// </summary>
        [DisplayInfo(DisplayModeInfo.AsHex)]
        [MessageField(PackAttributes.Default)]
        [Comment("Register value")]
        public ushort val;		
    }
}
