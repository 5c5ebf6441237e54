/*
 * Declares autonomous message classes that each only set msgId in the constructor, to one
 * MessageIds member cast to its ushort value; all other handling comes from
 * UnknownAutonomousMessage.
 */
namespace OltMessages
{
    // The autonomous messages AutonomousMessageBuilder names that the tree lacks. Nothing reads their
    // fields (the GUI decodes autonomous messages as Tk classes), so each keeps the raw message under its own id.
    public class AutonomousLinkDiscoveredMessage : UnknownAutonomousMessage { public AutonomousLinkDiscoveredMessage() { msgId = (ushort)MessageIds.LinkDiscovery; } }
    /// <summary>
    /// Every class here has a parameterless constructor and adds no fields, so one class stands for
    /// exactly one id.
    /// </summary>
    public class AutonomousGpioChangeAlert : UnknownAutonomousMessage { public AutonomousGpioChangeAlert() { msgId = (ushort)MessageIds.OltGPIOChangeAlert; } }
    /// <summary>
    /// Bind and unbind, here and for PPPoE below, are separate classes because they map to separate
    /// ids.
    /// </summary>
    public class AutonomousL3Bind : UnknownAutonomousMessage { public AutonomousL3Bind() { msgId = (ushort)MessageIds.L3DynamicBind; } }
    public class AutonomousL3Unbind : UnknownAutonomousMessage { public AutonomousL3Unbind() { msgId = (ushort)MessageIds.L3DynamicUnbind; } }
    public class AutonomousIgmpFrameNotification : UnknownAutonomousMessage { public AutonomousIgmpFrameNotification() { msgId = (ushort)MessageIds.AutonomousIgmpNotify; } }
    public class AutonomousPPPoEBind : UnknownAutonomousMessage { public AutonomousPPPoEBind() { msgId = (ushort)MessageIds.HxAutoPppoeBind; } }
    public class AutonomousPPPoEUnbind : UnknownAutonomousMessage { public AutonomousPPPoEUnbind() { msgId = (ushort)MessageIds.HxAutoPppoeUnbind; } }
    public class AutonomousHostOamDebugNotify : UnknownAutonomousMessage { public AutonomousHostOamDebugNotify() { msgId = (ushort)MessageIds.HxAutoOamDebugFrame; } }
    public class AutonomousUnallowedOnuRegAttempt : UnknownAutonomousMessage { public AutonomousUnallowedOnuRegAttempt() { msgId = (ushort)MessageIds.HxAutoUnallowedLinkRegisterAttempt; } }
    /// <summary>
    /// Same pattern: the id is the only thing that tells these classes apart.
    /// </summary>
    public class AutonomousHostFrameNotification : UnknownAutonomousMessage { public AutonomousHostFrameNotification() { msgId = (ushort)MessageIds.HxAutoCapturedFrameForHost; } }
}
