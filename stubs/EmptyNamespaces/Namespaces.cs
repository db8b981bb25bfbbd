// Namespaces that src/ imports but takes nothing from. C# only knows a namespace that holds a type,
// so each gets one internal placeholder class and nothing else.
namespace ACT { internal static class NamespacePlaceholder { } }
namespace BestHTTP { internal static class NamespacePlaceholder { } }
namespace Com.Proto.LBSS { internal static class NamespacePlaceholder { } }
namespace Com.Skill.LBSS { internal static class NamespacePlaceholder { } }
namespace DaikonForge.UI { internal static class NamespacePlaceholder { } }
namespace UnityEngine.UI { internal static class NamespacePlaceholder { } }
namespace UnityStandardAssets.ImageEffects { internal static class NamespacePlaceholder { } }
