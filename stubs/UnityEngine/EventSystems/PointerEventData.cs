// The stand-in for the Unity engine: what a pointer event carries, the pointer's screen point and
// the UI object under it.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;

        public bool isValid { get { return gameObject != null; } }
    }
}
