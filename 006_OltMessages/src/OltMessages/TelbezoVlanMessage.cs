using System; //for ICloneable
using HostCommunicationLib;
using AutoPacker; //for Pack/Unpack/PackedClass
using Utilities; //for UDL access
using OltCommunicationLib; //for OltCommunicationLib::PortLabel

using TelbezoOam;

/*
 * Host -> EPON ONU TELBEZO VLAN quering and provisioning
 */
namespace OltMessages {
    /// <summary>
    /// Carries one port label and one VLAN TLV; the same class serves as the get request and the
    /// set response, chosen by which SetTo method is called.
    /// </summary>
    public class TelbezoVlanMessage: AutoPackMessage, IGetMessage, ISetMessage {
        #region Message Fields

        /* target port to talk with / interrogate */
        [MessageField(PackAttributes.DEFAULT)]
        public PortLabel onuPort;
        #endregion
        #region Message Contents

        public void SetToGetMessage() {
            this.SetType(MessageTypes.REQUEST, MessageIds.HxTelbezoCmdGetVlan);
        }

        public void SetToSetMessage() {
            this.SetType(MessageTypes.RESPONSE, MessageIds.HxTelbezoCmdSetVlan);
        }


        /// <summary>
        /// Packed after the port label, so the VLAN TLV always follows the target port on the wire.
        /// </summary>
        [MessageField( PackAttributes.AUTO )]
        public HostTelbezoVlanTlv config = new HostTelbezoVlanTlv();

        #endregion
    }
}
