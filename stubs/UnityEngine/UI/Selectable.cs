// The stand-in for the Unity engine: Selectable, the base of the UI parts that take a press. As in
// Unity, taking the press makes its object the one that gets the release and the click.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public void OnPointerDown(PointerEventData eventData) { }

        public void OnPointerUp(PointerEventData eventData) { }
    }
}
