/*
 * Defines two Get-type requests whose constructors fix their type and id: one auto-packs a single
 * MacAddress field, onuToReset, and the other declares no fields of its own.
 */
using Utilities;
using OltCommunicationLib;
using System.Windows.Forms;
using AutoPacker;

namespace OltMessages {
    public class ResetTelbezoOnuMessageToDelete : AutoPackMessage {
        [MessageFieldAttribute(PackAttributes.InField)]
        public MacAddress onuToReset = MacAddress.Default;
        public ResetTelbezoOnuMessageToDelete() {
            SetType(MessageTypes.Get, MessageIds.HxTelbezoCmdSendTelbezoResetToBeDeleted);
        }
    }
    public class RestoreCli : AutoPackMessage {
        public RestoreCli() {
            SetType(MessageTypes.Get, MessageIds.HxTelbezoCmdRestoreHost);
        }
    }

}
