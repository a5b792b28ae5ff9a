// The stand-in for the Unity engine: the frame loop's hook into physics, called once a frame after FixedUpdate.
namespace UnityEngine
{
    public static partial class Physics
    {
        internal static System.Action Simulate = () => { };
    }
}
