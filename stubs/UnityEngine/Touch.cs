// The stand-in for the Unity engine: Touch, one finger on the screen in a frame, and its phase.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }
}
