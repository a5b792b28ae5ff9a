// The stand-in for the Unity engine: KeyCode, the keys the scripts read.
namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32
    }
}
