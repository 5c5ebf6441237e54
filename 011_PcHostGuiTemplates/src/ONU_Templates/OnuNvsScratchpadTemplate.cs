/*
 * Holds the ONU's scratchpad bytes and copies them to and from the device in one TkOnuScratchpad
 * message addressed by the ONU's MAC.
 */
using System.Collections.Generic;
using VelvaLin;
using VelvaLin.OnuLowLevel;

namespace PcHostGui.Templates.ONU_Templates
{
    /// <summary>
    /// The ONU's NVS scratchpad bytes (TkOnuScratchpad).
    /// </summary>
    [OnuSettings(OltProductIds.All, OnuProductIds.All)]
    public class OnuNvsScratchpadTemplate : OnuSettingsTemplate
    {
        [AutoSave]
        public List<byte> Data = new List<byte>();

        public OnuNvsScratchpadTemplate(OnuTemplate pParent) : base("NVS Scratchpad", pParent) { }

        protected override bool ApplySingleInner()
        {
            TkOnuScratchpad msg = new TkOnuScratchpad();
            msg.onu = new TkMacAddr(Onu.Mac);
            msg.data.AddRange(Data);
            return Comm.SendSet(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOnuScratchpad msg = new TkOnuScratchpad();
            msg.onu = new TkMacAddr(Onu.Mac);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            // Data becomes a new list rather than being filled in place, so a list taken from Data
            // before the revert keeps the old bytes. On a failed get Data is left untouched.
            Data = new List<byte>(msg.data);
            return true;
        }
    }
}
