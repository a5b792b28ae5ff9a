// The stand-in for the Unity engine: the namespaces that a script imports and takes nothing from.
// A namespace only exists in an assembly through a type in it, hence these empty ones.
namespace UnityEngine.SceneManagement
{
    internal static class Imported
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class Imported
    {
    }
}
