// Stand-in for HOTween: the scripts import Holoville.HOTween and Holoville.HOTween.Core but use
// nothing from them, so only the namespaces exist.
namespace Holoville.HOTween
{
    internal static class NamespaceMarker { }
}

namespace Holoville.HOTween.Core
{
    internal static class NamespaceMarker { }
}
