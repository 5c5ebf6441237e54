// Namespaces that some files import but that hold nothing these files use.
namespace FrameParsing { }
namespace GeneratedCodeServices { }
namespace MeldeRo.Infrastructure { }
namespace MeldeRo.Attributes { }
namespace HostCommunicationLib { }
namespace Metaforms.Extensions { }
namespace DebugUtils { }
namespace BeltaraBuffer { }
namespace VelvaLin.TkSwitching { }
// Empty namespaces exist only in the assembly that declares them, so 006 declares its own.
namespace AutoPacker.UnitTesting.DependencyResolution.Default { }

namespace Constants
{
    using Utilities;

    public static class PackFlags
    {
        /// <summary>A label sent in the request and echoed in the reply.</summary>
        public const PackAttributes Both = PackAttributes.IdField;
    }
}
