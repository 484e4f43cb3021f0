// Namespaces imported by using but with no members used; each needs a type to exist.
namespace Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syvovio.syscore
{
    internal static class NamespaceMarker
    {
    }
}
