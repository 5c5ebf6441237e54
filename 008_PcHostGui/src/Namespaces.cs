// Namespaces that 008 files import but that hold nothing these files use.
namespace Ixnedex.Utils.Internal { }
namespace PcHostGui.Templates.DevicePersonality_Templates { }
namespace MessageFramework { }
namespace Ixnedex.Host.Messages.Base { }
