/*
 * Holds only constants. These are the wire ids for the OltManagement and OnuManagement messages
 * and the ONU port messages, the base of the autonomous id space, and short names for MessageTypes
 * operations. Get and set ids mostly sit in adjacent pairs.
 */
using AutoPacker;

namespace VelvaLin
{
    /// <summary>
    /// Wire ids of the OltManagement/OnuManagement messages; the values are those of the
    /// OltMessages.MessageIds members of the same meaning.
    /// </summary>
    public static class CommandCode
    {
        public const ushort LINK_OAM_RATE_GET = 0x99;                 // GetLinkOamRateControl
        /// <summary>
        /// A config id sits one above its get: 0x99 is the get and 0x9a the config; most pairs
        /// below follow this.
        /// </summary>
        public const ushort LINK_OAM_RATE_CONFIG = 0x9a;
        public const ushort OLT_INFORMATION = 0x07;                   // GetOltInformation
        public const ushort OLT_ENABLE = 0x08;
        public const ushort OLT_DISABLE = 0x09;
        public const ushort OLT_RESTORE_DEFAULTS = 0x0a;
        public const ushort OLT_AUTO_MSG_CONTROL_GET = 0x0c;
        public const ushort OLT_AUTO_MSG_CONTROL_PUT = 0x0d;
        public const ushort OLT_BLOCK_LINK = 0x10;
        public const ushort OLT_UNBLOCK_LINK = 0x11;
        public const ushort OLT_FORCE_LINK_REDISCOVERY = 0x12;
        public const ushort ONU_INFORMATION = 0x13;                   // GetOnuInfo
        public const ushort OLT_GET_LINKS = 0x44;                     // GetListofDiscoveredLinks
        public const ushort OLT_GET_BLOCKED_LINKS = 0x45;
        public const ushort ONU_RESET = 0x53;
        public const ushort ONU_GET_QUEUE_CONFIG = 0x57;
        public const ushort ONU_CONFIGURE_QUEUE = 0x58;
        public const ushort OLT_GET_KNOWN_LINKS = 0x76;               // GetListofAllKnownLinks
        public const ushort OLT_CLEAR_LINK = 0x77;                    // ClearAllLinkProvisioning
        public const ushort ONU_RESTORE_DEFAULTS = 0x88;
        public const ushort ONU_ENABLE_USER_TRAFFIC = 0x92;
        public const ushort ONU_DISABLE_USER_TRAFFIC = 0x93;
        public const ushort DN_BROADCAST_QUEUE_GET = 0x97;
        public const ushort DN_BROADCAST_QUEUE_CONFIG = 0x98;
        public const ushort ONU_GET_FIELD_SELECTORS = 0x9b;           // GetOnuLueFieldSelectors
        public const ushort ONU_CONFIGURE_FIELD_SELECTORS = 0x9c;
        public const ushort OLT_GET_LOAD_INFORMATION = 0xa8;
        public const ushort ONU_GET_LOAD_INFORMATION = 0xa9;
        public const ushort OLT_GET_MPCP_REG_GATE_TIMING = 0xe0;      // GetMpcpRegistrationGateMode
        public const ushort OLT_SET_MPCP_REG_GATE_TIMING = 0xe1;
        /// <summary>
        /// Ids above 0xFF, such as 0x113, still fit because every constant is a ushort, as the
        /// two-byte msgId is.
        /// </summary>
        public const ushort OLT_GET_ENABLED = 0x113;                  // HxCmdGetOltEnabled
        public const ushort OLT_GET_NVS_STATE = 0x12d;                // HxCmdGetOltNvsEnabled
        public const ushort OLT_SET_NVS_STATE = 0x12e;
        // Offsets in the autonomous id space: TK3721Ready 0x8000, LinkDiscovery 0x8002.
        public const ushort AUTO_OLT_READY = 0x00;
        /// <summary>
        /// Add this to MessageIdSpace.AUTONOMOUS to get the wire id: 0x8000 + 0x02 = 0x8002.
        /// </summary>
        public const ushort AUTO_LINK_DISCOVERY = 0x02;
    }

    public static class MessageIdSpace
    {
        /// <summary>
        /// MessageHeader.IsMessageIDAutonomous treats every id from this value up as autonomous,
        /// and MessageHeader.Unpack reads no return code for ids 0x8000 to 0x800F.
        /// </summary>
        public const ushort AUTONOMOUS = 0x8000;
    }

    /// <summary>
    /// Operation of a classifier in the OltManagement/OnuManagement dialect.
    /// </summary>
    public static class MessageType
    {
        /// <summary>
        /// These are plain MessageTypes values, so they can be passed wherever SendingUtil and
        /// TkMessagePacker take a MessageTypes operation.
        /// </summary>
        public const MessageTypes Request = MessageTypes.GetMessage;
        public const MessageTypes Set = MessageTypes.SetMessage;
        public const MessageTypes Generic = MessageTypes.ActMessage;
        /// <summary>
        /// AutoMessage is the operation TkMessagePacker.UnpackAutonomous passes when unpacking
        /// autonomous bodies.
        /// </summary>
        public const MessageTypes Autonomous = MessageTypes.AutoMessage;
    }

    /// <summary>
    /// Wire ids of the ONU switch port messages (MessageIds GetOnuEgressShaping .. SetOnuPortVlan).
    /// </summary>
    public static class TkOpcodes
    {
        /// <summary>
        /// Odd values are gets and the next even value is the matching set: 0xc9 gets egress
        /// shaping, and 0xca sets it.
        /// </summary>
        public const ushort TK_CMD_ONUPORT_GET_EGRESS_SHAPING = 0xc9;
        public const ushort TK_CMD_ONUPORT_SET_EGRESS_SHAPING = 0xca;
        public const ushort TK_CMD_ONUPORT_GET_INGRESS_POLICING = 0xcb;
        public const ushort TK_CMD_ONUPORT_SET_INGRESS_POLICING = 0xcc;
        public const ushort TK_CMD_ONUPORT_GET_VLAN = 0xcd;
        public const ushort TK_CMD_ONUPORT_SET_VLAN = 0xce;
    }
}
